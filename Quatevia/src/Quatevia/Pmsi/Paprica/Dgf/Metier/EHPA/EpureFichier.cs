using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier.EHPA
{
    /// <summary>
    /// Épuration du fichier des conventions EHPA avant son import
    /// </summary>
    public static class EpureFichier
    {
        /// <summary>
        /// Recopie le fichier des conventions sans ses lignes vides ni ses blancs de fin de ligne ;
        /// chaque ligne écartée est notée avec son numéro dans le log d'épuration.
        /// </summary>
        public static bool CreerFichier()
        {
            int numero = 0;
            try
            {
                Directory.CreateDirectory(RepAppli.Wks);
                using (StreamWriter epure = new StreamWriter(FicAppli.ConvEHPA.ficImportEpure, false, Encoding.Default))
                using (StreamWriter log = new StreamWriter(FicAppli.ConvEHPA.ficLogEpure, false, Encoding.Default))
                {
                    foreach (string ligne in File.ReadLines(Moteur.FichierImportConvEHPA, Encoding.Default))
                    {
                        numero++;
                        if (ligne.TrimEnd().Length > 0)
                        {
                            epure.WriteLine(ligne.TrimEnd());
                        }
                        else
                        {
                            log.WriteLine("Ligne " + numero + " : ligne vide écartée");
                        }
                    }
                }
                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Impossible de lire le fichier des conventions EHPA." + Environment.NewLine + Environment.NewLine + exception.Message,
                    "Import des conventions EHPA", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Commence le log de contrôle des conventions avec les lignes écartées ; l'import n'est
        /// permis que si le fichier épuré garde au moins un enregistrement.
        /// </summary>
        public static bool GenerationFicLogErr()
        {
            try
            {
                Moteur.BooleenOKpourImportConvEHPA = File.ReadLines(FicAppli.ConvEHPA.ficImportEpure, Encoding.Default).Any();
                Directory.CreateDirectory(RepAppli.Log);
                using (StreamWriter log = new StreamWriter(FicAppli.ConvEHPA.ficLogErr, false, Encoding.Default))
                {
                    log.WriteLine("Contrôle du fichier des conventions EHPA " + Moteur.FichierImportConvEHPA);
                    log.WriteLine("Lignes écartées :");
                    log.Write(File.ReadAllText(FicAppli.ConvEHPA.ficLogEpure, Encoding.Default));
                    if (!Moteur.BooleenOKpourImportConvEHPA)
                    {
                        log.WriteLine("Aucun enregistrement à importer");
                    }
                }
                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Impossible d'écrire le log de contrôle des conventions EHPA." + Environment.NewLine + Environment.NewLine + exception.Message,
                    "Import des conventions EHPA", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }
    }
}
