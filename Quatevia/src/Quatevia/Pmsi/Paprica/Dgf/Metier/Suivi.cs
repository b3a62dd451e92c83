/*
 * Keeps a shared status label and cursor in static fields so any code can report progress; each
 * Renseigne overload updates them and calls Application.DoEvents so the change shows during long
 * work on the UI thread.
 */
using System.Windows.Forms;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier
{
    public class Suivi
    {
        internal static ToolStripStatusLabel StatusLabel;
        internal static Cursor CurrentCursor;

        public static ToolStripStatusLabel Etape
        {
            get
            {
                return StatusLabel;
            }
            set
            {
                StatusLabel = value;
            }
        }

        public static Cursor Curseur
        {
            get
            {
                return CurrentCursor;
            }
            set
            {
                // Only the field is stored; the shown code never applies the cursor to a control.
                CurrentCursor = value;
            }
        }

        public static void Renseigne(string texte)
        {
            // Etape must be assigned first; while it is null, setting Text throws
            // NullReferenceException.
            Etape.Text = texte;
            Application.DoEvents();
        }

        public static void Renseigne(Cursor curseur)
        {
            Curseur = curseur;
            Application.DoEvents();
        }

        public static void Renseigne(string texte, Cursor curseur)
        {
            Etape.Text = texte;
            Curseur = curseur;
            Application.DoEvents();
        }
    }
}
