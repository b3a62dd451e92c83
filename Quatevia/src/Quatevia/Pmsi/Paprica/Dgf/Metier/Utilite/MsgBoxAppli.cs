namespace Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite
{
    /// <summary>
    /// Titres des boîtes de message de l'application
    /// </summary>
    public class MsgBoxAppli
    {
        public const string MsgCapFileCreate = "Création de fichier";
        public const string MsgCapErreur = "Erreur";
    }
}
