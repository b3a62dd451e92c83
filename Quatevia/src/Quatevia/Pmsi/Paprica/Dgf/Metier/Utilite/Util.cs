/*
 * Static helpers shared by the processing steps: thin System.IO wrappers, date checks, a
 * timestamp, year and period capture into Moteur, file normalization, and the step 1 and 2 journal
 * writers. Each journal helper goes through Ecrire, which appends, so GestionLogErrEtape1 must run
 * first to delete the old journals and write their headers; the section helpers then add headings,
 * counts and key lists to the file they are given. Log helpers come in pairs: one writes the count
 * to the journal and the other lists the keys in the error file.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite
{
    /// <summary>
    /// Routines communes aux étapes du traitement
    /// </summary>
    public static class Util
    {
        #region Fichiers et répertoires

        public static bool ExisteFichier(string fichier)
        {
            return File.Exists(fichier);
        }

        public static void Suppr(string fichier)
        {
            // The existence check turns a missing file, including one in a missing folder, into a
            // no-op.
            if (File.Exists(fichier))
            {
                File.Delete(fichier);
            }
        }

        /// <summary>
        /// Supprime les fichiers du répertoire ; le répertoire et ses sous-répertoires restent.
        /// </summary>
        public static void SupprimeFichiers(string repertoire)
        {
            // Only top-level files are deleted. A file that cannot be deleted throws and stops the
            // loop, leaving the rest in place.
            foreach (string fichier in Directory.GetFiles(repertoire))
            {
                File.Delete(fichier);
            }
        }

        public static void CopieFichier(string source, string cible)
        {
            File.Copy(source, cible, true);
        }

        public static void Rename(string source, string cible)
        {
            // Unlike CopieFichier, this does not overwrite: File.Move throws if the target exists.
            File.Move(source, cible);
        }

        /// <summary>
        /// Ouvre le fichier avec le programme associé du poste
        /// </summary>
        public static void Affiche(string fichier)
        {
            Process.Start(fichier);
        }

        /// <summary>
        /// Vrai pour une date lue telle quelle ou au format jjmmaaaa des fichiers
        /// </summary>
        public static bool IsDate(string texte)
        {
            DateTime date;
            // Eight-digit day-month-year is tried first with the invariant culture. The fallback
            // uses the current culture, so whether a separated form is accepted depends on the
            // machine's settings.
            return DateTime.TryParseExact(texte, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(texte, out date);
        }

        public static string CalculChaineDateHeureTraitement()
        {
            // Fourteen digits from year to second, so these strings sort chronologically as text;
            // two calls within the same second give the same value.
            return DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        #endregion

        /// <summary>
        /// Année et période choisies sur l'écran principal, et la racine des noms de fichiers du
        /// traitement qui en découle (FINESS, année, période).
        /// </summary>
        public static void RecuperePeriode(ComboBox annee, ComboBox periode)
        {
            Moteur.ChaineAnnee = annee.Text;
            // The stored period is the list index, not its text: Test gives "0", M3 gives "3", M10
            // gives "10", and no selection gives "-1".
            Moteur.ChainePeriode = periode.SelectedIndex.ToString();
            // Parts are joined without separators, for example FINESS F, year Y and M3 give F + Y
            // + "3"; because M1 and M10 differ in length, the root's length varies.
            Moteur.ChaineRacineNomTraitement = Moteur.ChaineNoFiness + Moteur.ChaineAnnee + Moteur.ChainePeriode;
        }

        #region Normalisation

        /// <summary>
        /// Recopie le fichier en majuscules sans ses lignes vides ; sans fichier d'entrée, le
        /// fichier de sortie est écrit vide.
        /// </summary>
        public static void MiseEnNormalisation(string entree, string sortie, string extension)
        {
            // The writer is opened before the existence check, so the output is always created or
            // truncated, even when there is no input.
            using (StreamWriter ecrivain = new StreamWriter(sortie, false, Encoding.Default))
            {
                if (File.Exists(entree))
                {
                    foreach (string ligne in File.ReadLines(entree, Encoding.Default))
                    {
                        // Whitespace-only lines are dropped, but kept lines are written untrimmed,
                        // upper-cased with the current culture.
                        if (ligne.Trim().Length > 0)
                        {
                            ecrivain.WriteLine(ligne.ToUpper());
                        }
                    }
                }
            }
        }

        public static void MiseEnNormalisationANOHOSP(string entree, string sortie, string extension)
        {
            MiseEnNormalisation(entree, sortie, extension);
        }

        public static void MiseEnNormalisationHPP(string entree, string sortie, string extension)
        {
            MiseEnNormalisation(entree, sortie, extension);
        }

        #endregion

        #region Journaux des étapes 1 et 2

        private static void Ecrire(string fichier, params string[] lignes)
        {
            // Opened in append mode and closed on every call, so each helper's lines are on disk
            // when it returns and the file is created if missing.
            using (StreamWriter ecrivain = new StreamWriter(fichier, true, Encoding.Default))
            {
                foreach (string ligne in lignes)
                {
                    ecrivain.WriteLine(ligne);
                }
            }
        }

        private static void EcrireCles(string fichier, ArrayList cles)
        {
            // Every element must be a string or ToArray throws InvalidCastException; each key
            // becomes one line.
            Ecrire(fichier, (string[])cles.ToArray(typeof(string)));
        }

        public static void GestionLogErrEtape1()
        {
            // Both journals are deleted before the headers are written because Ecrire only
            // appends; they share this header, which is stamped with the run's root name.
            string entete = "Traitement " + Moteur.ChaineRacineNomTraitement + " du " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            Suppr(FicAppli.Chainage.LogEtape1);
            Suppr(FicAppli.Chainage.ErrEtape1);
            Ecrire(FicAppli.Chainage.LogEtape1, "Journal du chaînage ANOHOSP / HOSP-PMSI", entete);
            Ecrire(FicAppli.Chainage.ErrEtape1, "Erreurs du chaînage ANOHOSP / HOSP-PMSI", entete);
        }

        public static void CRCAnoHosp(string fichier)
        {
            // The leading empty string writes a blank line that separates this section from the
            // previous one.
            Ecrire(fichier, "", "Contrôle de la signature des enregistrements ANOHOSP");
        }

        public static void CRCAnoHospResLog(string fichier, ArrayList cles)
        {
            Ecrire(fichier, "Enregistrements rejetés : " + cles.Count);
        }

        public static void CRCAnoHospResErr(string fichier, ArrayList cles)
        {
            EcrireCles(fichier, cles);
        }

        public static void DoublonsAnoHosp(string fichier)
        {
            Ecrire(fichier, "", "Doublons ANOHOSP");
        }

        public static void DoublonsAnoHospResLog(string fichier, ArrayList cles)
        {
            Ecrire(fichier, "Doublons supprimés : " + cles.Count);
        }

        public static void DoublonsAnoHospResErr(string fichier, ArrayList cles)
        {
            EcrireCles(fichier, cles);
        }

        public static void FusionAnohHospp(string fichier)
        {
            Ecrire(fichier, "", "Chaînage ANOHOSP / HOSP-PMSI (étape 1)");
        }

        public static void TriAnoPmsi(string fichier)
        {
            Ecrire(fichier, "", "Tri du fichier ANO-PMSI");
        }

        public static void EcriDoubCleRss(string fichier)
        {
            Ecrire(fichier, "", "Doublons de numéros de séjour");
        }

        public static void NbEnrTtAnoPmsi(string fichier, ulong nbLus1, ulong nbEcrits1, ulong nbLus2, ulong nbEcrits2)
        {
            // Two lines with read and written counts, for the ANO-PMSI sort and then the duplicate
            // sort.
            Ecrire(fichier, "Tri ANO-PMSI : " + nbLus1 + " lus, " + nbEcrits1 + " écrits",
                "Tri des doublons : " + nbLus2 + " lus, " + nbEcrits2 + " écrits");
        }

        public static void ResPafichierErreur(string fichier)
        {
            Ecrire(fichier, "Aucune erreur trouvée");
        }

        public static void DoublonsNumSejAnoPmsi(string fichier, ArrayList cles)
        {
            EcrireCles(fichier, cles);
        }

        public static void FusionAnopRam(string fichier)
        {
            Ecrire(fichier, "", "Chaînage ANO-PMSI (étape 2)");
        }

        #endregion
    }
}
