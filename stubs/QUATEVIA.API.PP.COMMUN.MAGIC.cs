// Stand-in for the maker's QUATEVIA.API.PP.COMMUN.MAGIC library: the 8-character record signature,
// a CRC-32 computed by SharpZipLib.
using System.Text;
using ICSharpCode.SharpZipLib.Checksum;

namespace QUATEVIA.API.PP.COMMUN.MAGIC
{
    public class MagicSign
    {
        /// <summary>
        /// CRC-32 of the text's bytes in Encoding.Default, as 8 upper-case hexadecimal digits.
        /// </summary>
        public static string MagicSign_8(string texte)
        {
            Crc32 crc = new Crc32();
            crc.Update(Encoding.Default.GetBytes(texte));
            return crc.Value.ToString("X8");
        }
    }
}
