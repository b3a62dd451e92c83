/*
 * Checks whether a table in the Paprica database holds at least one row, using the provider string
 * from the engine settings. The table name is checked against an allowed character set before it
 * is put into a count query. A query failure is shown in a message box and reported as false.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QUATEVIA.API.PP.UTILS.BD;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier
{
    public class UtilBDD
    {
        private AccesBD accesBD;

        public UtilBDD()
        {
            accesBD = new AccesBD(Moteur.ChaineProviderBddPaprica);
        }

        public bool VerifierTableNonVide(string nomTable)
        {
            // A null name, or one with any character other than letters, digits, underscore, dot
            // or brackets (such as a space or semicolon), returns false without a query, because
            // the name is put straight into the SQL text.
            if (nomTable == null || !Regex.IsMatch(nomTable, @"^[A-Za-z0-9_\.\[\]]+$"))
            {
                return false;
            }
            DataTable dataTable = null;
            string msg;
            try
            {
                dataTable = accesBD.doREQ_SEL_DT("select count(*) from " + nomTable, "SEL_COUNT_TABLE");
                // count(*) yields one row, so for example a count of 0 gives false and a count of
                // 3 gives true.
                if (dataTable.Rows.Count > 0 && Convert.ToInt32(dataTable.Rows[0][0]) > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception exc)
            {
                msg = "Erreur dans la RE_PIVOT_VERIF_TABLE_paprica appel " + nomTable;
                msg = msg + Environment.NewLine + Environment.NewLine + exc.Message;
                MessageBox.Show(msg, "Erreur données en entrée", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            finally
            {
                if (dataTable != null)
                {
                    dataTable.Dispose();
                }
            }
        }
    }
}
