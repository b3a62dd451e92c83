/*
 * Reports whether the export directory holds a marker file named nomfic followed by the .ok
 * extension.
 */
using System.Windows.Forms;
using Quatevia.Pmsi.Paprica.Dgf.Metier;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite;

namespace Etapes
{
    public class Traitement
    {
        public bool VerificationPresenceFichierExport(string repertoireExport,string nomfic)
        {
            return (Util.ExisteFichier(repertoireExport + @"\" + nomfic + ".ok"));
        }
    }
}
