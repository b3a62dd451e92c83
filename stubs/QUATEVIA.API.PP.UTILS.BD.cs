// Stand-in for the maker's Access database helper, over SQLite (Mono.Data.Sqlite). It opens the
// file named after "Data Source=" in the connection string; the SQL it is given goes to SQLite
// as it is, except that, like the Access engine, it accepts a table-qualified column assigned by
// an UPDATE ("set table.column =", and the same after a comma of the SET list): SQLite gets the
// bare column.
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace QUATEVIA.API.PP.UTILS.BD
{
    public class AccesBD
    {
        private readonly string fichier;

        public AccesBD(string connexion)
        {
            string source = connexion.Substring(connexion.IndexOf("Data Source=") + "Data Source=".Length);
            fichier = source.Replace('\\', '/');
        }

        private SqliteConnection Ouvrir()
        {
            SqliteConnection connexion = new SqliteConnection("Data Source=" + fichier);
            connexion.Open();
            return connexion;
        }

        public DataTable doREQ_SEL_DT(string sql, string nom)
        {
            using (SqliteConnection connexion = Ouvrir())
            using (SqliteDataAdapter adaptateur = new SqliteDataAdapter(sql, connexion))
            {
                DataTable table = new DataTable(nom);
                adaptateur.Fill(table);
                return table;
            }
        }

        /// <summary>
        /// Runs the statement, its ? placeholders bound to the values in order.
        /// </summary>
        public void doREQ_ACT(string sql, params object[] valeurs)
        {
            if (Regex.IsMatch(sql, @"^\s*update\s", RegexOptions.IgnoreCase))
            {
                sql = Regex.Replace(sql, @"(\bset\s+|,\s*)\w+\.(\w+\s*=)", "$1$2", RegexOptions.IgnoreCase);
            }
            using (SqliteConnection connexion = Ouvrir())
            using (SqliteCommand commande = new SqliteCommand(sql, connexion))
            {
                foreach (object valeur in valeurs)
                {
                    commande.Parameters.Add(new SqliteParameter { Value = valeur });
                }
                commande.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Loads the CSV (column names on the first line, ";" between fields) into table_import,
        /// made again with those columns; false when the file doesn't exist.
        /// </summary>
        public bool ImporterFichier(string csv, string specification, string baseAccess)
        {
            if (!File.Exists(csv))
            {
                return false;
            }
            string[] lignes = File.ReadAllLines(csv, Encoding.Default);
            string[] colonnes = lignes[0].Split(';');
            doREQ_ACT("drop table if exists table_import");
            doREQ_ACT("create table table_import (" + string.Join(", ", colonnes.Select(colonne => "[" + colonne + "] text")) + ")");
            string insertion = "insert into table_import values (" + string.Join(", ", colonnes.Select(colonne => "?")) + ")";
            using (SqliteConnection connexion = Ouvrir())
            using (SqliteTransaction transaction = connexion.BeginTransaction())
            {
                foreach (string ligne in lignes.Skip(1).Where(ligne => ligne.Length > 0))
                {
                    using (SqliteCommand commande = new SqliteCommand(insertion, connexion, transaction))
                    {
                        foreach (string valeur in ligne.Split(';'))
                        {
                            commande.Parameters.Add(new SqliteParameter { Value = valeur });
                        }
                        commande.ExecuteNonQuery();
                    }
                }
                transaction.Commit();
            }
            return true;
        }
    }
}
