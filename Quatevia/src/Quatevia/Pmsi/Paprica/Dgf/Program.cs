using System;
using System.Windows.Forms;

namespace Quatevia.Pmsi.Paprica.Dgf
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée de l'application
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Comme sous Windows : une exception non gérée d'un événement est montrée dans la
            // boîte standard ; l'écran principal reste ouvert, sauf si l'utilisateur abandonne.
            Application.ThreadException += (sender, e) =>
            {
                if (new ThreadExceptionDialog(e.Exception).ShowDialog() == DialogResult.Abort) Application.Exit();
            };
            Application.Run(new FormPrincipal());
        }
    }
}
