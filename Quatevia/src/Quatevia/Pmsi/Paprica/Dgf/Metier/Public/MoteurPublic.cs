using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AnonymousCounting;
using ProcessingChain;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Controle;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier.Public
{
    /// <summary>
    /// Fichiers du statut public et enchaînement de ses diagnostics
    /// </summary>
    public static class MoteurPublic
    {
        public static string FichierAnoHospIni { get; set; }
        public static bool BoolHospPmsi { get; set; }
        public static string FichierHospPmsi { get; set; }
        public static string FichierMed { get; set; }
        public static string FichierMedSplit { get; set; }
        public static string FichierMedAtu { get; set; }
        public static string FichierMedAtuSplit { get; set; }

        /// <summary>
        /// Fichiers FICHCOMP tels que l'utilisateur les a donnés : Moteur.Initialiser les range
        /// dans FichierMed et FichierMedAtu, que rien ne modifie ensuite.
        /// </summary>
        public static string FichierMedIni { get { return FichierMed; } }
        public static string FichierMedAtuIni { get { return FichierMedAtu; } }

        public static bool boolFicMed { get { return !string.IsNullOrEmpty(FichierMed); } }
        public static bool boolFicMedAtu { get { return !string.IsNullOrEmpty(FichierMedAtu); } }

        /// <summary>
        /// Nombre d'enregistrements du fichier FICHCOMP-ATU donné, 0 sans fichier
        /// </summary>
        public static int NbMedAtu
        {
            get { return boolFicMedAtu ? File.ReadLines(FichierMedAtu, Encoding.Default).Count(ligne => ligne.Trim().Length > 0) : 0; }
        }

        /// <summary>
        /// Diagnostics du statut public : tris et étape 1, tri ANO-PMSI et étape 2, contrôle de
        /// cohérence, puis comptage des numéros anonymes. S'arrête à la première étape en échec.
        /// </summary>
        public static bool Lancer()
        {
            if (!PipelineRunner.RunStep1()) return false;
            if (!PipelineRunner.RunStep2()) return false;
            try
            {
                CoherSeq.Controler();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Erreur du contrôle de cohérence", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return AnonymousNumberCounter.CountDistinctAnonymousNumbers();
        }
    }
}
