/*
 * Checks the export chain over files on disk. GenererZip.CreaZipEpop3 packs backup outputs and the
 * log into a zip under RepAppli.Export, and Moteur.GenererFichierExport wraps an export file into
 * one tar. The tests share static Moteur state, so each one sets the status and root name itself,
 * and the assembly runs its tests one at a time.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using eHOqwodf4EKBS36rPl;
using ICSharpCode.SharpZipLib.Tar;
using Quatevia.Pmsi.Paprica.Dgf.Metier;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Epop3;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Public;
using Xunit;

namespace Quatevia.Tests
{
    public class ArchiveTests
    {
        /// <summary>
        /// Root name of the treatment: Installation.Finess followed by "20263". Every output and
        /// the archive are named after it.
        /// </summary>
        private static readonly string Racine = Installation.Finess + "20263";
        private static readonly string FichierLog = RepAppli.Wks + k757NcTnakLvFitAU3.ynjP2KCq8(0x8222);
        private static readonly string Archive = RepAppli.Export + Racine + k757NcTnakLvFitAU3.ynjP2KCq8(0x8332);

        /// <summary>
        /// Writes five outputs into WksSauvOut, each holding its own extension as text, and returns
        /// their file names in the order RAPSS, ANO, LEG, STA, TRA. The archive is deleted first,
        /// so the failure test can show that no new archive was written.
        /// </summary>
        private static string[] PreparerSorties()
        {
            Installation.CreerDossiers();
            Directory.CreateDirectory(RepAppli.WksSauvOut);
            Moteur.ChaineStatut = StatutEtab.StatutPublic;
            Moteur.ChaineRacineNomTraitement = Racine;
            MoteurPublic.FichierMed = "";
            MoteurPublic.FichierMedAtu = "";
            File.Delete(Archive);
            Installation.Ecrire(FichierLog, "journal");
            return new[] { FicAppli.Extensions.ficDgfRappssB, FicAppli.Extensions.ficDgfAnoB, FicAppli.Extensions.ficDgfPrivPublicLEG, FicAppli.Extensions.ficDgfSTAB, FicAppli.Extensions.ficDgfTRAB }
                .Select(extension => Path.GetFileName(Installation.Ecrire(RepAppli.WksSauvOut + Racine + extension, extension))).ToArray();
        }

        [Fact]
        public void ArchivePrendRapssAnoLegStaEtLeJournal()
        {
            string[] sorties = PreparerSorties();

            Assert.True(GenererZip.CreaZipEpop3());

            using (ZipArchive archive = ZipFile.OpenRead(Archive))
            {
                string[] entrees = archive.Entries.Select(entree => entree.Name).ToArray();
                // Assert.Equal compares in order. The archive must hold the first four outputs
                // (TRA is left out), then the log, then one more fixed entry.
                Assert.Equal(sorties.Take(4).Concat(new[] { Path.GetFileName(FichierLog), k757NcTnakLvFitAU3.ynjP2KCq8(0x83b4) }), entrees);
            }
        }

        [Fact]
        public void ArchiveAvecUnFichierAbsentAfficheSonMessageEtNEstPasEcrite()
        {
            PreparerSorties();
            // Removing only the log makes it the single missing input.
            File.Delete(FichierLog);

            var titres = BoitesMessage.Fermer(() => GenererZip.CreaZipEpop3());

            Assert.Equal(new[] { k757NcTnakLvFitAU3.ynjP2KCq8(0x843a) }, titres);
            Assert.False(File.Exists(Archive));
        }

        [Fact]
        public void ExportEcritLeTarDuFichierDExport()
        {
            Installation.CreerDossiers();
            string dossier = Directory.CreateDirectory(RepAppli.Demarrage + "envoi").FullName;
            // Emptying the folder lets Single find the new tar alone.
            foreach (string ancien in Directory.GetFiles(dossier)) File.Delete(ancien);
            Installation.Ecrire(RepAppli.Export + Racine + FicAppli.Extensions.ficExport, "archive");

            Assert.True(Moteur.GenererFichierExport(dossier, Racine));

            string tar = Directory.GetFiles(dossier).Single();
            using (TarInputStream lecteur = new TarInputStream(File.OpenRead(tar), null))
            {
                // The tar holds just the export file, stored under its bare name, with no entry
                // after it.
                Assert.Equal(Racine + FicAppli.Extensions.ficExport, lecteur.GetNextEntry().Name);
                Assert.Null(lecteur.GetNextEntry());
            }
        }

        [Fact]
        public void ExportSansFichierDExportAfficheSonMessageEtEchoue()
        {
            Installation.CreerDossiers();
            File.Delete(RepAppli.Export + "absent" + FicAppli.Extensions.ficExport);
            bool retour = true;

            var titres = BoitesMessage.Fermer(() => retour = Moteur.GenererFichierExport(RepAppli.Demarrage, "absent"));

            Assert.False(retour);
            Assert.Equal(new[] { "Erreur export fichier TAR" }, titres);
        }
    }
}
