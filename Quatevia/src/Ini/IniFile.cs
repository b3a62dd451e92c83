/*
 * Reads and writes single string values in an INI file through the kernel32 private-profile
 * functions, with every call using the path stored at construction.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Ini
{
    public class IniFile
    {
        public string path;

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

        public IniFile(string INIPath)
        {
            this.path = INIPath;
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

        public string IniReadValue(string Section, string Key)
        {
            // GetPrivateProfileString fills at most 255 characters including the terminator, so
            // longer values come back cut short; a missing section or key yields the empty
            // default.
            StringBuilder returnBuilder = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, "", returnBuilder, 255, this.path);
            return returnBuilder.ToString();
        }
    }
}
