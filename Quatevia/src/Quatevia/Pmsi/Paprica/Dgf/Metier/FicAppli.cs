using System;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier
{
    /// <summary>
    /// Paths are built once when the class is first used, from the RepAppli folders at that moment.
    /// </summary>
    public class FicAppli
    {
        /// <summary>
        /// Chemin de la BD
        /// </summary>
        public static String bddPaprica = RepAppli.Bd + "BDDPaPRICA.mdb";

        /// <summary>
        /// Nom du fichier de signature des fichiers produits
        /// </summary>
        public static String fic_analyse = "signature.txt";

        /// <summary>
        /// Librairies externes
        /// </summary>
        public class Dlls
        {
            public const String RAPSS = "librapss.dll";
        }

        /// <summary>
        /// Bare file names; Chainage holds the same names joined to the working folder.
        /// </summary>
        public class App
        {
            public const String nomFicLogEtape1 = "etape1.log";
            public const String nomFicErrEtape1 = "etape1.err";

        }

        /// <summary>
        /// The selected RPSS file is copied under a fixed name in the working folder, so each run
        /// overwrites the previous one.
        /// </summary>
        public class RPSS
        {
            /// <summary>
            /// Nom du fichier RPSS EPure sélectionné par l'utilisateur
            /// </summary>
            public static String ficRPSSEpure = RepAppli.Wks + "RAPSS.txt";

            /// <summary>
            /// Chemin du fichier RPSS au format EHPA
            /// </summary>
            public static String ficFmtRPSSEHPA = RepAppli.Fmt + "InpHadRpssEpure.fmt";

            /// <summary>
            /// Chemin du fichier d'import CSV RPSS au format RPSS
            /// </summary>
            public static String ficCsvImportRPSSEHPA = RepAppli.Fmt + "RpssEHPA.csv";

            /// <summary>
            /// Nom du fichier CSV RPSS au format EHPA
            /// </summary>
            public static String nomFicCsvImportRPSSEHPA = "RpssEHPA.csv";

            /// <summary>
            /// Chemin du fichier de log erreur FinessEHPARPSS
            /// </summary>
            public static String ficLogErrFinessEHPA = RepAppli.Log + "FinessEHPARPSS.log";
        }

        /// <summary>
        /// The working files are named after each sort and normalisation step; they share one
        /// folder, so two runs at once would clash.
        /// </summary>
        public class AnoHosp
        {
            /// <summary>
            /// Chemin pour le format AnoHosp
            /// </summary>
            public static String ficAnoFmt6 = RepAppli.Wks + "anoHospCRS.fmt"; 
            /// <summary>
            /// Trie sans prise en compte des admins.
            /// </summary>
            public static String FicSspTriAnoHospNoAdmin = RepAppli.Wks + "AnoHospTrieTemporaire.txt";
            /// <summary>
            /// Trie sans prise en compte des doublons parfait.
            /// </summary>
            public static String FicSspTriAnoHospDoublons = RepAppli.Wks + "AnoHospUneAdminTrieTemp.txt";
            /// <summary>
            /// Trie avant la normalisation
            /// </summary>
            public static String FicAnoHospTrieIntermediaire = RepAppli.Wks + "AnoHopsritalisation.txt";
            /// <summary>
            /// Trie après la normalisation
            /// </summary>
            public static String FicAnoHospTrie = RepAppli.Wks + "ANOHOSP.TXT";
            /// <summary>
            /// fichier de controle de la creation de nouvelle ligne AnoHosp
            /// </summary>
            public static String FicAnoHospCRCVerif = RepAppli.Wks + "AnoHopsCRCVerif.txt";
        }

        /// <summary>
        /// Sort and normalisation files for HospPmsi, all in the working folder.
        /// </summary>
        public class HospPmsi
        {
            //début
            /// <summary>
            /// Fichier de travail pour faire le trie des doublons parfait
            /// </summary>
            public static String FicSspTriHospPmsi = RepAppli.Wks + "HospPmsiTrieTemporaire.txt";
            /// <summary>
            /// Fichier servant a mémoriser les numéros de sejours avant le trie , trie normal.
            /// </summary>
            public static String FicHospPmsiTrie = RepAppli.Wks + "HOSP_PMSI.TXT";
            /// <summary>
            /// Ficher mémorisant le contenu des HospPmsi normalisé.
            /// </summary>
            public static String FicHospPmsiNorm = RepAppli.Wks + "HospPmsiNormalisation.txt";
            //fin
        }

        /// <summary>
        /// Used to find duplicate stay numbers between AnoPmsi and HospPmsi; the same file name
        /// appears again in Chainage.
        /// </summary>
        public class AnoPmsi
        {
            /// <summary>
            /// Fichier de travail mémorisant le contenu de AnoPmsi.
            /// </summary>
            public static String FicAnoPmsi = RepAppli.Wks + "AnoPmsi.txt";
            /// <summary>
            /// Fichier de travail ou seront mémorise les numéro de sejours (AnoRum + numAdm) avant le trie
            /// </summary>
            public static String FicAnoPmsiTrieIntermediaire = RepAppli.Wks + "AnoPmsiRecup.txt";
            /// <summary>
            /// Fichier de travail après tie pour detecter les doublons.
            /// </summary>
            public static String FicAnoPmsiTrie = RepAppli.Wks + "AnoPmsiTrie.txt";
            /// <summary>
            /// Fichier de travail ou seront mémorise les numéro de sejours extraits d'HospPmsi
            /// </summary>
            public static String FicSspTriHospPmsi1 = RepAppli.Wks + "AnoPmsiTri1.txt";
            /// <summary>
            /// Fichier de travail ou seront mémorise les numéro de sejours extraits d'HospPmsi , formes "idem au 10 premier caractères d'AnoPmsi"
            /// </summary>
            public static String FicSspTriHospPmsi2 = RepAppli.Wks + "AnoPmsiTri2.txt";
            /// <summary>
            /// Fichier de travail ou seront mémorise les numéro de sejours en double , formés numAdmi + numSejJ
            /// </summary>
            public static String FicErrNumSejDbl = RepAppli.Wks + "AnoPmsiNumSejJDbl.txt";
        }

        /// <summary>
        /// LogEtape1 and ErrEtape1 are the App file names placed in the working folder.
        /// </summary>
        public class Chainage
        {
            public static String LogEtape1 = RepAppli.Wks + "etape1.log";
            public static String ErrEtape1 = RepAppli.Wks + "etape1.err";
            /// <summary>
            /// Same path as AnoPmsi.FicAnoPmsi; changing one without the other splits the two steps
            /// apart.
            /// </summary>
            public static String FicAnoPmsi = RepAppli.Wks + "AnoPmsi.txt";
        }

        /// <summary>
        /// Inputs are read from the format folder, intermediate files go to the working folder, and
        /// generated files go under Ehpa, in its In and Out subfolders.
        /// </summary>
        public class ConvEHPA
        {
            /// <summary>
            /// Chemin de log du fichier import epuré.
            /// </summary>
            public static String ficLogEpure = RepAppli.Wks + "convEhpaImportEpure.log";
            /// <summary>
            /// Chemin du fichier import epuré.
            /// </summary>
            public static String ficImportEpure = RepAppli.Wks + "convEhpaImportEpure.txt";
            /// <summary>
            /// Chemin de log pour le controle de séquence
            /// </summary>
            public static String ficLogErr = RepAppli.Log + "ControleSequenceEhpa.log";
            /// <summary>
            /// Chemin pour le format EHPA
            /// </summary>
            public static String ficFmtConvEHPA = RepAppli.Fmt + "InpHadConvEHPAEpure.fmt";
            /// <summary>
            /// Chemin Import Conv EHPA pour le format EHPA
            /// </summary>
            public static String ficCsvImportConvEHPA = RepAppli.Fmt + "convEHPATxt.csv";
            /// <summary>
            /// Nom Import Conv EHPA pour le format EHPA
            /// </summary>
            public static String nomFicCsvImportConvEHPA = "convEHPATxt.csv";
            /// <summary>
            /// Chemin Import Conv EHPA pour le format REND EHPA
            /// </summary>
            public static String ficCsvRenseigneConvEHPA = RepAppli.Wks + "RndHadConvEHPA.csv";
            /// <summary>
            /// Nom Import Conv EHPA pour le format REND EHPA
            /// </summary>
            public static String nomFicCsvRenseigneConvEHPA = "RndHadConvEHPA.csv";
            /// <summary>
            /// Chemin Fichier de log des finess
            /// </summary>
            public static String ficFinessEHPARPSS = RepAppli.Log + "FinessEHPARPSS.log";
            /// <summary>
            /// Chemin Fichier des erreurs des finess
            /// </summary>
            public static String ficFinessErreurEHPARPSS = RepAppli.Log + "FinessErrEHPARPSS.txt";
            /// <summary>
            /// Chemin Fichier des ConvEHPA généré dans EHPA
            /// </summary>
            public static String ficConvEhpaGenere = RepAppli.Ehpa + "Out\\InpHadConvEHPA.csv";
            /// <summary>
            /// Chemin Fichier d'import des ConvEHPA généré dans EHPA
            /// </summary>
            public static String ficConvEhpaImportGenere = RepAppli.Ehpa + "In\\InpHadConvEHPAImport.csv";
            /// <summary>
            /// Nom Fichier d'import des ConvEHPA généré dans EHPA
            /// </summary>
            public static String nomFicConvEhpaImportGenere = "InpHadConvEHPAImport.csv";
            /// <summary>
            /// Nom Fichier des ConvEHPA généré dans EHPA
            /// </summary>
            public static String nomFicConvEhpaGenere = "InpHadConvEHPA.csv";
            /// <summary>
            /// Chemin Fichier des ConvEHPA généré dans EHPA à transmettre
            /// </summary>
            public static String ficConvEhpaATransmettre = RepAppli.Ehpa + "Out\\";
        }

        /// <summary>
        /// Single-letter values, one per working file, so each must stay distinct from the others.
        /// </summary>
        public class Extensions
        {
            //------------ Fichiers Chainage 
            /// <summary>
            /// TxtConvEHPASauvOut
            /// </summary>
            public static String ficConvEHPASauvOut = "a";
            /// <summary>
            /// ficConvEhpaEPmsi
            /// </summary>
            public static String ficConvEhpaEPmsi = "b";
            /// <summary>
            /// ficLogEHPAJoursSuppr
            /// </summary>
            public static String ficLogEHPAJoursSuppr = "e";

            //------------ Fichiers ControlRPSS 
            /// <summary>
            /// ficRPSSEntree
            /// </summary>
            public static String ficRPSSEntree = "f";
            /// <summary>
            /// ficRPSSEntreeIni
            /// </summary>
            public static String ficRPSSEntreeIni = "g";
            /// <summary>
            /// ficAnoHospEntree
            /// </summary>
            public static String ficAnoHospEntree = "h";
            /// <summary>
            /// ficAnoHospEntreeIni
            /// </summary>
            public static String ficAnoHospEntreeIni = "i";
            /// <summary>
            /// ficHospPsmiEntreeIni
            /// </summary>
            public static String ficHospPsmiEntreeIni = "j";
            /// <summary>
            /// ficHospPsmiEntree
            /// </summary>
            public static String ficHospPsmiEntree = "k";
            /// <summary>
            /// ficMedEntree
            /// </summary>
            public static String ficMedEntree = "l";
            /// <summary>
            /// ficMedEntreeIni
            /// </summary>
            public static String ficMedEntreeIni = "m";
            /// <summary>
            /// ficMedAtuEntree
            /// </summary>
            public static String ficMedAtuEntree = "n";
            /// <summary>
            /// ficMedAtuEntreeIni
            /// </summary>
            public static String ficMedAtuEntreeIni = "o";

            //------------ Fichiers produits ; RAPSS, ANO, LEG et STA finissent par une lettre
            // qu'aucune autre ne prend, pour les motifs de Cst.Globales.extensionsZipDGF
            /// <summary>
            /// ficDgfDiff
            /// </summary>
            public static String ficDgfDiff = "c";
            /// <summary>
            /// ficDgfLogB
            /// </summary>
            public static String ficDgfLogB = "d";
            /// <summary>
            /// ficDgfRappssB
            /// </summary>
            public static String ficDgfRappssB = "p";
            /// <summary>
            /// ficDgfRappssDef
            /// </summary>
            public static String ficDgfRappssDef = "pd";
            /// <summary>
            /// ficDgfErrBloqB
            /// </summary>
            public static String ficDgfErrBloqB = "u";
            /// <summary>
            /// ficDgfErrNonBloqB
            /// </summary>
            public static String ficDgfErrNonBloqB = "v";
            /// <summary>
            /// ficDgfTRAB
            /// </summary>
            public static String ficDgfTRAB = "t";
            /// <summary>
            /// ficDgfSTAB
            /// </summary>
            public static String ficDgfSTAB = "q";
            /// <summary>
            /// ficDgfPrivPublicLEGTmp
            /// </summary>
            public static String ficDgfPrivPublicLEGTmp = "rt";
            /// <summary>
            /// ficDgfPrivPublicLEG
            /// </summary>
            public static String ficDgfPrivPublicLEG = "r";
            /// <summary>
            /// ficDgfPrivPublicLogLEG
            /// </summary>
            public static String ficDgfPrivPublicLogLEG = "w";
            /// <summary>
            /// ficDgfAnoB
            /// </summary>
            public static String ficDgfAnoB = "s";
            /// <summary>
            /// ficDgfAnoLogB
            /// </summary>
            public static String ficDgfAnoLogB = "x";
            /// <summary>
            /// ficDgfAnoErrB
            /// </summary>
            public static String ficDgfAnoErrB = "y";
            /// <summary>
            /// ficDgfRappCntPrivB
            /// </summary>
            public static String ficDgfRappCntPrivB = "pc";
            /// <summary>
            /// ficDgfRppsFilt
            /// </summary>
            public static String ficDgfRppsFilt = "fi";
            /// <summary>
            /// ficDgfRppsFiltTri
            /// </summary>
            public static String ficDgfRppsFiltTri = "ft";
            /// <summary>
            /// ficMedSplit
            /// </summary>
            public static String ficMedSplit = "zl";
            /// <summary>
            /// ficMedAtuSplit
            /// </summary>
            public static String ficMedAtuSplit = "zn";
            /// <summary>
            /// ficExport
            /// </summary>
            public static String ficExport = "ex";
            /// <summary>
            /// ficMed
            /// </summary>
            public static String ficMed = "z";
            /// <summary>
            /// ficHta
            /// </summary>
            public static String ficHta = "ha";
            /// <summary>
            /// ficDta
            /// </summary>
            public static String ficDta = "da";
            /// <summary>
            /// ficMedAtu
            /// </summary>
            public static String ficMedAtu = "za";
            /// <summary>
            /// ficHtaAtu
            /// </summary>
            public static String ficHtaAtu = "hu";
            /// <summary>
            /// ficDtaAtu
            /// </summary>
            public static String ficDtaAtu = "du";
            /// <summary>
            /// zip
            /// </summary>
            public static String zip = ".zip";
        }

        /// <summary>
        /// The general log and the EHPA day error log both live in the Log folder.
        /// </summary>
        public class Log
        {
            /// <summary>
            /// Chemin de logs générés au cours du chainage et du control de séquence
            /// </summary>
            public static String ficLog = RepAppli.Log + "ficLog.log";

            /// <summary>
            /// Chemin Fichier de logs des erreurs de journées EHPA
            /// </summary>
            public static String ficLogJourneesEHPAErreur = RepAppli.Log + "FichErrJournEHPA.log";
        }
    }
}
