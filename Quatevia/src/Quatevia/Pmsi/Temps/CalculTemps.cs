namespace Quatevia.Pmsi.Temps
{
    /// <summary>
    /// Calcul des temps de traitement ; le moteur ne fait que le créer.
    /// </summary>
    public class CalculTemps
    {
    }
}
