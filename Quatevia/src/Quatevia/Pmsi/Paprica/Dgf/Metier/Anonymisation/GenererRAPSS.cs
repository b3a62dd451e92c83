/*
 * Records the engine's working file paths and settings in the application's INI file, then runs an
 * external routine through AppelDllExternes.AppGenrapss. AppelLibRapss writes every entry first
 * and then calls ControlerAnnee for the two extraction dates. It passes those dates to the routine
 * along with the start-up directory, status, Moteur.ChaineNoFiness, period and year. The method
 * returns true only when that routine returns zero.
 */
using Ini;
using System;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier.Anonymisation
{
    public class GenererRAPSS
    {
        public static bool AppelLibRapss()
        {
            string dateDebut;
            string dateFin;
            // The path is a plain concatenation, so RepAppli.Demarrage must already end with a
            // separator for the INI file to land inside that directory.
            IniFile file = new IniFile(RepAppli.Demarrage + Cst.Globales.fichierIni);
            // Each section and key name comes from the string resources; write results are
            // discarded, so a failed write does not stop the method.
            file.IniWriteValue(StringResources.StringLookup.GetString(0x425C), StringResources.StringLookup.GetString(0x426E), Moteur.FichierRPSS);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x4288), StringResources.StringLookup.GetString(0x429A), Moteur.FichierRPSSFiltreTrie);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x42B4), StringResources.StringLookup.GetString(0x42C6), Moteur.FichierRAPSS);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x42E0), StringResources.StringLookup.GetString(0x42F2), Moteur.FichierDiff);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x4304), StringResources.StringLookup.GetString(0x4316), Moteur.FichierLog);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x4326), StringResources.StringLookup.GetString(0x4338), RepAppli.Tables);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x4348), StringResources.StringLookup.GetString(0x435A), Moteur.FichierErrBloq);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x4372), StringResources.StringLookup.GetString(0x4384), Moteur.FichierErrNonBloq);
            // With validated EHPA conventions the generated conventions file is recorded;
            // otherwise an empty value is written, and that branch looks up its own section and
            // key ids.
            if (Moteur.BoolConvEHPAValidees)
            {
                file.IniWriteValue(StringResources.StringLookup.GetString(0x43A2), StringResources.StringLookup.GetString(0x43B4), FicAppli.ConvEHPA.ficConvEhpaGenere);
            }
            else
            {
                file.IniWriteValue(StringResources.StringLookup.GetString(0x43CE), StringResources.StringLookup.GetString(0x43E0), "");
            }
            file.IniWriteValue(StringResources.StringLookup.GetString(0x43FA), StringResources.StringLookup.GetString(0x440C), Moteur.FichierEHPAJoursSuppr);
            // These two values are file names from the resources appended to the RepAppli.FichComp
            // directory.
            file.IniWriteValue(StringResources.StringLookup.GetString(0x4434), StringResources.StringLookup.GetString(0x4446), RepAppli.FichComp + StringResources.StringLookup.GetString(0x4468));
            file.IniWriteValue(StringResources.StringLookup.GetString(0x448E), StringResources.StringLookup.GetString(0x44A0), RepAppli.FichComp + StringResources.StringLookup.GetString(0x44BC));
            file.IniWriteValue(StringResources.StringLookup.GetString(0x44DC), StringResources.StringLookup.GetString(0x44EE), Moteur.FichierTRA);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x44FE), StringResources.StringLookup.GetString(0x4510), Moteur.FichierSTA);
            file.IniWriteValue(StringResources.StringLookup.GetString(0x4520), StringResources.StringLookup.GetString(0x4532), Moteur.FichierLEGTmp);
            // Must run before the library call, which receives the two dates it
            // produces.
            ControlerAnnee(out dateDebut, out dateFin);
            // Convert.ToInt32 throws FormatException for non-numeric status, period or year
            // strings and returns 0 for null; any nonzero result from the routine makes the method
            // return false.
            if (AppelDllExternes.AppGenrapss(RepAppli.Demarrage, dateDebut, dateFin, Convert.ToInt32(Moteur.ChaineStatut), Moteur.ChaineNoFiness, Convert.ToInt32(Moteur.ChainePeriode), Convert.ToInt32(Moteur.ChaineAnnee)) != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the start and end dates of the extraction that the library receives, for the
        /// chosen year; the end date is the period's entry from the table followed by the year.
        /// </summary>
        private static void ControlerAnnee(out string dateDebut, out string dateFin)
        {
            // The table is built only when the year equals one resource value; for any other year
            // it stays null and indexing it below throws NullReferenceException, so callers must
            // keep to that year.
            string[] tablePeriodes = null;
            if (Moteur.ChaineAnnee == StringResources.StringLookup.GetString(0x4542))
            {
                // Thirteen entries give indexes 0 to 12, so the period must parse into that range:
                // period "12" selects the last entry, while "13" throws IndexOutOfRangeException.
                tablePeriodes = new string[13];
                tablePeriodes[0] = StringResources.StringLookup.GetString(0x454E);
                tablePeriodes[1] = StringResources.StringLookup.GetString(0x455A);
                tablePeriodes[2] = StringResources.StringLookup.GetString(0x4566);
                tablePeriodes[3] = StringResources.StringLookup.GetString(0x4572);
                tablePeriodes[4] = StringResources.StringLookup.GetString(0x457E);
                tablePeriodes[5] = StringResources.StringLookup.GetString(0x458A);
                tablePeriodes[6] = StringResources.StringLookup.GetString(0x4596);
                tablePeriodes[7] = StringResources.StringLookup.GetString(0x45A2);
                tablePeriodes[8] = StringResources.StringLookup.GetString(0x45AE);
                tablePeriodes[9] = StringResources.StringLookup.GetString(0x45BA);
                tablePeriodes[10] = StringResources.StringLookup.GetString(0x45C6);
                tablePeriodes[11] = StringResources.StringLookup.GetString(0x45D2);
                tablePeriodes[12] = StringResources.StringLookup.GetString(0x45DE);
            }
            // The start date is a fixed resource prefix followed by the year string, so it changes
            // only with the year.
            dateDebut = StringResources.StringLookup.GetString(0x45EA) + Moteur.ChaineAnnee;
            dateFin = tablePeriodes[Convert.ToInt32(Moteur.ChainePeriode)] + Moteur.ChaineAnnee;
        }
    }
}
