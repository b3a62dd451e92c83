/*
 * Maintains a virtual drive named foinE: that is mapped onto a VirtualFoin folder under the user's
 * application data path. Mounting creates that folder if it is missing, writes the embedded image
 * into foin.img there and runs a subst command that maps the drive to the folder. Unmounting
 * removes the mapping and then deletes the image file. MonteDisquetteFOIN runs unmount, mount and
 * test in that order, so any previous mapping is dropped first. The static fichierImage is shared
 * state, and both mount and unmount set it before they use it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Quatevia.Pmsi.Paprica.Dgf.Metier;

namespace Quatevia.Pmsi.Commun
{
    public class VirtualFoin
    {
        private static string fichierImage;
        private static string repertoireFoin;

        /// <summary>
        /// The folder path is fixed once per process, the first time the class is used.
        /// </summary>
        static VirtualFoin()
        {
            repertoireFoin = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\VirtualFoin";
        }

        public static void MonteDisquetteFOIN()
        {
            UnMountDiskFoin();
            MountDiskFoin();
            TestMountDiskFoin();
        }

        private static byte[] LireRessource(string resourceName)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            BinaryReader binaryReader = null;
            try
            {
                binaryReader = new BinaryReader(executingAssembly.GetManifestResourceStream(resourceName), Encoding.Default);
                // Reads at most 5000 bytes, so a longer resource is cut off there and a shorter
                // one comes back whole.
                return binaryReader.ReadBytes(5000);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (binaryReader != null)
                {
                    binaryReader.Close();
                }
            }
        }

        /// <summary>
        /// Expects fichierImage to be set already, and FileMode.Create replaces any image that is
        /// there.
        /// </summary>
        private static void EcrireImage()
        {
            FileStream fileStream = null;
            BinaryWriter binaryWriter = null;
            try
            {
                fileStream = new FileStream(fichierImage, FileMode.Create);
                binaryWriter = new BinaryWriter(fileStream, Encoding.Default);
                binaryWriter.Write(Resource1.Image);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                if (binaryWriter != null)
                {
                    binaryWriter.Close();
                }
            }
        }

        public static bool MountDiskFoin()
        {
            try
            {
                if (!Directory.Exists(repertoireFoin))
                {
                    Directory.CreateDirectory(repertoireFoin);
                }
                fichierImage = repertoireFoin + "\\foin.img";
                EcrireImage();
                // The result of Exec decides the return value, while failures from creating the
                // folder or writing the image reach the caller.
                return API16EtapeOutils.Exec("subst foinE:", repertoireFoin);
            }
            catch
            {
                throw;
            }
        }

        public static void UnMountDiskFoin()
        {
            try
            {
                fichierImage = repertoireFoin + "\\foin.img";
                API16EtapeOutils.ExecSansRetour("subst foinE: /d", repertoireFoin);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs in finally, so the image is deleted even if removing the mapping throws.
                if (File.Exists(fichierImage))
                {
                    File.Delete(fichierImage);
                }
            }
        }

        public static bool TestMountDiskFoin()
        {
            // The drive counts as mounted when GetP returns any non-empty string for it.
            if (API16EtapeOutils.GetP("foinE:") != string.Empty)
            {
                return true;
            }
            return false;
        }
    }
}
