/*
 * Gathers the files for the export archive from RepAppli.WksSauvOut and hands them to a single
 * Exportation, which then builds the archive. The file set depends on Moteur.ChaineStatut and on
 * flags in Moteur and MoteurPublic. The log file from RepAppli.Wks is always added last, just
 * before GenereExport.
 */
namespace Quatevia.Pmsi.Paprica.Dgf.Metier.Epop3
{
    using Quatevia.Pmsi.Paprica.Dgf.Metier.Public;
    using Export;
    using System;
    using System.IO;
    using System.Windows.Forms;

    public class GenererZip
    {
        public static bool CreaZipEpop3()
        {
            string[] files;
            Exportation exportation = new Exportation();
            try
            {
            	if (Moteur.ChaineStatut == StatutEtab.StatutPublic)
            	{
            		// For each pattern only files[0] is added, so a pattern matching several files
            		// contributes one of them, and a pattern with no match adds nothing.
            		foreach (string extension in Cst.Globales.extensionsZipDGF)
            		{
            			files = Directory.GetFiles(RepAppli.WksSauvOut, extension);
            			if (files.Length > 0)
            			{
            				exportation.AjoutExport(files[0]);
            			}
            		}
            		
            		// These paths are built and added without an existence check, unlike the
            		// pattern-matched files.
            		if (MoteurPublic.boolFicMed)
            		{
            			string fichierMed = RepAppli.WksSauvOut + Moteur.ChaineRacineNomTraitement + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8204);
            			exportation.AjoutExport(fichierMed);
            		}
            		
            		if (Quatevia.Pmsi.Paprica.Dgf.Metier.Public.MoteurPublic.NbMedAtu > 0)
            		{
            			string fichierMedAtu = RepAppli.WksSauvOut + Moteur.ChaineRacineNomTraitement + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8210);
            			exportation.AjoutExport(fichierMedAtu);
            		}
            	}
            	else
            	{
            		// Any status other than public, the private one included, uses this second
            		// pattern list.
            		foreach (string extension in Cst.Globales.extensionsZipOQN)
            		{
            			files = Directory.GetFiles(RepAppli.WksSauvOut, extension);
            			if (files.Length > 0)
            			{
            				exportation.AjoutExport(files[0]);
            			}
            		}
            	}
                if (Moteur.EnvoyerFicConvEHPAePmsi)
                {
                	exportation.AjoutExport(RepAppli.WksSauvOut + Moteur.ChaineRacineNomTraitement + FicAppli.Extensions.ficConvEhpaEPmsi);
                }
                
                string fichierLog = RepAppli.Wks + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8222);
                exportation.AjoutExport(fichierLog);
                // GenereExport reports its own failures in message boxes, so true only means no
                // exception reached this method. An exception from GetFiles, for example on a
                // missing directory, or from the archive deletion leads to false.
                exportation.GenereExport();
                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show(eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x823e) + exception.Message, eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x82d2), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }
    }
}
