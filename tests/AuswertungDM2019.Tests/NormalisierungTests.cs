/*
 * Checks percent scaling against class maxima for partial-contest entrants and for championship
 * entrants. Totals are compared to nine decimal places because the scaling computes 100 / max
 * before it multiplies.
 */
using Auswertung2019;
using Xunit;

namespace AuswertungDM2019.Tests
{
    public class NormalisierungTests
    {
        [Fact]
        public void Teilwettbewerb_ProzentDerKlassenbesten_AuchBeimZweitenAufruf()
        {
            Teilnehmer beste = new Teilnehmer("Anna", "Berg", "DMFV", "Spitfire", 1, 80, 90, 70, 50);
            Teilnehmer halbe = new Teilnehmer("Ben", "Kurz", "DMFV", "Mustang", 1, 40, 45, 35, 25);

            // The result list normalises every contest again on each build.
            for (int aufruf = 0; aufruf < 2; aufruf++)
            {
                foreach (Teilnehmer t in new[] { beste, halbe })
                {
                    t.normalisiertePunkteSpeichern(80, 90, 70, 50);
                    t.berechneGesamtErgebnis();
                }

                // With the maxima equal to beste's own scores, each part is 100, giving 400. halbe
                // has half of each, giving 200. The second pass gives the same result because the
                // raw scores stay unchanged.
                Assert.Equal(400, beste.GesamtErgebnis, 9);
                Assert.Equal(200, halbe.GesamtErgebnis, 9);
            }
        }

        [Fact]
        public void Teilwettbewerb_OhneBauwertung_ZaehltBauMitNull()
        {
            Teilnehmer einsteiger = new Teilnehmer("Carl", "Wolf", "DAeC", "Piper", 4, 60, 30, 60, 0);

            einsteiger.normalisiertePunkteSpeichern(60, 60, 60, 0);
            einsteiger.berechneGesamtErgebnis();

            // The flights give 100, 50 and 100, and the build max of 0 makes the build count 0, so
            // the total is 250.
            Assert.Equal(250, einsteiger.GesamtErgebnis, 9);
        }

        [Theory]
        [InlineData(60, 45, 80, 90, 75, 50)]
        [InlineData(60, 0, 80, 0, 75, 0)]
        public void Meisterschaft_ProzentDesBestenJeTeilwettbewerb(double tw1, double tw2, double maxTW1, double maxTW2, double erwartetTW1, double erwartetTW2)
        {
            TeilnehmerDM teilnehmer = new TeilnehmerDM("Anna", "Berg", "DMFV", "Spitfire", 1, tw1, tw2);

            // Row one expects 60 of 80 to give 75 and 45 of 90 to give 50. Row two expects a max
            // of 0 to give 0.
            teilnehmer.normalisiereGesamtergebnisTW(maxTW1, maxTW2);
            teilnehmer.berechneEndergebnis();

            Assert.Equal(erwartetTW1, teilnehmer.GesamtErgebnisTW1, 9);
            Assert.Equal(erwartetTW2, teilnehmer.GesamtErgebnisTW2, 9);
            Assert.Equal(erwartetTW1 + erwartetTW2, teilnehmer.GesamtErgebnis, 9);
        }
    }
}
