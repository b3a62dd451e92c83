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
            Assert.Equal("3", Moteur.ChainePeriode);
            string racine = Moteur.ChaineRacineNomTraitement;
            Assert.StartsWith(Installation.Finess, racine);
            Assert.Equal(RepAppli.Rapss + racine + FicAppli.Extensions.ficDgfRappssB, Moteur.FichierRAPSS);
            Assert.Equal(RepAppli.Log + racine + FicAppli.Extensions.ficDgfLogB, Moteur.FichierLog);
            Assert.Equal(RepAppli.Wks + racine + FicAppli.Extensions.ficDgfTRAB, Moteur.FichierTRA);
            Assert.Equal(RepAppli.Wks + FicAppli.Extensions.ficDgfRppsFilt, Moteur.FichierRPSSFiltre);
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

            Assert.Empty(Directory.GetFiles(RepAppli.Wks));
            Assert.True(File.Exists(RepAppli.WksSauvIn + "garde.txt"));
            Assert.False(Directory.Exists(RepAppli.FichComp));
        }
    }
}
