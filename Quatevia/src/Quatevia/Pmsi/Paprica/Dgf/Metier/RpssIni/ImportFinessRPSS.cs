/*
 * Loads EHPA FINESS numbers from the filtered RPSS file in two methods that share one AccesBD
 * connection built from Moteur.ChaineProviderBddPaprica. ImporterFichierFINESSEHPA converts the
 * file to CSV with any2csv and a format file, then imports the CSV. GenererTableFINESS_EHPA reads
 * table_import, which it does not fill itself. It checks each distinct FINESS with
 * Finess.VerifierFiness, inserts the valid ones into FINESS_EHPA and logs the others. Both methods
 * report errors in a message box and return false instead of throwing.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Quatevia.Utils;
using QUATEVIA.API.PP.UTILS.BD;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier.RpssIni
{
    /// <summary>
    /// Import des FINESS des EHPA cités dans le fichier RPSS filtré
    /// </summary>
    public class ImportFinessRPSS
    {
        private AccesBD accesBD;

        public ImportFinessRPSS()
        {
            accesBD = new AccesBD(Moteur.ChaineProviderBddPaprica);
        }

        /// <summary>
        /// Le RPSS filtré passe en CSV par any2csv, puis dans table_import.
        /// </summary>
        public bool ImporterFichierFINESSEHPA()
        {
            any2csv.AnyToCsv convertisseur = new any2csv.AnyToCsv();
            try
            {
                // A return code of 0 from any2csv counts as success; because of &&, the database
                // import is not attempted when conversion fails.
                if (convertisseur.lance_any2csv(Moteur.FichierRPSSFiltre, FicAppli.RPSS.nomFicCsvImportRPSSEHPA, RepAppli.Fmt, FicAppli.RPSS.ficFmtRPSSEHPA) == 0
                    && accesBD.ImporterFichier(FicAppli.RPSS.ficCsvImportRPSSEHPA, "ecr_import", Cst.Globales.baseAccess))
                {
                    return true;
                }
                MessageBox.Show("Les FINESS EHPA du fichier RPSS n'ont pas pu être importés.", "Import des FINESS EHPA", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Erreur à l'import des FINESS EHPA du fichier RPSS." + Environment.NewLine + Environment.NewLine + exception.Message,
                    "Import des FINESS EHPA", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Remplit FINESS_EHPA avec les FINESS EHPA valides ; les invalides vont au log d'erreur.
        /// Faux quand aucun FINESS EHPA n'est trouvé.
        /// </summary>
        public bool GenererTableFINESS_EHPA()
        {
            DataTable datatable = null;
            StreamWriter writer = null;
            try
            {
                // Emptied first so a rerun does not keep earlier FINESS. The delete stays in
                // effect even if a later step fails.
                accesBD.doREQ_ACT("delete from FINESS_EHPA");
                // DISTINCT and the trimmed-blank filter drop empty and repeated values, so each
                // FINESS is checked and logged once; the value read is the stored one, not the
                // trimmed one.
                datatable = accesBD.doREQ_SEL_DT("select distinct FINESS_EHPA from table_import where trim(FINESS_EHPA) <> ''", "FINESS_EHPA");
                // Overwritten on each run, so the log only holds this run's invalid numbers.
                writer = new StreamWriter(FicAppli.RPSS.ficLogErrFinessEHPA, false, Encoding.Default);
                foreach (DataRow dr in datatable.Rows)
                {
                    string finess = dr[0].ToString();
                    if (Finess.VerifierFiness(finess))
                    {
                        accesBD.doREQ_ACT("insert into FINESS_EHPA (FINESS) values (?)", finess);
                    }
                    else
                    {
                        writer.WriteLine("FINESS EHPA invalide : " + finess);
                        // Only ever set to true here, never reset in this method.
                        Moteur.FinessEHPAnonValides = true;
                    }
                }
                // Counts valid and invalid rows alike. For example, rows {A valid, B invalid} give
                // one insert, one log line and true; if every row is invalid the result is still
                // true with FINESS_EHPA empty; no rows gives false and an empty log.
                Moteur.BooleenPresenceFinessEHPA = datatable.Rows.Count > 0;
                return Moteur.BooleenPresenceFinessEHPA;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Erreur à la création de la table des FINESS EHPA." + Environment.NewLine + Environment.NewLine + exception.Message,
                    "Import des FINESS EHPA", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            finally
            {
                // Runs on success and on error alike; either object is null if the failure came
                // before it was created.
                if (writer != null)
                {
                    writer.Close();
                }
                if (datatable != null)
                {
                    datatable.Dispose();
                }
            }
        }
    }
}
