/*
 * Imports an EHPA convention file into the database and checks its content before it is copied
 * into CONV_EHPA. The automatic path converts the source file to CSV with any2csv, then empties
 * differences and loads that CSV through the shared AccesBD. The entry path,
 * GenererTableCONV_EHPA, runs these steps in order: an amount adjustment on ehpa_convention_2017,
 * the Finess key check into ERREURS, a non-empty test on differences, the forfait soins check and
 * the date checks. It ends by copying into CONV_EHPA and dropping table_import. The checks append
 * their findings to the log file FicAppli.ConvEHPA.ficLogErr, each opening and closing its own
 * writer, and a failing step shows a message box and returns false so the two orchestrating
 * methods stop there.
 */
using System;
using System.IO;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Text;
using System.Windows.Forms;
using Quatevia.Utils;
using QUATEVIA.API.PP.UTILS.BD;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier.EHPA
{
    /// <summary>
    /// Classe reprenant les traitements à faire pour import de la convention EHPA FW70.
    /// </summary>
   public class ImportConvention
    {
        #region Constructeurs
       /// <summary>
       /// Created once per instance and shared by every instance method, so all the statements of
       /// one import go through the same AccesBD object.
       /// </summary>
       private AccesBD accesBD; 
        /// <summary>
        /// Builds the AccesBD from Moteur.ChaineProviderBddPaprica; the static CSV step is the only
        /// member that does not use it.
        /// </summary>
        public ImportConvention()
        {
            //Creation d'une connexion
            accesBD = new AccesBD(Moteur.ChaineProviderBddPaprica);
        }
        #endregion
        #region Méthode du module de récupération automatique
        /// <summary>
        /// Réalise l'import automatique de la convention EHPA FW70.
        /// </summary>
        /// <returns></returns>
        public bool ImporterFichierConvEHPA()
        {
            // Etape 1 = création du csv
            if (!CreerFicCsvConvEHPA())
            {
                // The CSV step has already shown its message, and the table step is skipped
                // because it reads the CSV that this step writes.
                return false;
            }
            // Etape 2 = creation de la table CVG dans la bdd
            if (!CreerTableImportConvEHPA())
            {
                // No second message here, since the failing step showed its own.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Static because it touches no table: any2csv reads FicAppli.ConvEHPA.ficImportEpure and
        /// writes nomFicCsvImportConvEHPA, guided by the format file ficFmtConvEHPA from the
        /// RepAppli.Fmt folder.
        /// </summary>
        public static bool CreerFicCsvConvEHPA()
        {
            any2csv.AnyToCsv convertisseur = new any2csv.AnyToCsv();
            string ks;
            try
            {
                // Any exception thrown by the converter ends up in the catch below, which turns it
                // into a dialog and a false result.
                convertisseur.lance_any2csv(FicAppli.ConvEHPA.ficImportEpure, FicAppli.ConvEHPA.nomFicCsvImportConvEHPA, RepAppli.Fmt, FicAppli.ConvEHPA.ficFmtConvEHPA);
                return true;
            }
            catch (Exception e)
            {
                ks = Cst.Globales.ResourceManager.GetString("messageErreurCreerFicCsvConvEHPA");
                // Two line breaks separate the localized text from the exception message in the
                // dialog.
                ks = ks + System.Environment.NewLine + System.Environment.NewLine + e.Message;
                MessageBox.Show(ks, Cst.Globales.ResourceManager.GetString("messageErreurImportConvEHPA"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// Loads FicAppli.ConvEHPA.ficCsvImportConvEHPA through ImporterFichier with "ecr_import"
        /// and Cst.Globales.baseAccess; a false result and an exception get different messages,
        /// both under the title messageErreurImportConvEHPA.
        /// </summary>
        public bool CreerTableImportConvEHPA()
        {
            // Creation d'une requete
            accesBD.doREQ_ACT("delete from differences");
            // The delete from differences above runs outside the try, so an exception it throws is
            // not caught here and reaches the caller without a dialog.
            string ms;
            try
            {
                // importe le csv dans la base
                if (accesBD.ImporterFichier(FicAppli.ConvEHPA.ficCsvImportConvEHPA, "ecr_import", Cst.Globales.baseAccess))
                {
                    // A true result from ImporterFichier is the only way this method succeeds.
                    return true;
                }
                else
                {
                    // Reached when ImporterFichier returns false without throwing; only the
                    // generic retrieval message is shown, with no further detail.
                    ms = Cst.Globales.ResourceManager.GetString("messageErreurRecuperationDonnees");
                    MessageBox.Show(ms, Cst.Globales.ResourceManager.GetString("messageErreurImportConvEHPA"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            catch (Exception e)
            {
                // An exception from the import has its own text appended after
                // messageErreurCreerTableConvEHPA.
                ms = Cst.Globales.ResourceManager.GetString("messageErreurCreerTableConvEHPA");
                ms = ms + System.Environment.NewLine + System.Environment.NewLine + e.Message;
                MessageBox.Show(ms, Cst.Globales.ResourceManager.GetString("messageErreurImportConvEHPA"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }

        #endregion

        #region Méthode du module de saisie
        
        /// <summary>
        /// The steps run in order and the method stops at the first one that returns false; that
        /// step has already shown its own message. The differences check depends on the
        /// preceding steps having filled that table.
        /// </summary>
        public bool GenererTableCONV_EHPA()
        {
            // One UtilBDD serves both emptiness tests below, on differences and on table_import.
            UtilBDD util = new UtilBDD();

            //on renseigne la variable table
            if (!this.RenseignerTableConvEhpaWks())
            {
                return false;
            }

            // On vérifie si les établissements sont bien des établissements ehpad.
            if (!this.VerifierFiness())
            {
                return false;
            }

            // Runs after VerifierFiness; an empty differences table stops the chain before the
            // forfait soins check, which reads that table.
            if (!util.VerifierTableNonVide("differences"))
            {
                // The message is three resources joined with no separator, the middle one naming
                // the verification step.
                string ms = Cst.Globales.ResourceManager.GetString("messageErreurConvEHPANonGenere");
                ms += Cst.Globales.ResourceManager.GetString("etape3Verification");
                ms += Cst.Globales.ResourceManager.GetString("messageErreurConvEHPANonGenere2");
                MessageBox.Show(ms, Cst.Globales.ResourceManager.GetString("titreErreurConvEHPA"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //on vérifie la correspondance entre les types d'établissements et les forfaits soins.
            if (!this.VerifierForfaitSoins())
            {
                return false;
            }

            // On vérifie si les dates de validité du forfait sont correctes.
            if (!this.VerifierDatesImport())
            {
                return false;
            }

            // A non-empty table_import is what leads to the copy, although the copy itself reads
            // ehpa_convention_2017, not table_import.
            if (util.VerifierTableNonVide("table_import"))
            {
                if (this.RenseignerTableCONV_EHPA())
                {
                    // table_import is dropped only after a successful copy; if the copy fails it
                    // shows its own message, the table is kept, and this method still returns
                    // true.
                    accesBD.doREQ_ACT("drop table table_import");
                }
            }
            else
            {
                // When table_import is empty, for instance after the date checks deleted every
                // row, the flag Moteur.BooleenSaisirConvEHPA is raised instead of copying, and the
                // method still reports success.
                Moteur.BooleenSaisirConvEHPA = true;
            }
            return true;
        }

        // Cette methode insere les valeurs de la convention dans la table temporaire.
        public bool RenseignerTableConvEhpaWks()
        {
            string ms;
            // The two updates are separate statements: if the second one throws, the change made
            // by the first one stays in ehpa_convention_2017.
            try
            {
                //petit rustine pour regler le probleme des supplement pef du spess 
                accesBD.doREQ_ACT("update ehpa_convention_2017 set ehpa_convention_2017.ehpad=0 WHERE ehpa_convention_2017.id_type_etablissement=2");

                //petit rustine pour regler le probleme des montants pour les gir
                accesBD.doREQ_ACT("update ehpa_convention_2017 set ehpa_convention_2017.montant = (select montant/7.35  from ehpa_convention_2017 where ehpa_convention_2017.id_type_etablissement =2 and ehpa_convention_2017.classe_ressource = 'T1' and ehpa_convention_2017.type_tarif = 'GIR1')  where ehpa_convention_2017.id_type_etablissement<>2");
                // Worked example for the second update: if the type 2 row with classe_ressource
                // 'T1' and type_tarif 'GIR1' holds 73.5, every row whose id_type_etablissement is
                // not 2 gets montant 73.5 / 7.35 = 10, the same value for all of them, while type
                // 2 rows keep their amounts.
                return true;
            }
            catch (Exception exc)
            {
                // The exception text follows the localized message, under titreErreurConvEHPA like
                // the other entry-path steps.
                ms = Cst.Globales.ResourceManager.GetString("messageErreurRenseignerTableConvEhpaWks");
                ms = ms + System.Environment.NewLine + System.Environment.NewLine + exc.Message;
                MessageBox.Show(ms, Cst.Globales.ResourceManager.GetString("titreErreurConvEHPA"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// Replaces the whole content of CONV_EHPA with ehpa_convention_2017; "select *" fills
        /// columns by position, so both tables need the same columns in the same order.
        /// </summary>
        public bool RenseignerTableCONV_EHPA()
        {
            string mr;
            string req_info_CONV_EHPA;
            try
            {
                req_info_CONV_EHPA = "delete from CONV_EHPA";
                // The delete runs first so rows from an earlier run are not kept next to the new
                // ones; if the insert then throws, the delete has already been sent.
                accesBD.doREQ_ACT(req_info_CONV_EHPA);
                req_info_CONV_EHPA = "insert into CONV_EHPA select * from ehpa_convention_2017";
                accesBD.doREQ_ACT(req_info_CONV_EHPA);
                return true;
            }
            catch (Exception e)
            {
                mr = Cst.Globales.ResourceManager.GetString("messageErreurRenseignerTableCONV_EHPA");
                mr = mr + System.Environment.NewLine + System.Environment.NewLine + e.Message;
                MessageBox.Show(mr, Cst.Globales.ResourceManager.GetString("titreErreurConvEHPA"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// Same load as CreerTableImportConvEHPA but from ficCsvRenseigneConvEHPA, with the delete
        /// of differences inside the try and dialogs titled titreCreerTableCer750.
        /// </summary>
        public bool CreerTableConvEHPA()
        {
            string ms;
            try
            {
                accesBD.doREQ_ACT("delete from differences");

                // importe le csv dans la base
                if (accesBD.ImporterFichier(FicAppli.ConvEHPA.ficCsvRenseigneConvEHPA, "ecr_import", Cst.Globales.baseAccess))
                {
                    return true;
                }
                else
                {
                    ms = Cst.Globales.ResourceManager.GetString("messageErreurRecuperationDonnees");
                    MessageBox.Show(ms, Cst.Globales.ResourceManager.GetString("titreCreerTableCer750"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            catch (Exception e)
            {
                ms = Cst.Globales.ResourceManager.GetString("messageErreurCreerTableConvEHPA");
                ms = ms + System.Environment.NewLine + System.Environment.NewLine + e.Message;
                MessageBox.Show(ms, Cst.Globales.ResourceManager.GetString("titreCreerTableCer750"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }
        #endregion

        // Double les apostrophes d'une valeur insérée dans une requete.
        private static string EchapperSql(string valeur)
        {
            // Example: "l'unité" becomes "l''unité", which a quoted SQL literal reads back as a
            // single apostrophe; null comes back as null.
            return valeur == null ? null : valeur.Replace("'", "''");
        }

       // Cette methode verifie le numéro Finess des établissements à l'aide de la clé de controle
        // dans le cas contraire, les lignes concernées sont écrites dans le fichier des contrôles d'erreurs.
        public bool VerifierFiness()
        {


            // Declaration des variables.
            StreamWriter writer = null;
            // datatable holds the imported rows, datatable2 the ERREURS rows read back for one bad
            // identifier.
            System.Data.DataTable datatable = null;
            System.Data.DataTable datatable2 = null;
            System.Data.DataRow dr;
            System.Data.DataRow dr2;
            string id_prov;
            string req_info_CONV_EHPA;
            int i;
            int j;
            // Holds only identifiers that failed the key check: the && in the test below calls Add
            // only after VerifierFiness returns false, and Add returns false for an identifier
            // already seen.
            System.Collections.Generic.HashSet<string> idVerifies = new System.Collections.Generic.HashSet<string>();

            string ms;

            try
            {
                // Reecriture du fichier qui contient les controles d'erreurs effectués.
                writer = new StreamWriter(FicAppli.ConvEHPA.ficLogErr, true, System.Text.Encoding.Default);
                // The log file is opened in append mode, so these header lines follow whatever
                // earlier runs and earlier steps wrote.
                writer.WriteLine(Cst.Globales.ResourceManager.GetString("fichierErreurEntete"));
                writer.WriteLine(Cst.Globales.ResourceManager.GetString("df"));
                writer.WriteLine(Cst.Globales.ResourceManager.GetString("Id_fournisseur"));
                writer.WriteLine(Cst.Globales.ResourceManager.GetString("Pef"));
               

                // Les erreurs d'un import précédent sont effacées.
                accesBD.doREQ_ACT("delete from ERREURS");

                // On récupére les numéros Finess des établissements EHPAD dans notre fichier.
                req_info_CONV_EHPA = "select ID_FOURNISSEUR,CODE_EHPAD_EHPA,PEF,CAPACITE from table_import";
                // Only the four columns later copied to ERREURS are read, and column 0,
                // ID_FOURNISSEUR, is the one checked.
                datatable = accesBD.doREQ_SEL_DT(req_info_CONV_EHPA, StringResources.StringLookup.ynjP2KCq8(38710));

                // Pour chaque ligne on véfifie le Numéro Finess de cette décision à l'aide de la clé de controle.
                for (i = 0; i < datatable.Rows.Count; i++)
                {
                    dr = datatable.Rows[i];
                    // A valid identifier is never put in the set, so each of its rows is checked
                    // again; a bad one is handled on its first row only, so three rows with the
                    // same bad identifier give one insert of three rows and three log lines.
                    id_prov = dr[0].ToString();

                    // Si la clé de controle ne correspond pas, on insere la ligne erroné dans la table ERREUR.
                    if (!Finess.VerifierFiness(id_prov) && idVerifies.Add(id_prov))
                    {
                        // Every table_import row with this identifier is copied into ERREURS, once:
                        // the later rows of the same identifier are skipped.
                        req_info_CONV_EHPA = "insert into ERREURS SELECT table_import.ID_FOURNISSEUR, table_import.CODE_EHPAD_EHPA, table_import.PEF, table_import.CAPACITE FROM table_import where ID_FOURNISSEUR = '" + EchapperSql(id_prov) + "'";
                        accesBD.doREQ_ACT(req_info_CONV_EHPA);

                        // On enregistre les mêmes lignes dans un fichier texte.
                        req_info_CONV_EHPA = "SELECT ERREURS.ID_FOURNISSEUR, ERREURS.CODE_EHPAD_EHPA, ERREURS.PEF, ERREURS.CAPACITE ";
                        // Because ERREURS was emptied at the start and each identifier is inserted
                        // once, this read-back returns exactly the rows just inserted for it.
                        req_info_CONV_EHPA = req_info_CONV_EHPA + "FROM ERREURS WHERE ERREURS.ID_FOURNISSEUR = '" + EchapperSql(id_prov) + "'";

                        datatable2 = accesBD.doREQ_SEL_DT(req_info_CONV_EHPA, StringResources.StringLookup.ynjP2KCq8(39022));

                        for (j = 0; j < datatable2.Rows.Count; j++)
                        {
                            dr2 = datatable2.Rows[j];
                            // Each log line fills the resource format enregistrementfichierLogErr2
                            // with the four columns in select order.
                            writer.WriteLine(Cst.Globales.ResourceManager.GetString("enregistrementfichierLogErr2"), dr2[0].ToString(), dr2[1].ToString(), dr2[2].ToString(), dr2[3].ToString());
                        }
                    }
                }
                 // Returns true even when bad identifiers were found; false only comes from an
                 // exception.
                 return true;
            }
            catch (Exception e)
            {
                // An exception ends the scan at once; rows already inserted into ERREURS stay
                // there.
                ms = Cst.Globales.ResourceManager.GetString("messageErreureEhpad");
                ms = ms + System.Environment.NewLine + System.Environment.NewLine + e.Message;
                MessageBox.Show(ms, Cst.Globales.ResourceManager.GetString("titreErreurConvEHPA"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            finally
            {
                // On ferme proprement nos tables.
                if (writer != null)
                {
                    // Closing in the finally flushes the lines written before an exception as
                    // well.
                    writer.Close();
                }
                if (datatable2 != null)
                {
                    datatable2.Dispose();

                }
                if (datatable != null)
                {
                    datatable.Dispose();

                }

            }
        }
        // Cette methode verifie la correspondance entre les types d'établissements et les forfaits soins.
        // les lignes concernées sont écrites dans le fichier des contrôles d'erreurs.
        public bool VerifierForfaitSoins()
        {

            string req_info_CONV_EHPA;
            StreamWriter writer = null;
            System.Data.DataTable datatable = null;
            System.Data.DataRow dr;
            string ms;
            try
            {
                // Appends its own section header to the same log file that VerifierFiness wrote
                // to.
                writer = new StreamWriter(FicAppli.ConvEHPA.ficLogErr, true, System.Text.Encoding.Default);
                writer.WriteLine(Cst.Globales.ResourceManager.GetString("fichierErreurVerificationForfaitSoins"));
                writer.WriteLine(Cst.Globales.ResourceManager.GetString("fichierErreurForfaitSoins2"));
                writer.WriteLine(Cst.Globales.ResourceManager.GetString("ForfaitSoins3"));
                writer.WriteLine(Cst.Globales.ResourceManager.GetString("AppreciationGlobale3"));

                req_info_CONV_EHPA = "SELECT differences.ID_FOURNISSEUR, differences.CODE_EHPAD_EHPA, differences.PEF, differences.capacite " +
                    "FROM differences WHERE (((differences.Id_differences)<>1))";

                accesBD.doREQ_ACT(req_info_CONV_EHPA);

                // The rows to log come from the statement stored in the resource
                // fichierErreurForfaitSoins5, not from a string built in this method.
                req_info_CONV_EHPA = Cst.Globales.ResourceManager.GetString("fichierErreurForfaitSoins5");

                datatable = accesBD.doREQ_SEL_DT(req_info_CONV_EHPA, StringResources.StringLookup.ynjP2KCq8(40370));
                for (int i = 0; i < datatable.Rows.Count; i++)
                {
                    dr = datatable.Rows[i];
                    // Each row is written with the format fichierErreurForfaitSoins4 and its first
                    // four columns.
                    writer.WriteLine(Cst.Globales.ResourceManager.GetString("fichierErreurForfaitSoins4"), dr[0].ToString(), dr[1].ToString(), dr[2].ToString(), dr[3].ToString());
                }
                // Reports success whatever the number of rows found, because the rows are only
                // written to the log.
                return true;
            }
            catch (Exception e)
            {
                ms = Cst.Globales.ResourceManager.GetString("messageErreurForfaitSoins");
                ms = ms + System.Environment.NewLine + System.Environment.NewLine + e.Message;
                MessageBox.Show(ms, Cst.Globales.ResourceManager.GetString("titreErreurConvEHPA"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            finally
            {
                // On ferme proprement nos tables.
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
        // Cette methode verifie que les dates de validité du forfait sont correctes.
        // dans le cas contraire, les lignes concernées sont écrites dans le fichier des contrôles d'erreurs.

        public bool VerifierDatesImport()
        {
            // d and f hold the start and end of the outer row, h the start of the inner row, and
            // bFlag whether a row failed a date test.
            System.IO.StreamWriter writer = null;
            System.Data.DataTable dataTable = null;
            System.Data.DataTable dataTable2 = null;
            System.Data.DataRow dr;
            System.Data.DataRow dr2;
            string reqMaj;
            string condition;
            string date;
            bool bFlag;
            int i;
            int j;
            int k;
            int d;
            int f;
            int h;
            string ms;

            try
            {
                // The method writes four sections in turn to the same log: format errors,
                // unreadable dates, rows matching the resource condition, and overlapping periods.
                writer = new System.IO.StreamWriter(FicAppli.ConvEHPA.ficLogErr, true, System.Text.Encoding.Default);

                writer.WriteLine(Cst.Globales.ResourceManager.GetString("fichierErreurVerificationDate"));
                writer.WriteLine(Cst.Globales.ResourceManager.GetString("fichierErreurDate2"));
                writer.WriteLine(Cst.Globales.ResourceManager.GetString("fichierErreurDate3"));
                writer.WriteLine(Cst.Globales.ResourceManager.GetString("fichierErreurDate4"));
                

                // On verifie si les dates de début de validité et celle de fin de validité sont au bon format.
                reqMaj = "delete from Date_Err";
                // Date_Err is emptied before the resource statements below run.
                accesBD.doREQ_ACT(reqMaj);

                // Both arguments come from resources, and each returned row is logged with its
                // first four columns.
                dataTable = accesBD.doREQ_SEL_DT(Cst.Globales.ResourceManager.GetString("insertionDate_ErrSql1"), Cst.Globales.ResourceManager.GetString("insertionDate_ErrSql2"));

                for (i = 0; i < dataTable.Rows.Count; i++)
                {
                    dr = dataTable.Rows[i];
                    writer.WriteLine(Cst.Globales.ResourceManager.GetString("fichierErreurDate5"), dr[0].ToString(), dr[1].ToString(), dr[2].ToString(), dr[3].ToString());
                }
                // These deletes come after the logging above and remove rows with a null start
                // date or a null or empty TXOCCPNCL, so the later checks and the table_import test
                // in GenererTableCONV_EHPA never see them.
                reqMaj = "delete from table_import where DATE_DEBUT_VALIDITE IS NULL";
                accesBD.doREQ_ACT(reqMaj);
                reqMaj = "delete from table_import where TXOCCPNCL IS NULL";
                accesBD.doREQ_ACT(reqMaj);
                // In SQL a NULL and an empty string are separate cases, so TXOCCPNCL needs both
                // deletes.
                reqMaj = "delete from table_import where TXOCCPNCL = ''";
                accesBD.doREQ_ACT(reqMaj);

                // On verifie que les dates lues sont des dates valides.
                writer.WriteLine();
                writer.WriteLine(StringResources.StringLookup.ynjP2KCq8(42042));
                writer.WriteLine(StringResources.StringLookup.ynjP2KCq8(42192));
                writer.WriteLine(StringResources.StringLookup.ynjP2KCq8(42342));
                writer.WriteLine(StringResources.StringLookup.ynjP2KCq8(42492));

                dataTable = accesBD.doREQ_SEL_DT(StringResources.StringLookup.ynjP2KCq8(42666), StringResources.StringLookup.ynjP2KCq8(42798));
                for (i = 0; i < dataTable.Rows.Count; i++)
                {
                    dr = dataTable.Rows[i];
                    // bFlag is reset for each row, so a row with both dates bad still gives a
                    // single statement and a single log line.
                    bFlag = false;
                    // The test works on the column text; a database null becomes an empty string
                    // through ToString.
                    if (!Utilite.Util.IsDate(dr[StringResources.StringLookup.ynjP2KCq8(42844)].ToString()))
                    {
                        bFlag = true;
                    }
                    if (!Utilite.Util.IsDate(dr[StringResources.StringLookup.ynjP2KCq8(42862)].ToString()))
                    {
                        bFlag = true;
                    }
                    if (bFlag)
                    {
                        reqMaj = StringResources.StringLookup.ynjP2KCq8(42880);
                        // The first four columns are escaped with EchapperSql before being spliced
                        // between the literal pieces of the statement.
                        reqMaj = reqMaj + StringResources.StringLookup.ynjP2KCq8(42952) + EchapperSql(dr[0].ToString()) + StringResources.StringLookup.ynjP2KCq8(42976);
                        reqMaj = reqMaj + StringResources.StringLookup.ynjP2KCq8(42982) + EchapperSql(dr[1].ToString()) + StringResources.StringLookup.ynjP2KCq8(43018);
                        reqMaj = reqMaj + StringResources.StringLookup.ynjP2KCq8(43024) + EchapperSql(dr[2].ToString()) + StringResources.StringLookup.ynjP2KCq8(43050);
                        reqMaj = reqMaj + StringResources.StringLookup.ynjP2KCq8(43056) + EchapperSql(dr[3].ToString()) + StringResources.StringLookup.ynjP2KCq8(43082);
                        accesBD.doREQ_ACT(reqMaj);

                        // The row is logged after its statement has run, so a statement that
                        // throws leaves that row out of the log.
                        writer.WriteLine(StringResources.StringLookup.ynjP2KCq8(43088), dr[0].ToString(), dr[1].ToString(), dr[2].ToString(), dr[3].ToString());
                    }
                }

                writer.WriteLine();
                writer.WriteLine(StringResources.StringLookup.ynjP2KCq8(43122));
                writer.WriteLine(StringResources.StringLookup.ynjP2KCq8(43272));
                writer.WriteLine(StringResources.StringLookup.ynjP2KCq8(43422));
                writer.WriteLine(StringResources.StringLookup.ynjP2KCq8(43572));

                // The same condition string is appended to three statements, an action, a select
                // for the log and a final action, so all three work on the same rows.
                reqMaj = Cst.Globales.ResourceManager.GetString("verifierDonneesImportrequeteSql1");
                condition = Cst.Globales.ResourceManager.GetString("verifierDonneesImportrequeteSql1_1");
                condition += Cst.Globales.ResourceManager.GetString("verifierDonneesImportrequeteSql1_2");
                reqMaj += condition;
                accesBD.doREQ_ACT(reqMaj);

                // This must run before the delete below, otherwise the rows to log would already
                // be gone.
                reqMaj = Cst.Globales.ResourceManager.GetString("verifierDonneesImportrequeteSql2");
                reqMaj += condition;
                dataTable = accesBD.doREQ_SEL_DT(reqMaj, StringResources.StringLookup.ynjP2KCq8(44226));
                for (i = 0; i < dataTable.Rows.Count; i++)
                {
                    dr = dataTable.Rows[i];
                    writer.WriteLine(StringResources.StringLookup.ynjP2KCq8(44272), dr[0].ToString(), dr[1].ToString(), dr[2].ToString(), dr[3].ToString());
                }
                // The last of the three statements reuses condition unchanged.
                reqMaj = StringResources.StringLookup.ynjP2KCq8(44306);
                reqMaj += condition;
                accesBD.doREQ_ACT(reqMaj);

                // On verifie si les périodes de validé des forfaits ne se chevauchent pas.
                writer.WriteLine();

                writer.WriteLine(Cst.Globales.ResourceManager.GetString("fichierErreurChevauchementDate"));
                writer.WriteLine(Cst.Globales.ResourceManager.GetString("fichierErreurChevauchementDate2"));
                writer.WriteLine(Cst.Globales.ResourceManager.GetString("fichierErreurChevauchementdate3"));
                writer.WriteLine(Cst.Globales.ResourceManager.GetString("fichierErreurChevauchementdate4"));
                writer.WriteLine(StringResources.StringLookup.ynjP2KCq8(44924));

                // On recupére la liste des établissements 
                dataTable2 = accesBD.doREQ_SEL_DT(Cst.Globales.ResourceManager.GetString("verifierDonneesImportrequeteSql3"), StringResources.StringLookup.ynjP2KCq8(45222));

                // On parcour la liste des finess en comparant les dates de debut et fin de validité pour vérifier qu'il n'y a pas de chevauchement
                for (i = 0; i < dataTable2.Rows.Count; i++)
                {
                    dr2 = dataTable2.Rows[i];
                    // Column 0 of each row, held in date, is escaped and spliced into the query
                    // that fetches the validity periods to compare.
                    date = dr2[0].ToString();
                    reqMaj = Cst.Globales.ResourceManager.GetString("verifierDonneesImportrequeteSql4");
                    reqMaj += Cst.Globales.ResourceManager.GetString("verifierDonneesImportreqMajSql4_1");
                    reqMaj += Cst.Globales.ResourceManager.GetString("verifierDonneesImportreqMajSql4_2");
                    reqMaj += Cst.Globales.ResourceManager.GetString("verifierDonneesImportreqMajSql4_3");
                    reqMaj = reqMaj + Cst.Globales.ResourceManager.GetString("verifierDonneesImportreqMajSql4_4") + EchapperSql(date) + Cst.Globales.ResourceManager.GetString("verifierDonneesImportreqMajSql4_4_2");


                    // dataTable is reassigned for each row of dataTable2.
                    dataTable = accesBD.doREQ_SEL_DT(reqMaj, StringResources.StringLookup.ynjP2KCq8(45762));

                    // A single period cannot overlap another, so groups of one row are skipped.
                    if (dataTable.Rows.Count > 1)
                    {
                        // Each pair of rows is compared once, j before k; d and f are read from
                        // row j before dr is moved on to row k.
                        for (j = 0; j < dataTable.Rows.Count; j++)
                        {
                            dr = dataTable.Rows[j];
                            // Convert.ToInt32 needs whole-number text; any other text throws and
                            // ends the method with the dates message.
                            d = Convert.ToInt32(dr[Cst.Globales.ResourceManager.GetString("finessDebutValdite")].ToString());
                            f = Convert.ToInt32(dr[Cst.Globales.ResourceManager.GetString("finessFinValdite")].ToString());
                            for (k = j + 1; k < dataTable.Rows.Count; k++)
                            {
                                dr = dataTable.Rows[k];
                                h = Convert.ToInt32(dr[Cst.Globales.ResourceManager.GetString("finessDebutValdite")].ToString());

                                // Inclusive overlap test: end of k >= start of j and end of j >=
                                // start of k. For example, 10..20 and 15..30 overlap, 10..20 and
                                // 21..30 do not since 20 < 21, and 10..20 and 20..30, which share
                                // one bound, count as overlapping.
                                if (Convert.ToInt32(dr[Cst.Globales.ResourceManager.GetString("finessfinValdite2")].ToString()) >= d && f >= h)
                                {
                                    // Only row k, which dr now points to, goes into the statement
                                    // and the log line; row j is handled only when it appears as k
                                    // in another pair, so with three mutually overlapping rows the
                                    // second is handled once and the third twice.
                                    reqMaj = Cst.Globales.ResourceManager.GetString("verifierDonneesImportreqMajSql5");
                                    reqMaj = reqMaj + Cst.Globales.ResourceManager.GetString("verifierDonneesImportreqMajSql5_2") + EchapperSql(date) + Cst.Globales.ResourceManager.GetString("verifierDonneesImportreqMajSql5_3");
                                    reqMaj = reqMaj + Cst.Globales.ResourceManager.GetString("verifierDonneesImportreqMajSql5_4") + EchapperSql(dr[StringResources.StringLookup.ynjP2KCq8(46064)].ToString()) + Cst.Globales.ResourceManager.GetString("verifierDonneesImportreqMajSql4_3");
                                    reqMaj = reqMaj + Cst.Globales.ResourceManager.GetString("verifierDonneesImportreqMajSql5_5") + EchapperSql(dr[StringResources.StringLookup.ynjP2KCq8(46124)].ToString()) + Cst.Globales.ResourceManager.GetString("verifierDonneesImportreqMajSql5_6");
                                    accesBD.doREQ_ACT(reqMaj);

                                    writer.WriteLine(Cst.Globales.ResourceManager.GetString("filessChevauchement_2"), dr[0].ToString(), dr[1].ToString(), dr[2].ToString(), dr[3].ToString());
                                }
                            }
                        }
                    }
                }
                // Returns true even when errors were logged; the rows concerned are only marked by
                // the statements and written to the log.
                return true;
            }
            catch (Exception e)
            {
                // The deletes already done on table_import are not undone when an exception lands
                // here.
                ms = Cst.Globales.ResourceManager.GetString("messageErreurDates");
                ms = ms + System.Environment.NewLine + System.Environment.NewLine + e.Message;
                MessageBox.Show(ms, Cst.Globales.ResourceManager.GetString("titreErreurConvEHPA"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }


            finally
            {
                // On ferme proprement nos tables.
                if (writer != null)
                {
                    // Closing in the finally keeps the sections written before an exception in the
                    // log.
                    writer.Close();
                }
                if (dataTable != null)
                {
                    dataTable.Dispose();

                }
                if (dataTable2 != null)
                {
                    dataTable2.Dispose();

                }

            }

        }
    }

}
