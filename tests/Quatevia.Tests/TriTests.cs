/*
 * Checks the sort of the filtered RPSS file on the script's keys, its failure without input, that
 * IniFile rewrites one key among others, and that the RAPSS library call records the run's file
 * paths in the ini before stopping at the year check.
 */
using System;
using System.IO;
using Ini;
using Quatevia.Pmsi.Paprica.Dgf.Metier;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Anonymisation;
using Quatevia.Pmsi.Paprica.Tri;
using StringResources;
using Xunit;

namespace Quatevia.Tests
{
    public class TriTests
    {
        /// <summary>
        /// A 150-character record: first key at 0, zoned decimal at 8, third key at 134, and at 140
        /// a marker that shows the output order.
        /// </summary>
        private static string Rpss(string cle, string zd, string cle3, string marque)
        {
            return Installation.Enregistrement(150, 0, cle, 8, zd, 134, cle3, 140, marque);
        }

        [Fact]
        public void TriDuRpssFiltreSuitLesClesDuScriptEnGardantLOrdreDesEgaux()
        {
            Installation.CreerDossiers();
            Moteur.ChaineStatut = StatutEtab.StatutPublic;
            Moteur.FichierRPSSFiltre = RepAppli.Wks + "filtre.txt";
            Moteur.FichierRPSSFiltreTrie = RepAppli.Wks + "filtre.tri";
            // 9 before 10 only when the zoned-decimal key compares as a number.
            Installation.Ecrire(Moteur.FichierRPSSFiltre,
                Rpss("BBBBBBBB", "10    ", "AAA", "1"), Rpss("AAAAAAAA", "9     ", "ZZZ", "2"), Rpss("AAAAAAAA", "10    ", "BBB", "3"),
                Rpss("AAAAAAAA", "10    ", "AAA", "4"), Rpss("AAAAAAAA", "9     ", "ZZZ", "5"));

            Assert.Equal(0, Trier.CreaFicRpssFiltreTrie());

            // AAAAAAAA records come first, 9 before 10 (2 and 5, equal on every key, stay in input
            // order), then AAA before BBB (4, 3), and BBBBBBBB last (1).
            Assert.Equal(new[] { "2", "5", "4", "3", "1" }, Array.ConvertAll(File.ReadAllLines(Moteur.FichierRPSSFiltreTrie), ligne => ligne.Substring(140).Trim()));
        }

        [Fact]
        public void TriSansFichierDEntreeEchoue()
        {
            Installation.CreerDossiers();
            Moteur.FichierRPSSFiltre = RepAppli.Wks + "absent.txt";
            // File.Delete does nothing for an absent file, so this makes sure the input does not
            // exist.
            File.Delete(Moteur.FichierRPSSFiltre);

            Assert.NotEqual(0, Trier.CreaFicRpssFiltreTrie());
        }

        [Fact]
        public void FichierIniRelitUneValeurApresLEcritureDUneAutreCle()
        {
            string chemin = RepAppli.Demarrage + "essai.ini";
            File.Delete(chemin);
            IniFile ini = new IniFile(chemin);

            ini.IniWriteValue("Fichiers", "Rpss", "C:\\rpss.txt");
            ini.IniWriteValue("Fichiers", "Rapss", "C:\\rapss.txt");
            // Rewriting Rpss after Rapss must update it in place without losing Rapss.
            ini.IniWriteValue("Fichiers", "Rpss", "D:\\rpss.txt");

            Assert.Equal("D:\\rpss.txt", ini.IniReadValue("Fichiers", "Rpss"));
            Assert.Equal("C:\\rapss.txt", ini.IniReadValue("Fichiers", "Rapss"));
            // A missing key or a missing section reads as an empty string.
            Assert.Equal("", ini.IniReadValue("Fichiers", "Absente"));
            Assert.Equal("", ini.IniReadValue("Autre", "Rpss"));
        }

        [Fact]
        public void AppelLibRapssEcritLesFichiersDuTraitementPuisSArreteALaTableDesAnnees()
        {
            Installation.CreerDossiers();
            Installation.Initialiser(Installation.Rpss());
            // With the ini deleted, every value read below comes from this call.
            File.Delete(RepAppli.Demarrage + Cst.Globales.fichierIni);

            NullReferenceException erreur = Assert.Throws<NullReferenceException>(() => GenererRAPSS.AppelLibRapss());

            // The exception must come from ControlerAnnee, so the paths checked below were written
            // before that step.
            Assert.Contains("ControlerAnnee", erreur.StackTrace);
            IniFile ini = new IniFile(RepAppli.Demarrage + Cst.Globales.fichierIni);
            Assert.Equal(Moteur.FichierRPSS, ini.IniReadValue(StringLookup.GetString(0x425C), StringLookup.GetString(0x426E)));
            Assert.Equal(Moteur.FichierTRA, ini.IniReadValue(StringLookup.GetString(0x44DC), StringLookup.GetString(0x44EE)));
            Assert.Equal(Moteur.FichierLEGTmp, ini.IniReadValue(StringLookup.GetString(0x4520), StringLookup.GetString(0x4532)));
        }
    }
}
