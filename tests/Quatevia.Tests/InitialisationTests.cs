/*
 * Checks what starting a run sets on the static Moteur (FINESS, year, period, output paths built
 * on a root name), how bad input is refused, and how work folders are cleared before a run; each
 * test first creates the work folders.
 */
using System.IO;
using Quatevia.Pmsi.Paprica.Dgf.Metier;
using Xunit;

namespace Quatevia.Tests
{
    public class InitialisationTests
    {
        [Fact]
        public void InitialiserLitLeFinessLAnneeLaPeriodeEtNommeLesSortiesSurLaRacine()
        {
            Installation.CreerDossiers();

            Assert.True(Installation.Initialiser(Installation.Rpss()));

            Assert.Equal(Installation.Finess, Moteur.ChaineNoFiness);
            Assert.Equal("2026", Moteur.ChaineAnnee);
            // Index 3 of Test, M1, M2, M3 selects M3, which is read back as the period 3.
            Assert.Equal("3", Moteur.ChainePeriode);
            string racine = Moteur.ChaineRacineNomTraitement;
            // Only the FINESS prefix of the root is fixed, so the paths below are built from the
            // root read back.
            Assert.StartsWith(Installation.Finess, racine);
            Assert.Equal(RepAppli.Rapss + racine + FicAppli.Extensions.ficDgfRappssB, Moteur.FichierRAPSS);
            Assert.Equal(RepAppli.Log + racine + FicAppli.Extensions.ficDgfLogB, Moteur.FichierLog);
            Assert.Equal(RepAppli.Wks + racine + FicAppli.Extensions.ficDgfTRAB, Moteur.FichierTRA);
            // The filtered RPSS name carries no root.
            Assert.Equal(RepAppli.Wks + FicAppli.Extensions.ficDgfRppsFilt, Moteur.FichierRPSSFiltre);
        }

        [Fact]
        public void InitialiserRefuseUnFinessIllisibleEtUnHospPmsiCocheSansChemin()
        {
            Installation.CreerDossiers();
            // Offset 3 holds nine characters ending in a letter; Initialiser returns false without
            // showing any message box.
            string nonNumerique = Installation.Ecrire(RepAppli.Demarrage + "rpss.txt", Installation.Enregistrement(170, 0, "RPS", 3, "75010002A"));
            Assert.Empty(BoitesMessage.Fermer(() => Assert.False(Installation.Initialiser(nonNumerique))));

            string court = Installation.Ecrire(RepAppli.Demarrage + "rpss.txt", "RPS7501");
            // Seven characters cannot hold a nine-character FINESS at offset 3, which yields one
            // box with this title.
            Assert.Equal(new[] { "Moteur RecherchFinessFichierRPSS" }, BoitesMessage.Fermer(() => Assert.False(Installation.Initialiser(court))));

            string rpss = Installation.Rpss();
            // Passing true as the sixth argument, the flag Installation.Initialiser sets only for
            // a non-empty hospPmsi, while that path is empty, is refused.
            var titres = BoitesMessage.Fermer(() => Assert.False(Moteur.Initialiser(rpss, "", "", "", "", true, Installation.Liste(0, "2026"), Installation.Liste(3, "Test", "M1", "M2", "M3"))));
            Assert.Equal(new[] { "Erreur de fichier RPSS" }, titres);
        }

        [Fact]
        public void NettoyageVideWksEnGardantSesSousDossiersEtSupprimeLesDossiersFichcomp()
        {
            Installation.CreerDossiers();
            Directory.CreateDirectory(RepAppli.WksSauvIn);
            Directory.CreateDirectory(RepAppli.FichCompOut);
            Installation.Ecrire(RepAppli.Wks + "reste.txt", "x");
            Installation.Ecrire(RepAppli.WksSauvIn + "garde.txt", "x");
            Installation.Ecrire(RepAppli.FichComp + "med.txt", "x");
            Installation.Ecrire(RepAppli.FichCompOut + "med.txt", "x");

            Assert.True(Moteur.NettoyageRepAvantTraitement());

            // GetFiles lists only top-level files, so garde.txt in the kept subfolder does not
            // count.
            Assert.Empty(Directory.GetFiles(RepAppli.Wks));
            Assert.True(File.Exists(RepAppli.WksSauvIn + "garde.txt"));
            Assert.False(Directory.Exists(RepAppli.FichComp));
        }
    }
}
