// Stand-in for the maker's QUATEVIA.API.PP.HAD.PAPRICA library. Any2ansi does the real work; the
// RPSS control engine is a plain stand-in that keeps every record and rejects none.
using System.IO;
using System.Text;

namespace QUATEVIA.API.PP.HAD.PAPRICA
{
    public class Any2ansi
    {
        /// <summary>
        /// Rewrites the source in Encoding.Default, reading it with byte-order-mark detection.
        /// </summary>
        public void any2ansi(string source, string cible)
        {
            File.WriteAllText(cible, File.ReadAllText(source, Encoding.Default), Encoding.Default);
        }
    }

    public class CtlRPSS
    {
        /// <summary>
        /// Copies the records to the output and counts them as read and kept; the log is written
        /// empty.
        /// </summary>
        public void ctlCoherRPSS(string entree, string sortie, string log, string finess, string option, int periode, int annee,
            ref long nbLus, ref long nbGardes, ref long nbRejetes, ref long nbHorsPeriode, ref long nbErrFormat)
        {
            string[] enregistrements = File.ReadAllLines(entree, Encoding.Default);
            File.WriteAllLines(sortie, enregistrements, Encoding.Default);
            File.WriteAllText(log, string.Empty);
            nbLus = enregistrements.Length;
            nbGardes = enregistrements.Length;
            nbRejetes = 0;
            nbHorsPeriode = 0;
            nbErrFormat = 0;
        }
    }
}
