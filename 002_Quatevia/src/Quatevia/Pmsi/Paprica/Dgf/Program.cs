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
            Application.Run(new FormPrincipal());
        }
    }
}
