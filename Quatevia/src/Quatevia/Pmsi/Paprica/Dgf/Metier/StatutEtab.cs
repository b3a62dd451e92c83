namespace Quatevia.Pmsi.Paprica.Dgf.Metier
{
    /// <summary>
    /// Statut de l'établissement, avec les valeurs passées à la librairie RAPSS (0 : privé, 1 : public).
    /// </summary>
    public enum StatutEtab
    {
        StatutPrive = 0,
        StatutPublic = 1
    }
}
