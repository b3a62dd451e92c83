// Stand-in for the maker's QUATEVIA.API.PP.HAD library, the consistency control of the
// anonymised files. Plain stand-in: it checks that its inputs exist and turns the temporary LEG
// file into the final one.
using System.IO;

namespace QUATEVIA.API.PP.HAD
{
    public interface IHadCtl
    {
        string RapssFile { get; set; }
        string TraFile { get; set; }
        string AnoFile { get; set; }
        string LegFile { get; set; }
        string ResultFile { get; set; }
        string Finess { get; set; }
        int Period { get; set; }
        int Year { get; set; }
        void Process();
    }

    public abstract class CtlHad : IHadCtl
    {
        public string RapssFile { get; set; }
        public string TraFile { get; set; }
        public string AnoFile { get; set; }
        public string LegFile { get; set; }
        public string ResultFile { get; set; }
        public string Finess { get; set; }
        public int Period { get; set; }
        public int Year { get; set; }

        /// <summary>
        /// Requires the RAPSS, TRA and ANO files (FileNotFoundException otherwise) and writes
        /// ResultFile from LegFile.
        /// </summary>
        public void Process()
        {
            foreach (string fichier in new[] { RapssFile, TraFile, AnoFile })
            {
                if (!File.Exists(fichier))
                {
                    throw new FileNotFoundException("Fichier absent : " + fichier, fichier);
                }
            }
            File.Copy(LegFile, ResultFile, true);
        }
    }

    /// <summary>Public status control.</summary>
    public class CtlHadExDg : CtlHad
    {
    }

    /// <summary>Private status control.</summary>
    public class CtlHadExOqn : CtlHad
    {
    }
}
