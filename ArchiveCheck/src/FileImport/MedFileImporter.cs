/*
 * Runs four complementary-file imports through GestionBase.ImporterFichierFichComp in a fixed
 * order, each paired with its own code string, and returns true once all four finish; any
 * exception instead shows a warning dialog and returns false.
 */
using Quatevia.Pmsi.LamdaHad.Donnees;
using System;
using System.Windows.Forms;

namespace FileImport;

internal class MedFileImporter
{
  public static bool ImportMedFiles()
  {
    try
    {
      // If any import throws, the imports after it do not run.
      GestionBase.ImporterFichierFichComp(Quatevia.Pmsi.LamdaHad.Metier.Fic.Med.FicMedArchiveComp, "1016");
      GestionBase.ImporterFichierFichComp(Quatevia.Pmsi.LamdaHad.Metier.Fic.Med.FicMedInterfaceComp, "1032");
      GestionBase.ImporterFichierFichComp(Quatevia.Pmsi.LamdaHad.Metier.Fic.Med.FicMedATUArchiveComp, "1050");
      GestionBase.ImporterFichierFichComp(Quatevia.Pmsi.LamdaHad.Metier.Fic.Med.FicMedATUInterfaceComp, "1074");
      return true;
    }
    catch (Exception ex)
    {
      // The message text is French, with the exception message on its own line.
      string str = string.Format("Une erreur d'importation est survenue :{0}{1}", Environment.NewLine, ex.Message);
      MessageBox.Show(str, "ArchivesPMSI", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      return false;
    }
  }
}
