// Stand-in for the maker's Quatevia.Utils library: the FINESS number check.
using System.Text.RegularExpressions;

namespace Quatevia.Utils
{
    public class Finess
    {
        /// <summary>
        /// True for 9 digits whose last is the Luhn check digit of the first eight.
        /// </summary>
        public static bool VerifierFiness(string numero)
        {
            if (numero == null || !Regex.IsMatch(numero, "^[0-9]{9}$"))
            {
                return false;
            }
            int somme = 0;
            for (int i = 0; i < 8; i++)
            {
                int chiffre = (numero[7 - i] - '0') * (i % 2 == 0 ? 2 : 1);
                somme += chiffre > 9 ? chiffre - 9 : chiffre;
            }
            return (10 - somme % 10) % 10 == numero[8] - '0';
        }
    }
}
