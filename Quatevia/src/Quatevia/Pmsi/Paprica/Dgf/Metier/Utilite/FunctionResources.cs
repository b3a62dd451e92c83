namespace Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite
{
    public class FunctionResources
    {
        /// <summary>
        /// Message de ce nom dans les ressources Globales
        /// </summary>
        public static string Resource(string nom)
        {
            return Cst.Globales.ResourceManager.GetString(nom);
        }
    }
}
