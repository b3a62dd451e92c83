namespace Quatevia.Pmsi.Paprica.Dgf.Metier
{
    /// <summary>
    /// Les FICHCOMP-ATU sont dans le fichier FICHCOMP (MED) ou dans un fichier à part.
    /// </summary>
    public enum OptionFichcompMed
    {
        AvecATUFichierUnique,
        AvecATUFichiersDistincts
    }
}
