/*
 * Builds the main WinForms screen entirely in code: five file boxes, each with a browse button,
 * two check boxes, year and period lists, three buttons and a status bar. Most choices go straight
 * into static state: the ATU check box sets Moteur.OptionFichcompMed, and each list change is
 * passed to SettingsPaprica. On Load the form hands its status label to Suivi, sets the public
 * status, runs Moteur's checks and clean-up, then restores the saved list positions. Lancer passes
 * the raw paths and options to Moteur.Initialiser and runs Moteur.Lancer only if that succeeds.
 * Export becomes available only when Moteur reports the archive is ready, and Conventions EHPA
 * imports the chosen file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quatevia.Pmsi.Paprica.Dgf.Metier;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Properties;

namespace Quatevia.Pmsi.Paprica.Dgf
{
    /// <summary>
    /// Écran principal : choix des fichiers, de l'année et de la période, puis traitement, export
    /// et import des conventions EHPA.
    /// </summary>
    public class FormPrincipal : Form
    {
        private readonly TextBox txtRpss;
        private readonly TextBox txtAnoHosp;
        private readonly TextBox txtHospPmsi;
        private readonly TextBox txtMed;
        private readonly TextBox txtMedAtu;
        private readonly CheckBox chkHospPmsi = new CheckBox { Text = "HOSP-PMSI", Location = new Point(150, 170), AutoSize = true };
        private readonly CheckBox chkAtuDistincts = new CheckBox { Text = "Fichiers FICHCOMP-ATU distincts", Location = new Point(290, 170), AutoSize = true };
        private readonly ComboBox cbAnnee = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(150, 205), Width = 100 };
        private readonly ComboBox cbPeriode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(350, 205), Width = 120 };
        /// <summary>
        /// Starts disabled; btnLancer_Click is the only place that changes it, copying
        /// Moteur.BoolExportReady after each run.
        /// </summary>
        private readonly Button btnExporter = new Button { Text = "Exporter", Location = new Point(260, 250), Width = 110, Enabled = false };
        private readonly ToolStripStatusLabel lblEtape = new ToolStripStatusLabel();

        public FormPrincipal()
        {
            Text = "Préparation du fichier d'activité HAD";
            ClientSize = new Size(620, 320);
            txtRpss = AjouterFichier("Fichier RPSS", 15);
            txtAnoHosp = AjouterFichier("Fichier ANOHOSP", 45);
            txtHospPmsi = AjouterFichier("Fichier HOSP-PMSI", 75);
            txtMed = AjouterFichier("FICHCOMP MED", 105);
            txtMedAtu = AjouterFichier("FICHCOMP-ATU", 135);

            // For current year Y the items are Y, Y-1 … Y-4, so index 0 is always the current
            // year; a saved AnneeIndex is relative to the year at run time and points to another
            // year once the calendar year changes.
            for (int annee = DateTime.Now.Year; annee > DateTime.Now.Year - 5; annee--)
            {
                cbAnnee.Items.Add(annee.ToString());
            }
            // "Test" takes index 0 and M1…M12 take indexes 1…12, so the index equals the month;
            // Util.RecuperePeriode stores this index, so Test gives "0", the value of
            // Globales.periodeTest.
            cbPeriode.Items.Add("Test");
            for (int mois = 1; mois <= 12; mois++)
            {
                cbPeriode.Items.Add("M" + mois);
            }

            Button btnLancer = new Button { Text = "Lancer", Location = new Point(150, 250), Width = 100 };
            Button btnConventions = new Button { Text = "Conventions EHPA", Location = new Point(380, 250), Width = 140 };
            StatusStrip barreEtat = new StatusStrip();
            barreEtat.Items.Add(lblEtape);
            Controls.AddRange(new Control[] { chkHospPmsi, chkAtuDistincts, cbAnnee, cbPeriode, btnLancer, btnExporter, btnConventions, barreEtat,
                new Label { Text = "Année", Location = new Point(12, 208), AutoSize = true },
                new Label { Text = "Période", Location = new Point(290, 208), AutoSize = true } });

            // Handlers are attached here, before Load sets SelectedIndex, so restoring the saved
            // positions also fires RenseignerAnnee and RenseignerPeriode.
            Load += FormPrincipal_Load;
            // The option is written only on a change, so until the box is first toggled Moteur
            // keeps whatever value it already holds.
            chkAtuDistincts.CheckedChanged += (sender, e) => Moteur.OptionFichcompMed = chkAtuDistincts.Checked ? OptionFichcompMed.AvecATUFichiersDistincts : OptionFichcompMed.AvecATUFichierUnique;
            cbAnnee.SelectedIndexChanged += (sender, e) => SettingsPaprica.RenseignerAnnee(cbAnnee);
            cbPeriode.SelectedIndexChanged += (sender, e) => SettingsPaprica.RenseignerPeriode(cbPeriode);
            btnLancer.Click += btnLancer_Click;
            btnExporter.Click += btnExporter_Click;
            btnConventions.Click += btnConventions_Click;
        }

        /// <summary>
        /// Places a label, a 400-pixel text box at height y and a browse button, then returns the
        /// box so its text can be read later; callers space rows 30 pixels apart. Cancelling the
        /// dialog leaves the text unchanged.
        /// </summary>
        private TextBox AjouterFichier(string libelle, int y)
        {
            TextBox texte = new TextBox { Location = new Point(150, y), Width = 400 };
            Button parcourir = new Button { Text = "...", Location = new Point(560, y - 1), Width = 40 };
            parcourir.Click += (sender, e) =>
            {
                using (OpenFileDialog dialogue = new OpenFileDialog())
                {
                    if (dialogue.ShowDialog(this) == DialogResult.OK) texte.Text = dialogue.FileName;
                }
            };
            Controls.AddRange(new Control[] { new Label { Text = libelle, Location = new Point(12, y + 3), AutoSize = true }, texte, parcourir });
            return texte;
        }

        private void FormPrincipal_Load(object sender, EventArgs e)
        {
            // Set first so that the checks and clean-up that follow can report progress in the
            // status bar.
            Suivi.Etape = lblEtape;
            Moteur.ChaineStatut = StatutEtab.StatutPublic;
            Moteur.VerificationIntegriteApplication();
            Moteur.NettoyageRepAvantTraitement();
            Moteur.ReinitIndicateursConvEHPA();

            // L'index de période d'une période test n'est pas un nombre : la liste reste alors sans choix.
            int index;
            // The default setting "0" selects the current year and the Test period; an index at or
            // beyond the list's length is ignored.
            if (int.TryParse(Settings.Default.AnneeIndex, out index) && index < cbAnnee.Items.Count) cbAnnee.SelectedIndex = index;
            if (int.TryParse(Settings.Default.PeriodeIndex, out index) && index < cbPeriode.Items.Count) cbPeriode.SelectedIndex = index;
        }

        private void btnLancer_Click(object sender, EventArgs e)
        {
            // The text boxes are passed as typed, possibly empty; Initialiser decides whether the
            // inputs are acceptable.
            if (Moteur.Initialiser(txtRpss.Text, txtAnoHosp.Text, txtHospPmsi.Text, txtMed.Text, txtMedAtu.Text, chkHospPmsi.Checked, cbAnnee, cbPeriode))
            {
                Moteur.Lancer();
            }
            // L'export n'est offert qu'une fois l'archive construite.
            btnExporter.Enabled = Moteur.BoolExportReady;
        }

        private void btnExporter_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialogue = new FolderBrowserDialog())
            {
                // Nothing happens on cancel or when Routines.noSaveInInstallDirectory rejects the
                // folder. The file name root comes from the last Util.RecuperePeriode call.
                if (dialogue.ShowDialog(this) == DialogResult.OK && Routines.noSaveInInstallDirectory(dialogue.SelectedPath))
                {
                    Moteur.GenererFichierExport(dialogue.SelectedPath, Moteur.ChaineRacineNomTraitement);
                }
            }
        }

        private void btnConventions_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialogue = new OpenFileDialog())
            {
                if (dialogue.ShowDialog(this) == DialogResult.OK)
                {
                    // Must be set before the import because EpureFichier reads the source path
                    // from Moteur.FichierImportConvEHPA.
                    Moteur.FichierImportConvEHPA = dialogue.FileName;
                    Moteur.ImportFichierConvEHPA();
                }
            }
        }
    }
}
