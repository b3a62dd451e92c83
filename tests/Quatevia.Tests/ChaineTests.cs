/*
 * Drives the chaining and pretreatment steps end to end over files written by Installation: the
 * ANOHOSP sort, MoteurPublic.Lancer with its consistency control, the backup to zips with its
 * integrity digest, the RPSS filter and Moteur.Lancer. Each test first calls Preparer or
 * Installation.Initialiser, because the steps read paths and flags held in static Moteur and
 * FicAppli members. Message boxes are closed by BoitesMessage and their captions checked.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Quatevia.Pmsi.Paprica.Dgf.Metier;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Public;
using Quatevia.Pmsi.Paprica.Tri;
using QUATEVIA.API.PP.COMMUN.MAGIC;
using StringResources;
using Xunit;

namespace Quatevia.Tests
{
    public class ChaineTests
    {
        /// <summary>
        /// Key given to two records so the sort sees a duplicate.
        /// </summary>
        private const string CleDoublon = "CLE-D-00P10000000000";

        /// <summary>
        /// An ANOHOSP record: its signature at offset 8 covers everything from offset 16; the code
        /// at column 28 and the key at offset 40.
        /// </summary>
        private static string AnoHosp(string numero, string code, string cle, bool signe = true)
        {
            string ligne = Installation.Enregistrement(186, 0, numero, 16, "SEJ", 27, code, 40, cle);
            // Keeps the first 8 characters and puts at positions 8 to 15 the signature of the text
            // from 16 on, or eight zeros when signe is false. The rest follows unchanged, so the
            // record keeps its length.
            return ligne.Substring(0, 8) + (signe ? MagicSign.MagicSign_8(ligne.Substring(16)) : "00000000") + ligne.Substring(16);
        }

        private static string Log(string fichier)
        {
            return File.ReadAllText(fichier, Encoding.Default);
        }

        /// <summary>
        /// Writes the given ANOHOSP lines and one HOSP-PMSI record and initialises the treatment
        /// with them. It then deletes the step 1 log and error file, so each test reads only what
        /// its own run wrote.
        /// </summary>
        private static void Preparer(params string[] anoHosp)
        {
            Installation.CreerDossiers();
            string fichierAnoHosp = Installation.Ecrire(RepAppli.Demarrage + "anohosp.txt", anoHosp);
            string fichierHospPmsi = Installation.Ecrire(RepAppli.Demarrage + "hosppmsi.txt", Installation.Enregistrement(100, 0, "HP", 9, "00001"));
            Assert.True(Installation.Initialiser(Installation.Rpss(), fichierAnoHosp, fichierHospPmsi));
            File.Delete(FicAppli.Chainage.LogEtape1);
            File.Delete(FicAppli.Chainage.ErrEtape1);
        }

        [Fact]
        public void TrtAnoHospEcarteLesSignaturesFaussesEtLesDoublons()
        {
            // HOSP0002 is unsigned, and HOSP0003 and HOSP0004 share CleDoublon. Of the four, the
            // sorted file must keep HOSP0001 alone, with one rejection and one duplicate counted.
            Preparer(AnoHosp("HOSP0001", "NORMAL", "CLE-A-00000000000000"), AnoHosp("HOSP0002", "NORMAL", "CLE-B-00000000000000", false),
                AnoHosp("HOSP0003", "NORMAL", CleDoublon), AnoHosp("HOSP0004", "ARX", CleDoublon));

            Assert.True(Trier.TrtAnoHosp());

            Assert.Equal(new[] { "HOSP0001" }, File.ReadAllLines(FicAppli.AnoHosp.FicAnoHospTrie).Select(ligne => ligne.Substring(0, 8)));
            Assert.Contains("Enregistrements rejetés : 1", Log(FicAppli.Chainage.LogEtape1));
            Assert.Contains("Doublons supprimés : 1", Log(FicAppli.Chainage.LogEtape1));
            Assert.Contains("CLE-B-00000000000000", Log(FicAppli.Chainage.ErrEtape1));
            Assert.Contains(CleDoublon, Log(FicAppli.Chainage.ErrEtape1));
        }

        [Fact]
        public void MoteurPublicEnchaineLesDiagnosticsJusquAuComptageDesNumerosAnonymes()
        {
            Preparer(AnoHosp("HOSP0001", "NORMAL", "CLE-A-00000000000000"), AnoHosp("HOSP0002", "NORMAL", "CLE-B-00000000000000"));
            Installation.Ecrire(Moteur.FichierRAPSS, "rapss");
            Installation.Ecrire(Moteur.FichierTRA, "tra");
            Installation.Ecrire(Moteur.FichierLEGTmp, "leg");
            // Three ANO records with two distinct anonymous numbers, the first one repeated, so
            // the count expected below is 2.
            Installation.Ecrire(Moteur.FichierAno, Installation.Enregistrement(60, 40, "ANONYME000000001"),
                Installation.Enregistrement(60, 40, "ANONYME000000002"), Installation.Enregistrement(60, 40, "ANONYME000000001"));
            // Removing the LEG file lets its "leg" content later prove it was written from
            // FichierLEGTmp during this run.
            File.Delete(Moteur.FichierLEG);
            bool retour = false;

            // Assert.Empty on the captions means the whole chain ran without a single message box.
            Assert.Empty(BoitesMessage.Fermer(() => retour = MoteurPublic.Lancer()));

            Assert.True(retour);
            Assert.Contains("Chaînage ANOHOSP / HOSP-PMSI (étape 1)", Log(FicAppli.Chainage.LogEtape1));
            Assert.Contains("Tri ANO-PMSI : 2 lus, 2 écrits", Log(FicAppli.Chainage.LogEtape1));
            Assert.Contains("Chaînage ANO-PMSI (étape 2)", Log(FicAppli.Chainage.ErrEtape1));
            Assert.Equal("leg", File.ReadAllText(Moteur.FichierLEG).Trim());
            Assert.Equal(2, Moteur.EntierNbNumAnoDistincts);
        }

        [Fact]
        public void MoteurPublicSansFichierAnoAfficheLErreurDuControleEtSArrete()
        {
            Preparer(AnoHosp("HOSP0001", "NORMAL", "CLE-A-00000000000000"));
            Installation.Ecrire(Moteur.FichierRAPSS, "rapss");
            Installation.Ecrire(Moteur.FichierTRA, "tra");
            // With the ANO file gone, CtlHad.Process throws FileNotFoundException, since it needs
            // the RAPSS, TRA and ANO files. Lancer shows this as one box and returns false.
            File.Delete(Moteur.FichierAno);
            bool retour = true;

            var titres = BoitesMessage.Fermer(() => retour = MoteurPublic.Lancer());

            Assert.False(retour);
            Assert.Equal(new[] { "Erreur du contrôle de cohérence" }, titres);
        }

        [Fact]
        public void SauvegardeRemplitLesDossiersEtLArchivePuisSArreteAuControleCnam()
        {
            Preparer(AnoHosp("HOSP0001", "NORMAL", "CLE-A-00000000000000"));
            foreach (string fichier in new[] { Moteur.FichierRPSSFiltreTrie, FicAppli.AnoHosp.FicAnoHospTrie, FicAppli.HospPmsi.FicHospPmsiTrie,
                Moteur.FichierRAPSSDef, Moteur.FichierTRA, Moteur.FichierSTA, Moteur.FichierLEG, Moteur.FichierLogLEG, Moteur.FichierAno,
                Moteur.FichierErrAno, Moteur.FichierDiff, Moteur.FichierLog, Moteur.FichierLogAno, Moteur.FichierErrBloq, Moteur.FichierErrNonBloq })
            {
                // Each file holds its own name, so copies in the backup folders can be told apart.
                Installation.Ecrire(fichier, Path.GetFileName(fichier));
            }
            // Emptying the backup folder makes the exact two-zip listing below possible.
            foreach (string ancienne in Directory.GetFiles(RepAppli.Sauvegarde)) File.Delete(ancienne);
            Moteur.OptionFichcompMed = OptionFichcompMed.AvecATUFichiersDistincts;
            bool retour = true;

            var titres = BoitesMessage.Fermer(() => retour = Sauvegarde.SauvegardeFichiersTraitement());

            Assert.False(retour);
            Assert.Equal(new[] { "Erreur !!!" }, titres);
            string racine = Moteur.ChaineRacineNomTraitement;
            // The input backup folder must hold exactly six files: the root name followed by f
            // through k.
            Assert.Equal(new[] { "f", "g", "h", "i", "j", "k" }.Select(extension => racine + extension), Directory.GetFiles(RepAppli.WksSauvIn).Select(Path.GetFileName).OrderBy(nom => nom));
            Assert.Contains(racine + FicAppli.Extensions.ficDgfRappssB, Directory.GetFiles(RepAppli.WksSauvOut).Select(Path.GetFileName));
            Assert.Equal(new[] { "_IN.zip", "_OUT.zip" }.Select(fin => Moteur.NomFichierSauvegarde + fin), Directory.GetFiles(RepAppli.Sauvegarde).Select(Path.GetFileName).OrderBy(nom => nom));
            using (ZipArchive zipIn = ZipFile.OpenRead(RepAppli.Sauvegarde + Moteur.NomFichierSauvegarde + "_IN.zip"))
            using (ZipArchive zipOut = ZipFile.OpenRead(RepAppli.Sauvegarde + Moteur.NomFichierSauvegarde + "_OUT.zip"))
            {
                Assert.Contains(racine + FicAppli.Extensions.ficRPSSEntree, zipIn.Entries.Select(entree => entree.Name));
                Assert.Contains(racine + FicAppli.Extensions.ficDgfRappssB, zipOut.Entries.Select(entree => entree.Name));
            }
            string[] fichiers = Directory.GetFiles(RepAppli.WksSauvIn).Concat(Directory.GetFiles(RepAppli.WksSauvOut)).ToArray();
            // Array.Sort with a key array orders the full paths by file name. CalculVersion hashes
            // files in the order given, so the same order is needed to match ChaineSignatureDatim.
            Array.Sort(fichiers.Select(Path.GetFileName).ToArray(), fichiers);
            Assert.Equal(UtilPOP.ControlIntegrite.CalculVersion(fichiers), Moteur.ChaineSignatureDatim);
        }

        [Fact]
        public void FiltreRpssRejetteChaqueLigneIllisibleEtRemonteLOuvertureEchouee()
        {
            Installation.CreerDossiers();
            Installation.Initialiser(Installation.Rpss());
            // Three short or empty lines, then one RPSS record; the run should write two reject
            // lines.
            Moteur.FichierRPSS = Installation.Ecrire(RepAppli.Demarrage + "rpss.txt", "X", "", "YY", Installation.Enregistrement(170, 0, "RPS", 3, Installation.Finess));

            BoitesMessage.Fermer(() => PreTraitement.CreerFicRPSSFiltre());

            string[] rejets = File.ReadAllLines(RepAppli.Wks + StringLookup.ynjP2KCq8(32208), Encoding.Default);
            Assert.Equal(2, rejets.Length);
            // The second reject line carries "YY".
            Assert.Contains("YY", rejets[1]);
            Moteur.FichierRPSS = RepAppli.Demarrage + "absent.txt";
            // Called outside BoitesMessage: with the RPSS file missing, CreerFicRPSSFiltre lets
            // FileNotFoundException through.
            Assert.Throws<FileNotFoundException>(() => PreTraitement.CreerFicRPSSFiltre());
        }

        [Fact]
        public void LancerPretraiteFiltreEtTriePuisSArreteALaTableDesAnnees()
        {
            Installation.CreerDossiers();
            Moteur.VerificationPresenceBaseDonnees();
            Moteur.ReinitIndicateursConvEHPA();
            Installation.Initialiser(Installation.Rpss());
            // The Rapss folder is deleted so the run has to create it again.
            Directory.Delete(RepAppli.Rapss, true);
            NullReferenceException erreur = null;

            // Assert.Throws sits inside Fermer so any box shown before the exception is closed.
            // The caught exception is kept for the checks that follow.
            BoitesMessage.Fermer(() => erreur = Assert.Throws<NullReferenceException>(() => Moteur.Lancer()));

            // The exception must come from ControlerAnnee, and by then the Rapss folder and both
            // filtered RPSS files must exist.
            Assert.Contains("ControlerAnnee", erreur.StackTrace);
            Assert.True(Directory.Exists(RepAppli.Rapss));
            Assert.True(File.Exists(Moteur.FichierRPSSFiltre));
            Assert.True(File.Exists(Moteur.FichierRPSSFiltreTrie));
        }
    }
}
