using Ini;
using System;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier.Anonymisation
{
    /// <summary>
    /// Writes the file locations for one run into the application's configuration file, then calls
    /// the external library that builds the summary from those settings.
    /// </summary>
    public class GenererRAPSS
    {
        public static bool AppelLibRapss()
        {
            string path;
            string str3;
            // The configuration file sits in the startup folder, which is also passed to the
            // library, so both are read from the same place.
            IniFile file = new IniFile(RepAppli.Demarrage + Cst.Globales.fichierIni);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x425C), StringResources.StringLookup.GetString(0x426E), Moteur.FichierRPSS);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x4288), StringResources.StringLookup.GetString(0x429A), Moteur.FichierRPSSFiltreTrie);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x42B4), StringResources.StringLookup.GetString(0x42C6), Moteur.FichierRAPSS);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x42E0), StringResources.StringLookup.GetString(0x42F2), Moteur.FichierDiff);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x4304), StringResources.StringLookup.GetString(0x4316), Moteur.FichierLog);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x4326), StringResources.StringLookup.GetString(0x4338), RepAppli.Tables);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x4348), StringResources.StringLookup.GetString(0x435A), Moteur.FichierErrBloq);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x4372), StringResources.StringLookup.GetString(0x4384), Moteur.FichierErrNonBloq);
            // The nursing-home agreement file is written only once the agreements are validated;
            // otherwise the key is written empty, so no file from an earlier run is used.
            if (Moteur.BoolConvEHPAValidees)
            {
                file.IniWriteValue(StringResources.StringLookup.GetString(0x43A2), StringResources.StringLookup.GetString(0x43B4), FicAppli.ConvEHPA.ficConvEhpaGenere);
            }
            else
            {
                file.IniWriteValue(StringResources.StringLookup.GetString(0x43CE), StringResources.StringLookup.GetString(0x43E0), "");
            }
            file.IniWriteValue(StringResources.StringLookup.GetString(0x43FA), StringResources.StringLookup.GetString(0x440C), Moteur.FichierEHPAJoursSuppr);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x4434), StringResources.StringLookup.GetString(0x4446), RepAppli.FichComp + StringResources.StringLookup.GetString(0x4468));
            file.IniWriteValue(StringResources.StringLookup.GetString(0x448E), StringResources.StringLookup.GetString(0x44A0), RepAppli.FichComp + StringResources.StringLookup.GetString(0x44BC));
            file.IniWriteValue(StringResources.StringLookup.GetString(0x44DC), StringResources.StringLookup.GetString(0x44EE), Moteur.FichierTRA);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x44FE), StringResources.StringLookup.GetString(0x4510), Moteur.FichierSTA);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x4520), StringResources.StringLookup.GetString(0x4532), Moteur.FichierLEGTmp);
            // Must run before the library call, which receives the folder and file names it
            // produces.
            ControlerAnnee(out path, out str3);
            // Status, period and year are strings converted with Convert.ToInt32, so a non-numeric
            // value throws before the library is called. Any non-zero return is reported as
            // failure.
            if (AppelDllExternes.AppGenrapss(RepAppli.Demarrage, path, str3, Convert.ToInt32(Moteur.ChaineStatut), Moteur.ChaineNoFiness, Convert.ToInt32(Moteur.ChainePeriode), Convert.ToInt32(Moteur.ChaineAnnee)) != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the folder and file names for the chosen year; the file name is the period's
        /// entry from the table followed by the year.
        /// </summary>
        private static void ControlerAnnee(out string cheminRepTableau, out string nomTableauFichier)
        {
            // The table is filled only for one year value. For any other year it stays null and
            // the last line throws.
            string[] strArray = null;
            if (Moteur.ChaineAnnee == StringResources.StringLookup.GetString(0x4542))
            {
                // Thirteen entries, indexed directly by the period, so periods 0 to 12 are
                // accepted; 13 or more throws out of range.
                string[] strArray2 = new string[13];
                strArray2[0] = StringResources.StringLookup.GetString(0x454E);
                strArray2[1] = StringResources.StringLookup.GetString(0x455A);
                strArray2[2] = StringResources.StringLookup.GetString(0x4566);
                strArray2[3] = StringResources.StringLookup.GetString(0x4572);
                strArray2[4] = StringResources.StringLookup.GetString(0x457E);
                strArray2[5] = StringResources.StringLookup.GetString(0x458A);
                strArray2[6] = StringResources.StringLookup.GetString(0x4596);
                strArray2[7] = StringResources.StringLookup.GetString(0x45A2);
                strArray2[8] = StringResources.StringLookup.GetString(0x45AE);
                strArray2[9] = StringResources.StringLookup.GetString(0x45BA);
                strArray2[10] = StringResources.StringLookup.GetString(0x45C6);
                strArray2[11] = StringResources.StringLookup.GetString(0x45D2);
                strArray2[12] = StringResources.StringLookup.GetString(0x45DE);
                strArray = strArray2;
            }
            cheminRepTableau = StringResources.StringLookup.GetString(0x45EA) + Moteur.ChaineAnnee;
            nomTableauFichier = strArray[Convert.ToInt32(Moteur.ChainePeriode)] + Moteur.ChaineAnnee;
        }
    }
}
