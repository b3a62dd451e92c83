/*
 * Loads the list of Finess numbers that ModificationChecker exempts from its five percent flag
 * into Moteur.Finness5. It reads CinqPourcent.txt from the start directory and decodes each line
 * with a per-character exclusive or. The list is replaced with a new empty one before the file is
 * read. A missing file therefore yields an empty list, and a read error leaves whatever lines were
 * added before it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.IO;
using System.Data.SQLite;

using Quatevia.Pmsi.LamdaHad.Metier.Rapport;

using Quatevia.Pmsi.LamdaHad.Donnees;

namespace Quatevia.Pmsi.LamdaHad.Metier
{
    /// <summary>
    /// Récupération de la liste des Finess en 5%
    /// </summary>
    public class CinqPourCent
    {
        /// <summary>
        /// Récupération Liste Etablissements 5%
        /// </summary> 
        /// <returns>true = ok</returns>
        public static Boolean RecupFiness()
        {
            String ligne = String.Empty;
            String FinessDecode = String.Empty;
            StreamReader fichier = null;
            try
            {
                Moteur.Finness5 = null;
                Moteur.Finness5 = new List<string>();
                String fichierArchive = Rep.Demarrage + "CinqPourcent.txt";

                // A missing file is a normal case: the method returns true silently and leaves the
                // list empty.
                if (File.Exists(fichierArchive) == false)
                { 
                    // si fichier non présent on sort (surtout pas de message)
                    return (true);
                }

                fichier = new StreamReader(fichierArchive, System.Text.Encoding.Default);
                while ((ligne = fichier.ReadLine()) != null)
                {
                    // Every line, blank ones included, is decoded and added; nothing trims or
                    // removes duplicates.
                    FinessDecode = Decodage(ligne, 1);
                
                    Moteur.Finness5.Add(FinessDecode);
                } 
                
                return (true);
            }
            catch (Exception ex)
            {
                String mess;
                mess = Libelle.ObtenirLibelle("CinqPourcent");
                
                mess = mess + Environment.NewLine + Environment.NewLine + ex.Message;

                MessageBox.Show(mess, Libelle.Titre_Traitement, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);   
                return (false);
            }
            finally
            {
                if (fichier != null)
                {
                    // Closing in finally releases the file whether reading finished, failed or
                    // returned early.
                    fichier.Close();
                }
            }
        }

        /// <summary>
        /// Décodage d'une ligne par ou exclusif sur chaque caractère
        /// </summary>
        /// <returns>ligne décodée</returns>
        private static String Decodage(String texte, int cle)
        {
            String resultat = "";
            for (int i = 0; i < texte.Length; i++)
            {
                // Each UTF-16 code unit is XORed with the key, so with key 1 code 65 becomes 64
                // and 64 becomes 65, and applying the same key twice restores the text. A
                // surrogate unit stays in the surrogate range, and ConvertFromUtf32 throws on it;
                // RecupFiness then reports the error through its catch.
                int code = Convert.ToInt32(texte[i]);
                code ^= cle;
                resultat += Char.ConvertFromUtf32(code);
            }
            return (resultat);
        }

        public CinqPourCent()
        {
            ;
        }
    }
}
