using System.Resources;
using Quatevia.Pmsi.Paprica.Dgf.Metier;

namespace Cst
{
    /// <summary>
    /// Constantes de l'application et messages de Globales.resx
    /// </summary>
    public class Globales
    {
        public const string cstProviderOLEDB_Access = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";
        public const string nomBaseDonnees = "dbOds.mdb";
        public const string baseAccess = nomBaseDonnees;
        public const string fichierIni = "Parametres.ini";

        /// <summary>
        /// Index de l'entrée de test dans la liste des périodes
        /// </summary>
        public const string periodeTest = "0";

        /// <summary>
        /// Fichiers de sortie pris dans l'archive : RAPSS, ANO, LEG et STA
        /// </summary>
        public static readonly string[] extensionsZipDGF = { "*" + FicAppli.Extensions.ficDgfRappssB, "*" + FicAppli.Extensions.ficDgfAnoB, "*" + FicAppli.Extensions.ficDgfPrivPublicLEG, "*" + FicAppli.Extensions.ficDgfSTAB };
        public static readonly string[] extensionsZipOQN = extensionsZipDGF;

        public static readonly ResourceManager ResourceManager = new ResourceManager("Cst.Globales", typeof(Globales).Assembly);
    }
}
