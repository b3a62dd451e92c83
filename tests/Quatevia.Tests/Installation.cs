using System.IO;
using System.Text;
using System.Windows.Forms;
using Quatevia.Pmsi.Paprica.Dgf.Metier;

namespace Quatevia.Tests
{
    /// <summary>
    /// The tests' output folder acts as the install folder: its work folders, the files the tests
    /// make there, and the run started as the main form starts it.
    /// </summary>
    internal static class Installation
    {
        public const string Finess = "750100026";

        public static void CreerDossiers()
        {
            foreach (string dossier in new[] { RepAppli.Wks, RepAppli.Log, RepAppli.Rapss, RepAppli.Export, RepAppli.Sauvegarde, RepAppli.Ehpa })
            {
                Directory.CreateDirectory(dossier);
            }
            Suivi.Etape = new ToolStripStatusLabel();
        }

        public static string Ecrire(string chemin, params string[] lignes)
        {
            File.WriteAllLines(chemin, lignes, Encoding.Default);
            return chemin;
        }

        /// <summary>
        /// A fixed-width record of the given length: each text placed at its offset, blanks elsewhere.
        /// </summary>
        public static string Enregistrement(int longueur, params object[] positionsEtTextes)
        {
            StringBuilder ligne = new StringBuilder(new string(' ', longueur));
            for (int i = 0; i < positionsEtTextes.Length; i += 2)
            {
                string texte = (string)positionsEtTextes[i + 1];
                ligne.Remove((int)positionsEtTextes[i], texte.Length).Insert((int)positionsEtTextes[i], texte);
            }
            return ligne.ToString();
        }

        /// <summary>
        /// An RPSS file whose first line carries the FINESS where the public status reads it.
        /// </summary>
        public static string Rpss()
        {
            return Ecrire(RepAppli.Demarrage + "rpss.txt", Enregistrement(170, 0, "RPS", 3, Finess));
        }

        public static ComboBox Liste(int index, params string[] elements)
        {
            ComboBox liste = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            liste.Items.AddRange(elements);
            liste.SelectedIndex = index;
            return liste;
        }

        /// <summary>
        /// Moteur.Initialiser with the year 2026 and the period M3, public status.
        /// </summary>
        public static bool Initialiser(string rpss, string anoHosp = "", string hospPmsi = "")
        {
            Moteur.ChaineStatut = StatutEtab.StatutPublic;
            Moteur.OptionFichcompMed = OptionFichcompMed.AvecATUFichierUnique;
            return Moteur.Initialiser(rpss, anoHosp, hospPmsi, "", "", hospPmsi != "", Liste(0, "2026", "2025"), Liste(3, "Test", "M1", "M2", "M3"));
        }
    }
}
