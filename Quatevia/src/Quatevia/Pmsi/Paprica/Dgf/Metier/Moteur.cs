/*
 * Runs a file-processing job end to end and holds its shared settings and file paths in static
 * properties. The caller first checks the installation (database file, then version signature),
 * then calls Initialiser to read the FINESS number from the RPSS file, record the input files and
 * build every working path from the directory roots and ChaineRacineNomTraitement. Lancer then
 * runs the fixed chain: pretreatment, sort, RAPSS creation, diagnostics, backup and zip. Each step
 * stops the chain on failure. The EHPA methods import FINESS and convention files and keep their
 * progress in the static flags, which ReinitIndicateursConvEHPA clears between successive runs in
 * one session. GenererFichierExport packs one file from the EXPORT directory into the chosen
 * folder.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Quatevia.Pmsi.Temps;
using Quatevia.ePOP3;
using Cst;
using static Quatevia.Pmsi.Paprica.Dgf.Metier.FicAppli;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Public;
using Quatevia.Pmsi.Paprica.Dgf.Metier.EHPA;
using Quatevia.Pmsi.Paprica.Dgf.Metier.RpssIni;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Anonymisation;
using Quatevia.Pmsi.Paprica.Tri;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Epop3;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier
{
    /// <summary>
    /// All members that do work are static, so the state is shared by the whole process, and one
    /// run's values stay until they are overwritten; instances carry nothing.
    /// </summary>
    public class Moteur
    {
        #region "Attributs Diverses"

        #region "chaines"

        /// <summary>
        /// Every string property here starts as null until something assigns it.
        /// </summary>
        public static string ChaineSignatureDatim { get; set; }
        public static string ChaineSignatureVersion { get; set; }
        public static string ChaineRacineNomTraitement { get; set; }
        public static string ChaineNoFiness { get; set; }
        public static string ChaineNoFinessGeo { get; set; }
        public static string ChainePeriode { get; set; }
        public static string ChaineAnnee { get; set; }
        /// <summary>
        /// Rebuilt on every read by appending the database path to the OLE DB provider prefix, so
        /// it holds the full path only after VerificationPresenceBaseDonnees has set
        /// FichierBddPaprica.
        /// </summary>
        public static string ChaineProviderBddPaprica { get { return Cst.Globales.cstProviderOLEDB_Access + FichierBddPaprica; } }

        #endregion chaines

        #region "entiers"

        #endregion entiers

        #region "booleans"

        /// <summary>
        /// Set to false by Initialiser and to true only after Lancer has produced both the backup
        /// and the zip archive.
        /// </summary>
        public static bool BoolExportReady { get; set; }
        public static int EntierNbFichiersTraitement { get; set; }
        public static int EntierVerificationFichiers { get; set; }
        public static int EntierNbNumAnoDistincts { get; set; }
        /// <summary>
        /// Read by Initialiser to decide whether a separate FICHCOMP-ATU file is required.
        /// </summary>
        public static OptionFichcompMed OptionFichcompMed { get; set; }            
        #endregion booleans

        #region "fichiers"

        public static long NbRPSSErrFormat { get; set; }
        public static long NbRPSSErrHorsPeriode { get; set; }
        public static string FichierAno { get; set; }
        public static string FichierLogAno { get; set; }
        public static string FichierErrAno { get; set; }
        public static string FichierFmt3EnFmt4 { get; set; }
        public static string FichierDiff { get; set; }
        public static string FichierLog { get; set; }
        public static string FichierRPSS { get; set; }        
        public static string FichierRPSSFiltre { get; set; }
        public static string FichierRPSSFiltreTrie { get; set; }
        public static string FichierRAPSS { get; set; }
        public static string FichierRAPSSDef { get; set; }
        public static string FichierErrBloq { get; set; }
        public static string FichierErrNonBloq { get; set; }
        public static string FichierSTA { get; set; }
        public static string FichierTRA { get; set; }
        public static string FichierLEGTmp { get; set; }
        public static string FichierLEG { get; set; }
        public static string FichierLogLEG { get; set; }
        public static string FichierFmtTRA { get; set; }
        public static string FichierFmtRPSSPriv { get; set; }
        public static string FichierFmtRSF { get; set; }
        public static string FichierBddPaprica { get; set; }
        

        /// <summary>
        /// Not assigned or read by the methods shown here.
        /// </summary>
        public static string NomFichierSauvegarde { get; set; }

        #endregion fichiers
        #region "EHPA"

        public static string FichierImportConvEHPA { get; set; }
        /// <summary>
        /// Gates ImportFichierConvEHPA, which returns false while this is false. Initialiser resets
        /// it to false.
        /// </summary>
        public static bool BooleenOKpourImportConvEHPA { get; set; }
        public static bool BoolTraitFinessEHPAEffectue { get; set; }
        public static bool BooleenPresenceFinessEHPA { get; set; }
        
        public static bool BooleenSaisirConvEHPA { get; set; }
        public static bool BoolSaisieConvEHPAEnCours { get; set; }

        public static bool EnvoyerFicConvEHPAePmsi { get; set; }
        public static bool BooleenSauvegarderFicConvEHPAImport { get; set; }

        public static bool BoolConvEHPAValidees { get; set; }

        public static bool AfficherSaisieConventions { get; set; }

        /// <summary>
        /// Reset to false at the start of TraiterFinessEHPA and by ReinitIndicateursConvEHPA.
        /// </summary>
        public static bool FinessEHPAnonValides { get; set; }
        /// <summary>
        /// Set to false by Initialiser and to true by ReinitIndicateursConvEHPA.
        /// </summary>
        public static bool BooleenOKPourTraitement { get; set; }

        /// <summary>
        /// Computed on each read, so it follows the current ChaineRacineNomTraitement instead of
        /// the value at the time of an earlier run.
        /// </summary>
        public static string FichierEHPAJoursSuppr { get { return RepAppli.Log + ChaineRacineNomTraitement + FicAppli.Extensions.ficLogEHPAJoursSuppr; } }
        #endregion EHPA

        #region "Moteurs"

        /// <summary>
        /// Created once by the static constructor, before the first use of any static member of
        /// Moteur.
        /// </summary>
        public static CalculTemps _leTemps;

        #endregion Moteurs
        #region "structures"

        #endregion structures
        #region "Configurations diverses"

        //Statut de l'établissement public ou privé
        public static StatutEtab ChaineStatut { get; set; }

        #endregion

        #endregion Attributs
        #region "Constructeurs"

        public Moteur()
        { }
        static Moteur() { _leTemps = new CalculTemps(); }
        #endregion Constructeurs

        /// <summary>
        /// Expects Initialiser to have succeeded, since every step reads the paths and status it
        /// sets. Each failing step shows its own status or message and ends the run, leaving the
        /// files of earlier steps in place.
        /// </summary>
        public static void Lancer() 
        {
            //Préparation des fichiers fmt et Fini pour le moteur Metier
            if (!PreTraitement.LancerPreTraitement())
                return;
            
            // The sort reads FichierRPSSFiltre, which the pretreatment produced, and writes
            // FichierRPSSFiltreTrie. A non-zero return code counts as failure.
            Suivi.Renseigne("Tri du fichier RPSS filtré pour les besoins du traitement : création du fichier RPSS/FILT.TRI", Cursors.WaitCursor);                        
            if (Trier.CreaFicRpssFiltreTrie() != 0)
            {
                Suivi.Renseigne("Création RPSSFILT.TRI échouée", Cursors.Default);
                MessageBox.Show("Impossible de trier le fichier RPSS/FILT.SF'" +
                 "\nCeci n'est pas normal." +
                 "\nIl est probable que ce fichier est trop important (taille supérieure à 2Go)." +
                 "\nMerci de contacter SupportPlus si elle persiste."
                 , "Fichier RPSS filtré pour les besoins du traitement : RPSS/FILT.SF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
                              
            // Only the public status is processed. Any other status ends the application below, so
            // every later step of this method runs only for a public establishment.
            if (ChaineStatut == StatutEtab.StatutPublic)
            {
                Suivi.Renseigne("Création des fichiers RAPSS depuis le fichier RPSS/FILT.TRI");

                // RAPSS generation has to run before the diagnostics, which come after it in this
                // branch.
                if (!GenererRAPSS.AppelLibRapss())
                {
                    MessageBox.Show("Une erreur s'est produite à l'exécution du traitement d'anonymisation par les briques CNAMTS", 
                        "Erreur durant le traitement", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Suivi.Renseigne("Création des fichiers RAPSS avec les liens anonymes échouée", Cursors.Default);
                    return;
                }
                //Diagnostics
                if (!MoteurPublic.Lancer())
                    return;
            }
            else
            {
                string e = "Ce produit n'est pas compatible avec le statut Privé.\nMerci de contacter SupportPlus.";
                MessageBox.Show(e, "Erreur de statut", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Application.Exit closes the forms but returns to this code, so the return after
                // it is what prevents the backup and zip steps from running.
                Application.Exit();
                return;
            }

            //Sauvegarde des fichiers diagnostique du GHM et fichiers LIENSANO RAPSSLiens.TXT et ANO.SF
            Suivi.Renseigne("Sauvegarde des fichiers de diagnostic, des fichiers FICHCOMP (*.MED) splités, LIENSANO et ANO.SF...");
            // The backup runs before the zip, and a failure at either step leaves BoolExportReady
            // false, so no export is offered.
            if (!Sauvegarde.SauvegardeFichiersTraitement())
            {
                Suivi.Renseigne("Création de l'archive échouée", Cursors.Default);
                return;
            }

            //Epop3
            if (!GenererZip.CreaZipEpop3())
            {
                Suivi.Renseigne("Création de l'archive échouée", Cursors.Default);
                return;
            }
            BoolExportReady = true;
            
            // Each report is opened only if the run actually wrote it. The anonymisation log comes
            // first, then the main log, then the counts report.
            if (ChaineStatut == StatutEtab.StatutPublic)
            {
                if (File.Exists(FichierLogAno)) Util.Affiche(FichierLogAno);
                if (File.Exists(FichierLog)) Util.Affiche(FichierLog);
                string fichier = RepAppli.Log + ChaineRacineNomTraitement + FicAppli.Extensions.ficDgfRappCntPrivB;
                if (File.Exists(fichier)) Util.Affiche(fichier);
            }
            Suivi.Renseigne("Fin du traitement", Cursors.Default);
            MessageBox.Show("Traitement terminé", "FIn du traitement", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Must be called after ChaineStatut is set, because the status chooses the FINESS offset.
        /// It should also follow the setting of ChaineRacineNomTraitement, because the output paths
        /// are built from it here. Returns false at the first input problem, leaving the later
        /// settings unchanged.
        /// </summary>
        public static bool Initialiser(string ficRpss, string fic2, string ficHospPmsi, string ficMed,
            string ficMedAtu, bool hospPmsiChecked, ComboBox annee, ComboBox periode)
        {
            // A first line whose FINESS number cannot be read or is not all digits stops the
            // initialisation.
            if (ficRpss != string.Empty && File.Exists(ficRpss))
            {
                if (!RechercheFinessFichierRPSS(ficRpss)) return false;
            }
            else
            {
                string message = "Aucun fichier RPSS n'est spécifié\nou le fichier spécifié n'est pas présent dans le répertoire indiqué.";
                MessageBox.Show(message, "Erreur de fichier RPSS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // The year and period are read from the two combo boxes only after the RPSS file has
            // been accepted.
            Util.RecuperePeriode(annee, periode);
            FichierRPSS = ficRpss;

            // For a private status this whole block is skipped, so only the output paths below are
            // set.
            if (ChaineStatut == StatutEtab.StatutPublic)
            {
                // The second file path is stored as given, without any existence check.
                MoteurPublic.FichierAnoHospIni = fic2;
          
                if (hospPmsiChecked)
                {
                    MoteurPublic.BoolHospPmsi = true;
                    // With the HOSPPMSI option ticked, an empty path is rejected like a missing
                    // file.
                    if (File.Exists(ficHospPmsi)) MoteurPublic.FichierHospPmsi = ficHospPmsi;
                    else
                    {
                        string message = "Aucun fichier HOSPPMSI n'est spécifié\nou le fichier spécifié n'est pas présent dans le répertoire indiqué.";
                        MessageBox.Show(message, "Erreur de fichier RPSS", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }
                else
                {
                    MoteurPublic.BoolHospPmsi = false;
                    MoteurPublic.FichierHospPmsi = string.Empty;
                }
                
                //Cas où l'on ne veut pas de split on prend ficmed comme ficMedSplit
                //Le split s'effectue dans le repertoire FICHCOMP_OUT
                if (ficMed != string.Empty)
                {
                    if (File.Exists(ficMed))
                    {
                        MoteurPublic.FichierMed = ficMed;
                        // The split outputs go to fixed names under the FICHCOMP_OUT directory.
                        // The ATU split path is set here even when no separate ATU file is given.
                        MoteurPublic.FichierMedSplit = RepAppli.FichCompOut + FicAppli.Extensions.ficMedSplit;
                        MoteurPublic.FichierMedAtuSplit = RepAppli.FichCompOut + FicAppli.Extensions.ficMedAtuSplit;
                    }
                    else
                    {
                        string message = "Aucun fichier FICHCOMP (MED) n'est spécifié\nou le fichier spécifié n'est pas présent dans le répertoire indiqué.";
                        MessageBox.Show(message, "Erreur de fichier RPSS", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }
                else { MoteurPublic.FichierMed = ficMed; MoteurPublic.FichierMedSplit = ficMed; }
                
                // With the separate-files option an ATU path is mandatory, and a non-empty one
                // must exist. Under any other option the given value is stored as is, even when it
                // is empty or missing.
                if (ficMedAtu == string.Empty && OptionFichcompMed == OptionFichcompMed.AvecATUFichiersDistincts)
                {
                    string message = "Votre choix correspond à des fichiers FICHCOMP séparés pour les FICHCOMP et FICHCOMP-ATU :\nmerci de bien vouloir renseigner un champ pour chaque.";
                    MessageBox.Show(message, "Erreur de fichier FICHCOMP", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                if (ficMedAtu != string.Empty && OptionFichcompMed == OptionFichcompMed.AvecATUFichiersDistincts)
                {
                    if (File.Exists(ficMedAtu))
                    {
                        MoteurPublic.FichierMedAtu = ficMedAtu;
                        MoteurPublic.FichierMedAtuSplit = RepAppli.FichCompOut + FicAppli.Extensions.ficMedAtuSplit;
                    }
                    else
                    {
                        string message = "Aucun fichier FICHCOMP-ATU n'est spécifié\nou le fichier spécifié n'est pas présent dans le répertoire indiqué.";
                        MessageBox.Show(message, "Erreur de fichier RPSS", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }
                else {MoteurPublic.FichierMedAtu = ficMedAtu;}
            }

            // Most outputs carry the ChaineRacineNomTraitement prefix and are split between the
            // Log, Rapss and Wks directories, so runs with different roots keep separate files.
            FichierDiff = RepAppli.Log + ChaineRacineNomTraitement + Extensions.ficDgfDiff;
            FichierLog = RepAppli.Log + ChaineRacineNomTraitement + FicAppli.Extensions.ficDgfLogB;
            FichierRAPSS = RepAppli.Rapss + ChaineRacineNomTraitement + FicAppli.Extensions.ficDgfRappssB; 
            FichierRAPSSDef = RepAppli.Rapss + ChaineRacineNomTraitement + FicAppli.Extensions.ficDgfRappssDef;
            FichierErrBloq = RepAppli.Log + ChaineRacineNomTraitement + FicAppli.Extensions.ficDgfErrBloqB;
            FichierErrNonBloq = RepAppli.Log + ChaineRacineNomTraitement + FicAppli.Extensions.ficDgfErrNonBloqB;
            FichierTRA = RepAppli.Wks + ChaineRacineNomTraitement + FicAppli.Extensions.ficDgfTRAB;
            FichierSTA = RepAppli.Rapss + ChaineRacineNomTraitement  + FicAppli.Extensions.ficDgfSTAB;
            FichierLEGTmp = RepAppli.Wks + ChaineRacineNomTraitement  + FicAppli.Extensions.ficDgfPrivPublicLEGTmp;

            BoolExportReady = false;
            AfficherSaisieConventions = false;
            BoolExportReady = false;
            BooleenOKpourImportConvEHPA = false;
            BooleenOKPourTraitement = false;

            FichierAno = RepAppli.Rapss + ChaineRacineNomTraitement + FicAppli.Extensions.ficDgfAnoB;
            FichierLogAno = RepAppli.Log + ChaineRacineNomTraitement + FicAppli.Extensions.ficDgfAnoLogB;
            FichierErrAno = RepAppli.Log + ChaineRacineNomTraitement + FicAppli.Extensions.ficDgfAnoErrB;
            FichierLEG = RepAppli.Rapss + ChaineRacineNomTraitement + FicAppli.Extensions.ficDgfPrivPublicLEG;
            FichierLogLEG = RepAppli.Log + ChaineRacineNomTraitement + FicAppli.Extensions.ficDgfPrivPublicLogLEG;
            // The filtered and sorted RPSS files have no root prefix, so each run reuses the same
            // two names in the work directory.
            FichierRPSSFiltre = RepAppli.Wks + FicAppli.Extensions.ficDgfRppsFilt;
            FichierRPSSFiltreTrie = RepAppli.Wks + FicAppli.Extensions.ficDgfRppsFiltTri;

            return true;
        }
        
        /// <summary>
        /// The database check runs first and sets FichierBddPaprica. The signature is checked only
        /// if that succeeds, and the first failure returns false.
        /// </summary>
        public static bool VerificationIntegriteApplication()
        {
            if (!VerificationPresenceBaseDonnees()) return false;
            if (!VerificationSignatureAPPLI_TTFICPAT_MANIFEST()) return false;
            
            return true;
        }

        private static bool VerificationSignatureAPPLI_TTFICPAT_MANIFEST()
        {
            // The signature is computed from the files under the application startup directory and
            // then checked against the XML version data.
            string signature = StartupChecks.IntegrityChecker.ComputeFileVersion(System.Windows.Forms.Application.StartupPath);

            if (!StartupChecks.IntegrityChecker.ValidateXmlVersion(signature))
                return false;

            //si cette méthode est appelée c'est que la signature des éléments de l'application ne pose pas de problème
            //on stocke donc la chaine de la signature courante pour la mettre dans le fichier FICCMD
            ChaineSignatureVersion = signature;

            return true;
        }

        public static bool VerificationPresenceBaseDonnees()
        {
            // The database is looked for only directly under the startup directory.
            string fichierBBD = System.Windows.Forms.Application.StartupPath + "\\" + Globales.nomBaseDonnees;
            FileInfo fichierInfoBBD = new FileInfo(fichierBBD);

            if (!fichierInfoBBD.Exists)
            {
                // The shown file name is fixed text, while the check uses Globales.nomBaseDonnees.
                MessageBox.Show("Le fichier de le base de données 'dbOds.mdb' est absent de l'installation !"
                    + "\nMerci de ne plus utiliser l'application et de contacter SupportPlus."
                    , "Erreur fichier BDD", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            FichierBddPaprica = fichierBBD;

            return true;
        }

        /// <summary>
        /// Empties the work and EHPA directories but keeps them, and removes the FICHCOMP tree
        /// entirely. Any exception shows its message and returns false, and the deletions already
        /// done stay done.
        /// </summary>
        public static bool NettoyageRepAvantTraitement()
        {
            try
            {
                if (Directory.Exists(RepAppli.Wks))
                {
                    Util.SupprimeFichiers(RepAppli.Wks);
                }

                // FICHCOMP_OUT is cleaned only when the FICHCOMP directory exists.
                string rep_FICHCOMP = RepAppli.FichComp;
                if (Directory.Exists(rep_FICHCOMP))
                {
                    if (Directory.Exists(RepAppli.FichCompOut))
                    {
                        Util.SupprimeFichiers(RepAppli.FichCompOut);
                        // Directory.Delete without the recursive flag fails on a non-empty
                        // directory. So each directory is emptied first, and FICHCOMP_OUT is
                        // removed before FICHCOMP.
                        Directory.Delete(RepAppli.FichCompOut);
                    }
                    Util.SupprimeFichiers(RepAppli.FichComp);
                    Directory.Delete(RepAppli.FichComp);
                }
                
                if (Directory.Exists(RepAppli.Ehpa))
                {
                    Util.SupprimeFichiers(RepAppli.Ehpa);
                }

                return true;
            }
            catch (Exception ex)
            {
                string mess = "Impossible de supprimer des répertoires : \n" + ex.Message;
                MessageBox.Show(mess, "Mr Lemarchal", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
        }

        /// <summary>
        /// Reads only the first line. The FINESS is 9 characters taken at zero-based offset 3 for
        /// public status and offset 12 for private status. For example, a public line starting
        /// "AB1123456789" gives "123456789".
        /// </summary>
        public static bool RechercheFinessFichierRPSS(string sPathFicRPSS)
        {
            Regex rgNumeric = new Regex("^[0-9]+$");

            try
            {
                // Encoding.Default is the system's default code page, so the line is decoded the
                // same way as other files read this way.
                using (StreamReader readFicRpss = new StreamReader(sPathFicRPSS, Encoding.Default))
                {
                    string sLigne = readFicRpss.ReadLine();
                    if (ChaineStatut == StatutEtab.StatutPublic)
                    {
                        ChaineNoFiness = sLigne.Substring(3, 9);
                    }
                    if (ChaineStatut == StatutEtab.StatutPrive)
                    {
                        ChaineNoFiness = sLigne.Substring(12, 9);
                    }
                }

                // A null or short first line, or an unset ChaineNoFiness, makes the code inside
                // the try throw. The catch then reports it and returns false, the same as a
                // non-numeric value.
                return rgNumeric.IsMatch(ChaineNoFiness);
            }
            catch (Exception ex)
            {
                string mess = "Impossible de déterminer le n° FINESS du fichier RPSS" + "\nVérifiez qu'il s'agit bien d'un fichier RPSS" + Environment.NewLine + Environment.NewLine + ex.Message;
                MessageBox.Show(mess, "Moteur RecherchFinessFichierRPSS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        //  Réinitialisation des indicateurs en cas de plusieurs traitements successifs dans la même session
        public static void ReinitIndicateursConvEHPA()
        {
            BoolTraitFinessEHPAEffectue = false;
            BooleenPresenceFinessEHPA = false;            
            BoolConvEHPAValidees = false;
            BooleenSaisirConvEHPA = false;
            BoolSaisieConvEHPAEnCours = false;
            EnvoyerFicConvEHPAePmsi = false;
            BooleenSauvegarderFicConvEHPAImport = false;
            FinessEHPAnonValides = false;

            BooleenOKPourTraitement = true;
            AfficherSaisieConventions = true;
        }

        //Procédure d'import Fichier FINESS EntiteHospiAutonome
        public static Boolean TraiterFinessEHPA()
        {
            // Cleared before the import so that an earlier invalid result does not survive this
            // attempt.
            FinessEHPAnonValides = false;

            // BoolTraitFinessEHPAEffectue mirrors the import result, so a failed retry clears an
            // earlier success.
            if (ImportFinessEHPA())
            {
                BoolTraitFinessEHPAEffectue = true;                
                return true;
            }
            else
            {
                BoolTraitFinessEHPAEffectue = false;
                return false;
            }
        }

        //Procédure d'import Fichier Conventions EHPA
        public static Boolean ImportFichierConvEHPA()
        {
            // The two file steps run before the BooleenOKpourImportConvEHPA check, so they are
            // carried out even when the import itself is then refused.
            if (!EpureFichier.CreerFichier()) return false;
            if (!EpureFichier.GenerationFicLogErr()) return false;

            if (!BooleenOKpourImportConvEHPA) return false;
            
            ImportConvention Convention = new ImportConvention();

            if (!Convention.ImporterFichierConvEHPA())
                return false;

            // The CONV_EHPA table is generated only after the convention file has been imported
            // successfully, and its result is not checked.
            Convention.GenererTableCONV_EHPA();

            return true;
        }

        //Procédure d'import du fichier finess des EHPA
        public static bool ImportFinessEHPA()
        {
            // A table with no FINESS for the selected establishments counts as failure and is
            // reported separately from an import failure.
            ImportFinessRPSS fini = new ImportFinessRPSS();
            
            //Pas de test nomFic déjà validé à ce niveau
            if (!fini.ImporterFichierFINESSEHPA()) return false;
            if (!fini.GenererTableFINESS_EHPA())
            {
                string mess = "Aucun finess trouvé pour les établissements sélectionnés";
                MessageBox.Show(mess, "Sélection Finess HT", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        //Fonction de generation du fichier TAR de reception
        public static bool GenererFichierExport(string repExport, string nomFic)
        {
            // The basket is created with an empty string argument, before the try, so only the add
            // and export calls are covered by the error message.
            Basket FichierExport = new Basket(string.Empty);
            
            //Le fichier à exporter doit se trouver dans le repertoire EXPORT
            string fichierAExporter = RepAppli.Export + nomFic + FicAppli.Extensions.ficExport;
                        
            try
            {
                // Any exception from adding the file or writing to repExport is shown with its
                // message, and the method returns false.
                FichierExport.AddFile(fichierAExporter);
                FichierExport.Export(repExport);
                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show("L'export du fichier TAR n'a pas pu se faire correctement \n" + exception.Message,
                    "Erreur export fichier TAR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
