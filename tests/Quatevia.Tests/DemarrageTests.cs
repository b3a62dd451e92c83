using System.Windows.Forms;
using Quatevia.Pmsi.Paprica.Dgf;
using Quatevia.Pmsi.Paprica.Dgf.Metier;
using Xunit;

namespace Quatevia.Tests
{
    public class DemarrageTests
    {
        [Fact]
        public void FormulaireDonneSonLibelleDEtatASuiviEtLaisseLeStatutPublic()
        {
            Moteur.ChaineStatut = StatutEtab.StatutPrive;
            using (FormPrincipal formulaire = new FormPrincipal())
            {
                BoitesMessage.Fermer(() => { formulaire.Show(); Application.DoEvents(); });

                Assert.Same(formulaire, Suivi.Etape.Owner.FindForm());
                Assert.Equal(StatutEtab.StatutPublic, Moteur.ChaineStatut);
            }
        }

        [Fact]
        public void InitialiserSansFichierRpssAfficheSonMessageEtRefuse()
        {
            bool retour = true;
            var titres = BoitesMessage.Fermer(() => retour = Moteur.Initialiser(Application.StartupPath + "\\absent.txt", "", "", "", "", false, new ComboBox(), new ComboBox()));

            Assert.False(retour);
            Assert.Equal(new[] { "Erreur de fichier RPSS" }, titres);
        }
    }
}
