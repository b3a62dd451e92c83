/*
 * Static helpers built around the application's startup directory. They read a version attribute
 * from an XML file, compute a value over a fixed list of installed files through ControlIntegrite,
 * pass files to Util.Affiche, copy files, guard save paths and shift a ddMMyyyy date by one day.
 * The methods are independent of each other, and the only stored state is the CheminApplication
 * value.
 */
namespace Quatevia.Pmsi.Paprica.Dgf.Metier
{
    using Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite;
    using GestionArchivePop;
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using UtilPOP;

    public class Routines
    {
        private static string cheminApplication = string.Empty;

        /// <summary>
        /// Reads the first file matching a fixed pattern in a subdirectory of the startup path.
        /// Every matching element overwrites sVersion, so the last one wins, and a missing
        /// attribute sets it to null. Returns true only when the whole file was read; a missing
        /// directory, no matching file or an XML error gives false.
        /// </summary>
        public static bool RecupVersionCfg(out string sVersion)
        {
            string startupPath = Application.StartupPath;
            DirectoryInfo info = new DirectoryInfo(startupPath + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8538));
            sVersion = "";
            if (info.Exists)
            {
                FileInfo[] files = info.GetFiles(eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8544));
                if (files.Length > 0)
                {
                    XmlTextReader reader = new XmlTextReader(files[0].FullName);
                    // With a null XmlResolver the reader does not resolve external resources such
                    // as DTDs or external entities.
                    reader.XmlResolver = null;
                    try
                    {
                        while (reader.Read())
                        {
                            if ((reader.Name == eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8552)) && (reader.NodeType == XmlNodeType.Element))
                            {
                                sVersion = reader.GetAttribute(eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8564));
                            }
                        }
                        reader.Close();
                        return true;
                    }
                    catch
                    {
                        reader.Close();
                        return false;
                    }
                }
                return false;
            }
            return false;
        }

        public static string CalcCtlCNAM()
        {
            // The array holds exactly the 14 paths assigned below; adding a path without enlarging
            // it throws IndexOutOfRangeException.
            string[] sVers = new string[14];
            int index = 0;
            string str2 = Application.StartupPath + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8576);
            string str3 = Application.StartupPath + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x858a);
            string str4 = Application.StartupPath + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x85a6);
            sVers[index++] = str2 + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x85c2);
            sVers[index++] = str3 + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x85de);
            sVers[index++] = str3 + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x85fa);
            sVers[index++] = str3 + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8616);
            sVers[index++] = str3 + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8632);
            sVers[index++] = str3 + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x864e);
            sVers[index++] = str3 + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x866a);
            sVers[index++] = str4 + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8686);
            sVers[index++] = str4 + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x86a2);
            sVers[index++] = str4 + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x86be);
            sVers[index++] = str4 + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x86da);
            sVers[index++] = str4 + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x86f6);
            sVers[index++] = str4 + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8712);
            sVers[index++] = Application.StartupPath + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x872e);
            try
            {
                return ControlIntegrite.CalculVersion(sVers);
            }
            catch (Exception exception)
            {
                // The rethrown exception adds a message and keeps the failure as its inner
                // exception.
                throw new Exception(eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x874c) + Environment.NewLine + exception.Message, exception);
            }
        }

        public static void AfficheManuel()
        {
            string startupPath = Application.StartupPath;
            Util.Affiche(startupPath + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x877c));
        }

        public static void AfficheLog(string sVarLg)
        {
        	// Nothing happens when the ini file is absent; otherwise the value stored under the
        	// key sVarLg in a fixed section is passed to Util.Affiche.
        	if (Util.ExisteFichier(RepAppli.Demarrage + Cst.Globales.fichierIni))
        	{
            	Ini.IniFile file = new Ini.IniFile(RepAppli.Demarrage + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x87bc) + Cst.Globales.fichierIni);
                Util.Affiche(file.IniReadValue(eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x87c2), sVarLg));
       		}
        }

        /// <summary>
        /// Returns false when sPath1 is missing or when any step throws. File.Copy without
        /// overwrite fails if sPath2 already exists, so sPath2 goes through Util.Suppr first.
        /// </summary>
        public static bool CopieFic(string sPath1, string sPath2)
        {
            try
            {
                if (File.Exists(sPath1))
                {
                    Util.Suppr(sPath2);
                    File.Copy(sPath1, sPath2);
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool noSaveInInstallDirectory(string sPath)
        {
        	// A plain string prefix test: any path beginning with Application.StartupPath gets a
        	// warning and false, and every other path gets true.
        	if (sPath.StartsWith(Application.StartupPath))
        	{
                MessageBox.Show(eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x87d4), eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x888e), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
        	}
            return true;
        }

        /// <summary>
        /// Parses sDate as day (characters 0–1), month (2–3) and year (4–7), shifts it by −1 day
        /// when bDeb is set and +1 day when bFin is set, then formats day, month and year back in
        /// that order. For example, the last day of a month with bFin becomes the 1st of the next
        /// month. With both flags set, bFin wins; with neither, the default DateTime is formatted.
        /// A short or non-numeric string throws.
        /// </summary>
        public static string RenvoiDateBornePlusOuMoinsUn(string sDate, bool bDeb, bool bFin)
        {
            DateTime time = new System.DateTime(System.Convert.ToInt32(sDate.Substring(4, 4)), System.Convert.ToInt32(sDate.Substring(2, 2)), System.Convert.ToInt32(sDate.Substring(0, 2)));
            DateTime time2 = new DateTime();
            if (bDeb)
            {
                time2 = time.AddDays(-1.0);
            }
            if (bFin)
            {
                time2 = time.AddDays(1.0);
            }
            return (time2.Day.ToString(eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x87a0)) + time2.Month.ToString(eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x87a8)) + time2.Year.ToString(eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x87b0)));
        }

        public static string CheminApplication
        {
            get
            {
                return cheminApplication;
            }
            set
            {
                cheminApplication = value;
            }
        }
    }
}
