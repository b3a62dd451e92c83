/*
 * Decides whether the number of modified RPSS exceeds five percent of RecordCounters.TotalRecords,
 * and records the answer in Moteur.BooleenNbRPSSModifSup5Pourcent. The archive count from
 * GenerationRapport runs first. Only when it succeeds does the method open the SQLite base, create
 * the temporary table, fill it from SEJOUR and read the summed count into
 * RecordCounters.ModifiedRpssCount. A Finess listed in Moteur.Finness5, which
 * CinqPourCent.RecupFiness fills, never raises the flag. The return value reports whether the
 * check ran, not whether the threshold was passed.
 */
using System;
using System.Data;
using System.Windows.Forms;

using System.Data.SQLite;


using Quatevia.Pmsi.LamdaHad.Donnees;
using Quatevia.Pmsi.LamdaHad.Metier;
using Quatevia.Pmsi.LamdaHad.Metier.Rapport;

using Counters;

namespace ArchiveCheck
{
    /// <summary>
    /// Vérification des modifications du nombre de RPSS
    /// </summary>
    internal class ModificationChecker
    {
        #region Méthodes publiques
        /// <summary>
        /// Vérification de la modification du nombre de RPSS
        /// </summary>
        /// <returns>Controle ok true sinon false</returns>
        public static Boolean HasExcessModification()
        {
            String sReq = string.Empty;

            SQLiteConnection myConnection = null;
            SQLiteCommand myCommand = null;

            // The flag is cleared up front, so every early return or failure leaves it false.
            Moteur.BooleenNbRPSSModifSup5Pourcent = false;

            #region Comptage nombre de RPSS archive
            if (Quatevia.Pmsi.LamdaHad.Metier.Rapport.GenerationRapport.CountNbRpssArchive() == false)
            {
                return (false);
            }
            #endregion

            // The threshold is in the same unit as the count: with TotalRecords at 200 it is 10,
            // so 11 modified RPSS raise the flag and exactly 10 do not.
            Double Nb_Rpss_Saisie_Pmsi_5Pourcent = RecordCounters.TotalRecords * 0.05;

            try
            {
                String connectionString = "Data Source=" + paramSQLite.baseSQLite + ";Version=3;page size=4096;cache size=2000;";
                myConnection = new SQLiteConnection(connectionString);
                myConnection.Open();

                myCommand = myConnection.CreateCommand();
                
                // The temporary table is created before the INSERT below, which needs it to exist.
                myCommand.CommandText = MyRequetes.RequeteCreationTabTempo;
                myCommand.ExecuteNonQuery();

                // Copies each distinct pair of Finess number and stay key from SEJOUR, keeping the
                // Finess so several establishments can be told apart.
                sReq = "INSERT INTO TEMPOSEJOUR ";
                sReq = sReq + "(TEM_Finess, " +       // Ajout du Finess dans la requête pour le mode multi Finess
                "TEM_Cle_RPSS)";
                sReq = sReq + " select distinct " +
                "SEJOUR.SEJ_NOFINESS,  " +   // Ajout du Finess dans la requête pour le mode multi Finess
                "SEJOUR.SEJ_CLE ";
                sReq = sReq + " from SEJOUR"; 

                myCommand.CommandText = sReq;
                myCommand.ExecuteNonQuery();

                #region Requête nb séjours              
                String sReqNbRpss = "DECLARE @nb int";
                sReqNbRpss = sReqNbRpss + " SET @nb = (SELECT SUM(NB_RPSS) From TEMPOARCHIVE_SQLITE) ";
                sReqNbRpss = sReqNbRpss + " SELECT @nb ";
                myCommand.CommandText = sReqNbRpss;

                // Zeroed first, so if the query throws, the counter holds zero rather than an
                // earlier run's count.
                RecordCounters.ModifiedRpssCount = 0;

                RecordCounters.ModifiedRpssCount = Convert.ToDouble(myCommand.ExecuteScalar());

                #endregion

                if (RecordCounters.ModifiedRpssCount > Nb_Rpss_Saisie_Pmsi_5Pourcent)
                {
                    // A null list gives no exemption; a listed Finess keeps the flag false even
                    // above the threshold.
                    if (Moteur.Finness5 != null && Moteur.Finness5.Contains(Moteur.ChaineNoFiness))
                    {
                        Moteur.BooleenNbRPSSModifSup5Pourcent = false;
                    }
                    else
                    {
                        Moteur.BooleenNbRPSSModifSup5Pourcent = true;
                    }
                }
                // True only says the check completed; callers read the outcome from the flag.
                return (true);

            }
            catch (Exception ex)
            {
                String mess = Libelle.ObtenirLibelle("RecupTraitement");
                mess = mess + Environment.NewLine + Environment.NewLine + ex.Message;
                MessageBox.Show(mess, Libelle.Titre_Traitement, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // The error has already been shown to the user, so callers only see false.
                return (false);
            }
            finally
            {
                // Ferme la connexion de même s'il y a eu exception
                if ((myConnection != null) && (myConnection.State == ConnectionState.Open))
                {
                    // Runs on success, failure and early return alike, so the connection is not
                    // left open.
                    myConnection.Close();
                }
            }

        }
        #endregion        
    }
}
