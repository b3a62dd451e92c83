// Stand-in for the maker's GestionArchivePop library: builds the transmission archive as a zip
// holding the added files and a descriptor file listing the archive's properties.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace GestionArchivePop
{
    public class ePOPArchive
    {
        private readonly List<string> fichiers = new List<string>();

        public string Finess { get; set; }
        public string Annee { get; set; }
        public string Periode { get; set; }
        public string ArchiveFilePath { get; set; }
        public string ApplicationCible { get; set; }
        public string ChampPMSI { get; set; }
        public string Statut { get; set; }
        public string TypeArchive { get; set; }
        public string ApplicationGeneratrice { get; set; }
        public string SignatureApplicationGeneratrice { get; set; }
        public string NbPartiesArchive { get; set; }
        public string NumeroArchive { get; set; }
        public string DatafileName { get; set; }
        public string RepertoireTemporaire { get; set; }
        public string ArchiveID { get; set; }

        public void ajoutFichier(string fichier)
        {
            fichiers.Add(fichier);
        }

        /// <summary>
        /// Writes nothing and returns false when an added file is missing.
        /// </summary>
        public bool construitArchive()
        {
            if (fichiers.Exists(fichier => !File.Exists(fichier)))
            {
                return false;
            }
            string descripteur = Path.Combine(RepertoireTemporaire, DatafileName);
            File.WriteAllLines(descripteur, new[]
            {
                "Finess=" + Finess, "Annee=" + Annee, "Periode=" + Periode, "ApplicationCible=" + ApplicationCible,
                "ChampPMSI=" + ChampPMSI, "Statut=" + Statut, "TypeArchive=" + TypeArchive,
                "ApplicationGeneratrice=" + ApplicationGeneratrice, "SignatureApplicationGeneratrice=" + SignatureApplicationGeneratrice,
                "NbPartiesArchive=" + NbPartiesArchive, "NumeroArchive=" + NumeroArchive, "ArchiveID=" + ArchiveID
            });
            using (ZipArchive archive = ZipFile.Open(ArchiveFilePath, ZipArchiveMode.Create))
            {
                foreach (string fichier in fichiers)
                {
                    archive.CreateEntryFromFile(fichier, Path.GetFileName(fichier));
                }
                archive.CreateEntryFromFile(descripteur, DatafileName);
            }
            return true;
        }
    }
}
