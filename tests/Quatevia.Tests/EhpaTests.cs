/*
 * Checks the EHPA imports against the SQLite database reached through AccesBD. It covers the
 * convention file import with its ERREURS table and log, the EHPA FINESS taken from the filtered
 * RPSS, and UtilBDD.VerifierTableNonVide. Each test gets its base from Base, which creates the
 * folders and requires that the database exists.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Quatevia.Pmsi.Paprica.Dgf.Metier;
using QUATEVIA.API.PP.UTILS.BD;
using Xunit;

namespace Quatevia.Tests
{
    public class EhpaTests
    {
        /// <summary>
        /// Under the Luhn rule of Finess.VerifierFiness, 330000001 passes: doubling every other
        /// digit from the eighth leftward gives a sum of 9, so the check digit is 1.
        /// </summary>
        private const string FinessValide = "330000001";
        /// <summary>
        /// 750100027 fails the same rule: the sum is 14, which gives a check digit of 6, not 7.
        /// </summary>
        private const string FinessInvalide = "750100027";

        private static AccesBD Base()
        {
            Installation.CreerDossiers();
            Assert.True(Moteur.VerificationPresenceBaseDonnees());
            return new AccesBD(Moteur.ChaineProviderBddPaprica);
        }

        private static string[] Colonne(AccesBD bd, string sql)
        {
            // First column of every row, as text, in the order the query returns them.
            return bd.doREQ_SEL_DT(sql, "essai").Rows.Cast<DataRow>().Select(ligne => ligne[0].ToString()).ToArray();
        }

        private static string Convention(string fournisseur)
        {
            // A fixed-width convention line that starts with the supplier FINESS. The checks below
            // read 750100026, PEF0000001 and 120 as its next fields, and 31122025 as
            // DATE_FIN_VALIDITE.
            return fournisseur + "750100026PEF0000001  12001012025311220250,9500";
        }

        [Fact]
        public void ImportDesConventionsPorteLeFournisseurInvalideDansErreursEtSArreteALEtape3()
        {
            AccesBD bd = Base();
            bd.doREQ_ACT("delete from ERREURS");
            bd.doREQ_ACT("delete from ehpa_convention_2017");
            // Two rows, with amounts 73.5 and 99, that the import is expected to rewrite.
            bd.doREQ_ACT("insert into ehpa_convention_2017 values (2, 1, 'T1', 'GIR1', 73.5), (1, 1, 'T1', 'GIR1', 99)");
            // A valid line with trailing spaces, a blank line, then the invalid line.
            Moteur.FichierImportConvEHPA = Installation.Ecrire(RepAppli.Demarrage + "conventions.txt",
                Convention(FinessValide) + "   ", "", Convention(FinessInvalide));
            bool retour = false;
            List<string> textes = new List<string>();

            var titres = BoitesMessage.Fermer(() => retour = Moteur.ImportFichierConvEHPA(), textes);

            Assert.True(retour);
            Assert.True(Moteur.BooleenOKpourImportConvEHPA);
            // The cleaned file drops the blank line and trims the trailing spaces.
            Assert.Equal(new[] { Convention(FinessValide), Convention(FinessInvalide) }, File.ReadAllLines(FicAppli.ConvEHPA.ficImportEpure));
            Assert.True(File.Exists(FicAppli.ConvEHPA.ficCsvImportConvEHPA));
            Assert.Equal(new[] { FinessValide, FinessInvalide }, Colonne(bd, "select ID_FOURNISSEUR from table_import"));
            Assert.Equal(new[] { "31122025" }, Colonne(bd, "select distinct DATE_FIN_VALIDITE from table_import"));
            Assert.Equal(new[] { FinessInvalide }, Colonne(bd, "select ID_FOURNISSEUR from ERREURS"));
            // Ordered by type, the row inserted with 99 ends with ehpad 1 and amount 10.0, and the
            // 73.5 row ends with ehpad 0 and its amount kept.
            Assert.Equal(new[] { "1;10.0", "0;73.5" }, Colonne(bd, "select ehpad || ';' || round(montant, 1) from ehpa_convention_2017 order by id_type_etablissement"));
            string log = File.ReadAllText(FicAppli.ConvEHPA.ficLogErr, Encoding.Default);
            // The invalid line is the second line of the cleaned file, hence "Ligne 2".
            Assert.Contains("Ligne 2", log);
            Assert.Contains(FinessInvalide + ";750100026;PEF0000001;120", log);
            Assert.DoesNotContain(FinessValide, log);
            // The import still returns true, but it shows one box whose text joins three
            // resources, the middle one about the step 3 check.
            Assert.Equal(new[] { Cst.Globales.ResourceManager.GetString("titreErreurConvEHPA") }, titres);
            Assert.Equal(new[] { Cst.Globales.ResourceManager.GetString("messageErreurConvEHPANonGenere")
                + Cst.Globales.ResourceManager.GetString("etape3Verification")
                + Cst.Globales.ResourceManager.GetString("messageErreurConvEHPANonGenere2") }, textes);
        }

        [Fact]
        public void ImportDUnFichierSansEnregistrementEstRefuse()
        {
            Base();
            // Only a blank line and a spaces-only line, so there is no record to import.
            Moteur.FichierImportConvEHPA = Installation.Ecrire(RepAppli.Demarrage + "conventions.txt", "", "  ");

            Assert.Empty(BoitesMessage.Fermer(() => Assert.False(Moteur.ImportFichierConvEHPA())));

            Assert.False(Moteur.BooleenOKpourImportConvEHPA);
            Assert.Contains("Ligne 2", File.ReadAllText(FicAppli.ConvEHPA.ficLogErr));
        }

        [Fact]
        public void FinessEhpaDuRpssValidesEnTableEtInvalidesAuLog()
        {
            AccesBD bd = Base();
            // Set to false first so that the true checked below comes from this run.
            Moteur.FinessEHPAnonValides = false;
            // Four records: the valid EHPA FINESS twice, the invalid one once, and one record with
            // no EHPA FINESS.
            Moteur.FichierRPSSFiltre = Installation.Ecrire(RepAppli.Wks + "filtre.txt",
                Installation.Enregistrement(170, 3, Installation.Finess, 159, FinessValide),
                Installation.Enregistrement(170, 3, Installation.Finess, 159, FinessInvalide),
                Installation.Enregistrement(170, 3, Installation.Finess, 159, FinessValide),
                Installation.Enregistrement(170, 3, Installation.Finess));

            Assert.Empty(BoitesMessage.Fermer(() => Assert.True(Moteur.ImportFinessEHPA())));

            // The valid FINESS appears once, although it was given twice.
            Assert.Equal(new[] { FinessValide }, Colonne(bd, "select FINESS from FINESS_EHPA"));
            Assert.Contains(FinessInvalide, File.ReadAllText(FicAppli.RPSS.ficLogErrFinessEHPA));
            Assert.True(Moteur.FinessEHPAnonValides);
            Assert.True(Moteur.BooleenPresenceFinessEHPA);
        }

        [Fact]
        public void SansFinessEhpaLeMessageAucunFinessSAfficheEtLImportEchoue()
        {
            Base();
            // A single record with no EHPA FINESS.
            Moteur.FichierRPSSFiltre = Installation.Ecrire(RepAppli.Wks + "filtre.txt", Installation.Enregistrement(170, 3, Installation.Finess));
            bool retour = true;

            var titres = BoitesMessage.Fermer(() => retour = Moteur.ImportFinessEHPA());

            Assert.False(retour);
            Assert.Equal(new[] { "Sélection Finess HT" }, titres);
        }

        [Fact]
        public void VerifierTableNonVideSelonLeNomEtLeContenu()
        {
            AccesBD bd = Base();
            bd.doREQ_ACT("delete from FINESS_EHPA");
            UtilBDD util = new UtilBDD();

            // A name carrying a second statement gets false and no box.
            var titres = BoitesMessage.Fermer(() => Assert.False(util.VerifierTableNonVide("FINESS_EHPA; delete from ERREURS")));
            Assert.Empty(titres);
            Assert.False(util.VerifierTableNonVide("FINESS_EHPA"));
            // One row turns the answer to true.
            bd.doREQ_ACT("insert into FINESS_EHPA (FINESS) values (?)", FinessValide);
            Assert.True(util.VerifierTableNonVide("FINESS_EHPA"));
        }
    }
}
