using System;

namespace Auswertung2019
{
    /// <summary>
    /// One entrant of a partial contest, holding the raw flight and build scores of a single class.
    /// </summary>
    [Serializable]
    public class Teilnehmer
    {
        public byte Klasse { get; private set; }
        public string Modell { get; private set; }
        public string Nachname { get; private set; }
        public string Verband { get; private set; }
        public string Vorname { get; private set; }

        /// <summary>
        /// The raw scores stay as they are; ergebnisseNormalisieren takes the class maxima from them.
        /// </summary>
        public double Flug1Ergebnis { get; private set; }
        public double Flug2Ergebnis { get; private set; }
        public double Flug3Ergebnis { get; private set; }
        public double BauErgebnis { get; private set; }
        public double GesamtErgebnis { get; private set; }

        // Percent of the class best, kept beside the raw scores so that normalising again gives
        // the same values.
        private double flug1Normalisiert;
        private double flug2Normalisiert;
        private double flug3Normalisiert;
        private double bauNormalisiert;

        public Teilnehmer(string vorname, string nachname, string verband, string modell, byte klasse, double flug1Ergebnis, double flug2Ergebnis, double flug3Ergebnis, double bauErgebnis)
        {
            this.Vorname = vorname;
            this.Nachname = nachname;
            this.Verband = verband;
            this.Modell = modell;
            this.Klasse = klasse;

            this.Flug1Ergebnis = flug1Ergebnis;
            this.Flug2Ergebnis = flug2Ergebnis;
            this.Flug3Ergebnis = flug3Ergebnis;
            this.BauErgebnis = bauErgebnis;

            this.GesamtErgebnis = flug1Ergebnis + flug2Ergebnis + flug3Ergebnis + bauErgebnis;
        }

        /// <summary>
        /// Stores each flight score and the build score as percent of the class best that is passed
        /// in, e.g. max 80 and own 60 give 100 / 80 * 60 = 75.
        /// </summary>
        public void normalisiertePunkteSpeichern(double max1, double max2, double max3, double maxB)
        {
            this.flug1Normalisiert = normalisieren(this.Flug1Ergebnis, max1);
            this.flug2Normalisiert = normalisieren(this.Flug2Ergebnis, max2);
            this.flug3Normalisiert = normalisieren(this.Flug3Ergebnis, max3);
            this.bauNormalisiert = normalisieren(this.BauErgebnis, maxB);
        }

        private static double normalisieren(double ergebnis, double max)
        {
            // A max of 0 means that the class has no such score, so it counts 0.
            return max == 0 ? 0 : 100 / max * ergebnis;
        }

        /// <summary>
        /// Must run after normalisiertePunkteSpeichern so the sum uses the scaled values.
        /// </summary>
        public void berechneGesamtErgebnis()
        {
            this.GesamtErgebnis = this.bauNormalisiert + this.flug1Normalisiert + this.flug2Normalisiert + this.flug3Normalisiert;
        }
    }
}
