/*
 * Checks that Routines.CopieFic overwrites an existing target with the source and returns false
 * when the source file is absent.
 */
using System.IO;
using Quatevia.Pmsi.Paprica.Dgf.Metier;
using Xunit;

namespace Quatevia.Tests
{
    public class RoutinesTests
    {
        [Fact]
        public void CopieFicRemplaceLaCibleEtRefuseUneSourceAbsente()
        {
            Installation.CreerDossiers();
            string source = Installation.Ecrire(RepAppli.Wks + "source.txt", "nouveau");
            string cible = Installation.Ecrire(RepAppli.Wks + "cible.txt", "ancien");

            Assert.True(Routines.CopieFic(source, cible));
            // Trim drops the line end that WriteAllLines adds.
            Assert.Equal("nouveau", File.ReadAllText(cible).Trim());
            Assert.False(Routines.CopieFic(RepAppli.Wks + "absent.txt", cible));
        }
    }
}
