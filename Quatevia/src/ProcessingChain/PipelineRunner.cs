/*
 * Runs the first two stages of the processing chain; each step shows a warning box and returns
 * false at the first call that fails. Step 1 first calls the step-1 log and error handling, then
 * sorts the annual and PMSI hospital files. It then merges the step-1 log and error files and
 * calls the external step-1 routine, whose returned path must exist. Step 2 sorts those same log
 * and error files and passes them to the external step-2 routine, so it relies on step 1 having
 * run before it.
 */
using System.Windows.Forms;
using Quatevia.Pmsi.Paprica.Tri;
using Quatevia.Pmsi.Paprica.Dgf.Metier;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite;

namespace ProcessingChain
{
    internal class PipelineRunner
    {
        public static bool RunStep1()
        {
            Util.GestionLogErrEtape1();
            if (!Trier.TrtAnoHosp())
            {
                MessageBox.Show("Pb tri annuel hospital.", "Tri des fichiers", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            if (!Trier.TrtHospPmsi())
            {
                MessageBox.Show(@"Pb concaténation fichier hospital PMSI", "Tri des fichiers", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // The returned string is used as a file path, and a missing file is reported as an
            // empty hospital file, which stops the step.
            string fichierHospital = PreparerFichierHospital();
            if (!Util.ExisteFichier(fichierHospital))
            {
                MessageBox.Show("Le fichier hospital est vide.", "Exécution ARH", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        public static bool RunStep2()
        {
            if (!Trier.TriAnoPmsi(FicAppli.Chainage.LogEtape1, FicAppli.Chainage.ErrEtape1))
            {
                MessageBox.Show("Pb tri final Log et Err.", "Tri des fichiers", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // This call is reached only after the sort has succeeded, and a false result is
            // reported as errors in the LOG/ERR files.
            if (!AppelDllExternes.AppEtap2(RepAppli.Demarrage, Moteur.ChaineRacineNomTraitement, FicAppli.Chainage.LogEtape1, FicAppli.Chainage.ErrEtape1))
            {
                MessageBox.Show("Erreurs dans les fichiers LOG/ERR : copiez les fichiers fmd ASIP se trouvant dans le repertoire ASIP pour l'utilitaire 1 \n\ndans le répertoire\n\r\n" + RepAppli.Demarrage, "Erreurs ANO", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the merge on the step-1 log file and then on the error file before the external
        /// step-1 call, which receives the error file and returns the hospital file path.
        /// </summary>
        public static string PreparerFichierHospital()
        {
            Util.FusionAnohHospp(FicAppli.Chainage.LogEtape1);
            Util.FusionAnohHospp(FicAppli.Chainage.ErrEtape1);
            return AppelDllExternes.AppEtap1(RepAppli.Demarrage, RepAppli.Wks, FicAppli.Chainage.ErrEtape1);
        }
    }
}
