// Stand-in for the maker's QUATEVIA.API.PP.Commun.Utils library: zips a folder's files.
using System.IO;
using System.IO.Compression;

namespace QUATEVIA.API.PP.Commun.Utils
{
    public class QuateviaZipNetLib
    {
        public string FolderToZip { get; set; }
        public string ZipFileName { get; set; }

        /// <summary>
        /// Zips the files of FolderToZip into ZipFileName, replacing an archive already there.
        /// </summary>
        public void ZipFolder()
        {
            File.Delete(ZipFileName);
            using (ZipArchive archive = ZipFile.Open(ZipFileName, ZipArchiveMode.Create))
            {
                foreach (string fichier in Directory.GetFiles(FolderToZip))
                {
                    archive.CreateEntryFromFile(fichier, Path.GetFileName(fichier));
                }
            }
        }
    }
}
