using System;
using System.Windows.Forms;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier
{
    /// <summary>
    /// Every path ends with a backslash so file names can be appended directly.
    /// </summary>
    public class RepAppli
    {
        /// <summary>
        /// Path du répertoire contenant l'executable
        /// </summary>
        public static String Demarrage = Application.StartupPath + "\\";

        /// <summary>
        /// Path du repertoire Systeme (contenant les tables TS_.mdb et TR_.mdb
        /// </summary>
        public static String Sys = Application.StartupPath + "\\Systeme\\";

        /// <summary>
        /// Path du repertoire de la BD
        /// </summary>
        public static String Bd = Application.StartupPath + "\\BD\\";

        /// <summary>
        /// Path du repertoire de travail
        /// </summary>
        public static String Wks = Application.StartupPath + "\\Wks\\";

        /// <summary>
        /// Path du repertoire des fichiers formats (contient CtlRPSS.cfg)
        /// </summary>
        public static String Fmt = Application.StartupPath + "\\Format\\";

        /// <summary>
        /// Répertoire des référentiels
        /// </summary>
        public static String Ref = Application.StartupPath + "\\Reference\\";

        /// <summary>
        /// Répertoire de log et err
        /// </summary>
        public static String Log = Application.StartupPath + "\\Log\\";

        /// <summary>
        /// Path du fic RPSS EPure sélectionné par l'utilisateur
        /// </summary>
        public static String Rapss = Application.StartupPath + "\\RAPSS\\";

        /// <summary>
        /// Path du répertoire tables
        /// </summary>
        public static String Tables = Application.StartupPath + "\\TABLES DE REFERENCE\\";

        /// <summary>
        /// Repertoire contenant les convEHPa
        /// </summary>
        public static String Ehpa = Application.StartupPath + "\\Ehpa\\";

        /// <summary>
        /// Repertoire contenant le fichier complementaire est test si le fichier sauvegarder existe deja.
        /// </summary>
        public static String FichComp = Application.StartupPath + "\\Metier\\";

        /// <summary>
        /// Fichier qui sert de sauvegarde au fichier FichComp.
        /// </summary>
        public static String FichCompOut = Application.StartupPath + "\\Metier\\Out\\";

        /// <summary>
        /// Répertoire où seront sauvegarder les fichier fmt, les fichier de log, et bien d'autres.
        /// </summary>
        public static String Sauvegarde = Application.StartupPath + "\\Sauvegarde\\";

        /// <summary>
        /// Répertoire d'export du contrôle de séquence
        /// </summary>
        public static String Export = Application.StartupPath + "\\Export\\";

        /// <summary>
        /// Chemin du répertoire de travail en entrée pour la sauvegarde des fichiers de log etc
        /// </summary>
        public static String WksSauvIn = Application.StartupPath + "\\Wks\\sauvIn\\";

        /// <summary>
        /// Chemin du répertoire de travail de sortie en sortie pour la sauvegarde des fichiers de log etc
        /// </summary>
        public static String WksSauvOut = Application.StartupPath + "\\Wks\\sauvOut\\";

        /// <summary>
        /// Répertoire des référentiels
        /// </summary>
        public static String CtlPath = Application.StartupPath + "\\Controle_RAPSS\\";

    }

}
