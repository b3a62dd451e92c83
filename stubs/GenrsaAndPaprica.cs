// Stand-in for the maker's GenrsaAndPaprica library, step 1 of the ANOHOSP / HOSP-PMSI chaining.
// Plain stand-in: it checks its inputs, writes the chained file with one line per ANOHOSP record,
// and the empty OK file that marks success.
using System.IO;

namespace GenrsaAndPaprica
{
    public class Etape1Cs
    {
        public string AnoHospFile { get; set; }
        public string HospPmsiFile { get; set; }
        public string OutputDir { get; set; }

        public void Process()
        {
            foreach (string fichier in new[] { AnoHospFile, HospPmsiFile })
            {
                if (!File.Exists(fichier))
                {
                    throw new FileNotFoundException("Fichier absent : " + fichier, fichier);
                }
            }
            File.Copy(AnoHospFile, OutputDir + "AnoPmsi.txt", true);
            File.WriteAllText(OutputDir + "OK", string.Empty);
        }
    }
}
