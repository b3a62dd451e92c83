/*
 * Stores the year and period chosen in ComboBoxes into the shared application settings and
 * persists them with Save after each change.
 */
namespace Quatevia.Pmsi.Paprica.Dgf.Metier
{
    using Quatevia.Pmsi.Paprica.Dgf.Metier.Properties;
    using System.Windows.Forms;

    public class SettingsPaprica
    {
        /// <summary>
        /// Shared Settings instance; both methods write to it and save immediately.
        /// </summary>
        public static Settings lesSettings = Settings.Default;

        public static void RenseignerAnnee(ComboBox cbAnnee)
        {
            // When nothing is selected, SelectedItem is null and ToString throws; the index is
            // stored as text, so −1 could be stored only if SelectedItem were non-null.
            lesSettings.AnneeLib = cbAnnee.SelectedItem.ToString();
            lesSettings.AnneeIndex = cbAnnee.SelectedIndex.ToString();
            lesSettings.Save();
        }

        public static void RenseignerPeriode(ComboBox cbPeriode)
        {
            // The selected index, as text, is compared with periodeTest; on a match a fixed value
            // is stored instead of the index, while the label is saved either way.
            if (cbPeriode.SelectedIndex.ToString() == Cst.Globales.periodeTest)
            {
                lesSettings.PeriodeIndex = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x81fe);
            }
            else
            {
                lesSettings.PeriodeIndex = cbPeriode.SelectedIndex.ToString();
            }
            lesSettings.PeriodeLib = cbPeriode.SelectedItem.ToString();
            lesSettings.Save();
        }
    }
}
