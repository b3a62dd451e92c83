/*
 * Wraps the native any2csv function in any2csv.dll, passing the input file, output file, output
 * directory and format file names with the cdecl convention and returning its integer result
 * unchanged.
 */
using System.Runtime.InteropServices;
using Quatevia.Pmsi.Paprica.Dgf.Metier;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite;

namespace any2csv
{
    public class AnyToCsv
    {
        [DllImport("any2csv.dll", EntryPoint = "any2csv", CallingConvention = CallingConvention.Cdecl)]
        private static extern int any2csv(string sNomFicEnt, string sFicOut,
                                          string sNomRepOut, string sFic_Fmt);

        public int lance_any2csv(string sNomFicEnt, string sFicOut, string sNomRepOut, string sFic_Fmt)
        {
            return any2csv(sNomFicEnt, sFicOut, sNomRepOut, sFic_Fmt);
        }
    }
}
