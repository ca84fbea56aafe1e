using System;
using System.Collections.Generic;

namespace Auswertung2019
{
    /// <summary>
    /// One evaluated partial contest, as a .bb file holds it: place, year and the entrants of each
    /// class.
    /// </summary>
    [Serializable]
    public class Wettbewerb
    {
        public string Ort { get; private set; }
        public int Jahr { get; private set; }

        public List<Teilnehmer> TnF4C { get; private set; }
        public List<Teilnehmer> TnF4G { get; private set; }
        public List<Teilnehmer> TnF4H { get; private set; }
        public List<Teilnehmer> TnEinsteiger { get; private set; }

        public Wettbewerb(string ort, int jahr)
        {
            this.Ort = ort;
            this.Jahr = jahr;

            this.TnF4C = new List<Teilnehmer>();
            this.TnF4G = new List<Teilnehmer>();
            this.TnF4H = new List<Teilnehmer>();
            this.TnEinsteiger = new List<Teilnehmer>();
        }
    }
}
