using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier
{
    /// <summary>
    /// Classe pour les interfaces d'appels aux DLLs externes
    /// </summary>
    public class AppelDllExternes
    {
        #region DLL externes

        /// <summary>
        /// Native entry points using the cdecl convention; strings are marshalled with the platform
        /// default, ANSI on .NET Framework.
        /// </summary>
        [DllImport(@"librapss.dll", EntryPoint = "genere_rapss", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 Genere_RAPSS(System.String sAppPath, System.String sDateDebut,
                                      System.String sDateFin, Int32 Statut, System.String sFiness,
                                      Int32 Mois, Int32 Annee);

        [DllImport(@"etape2.dll", EntryPoint = "etape2", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 Etape2(String sWksFilesDir, String sNomWksFile);

        /// <summary>
        /// Both counters are filled by the native sort through out parameters.
        /// </summary>
        [DllImport(@"Trific.dll", EntryPoint = "trific", CallingConvention = CallingConvention.Cdecl)]
        extern static Int32 Trific(string nomFicSSP, out UInt64 nbLigTT, out UInt64 nbLigFilt);

        #endregion DLL externes

        #region Fonctions
        /// <summary>
        /// Lance l'étape 1 sur les fichiers ANOHOSP et HOSP_PMSI
        /// </summary>
        /// <param name="sOutputDir">répertoire de sortie</param>
        /// <param name="anoHospFile">fichier ANOHOSP</param>
        /// <param name="hospPmsiFile">fichier HOSP_PMSI</param>
        /// <returns>0 si l'exécution s'est passée correctement, 1 sinon</returns>
        private static Int32 Etape1(String sOutputDir, String anoHospFile, String hospPmsiFile)
        {
            int iRetour = 0;
            try
            {
                GenrsaAndPaprica.Etape1Cs etape1 = new GenrsaAndPaprica.Etape1Cs();
                etape1.AnoHospFile = anoHospFile;
                etape1.HospPmsiFile = hospPmsiFile;
                etape1.OutputDir = sOutputDir;
                etape1.Process();
            }
            catch (Exception exc)
            {
                iRetour = 1;
                MessageBox.Show(exc.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return iRetour;
        }

        /// <summary>
        /// Fonction d'appel de la DLL Trific.dll codée en C++, pour lancer le trie stable du tableau qui permet de traiter les lignes de RPSS.V00
        /// </summary>
        /// <param name="nomFicSSP">Nom du fichier SSP sans extension</param>
        /// <param name="nbLigTT">[Out] Nombre de lignes triées</param>
        /// <param name="nbLigFilt">[Out] Nombre de lignes restantes après filtrage</param>
        /// <returns>Retourne le code de l'exécution : 0 si l'exécution de nouvelle_trific OK, 1 en cas d'erreur</returns>
        public static Int32 goTrific(string nomFicSSP, out UInt64 nbLigTT, out UInt64 nbLigFilt)
        {
            // Direct pass-through: exceptions from loading or calling Trific.dll reach the caller
            // unchanged.
            return Trific(nomFicSSP, out nbLigTT, out nbLigFilt);
        }

        /// <summary>
        /// Fonction d'appel de la DLL RAPSS.dll, codée en C++, pour lancer la Génération du Rapss
        /// </summary>
        /// <param name="sAppDir">Répertoire du RAPSS.dll</param>
        /// <param name="sDateDeb">Date debut d'extraction des Hospitalisations (format XXXXXXXX)</param>
        /// <param name="sDateFin">Date fin d'extraction des Hospitalisations (format XXXXXXXX)</param>
        /// <param name="iStatut">0 : statut privé , 1 : service public (MCO uniquement)</param>
        /// <param name="sFiness">Valeur FINESS</param>
        /// <param name="iMois">Mois correspondant au PMSI(XXXXXXXX), permet de recalculer en fonction de la fin de période la date de fin d'extraction des fichiers d'entrées</param>
        /// <param name="iAnnee">Annee correspondant au PMSI(XXXXXXXX), permet de recalculer en fonction de la fin de période la date de fin d'extraction des fichiers d'entrées</param>
        /// <returns>Retourne le code de l'exécution : 
        ///     - aucun problème détecté: la valeur d'appel de Rapss.dll (nombre d'enregistrements sélectionnés des hospitalisations valables)
        ///     - problème détecté: -1</returns>
        public static Int32 AppGenrapss(string sAppDir, String sDateDeb,String sDateFin ,Int32 iStatut ,String sFiness , Int32 iMois, Int32 iAnnee)
        {
            try
            {
                // The first argument is the full path of the RAPSS DLL, built from the folder and
                // FicAppli.Dlls.RAPSS, not just the folder. Any failure to load or call the DLL is
                // turned into -1.
                return Genere_RAPSS(sAppDir + @"\" + FicAppli.Dlls.RAPSS, sDateDeb, sDateFin, iStatut, sFiness, iMois, iAnnee);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Fonction d'appel de l'étape1, qui consiste à vérifier la cohérence ANOHOSP/HOSPPSMI
        /// </summary>
        /// <param name="appPath">chemin du répertoire de l'application (non utilisé)</param>
        /// <param name="sEtapFolder">répertoire contenant les sas</param>
        /// <param name="fichierErr">fichier des erreurs</param>
        /// <returns>retourne le répertoire des sas suivi de "OK" si l'exécution d'étape1 s'est passée correctement, erreur sinon"</returns>
        public static String AppEtap1(String appPath, String sEtapFolder, String fichierErr)
        {
            try
            {
                // Input names are fixed: ANOHOSP.TXT and HOSP_PMSI.TXT inside sEtapFolder; appPath
                // is not used.
                int iRetour = Etape1(sEtapFolder + @"\", sEtapFolder + @"\ANOHOSP.TXT", sEtapFolder + @"\HOSP_PMSI.TXT");
                // si  << iRetour == 0 >> , check des sas a fonctionne correctement
                if (iRetour == 0)
                {
                    // Success is signalled by the folder followed directly by "OK", with no
                    // separator.
                    return sEtapFolder + "OK";
                }
                else
                {
                    // A non-zero code is appended to the error file; an exception while writing it
                    // falls through to the same error string.
                    StreamWriter sw = new StreamWriter(fichierErr, true, Encoding.Default);
                    sw.WriteLine("Code du traitement de l'étape 1=" + iRetour.ToString());
                    sw.Close();
                    return FunctionResources.Resource("ChaineErrCalculEtap1");
                }
            }
            catch
            {
                return FunctionResources.Resource("ChaineErrCalculEtap1");
            }
        }

        /// <summary>
        /// Fonction d'appel de Etape2.dll, codée en C++ réalisant l'étape2, qui generre Wks files a partir des sas verifies en etape1
        /// </summary>
        /// <param name="sEtapFolder">répertoire contenant les sas</param>
        /// <param name="sNoExt">nom du fichier d'entrée</param>
        /// <param name="fichierLog">fichier des logs</param>
        /// <param name="fichierErr">fichier des erreurs</param>
        /// <returns>retourne true si l'exécution d'étape2 s'est passée correctement, false sinon"</returns>
        public static Boolean AppEtap2(String sEtapFolder, String sNoExt, String fichierLog, String fichierErr)
        {
            // Both merges run before the native call and outside the try, so their exceptions
            // reach the caller.
            Util.FusionAnopRam(fichierLog);
            Util.FusionAnopRam(fichierErr);

            try
            {
                // The folder is passed with a trailing backslash; the native side receives it
                // alongside the name without extension.
                int iRetour = Etape2(sEtapFolder + @"\", sNoExt);

                // si  << iRetour == 0 >> , generation des fichiers WKS Etape 2 a fonctionne correctement
                if (iRetour == 0)
                {
                    return true;
                }
                else
                {
                    StreamWriter sw = new StreamWriter(fichierErr, true, Encoding.Default);
                    sw.WriteLine("Code du traitement de l'étape 2=" + iRetour.ToString());
                    sw.Close();
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
        #endregion Fonctions

    }
}
