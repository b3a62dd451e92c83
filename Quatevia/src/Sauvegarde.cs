/*
 * Builds the end-of-processing backup: prepares the WksSauvIn and WksSauvOut folders, copies input
 * files into the first and result files into the second, zips each folder into the Sauvegarde
 * directory, then writes a signature file for the collected files. SauvegardeFichiersTraitement
 * runs these steps in a fixed order. CreerZipSauvegardeInOut sets Moteur.NomFichierSauvegarde,
 * which the signature file later writes out, so the zip step has to come before the signature
 * step. All data passes through static members of Moteur, MoteurPublic, RepAppli and FicAppli.
 * Failures are shown in message boxes and reported to the caller as false.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Text;
using Quatevia.Pmsi.Paprica.Dgf.Metier;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Public;
using QUATEVIA.API.PP.Commun.Utils;

/// <summary>
/// Classe contenant la routine de création des fichiers de sauvegarde
/// </summary>
public class Sauvegarde
{
    #region méthodes

    /// <summary>
    /// Création des fichiers de save des repertoires wks_sauv_in et wks_sauv_out
    /// </summary>
    /// <returns>True : si les fichiers sont correctement sauvegardés, False sinon</returns>
    public static bool SauvegardeFichiersTraitement()
    {
        StringBuilder erreur;
        try
        {
            // Every later step writes into the two folders prepared here. An exception from any
            // step jumps to the catch below, and the files copied by earlier steps stay where they
            // are.
            CreeRepertoire();
            SauvegarderFichSortieDivers();
            SauvegarderFichRetour();
            SauvegarderFichIndic();
            // The zip method has already shown its own message box, so a failed archive returns
            // false without writing the signature file.
            if (CreerZipSauvegardeInOut() == false)
            {
                return false;
            }
            // The folders are listed only after all copies and both zips are done, so the
            // signature covers every file that was placed in In and Out.
            return CreerFichierSignatureDatim(Directory.GetFiles(RepAppli.WksSauvIn), Directory.GetFiles(RepAppli.WksSauvOut));
        }
        catch (Exception exc)
        {
            // The message is the resource text, then a blank line, then the exception message.
            erreur = new StringBuilder(FunctionResources.Resource("msgErrSauv"));
            erreur.Append(Environment.NewLine).Append(Environment.NewLine);
            erreur.Append(exc.Message);
            MessageBox.Show(erreur.ToString(), FunctionResources.Resource("aTexteErreur"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }

    /// <summary>
    /// Gathers the result file paths in a list, then copies each one into WksSauvOut under its bare
    /// file name.
    /// </summary>
    private static void SauvegarderFichRetour()
    {
        var listRepertoire = new System.Collections.Generic.List<string>();
        StreamWriter stream = null;
        StreamWriter stream2 = null;
        listRepertoire.Add(Moteur.FichierTRA);
        // The final RAPSS file replaces the current one. The old file is deleted first, then
        // FichierRAPSSDef is renamed onto the freed name.
        File.Delete(Moteur.FichierRAPSS);
        Util.Rename(Moteur.FichierRAPSSDef, Moteur.FichierRAPSS);
        listRepertoire.Add(Moteur.FichierRAPSS);
        listRepertoire.Add(Moteur.FichierSTA);
        listRepertoire.Add(Moteur.FichierLEG);
        listRepertoire.Add(Moteur.FichierLogLEG);
        listRepertoire.Add(Moteur.FichierAno);
        listRepertoire.Add(Moteur.FichierErrAno);
        listRepertoire.Add(Moteur.FichierDiff);
        listRepertoire.Add(Moteur.FichierLog);
        listRepertoire.Add(Moteur.FichierLogAno);
        listRepertoire.Add(Moteur.FichierErrBloq);
        listRepertoire.Add(Moteur.FichierErrNonBloq);
        // With a med file, the three med, hta and dta work files are backed up. Without one, an
        // empty med file is written so the output folder still gets a med entry.
        if (MoteurPublic.boolFicMed)
        {
            string chaineTemp = Moteur.ChaineRacineNomTraitement;
            string medData = chaineTemp + FicAppli.Extensions.ficMed;
            string htaData = chaineTemp +  FicAppli.Extensions.ficHta;
            string dtaData = chaineTemp + FicAppli.Extensions.ficDta;
            listRepertoire.Add(RepAppli.Wks + medData);
            listRepertoire.Add(RepAppli.Wks + htaData);
            listRepertoire.Add(RepAppli.Wks + dtaData);
        }
        else
        {
            string chaineTemp = Moteur.ChaineRacineNomTraitement;
            string medData = chaineTemp + FicAppli.Extensions.ficMed;
            // Because append is false, this creates the file empty or truncates an existing one to
            // zero length.
            stream = new StreamWriter(RepAppli.Wks + medData, false, Encoding.Default);
            if (stream != null)
            {
                stream.Close();
            }

            listRepertoire.Add(RepAppli.Wks + medData);
        }

        // With separate ATU files, the data also needs boolFicMedAtu and a positive NbMedAtu. With
        // a single ATU file, only NbMedAtu > 0 is needed. For example, AvecATUFichierUnique with
        // NbMedAtu = 0 takes the else branch and backs up an empty med ATU file.
        if ((Moteur.OptionFichcompMed == OptionFichcompMed.AvecATUFichiersDistincts && MoteurPublic.boolFicMedAtu && MoteurPublic.NbMedAtu > 0)
          ||(Moteur.OptionFichcompMed == OptionFichcompMed.AvecATUFichierUnique && MoteurPublic.NbMedAtu > 0))
        {
            string chaineTemp = Moteur.ChaineRacineNomTraitement;
            string medData = chaineTemp + FicAppli.Extensions.ficMedAtu;
            string htaData = chaineTemp +  FicAppli.Extensions.ficHtaAtu;
            string dtaData = chaineTemp + FicAppli.Extensions.ficDtaAtu;
            listRepertoire.Add(RepAppli.Wks + medData);
            listRepertoire.Add(RepAppli.Wks + htaData);
            listRepertoire.Add(RepAppli.Wks + dtaData);
        }
        else
        {
            string chaineTemp = Moteur.ChaineRacineNomTraitement;
            string medAtuData = chaineTemp + FicAppli.Extensions.ficMedAtu;
            stream2 = new StreamWriter(RepAppli.Wks + medAtuData, false, Encoding.Default);
            if (stream2 != null)
            {
                stream2.Close();
            }

            listRepertoire.Add(RepAppli.Wks + medAtuData);
        }

        // Null or empty paths, such as an unset Moteur file name, are skipped instead of being
        // copied.
        foreach (string fichierAbsolu in listRepertoire)
        {
            if (!string.IsNullOrEmpty(fichierAbsolu))
            {
                string nomFichier = Path.GetFileName(fichierAbsolu);
                string nomCheminFichier = RepAppli.WksSauvOut + nomFichier;
                Util.CopieFichier(fichierAbsolu, nomCheminFichier);
            }
        }
    }

    /// <summary>
    /// Backs up the optional EHPA agreement files and the log of removed EHPA days, each only when
    /// its flag is set or the file exists.
    /// </summary>
    private static void SauvegarderFichIndic()
    {
        if (Moteur.EnvoyerFicConvEHPAePmsi)
        {
            // The generated agreement file keeps its own name in the input folder. The copy to be
            // transmitted goes to the output folder, renamed with the processing root name.
            string nomCheminFichier = RepAppli.WksSauvIn + FicAppli.ConvEHPA.nomFicConvEhpaGenere;
            Util.CopieFichier(FicAppli.ConvEHPA.ficConvEhpaGenere, nomCheminFichier);
            string nomSav = Moteur.ChaineRacineNomTraitement + FicAppli.Extensions.ficConvEhpaEPmsi;
            nomCheminFichier = RepAppli.WksSauvOut + nomSav;
            Util.CopieFichier(FicAppli.ConvEHPA.ficConvEhpaATransmettre, nomCheminFichier);
        }

        if (Moteur.BooleenSauvegarderFicConvEHPAImport)
        {
            string nomCheminFichier = RepAppli.WksSauvIn + FicAppli.ConvEHPA.nomFicConvEhpaImportGenere;
            Util.CopieFichier(FicAppli.ConvEHPA.ficConvEhpaImportGenere, nomCheminFichier);
        }

        // This log is copied only if it exists, so a run that removed no days adds nothing here.
        if (Util.ExisteFichier(Moteur.FichierEHPAJoursSuppr))
        {
            string nomSav = Moteur.ChaineRacineNomTraitement + FicAppli.Extensions.ficLogEHPAJoursSuppr;
            string nomCheminFichier = RepAppli.WksSauvOut + nomSav;
            Util.CopieFichier(Moteur.FichierEHPAJoursSuppr, nomCheminFichier);
        }
    }

    /// <summary>
    /// Creates each backup folder if it is missing, or clears its files through
    /// Util.SupprimeFichiers when it already exists.
    /// </summary>
    private static void CreeRepertoire()
    {
        if (!Directory.Exists(RepAppli.WksSauvIn))
        {
            Directory.CreateDirectory(RepAppli.WksSauvIn);
        }
        else
        {
            Util.SupprimeFichiers(RepAppli.WksSauvIn);
        }

        if (!Directory.Exists(RepAppli.WksSauvOut))
        {
            Directory.CreateDirectory(RepAppli.WksSauvOut);
        }
        else
        {
            Util.SupprimeFichiers(RepAppli.WksSauvOut);
        }
    }

    /// <summary>
    /// Copies the raw RPSS input and its filtered, sorted version into WksSauvIn, both prefixed
    /// with the processing root name. Public-status establishments also get their ANOHOSP,
    /// HOSP_PMSI and med inputs copied.
    /// </summary>
    private static void SauvegarderFichSortieDivers()
    {
        string chaineTemp = Moteur.ChaineRacineNomTraitement;
        string nomCheminFichier = RepAppli.WksSauvIn + chaineTemp;

        // File.Copy without overwrite throws if the target exists; CreeRepertoire must run first
        // to empty WksSauvIn.
        System.IO.File.Copy(Moteur.FichierRPSS, nomCheminFichier + FicAppli.Extensions.ficRPSSEntreeIni);
        System.IO.File.Copy(Moteur.FichierRPSSFiltreTrie, nomCheminFichier + FicAppli.Extensions.ficRPSSEntree);
        
        // For each public input, both the initial file and the processed (sorted or prepared) one
        // are kept.
        if (Moteur.ChaineStatut == StatutEtab.StatutPublic)
        {
            // Spécifique statut public
            System.IO.File.Copy(MoteurPublic.FichierAnoHospIni, nomCheminFichier + FicAppli.Extensions.ficAnoHospEntreeIni);
            System.IO.File.Copy(FicAppli.AnoHosp.FicAnoHospTrie, nomCheminFichier + FicAppli.Extensions.ficAnoHospEntree);

            if (MoteurPublic.BoolHospPmsi)
            {
                System.IO.File.Copy(MoteurPublic.FichierHospPmsi, nomCheminFichier + FicAppli.Extensions.ficHospPsmiEntreeIni);
                System.IO.File.Copy(FicAppli.HospPmsi.FicHospPmsiTrie, nomCheminFichier + FicAppli.Extensions.ficHospPsmiEntree);
            }

            if (MoteurPublic.boolFicMed)
            {
                System.IO.File.Copy(MoteurPublic.FichierMedIni, nomCheminFichier + FicAppli.Extensions.ficMedEntreeIni);
                System.IO.File.Copy(MoteurPublic.FichierMed, nomCheminFichier + FicAppli.Extensions.ficMedEntree);
            }

            // Unlike SauvegarderFichRetour, this copy does not also require NbMedAtu > 0.
            if (Moteur.OptionFichcompMed == OptionFichcompMed.AvecATUFichiersDistincts && MoteurPublic.boolFicMedAtu)
            {
                System.IO.File.Copy(MoteurPublic.FichierMedAtuIni, nomCheminFichier + FicAppli.Extensions.ficMedAtuEntreeIni);
                System.IO.File.Copy(MoteurPublic.FichierMedAtu, nomCheminFichier + FicAppli.Extensions.ficMedAtuEntree);
            }
        }
    }

    /// <summary>
    /// Fonction de création de l'archive de fichiers de sauvegarde (ZipWKS)
    /// </summary>
    /// <returns>True : si le fichier est correctement sauvegardé, False sinon</returns>
    public static bool CreerZipSauvegardeInOut()
    {
        // Any exception in naming or zipping is shown here and turned into false.
        try
        {
            // Both archives use the same timestamped base name, followed by _IN or _OUT; the name
            // is kept in Moteur so it can be written into the signature file.
            Moteur.NomFichierSauvegarde = Moteur.ChaineRacineNomTraitement + "_ZIP_" + Util.CalculChaineDateHeureTraitement();

            // Both names share the base built above. For a root name R, the files are
            // R_ZIP_<date-time>_IN and R_ZIP_<date-time>_OUT, each followed by the zip extension.
            string nomFichierArchiveIn = Moteur.NomFichierSauvegarde + "_IN" + FicAppli.Extensions.zip;
            string nomFichierArchiveOut = Moteur.NomFichierSauvegarde + "_OUT" + FicAppli.Extensions.zip;
            
            // The input archive is written first. If the output archive then fails, the input
            // archive is left in the Sauvegarde directory.
            QuateviaZipNetLib SauvArchiveIn = new QuateviaZipNetLib();
            SauvArchiveIn.FolderToZip = RepAppli.WksSauvIn;
            SauvArchiveIn.ZipFileName = RepAppli.Sauvegarde + "\\" + nomFichierArchiveIn;
            SauvArchiveIn.ZipFolder();

            QuateviaZipNetLib SauvArchiveOut = new QuateviaZipNetLib();
            SauvArchiveOut.FolderToZip = RepAppli.WksSauvOut;
            SauvArchiveOut.ZipFileName = RepAppli.Sauvegarde + "\\" + nomFichierArchiveOut;
            SauvArchiveOut.ZipFolder();
            return true;
        }
        catch (Exception exc)
        {
            MessageBox.Show(FunctionResources.Resource("msgErrSauv007") + exc.Message, FunctionResources.Resource("msgErrSauv008"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }

    /// <summary>
    /// Fonction qui calcule la signature Datim des fichiers de sorties et de la sauvegarde des archives de fichiers produites
    /// </summary>
    /// <param name="repWksSauvIn">Fichiers produits pour le cas "in "</param>
    /// <param name="repWksSauvOut">Fichiers produits pour le cas "out"</param>
    /// <returns>True : si le fichier de signature est correctement créé, False sinon.
    /// <para>Le fichier contient la signature Datim des fichiers produits triés, le contrôle CNAM, le nombre de numéros anonymes distincts,
    /// le nom de l'archive sauvegardée et les nombres d'enregistrements supprimés.</para>
    /// </returns>
    public static bool CreerFichierSignatureDatim(String[] repWksSauvIn, string[] repWksSauvOut)
    {
        // The signature is reset first, so it stays empty if the calculation below fails.
        Moteur.ChaineSignatureDatim = string.Empty;

        StreamWriter sw;
        ArrayList files = new ArrayList();

        // A temporary flat folder under Wks gathers the files from both backup folders.
        string cheminSauvZipIn = RepAppli.Wks + "SauvZipIn";
        string cheminSaveFileDatim = RepAppli.Wks + FicAppli.fic_analyse;
        // Opened before the copy loop, which runs inside the try, so a failed copy still closes
        // the file and removes the temporary folder.
        sw = new StreamWriter(cheminSaveFileDatim, false, System.Text.Encoding.Default);

        // Input files are added before output files. If a name appears in both, the
        // delete-then-copy below makes the output folder's file the one that ends up in the
        // temporary folder.
        files.AddRange(repWksSauvIn);
        files.AddRange(repWksSauvOut);

        if (!(Directory.Exists(cheminSauvZipIn)))
        {
            Directory.CreateDirectory(cheminSauvZipIn);
        }

        try
        {
            for (int i = 0; i < files.Count; i++)
            {
                // The file name is the last segment after the final backslash.
                string[] chemin = files[i].ToString().Split('\\');
                string nomFichier = chemin[chemin.Length - 1];
                const string BACK_FILE_EXTENSION = ".back";
                const string REF47_FILE_EXTENSION = "_47.txt";
                const string REF48_FILE_EXTENSION = "_48.txt";

                // Files ending in .back, _47.txt or _48.txt are left out of the signature.
                if (!nomFichier.EndsWith(BACK_FILE_EXTENSION) && !nomFichier.EndsWith(REF47_FILE_EXTENSION) &&
                    !nomFichier.EndsWith(REF48_FILE_EXTENSION))
                {
                    // on écrase le fichier s'il en existe déjà un portant 
                    // le meme nom
                    if (System.IO.File.Exists(cheminSauvZipIn + "\\" + nomFichier))
                    {
                        System.IO.File.Delete(cheminSauvZipIn + "\\" + nomFichier);
                    }

                    System.IO.File.Copy(files[i].ToString(), cheminSauvZipIn + "\\" + nomFichier);
                }
            }

            string[] fichiersDirectory = System.IO.Directory.GetFiles(cheminSauvZipIn);
            // Sorting by path makes the file order fed to the signature independent of the order
            // in which the directory lists its files.
            Array.Sort(fichiersDirectory);

            Moteur.ChaineSignatureDatim = UtilPOP.ControlIntegrite.CalculVersion(fichiersDirectory);

            // E 13616 Nouvelle routine de calcul du CTRL_CNAM 
            string chaineControlCnam = Routines.CalcCtlCNAM();

            // Lines are written in this order: Datim signature, CNAM control, count of distinct
            // anonymous numbers, archive name, then the two deleted-record counts.
            sw.WriteLine(Moteur.ChaineSignatureDatim);
            // Nouvelle ligne
            sw.WriteLine(chaineControlCnam);
            sw.WriteLine(Moteur.EntierNbNumAnoDistincts);
            sw.WriteLine("Nom archive : " + Moteur.NomFichierSauvegarde);
            sw.WriteLine("Nbre d'enregistrements supprimés lors du contrôle de forme : " + Moteur.NbRPSSErrFormat.ToString());
            sw.WriteLine("Nbre d'enregistrements supprimés lors du contrôle de hsrs période : " + Moteur.NbRPSSErrHorsPeriode.ToString());

            // The finally block still runs after this return, so the file is closed and the
            // temporary folder removed before the caller sees true.
            return true;
        }
        catch (Exception e)
        {
            MessageBox.Show("Erreur dans la création du fichier de signature DATIM : " + System.Environment.NewLine + e.Message, "Erreur !!!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
        finally
        {
            // Closing the writer flushes the lines to disk.
            if (sw != null)
            {
                sw.Close();
            }
            // Suppression du repertoire temporaire de sauvegarde

            DirectoryInfo di = new DirectoryInfo(cheminSauvZipIn);
            // The files are deleted first because the non-recursive Directory.Delete below only
            // removes an empty folder. An exception raised here replaces the method's result and
            // reaches the caller's catch.
            FileInfo[] fichiers = di.GetFiles("*.*");

            foreach (FileInfo file in fichiers)
            {
                file.Delete();
            }
            Directory.Delete(cheminSauvZipIn);
        }
    }
    #endregion méthodes
}
