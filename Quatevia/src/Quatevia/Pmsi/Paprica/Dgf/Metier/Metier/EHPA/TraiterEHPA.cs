/*
 * Validates the EHPA FINESS numbers and decides whether processing may continue, reporting
 * progress through Suivi. The engine's FINESS check reruns when it has not run yet or when it left
 * invalid numbers; invalid numbers end in a warning, the error log display and false. When
 * convention entry is under way it returns true at once; otherwise, FINESS numbers without
 * validated conventions prompt the user, and No returns false.
 */
namespace Quatevia.Pmsi.Paprica.Dgf.Metier.Metier.EHPA
{
    using Quatevia.Pmsi.Paprica.Dgf.Metier;
    using Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite;
    using System.Windows.Forms;

    public class TraiterEHPA
    {
        public static bool TraitementFinessEHPA()
        {
            Suivi.Renseigne(StringResources.StringLookup.GetString(0x45F6), Cursors.WaitCursor);
            if (!Moteur.BoolTraitFinessEHPAEffectue || Moteur.FinessEHPAnonValides)
            {
                Moteur.TraiterFinessEHPA();
                if (Moteur.FinessEHPAnonValides)
                {
                    string text = StringResources.StringLookup.GetString(0x4634);
                    MessageBox.Show(text, StringResources.StringLookup.GetString(0x478E), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    Util.Affiche(FicAppli.RPSS.ficLogErrFinessEHPA);
                    Suivi.Renseigne(StringResources.StringLookup.GetString(0x47DA), Cursors.Default);
                    return false;
                }
            }
            if (Moteur.BoolSaisieConvEHPAEnCours)
            {
                Suivi.Renseigne("", Cursors.Default);
                return true;
            }
            if ((Moteur.BooleenPresenceFinessEHPA && !Moteur.BoolConvEHPAValidees) && (MessageBox.Show(StringResources.StringLookup.GetString(0x481E), StringResources.StringLookup.GetString(0x49CA), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No))
            {
                // Only the cursor is reset here, so the status text set at the start of the method
                // stays on screen.
                Suivi.Renseigne(Cursors.Default);
                return false;
            }
            return true;
        }
    }
}
