using System;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier
{
    /// <summary>
    /// Traitement des codes forfaits
    /// </summary>
    public class CodeForfait
    {
        /// <summary>
        /// Holds whatever number the caller gives; no range check is made.
        /// </summary>
        private int num;
        private String libelle;

        /// <summary>
        /// Setting it after construction changes the code in place, and no validation is done.
        /// </summary>
        public int Numero
        {
            get { return num; }
            set { num = value; }
        }

        public String Libelle
        {
            get { return libelle; }
            set { libelle = value; }
        }

        /// <summary>
        /// Charge un code forfait avec le numéro et le libellé choisis
        /// </summary>
        /// <param name="numero">Numéro du code.</param>
        /// <param name="libelle">Libellé du code.</param>
        public CodeForfait(int numero, String libelle)
        {
            // The label is stored as given, so a null label stays null.
            num = numero;
            this.libelle = libelle;
        }
    }
}
