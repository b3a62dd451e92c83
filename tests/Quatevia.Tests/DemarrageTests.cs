/*
 * Checks the main window's start-up, and Moteur.Initialiser refusing to run when its RPSS file is
 * missing; message boxes are closed through BoitesMessage.
 */
using System.Windows.Forms;
using Quatevia.Pmsi.Paprica.Dgf;
using Quatevia.Pmsi.Paprica.Dgf.Metier;
using StringResources;
using Xunit;

namespace Quatevia.Tests
{
    public class DemarrageTests
    {
        [Fact]
        public void FormulaireDonneSonLibelleDEtatASuiviEtLaisseLeStatutPublic()
        {
            // The private status is set first to show that opening the window puts the public one
            // back.
            Moteur.ChaineStatut = StatutEtab.StatutPrive;
            using (FormPrincipal formulaire = new FormPrincipal())
            {
                // Show runs the form's loading, and DoEvents lets the timer close the boxes that
                // loading raises.
                var titres = BoitesMessage.Fermer(() => { formulaire.Show(); Application.DoEvents(); });

                // The integrity check's files and version file are named by hidden strings: both
                // its messages show, and the window stays.
                Assert.Equal(new[] { StringLookup.ynjP2KCq8(30444), StringLookup.ynjP2KCq8(28024) }, titres);
                Assert.True(formulaire.Visible);

                // Suivi.Etape must sit in this window.
                Assert.Same(formulaire, Suivi.Etape.Owner.FindForm());
                Assert.Equal(StatutEtab.StatutPublic, Moteur.ChaineStatut);
            }
        }

        [Fact]
        public void InitialiserSansFichierRpssAfficheSonMessageEtRefuse()
        {
            bool retour = true;
            // The path names a file absent from the start-up folder; the other text arguments are
            // empty.
            var titres = BoitesMessage.Fermer(() => retour = Moteur.Initialiser(Application.StartupPath + "\\absent.txt", "", "", "", "", false, new ComboBox(), new ComboBox()));

            Assert.False(retour);
            Assert.Equal(new[] { "Erreur de fichier RPSS" }, titres);
        }
    }
}
