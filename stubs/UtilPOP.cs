// Stand-in for the maker's UtilPOP library: the integrity digest of a list of files.
using System.IO;
using System.Security.Cryptography;

namespace UtilPOP
{
    public class ControlIntegrite
    {
        /// <summary>
        /// SHA-1 of the files' bytes in the order given, as upper-case hexadecimal text; a missing
        /// file throws FileNotFoundException.
        /// </summary>
        public static string CalculVersion(string[] fichiers)
        {
            using (SHA1 sha = SHA1.Create())
            using (CryptoStream flux = new CryptoStream(Stream.Null, sha, CryptoStreamMode.Write))
            {
                foreach (string fichier in fichiers)
                {
                    byte[] octets = File.ReadAllBytes(fichier);
                    flux.Write(octets, 0, octets.Length);
                }
                flux.FlushFinalBlock();
                return System.BitConverter.ToString(sha.Hash).Replace("-", "");
            }
        }
    }
}
