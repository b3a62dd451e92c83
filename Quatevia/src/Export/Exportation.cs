/*
 * Wraps one ePOPArchive object. Paths passed to AjoutExport accumulate on the same archive object
 * that GenereExport later configures. GenereExport fills the archive's metadata from Moteur's
 * static values, prepares a temporary directory under RepAppli.Wks and calls construitArchive.
 * Failures are shown to the user in message boxes and are not returned to the caller.
 */
namespace Export
{
    using Quatevia.Pmsi.Paprica.Dgf.Metier;
    using Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite;
    using GestionArchivePop;
    using System;
    using System.IO;
    using System.Windows.Forms;

    public class Exportation
    {
        /// <summary>
        /// Collects file paths through AjoutExport and builds one archive in GenereExport.
        /// </summary>
        private GestionArchivePop.ePOPArchive archive;

        public Exportation()
        {
            this.archive = new ePOPArchive();
        }

        public void AjoutExport(string sFichier)
        {
            this.archive.ajoutFichier(sFichier);
        }

        public void GenereExport()
        {
            string statut = string.Empty;
            // The archive path is the export directory plus the processing root name and a fixed
            // suffix. Any existing file is deleted first, outside the try, so a failed delete
            // reaches the caller instead of a message box.
            string sFichierArchive = RepAppli.Export + Moteur.ChaineRacineNomTraitement + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8332);
            if (File.Exists(sFichierArchive))
            {
                File.Delete(sFichierArchive);
            }
            try
            {
                // The two checks are independent, so a status that is neither public nor private
                // leaves Statut empty.
                if (Moteur.ChaineStatut == Quatevia.Pmsi.Paprica.Dgf.Metier.StatutEtab.StatutPublic)
                {
                    statut = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8352);
                }
                if (Moteur.ChaineStatut == Quatevia.Pmsi.Paprica.Dgf.Metier.StatutEtab.StatutPrive)
                {
                    statut = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x835c);
                }
                this.archive.Finess = Moteur.ChaineNoFiness;
                this.archive.Annee = Moteur.ChaineAnnee;
                this.archive.Periode = Moteur.ChainePeriode;
                this.archive.ArchiveFilePath = sFichierArchive;
                this.archive.ApplicationCible = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8366);
                this.archive.ChampPMSI = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8374);
                this.archive.Statut = statut;
                this.archive.TypeArchive = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x837e);
                string sVersion = "";
                Routines.RecupVersionCfg(out sVersion);
                this.archive.ApplicationGeneratrice = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8394) + Application.ProductVersion;
                this.archive.SignatureApplicationGeneratrice = Moteur.ChaineSignatureVersion;
                this.archive.NbPartiesArchive = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x83a8);
                this.archive.NumeroArchive = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x83ae);
                this.archive.DatafileName = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x83b4);
                // The temporary directory is created when missing; otherwise it is passed to
                // Util.SupprimeFichiers before being handed to the archive.
                string repertoireTemporaire = RepAppli.Wks + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x83c8);
                if (!Directory.Exists(repertoireTemporaire))
                {
                    Directory.CreateDirectory(repertoireTemporaire);
                }
                else
                {
                    Util.SupprimeFichiers(repertoireTemporaire);
                }
                this.archive.RepertoireTemporaire = repertoireTemporaire;
                this.archive.ArchiveID = Moteur.ChaineSignatureDatim;
                // A false return from construitArchive and any exception both end in a message
                // box, and GenereExport returns normally either way.
                if (!this.archive.construitArchive())
                {
                    MessageBox.Show(eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x83d6), eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x843a), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x848e) + Environment.NewLine + exception.Message, eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x84f8), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
