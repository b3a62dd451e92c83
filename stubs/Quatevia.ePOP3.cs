// Stand-in for the maker's Quatevia.ePOP3 library: the export basket, written as a POSIX tar
// through SharpZipLib.
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Tar;

namespace Quatevia.ePOP3
{
    public class Basket
    {
        private readonly string nom;
        private readonly List<string> fichiers = new List<string>();

        public Basket(string nom)
        {
            this.nom = nom;
        }

        public void AddFile(string fichier)
        {
            if (!File.Exists(fichier))
            {
                throw new FileNotFoundException("Fichier absent : " + fichier, fichier);
            }
            fichiers.Add(fichier);
        }

        /// <summary>
        /// Writes into the folder one tar named after the basket, or after its first file when the
        /// basket has no name.
        /// </summary>
        public void Export(string repertoire)
        {
            string nomTar = (nom != string.Empty ? nom : Path.GetFileNameWithoutExtension(fichiers[0])) + ".tar";
            using (TarOutputStream tar = new TarOutputStream(File.Create(Path.Combine(repertoire, nomTar)), System.Text.Encoding.Default))
            {
                foreach (string fichier in fichiers)
                {
                    TarEntry entree = TarEntry.CreateTarEntry(Path.GetFileName(fichier));
                    entree.Size = new FileInfo(fichier).Length;
                    tar.PutNextEntry(entree);
                    using (FileStream contenu = File.OpenRead(fichier))
                    {
                        contenu.CopyTo(tar);
                    }
                    tar.CloseEntry();
                }
            }
        }
    }
}
