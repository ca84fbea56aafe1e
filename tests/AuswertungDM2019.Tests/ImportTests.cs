/*
 * Round-trips objects through BinaryFormatter: schreiben serialises into a memory stream and
 * rewinds it, and lesen deserialises with WettbewerbBinder as the binder. One test expects a
 * Wettbewerb with entrants to come back with its place, year, lists and scores unchanged. The
 * other expects a SerializationException when the stream holds a type the binder refuses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Auswertung2019;
using Xunit;

namespace AuswertungDM2019.Tests
{
    /// <summary>
    /// A type of another assembly, which WettbewerbBinder must refuse.
    /// </summary>
    [Serializable]
    public class FremderTyp
    {
        public string Text = "fremd";
    }

    public class ImportTests
    {
        private static MemoryStream schreiben(object inhalt)
        {
            MemoryStream strom = new MemoryStream();
            new BinaryFormatter().Serialize(strom, inhalt);
            // Serialize leaves the position at the end, so without rewinding, Deserialize would
            // start reading where nothing is left.
            strom.Position = 0;
            return strom;
        }

        // Reads the stream the way laden() reads a .bb file.
        private static object lesen(Stream strom)
        {
            BinaryFormatter txFormatter = new BinaryFormatter();
            txFormatter.Binder = new WettbewerbBinder();
            return txFormatter.Deserialize(strom);
        }

        [Fact]
        public void Import_BehaeltOrtJahrUndTeilnehmer()
        {
            Wettbewerb wettbewerb = new Wettbewerb("Bad Neustadt", 2019);
            wettbewerb.TnF4C.Add(new Teilnehmer("Anna", "Berg", "DMFV", "Spitfire", 1, 80, 90, 70, 50));
            wettbewerb.TnEinsteiger.Add(new Teilnehmer("Ben", "Kurz", "DAeC", "Piper", 4, 60, 55, 65, 0));

            Wettbewerb gelesen = (Wettbewerb)lesen(schreiben(wettbewerb));

            Assert.Equal("Bad Neustadt", gelesen.Ort);
            Assert.Equal(2019, gelesen.Jahr);
            Assert.Equal("Berg", Assert.Single(gelesen.TnF4C).Nachname);
            // 290 is the raw constructor sum 80 + 90 + 70 + 50, since nothing normalises the
            // entrant before it is written.
            Assert.Equal(290, gelesen.TnF4C[0].GesamtErgebnis);
            Assert.Equal("Piper", Assert.Single(gelesen.TnEinsteiger).Modell);
            // The empty F4G and F4H lists must come back as empty lists, not null.
            Assert.Empty(gelesen.TnF4G);
            Assert.Empty(gelesen.TnF4H);
        }

        [Fact]
        public void Import_NichtErlaubterTyp_BrichtAb()
        {
            Assert.Throws<SerializationException>(() => lesen(schreiben(new FremderTyp())));
            // An allowed generic whose refused argument type stands in no field of its own.
            Assert.Throws<SerializationException>(() => lesen(schreiben(EqualityComparer<FremderTyp>.Default)));
        }
    }
}
