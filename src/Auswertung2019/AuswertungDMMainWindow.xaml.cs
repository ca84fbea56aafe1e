/*
 * Builds a combined championship ranking from two separately saved contest evaluations. Each file
 * is read with BinaryFormatter through WettbewerbBinder, which limits the types it may create, and
 * the result is stored in teilwettbewerb1 or teilwettbewerb2 depending on which import button was
 * pressed. Once both slots are filled, the result list is enabled. Opening it normalises each
 * contest's raw scores, merges the participants of each class by name and class into TeilnehmerDM
 * objects, rescales both contest totals to percent of the class best, sorts them and draws them as
 * TextBlocks on the AuswertungPanel canvas. Printing sends that canvas to a print dialog in
 * landscape.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using FirstFloor.ModernUI.Windows.Controls;
using System.Printing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;

namespace Auswertung2019
{
    /// <summary>
    /// Holds one participant's merged result across both contests. The identity fields are copied
    /// from a contest's Teilnehmer, and each contest total starts as that contest's GesamtErgebnis,
    /// or as 0 where the participant did not take part.
    /// </summary>
    class TeilnehmerDM
    {
        public byte Klasse { get; private set; }
        public string Modell { get; private set; }
        public string Nachname { get; private set; }
        public string Verband { get; private set; }
        public string Vorname { get; private set; }

        /// <summary>
        /// These hold raw contest totals after construction and percentages after
        /// normalisiereGesamtergebnisTW; GesamtErgebnis is their sum again only once
        /// berechneEndergebnis has run.
        /// </summary>
        public double GesamtErgebnisTW1 { get; private set; }
        public double GesamtErgebnisTW2 { get; private set; }
        public double GesamtErgebnis { get; private set; }

        public TeilnehmerDM(string vorname, string nachname, string verband, string modell, byte klasse, double GesamtErgebnisTW1, double GesamtErgebnisTW2)
        {
            this.Vorname = vorname;
            this.Nachname = nachname;
            this.Verband = verband;
            this.Modell = modell;
            this.Klasse = klasse;

            this.GesamtErgebnisTW1 = GesamtErgebnisTW1;
            this.GesamtErgebnisTW2 = GesamtErgebnisTW2;

            // This sum is taken from the raw totals, so until normalisation and
            // berechneEndergebnis have run, GesamtErgebnis adds the two contests' unscaled points.
            this.GesamtErgebnis = GesamtErgebnisTW1 + GesamtErgebnisTW2;
        }

        public double CompareTo(Object obj)
        {
            Teilnehmer t = (Teilnehmer)obj;
            return this.GesamtErgebnis.CompareTo(t.GesamtErgebnis);
        }

        /// <summary>
        /// Scales each contest total to percent of that contest's best, e.g. max 80 and own 60 give
        /// 100 / 80 * 60 = 75. A max of 0 means that nobody of the class has points in that
        /// contest, so the value there stays 0.
        /// </summary>
        public void normalisiereGesamtergebnisTW(double maxTW1, double maxTW2)
        {
            this.GesamtErgebnisTW1 = maxTW1 == 0 ? 0 : 100 / maxTW1 * this.GesamtErgebnisTW1;
            this.GesamtErgebnisTW2 = maxTW2 == 0 ? 0 : 100 / maxTW2 * this.GesamtErgebnisTW2;
        }

        /// <summary>
        /// Must follow normalisiereGesamtergebnisTW, because the percent values are stored only in
        /// the contest fields and GesamtErgebnis otherwise keeps the raw sum from the constructor;
        /// a participant at 100 percent in both contests ends with 200.
        /// </summary>
        public void berechneEndergebnis()
        {
            this.GesamtErgebnis = this.GesamtErgebnisTW1 + this.GesamtErgebnisTW2;
        }
    }

    /// <summary>
    /// Limits the types BinaryFormatter may create while reading a contest file; a type name that
    /// cannot be resolved or that fails istErlaubt stops deserialisation with a
    /// SerializationException, which laden turns into null.
    /// </summary>
    sealed class WettbewerbBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType returns null instead of throwing when the assembly-qualified name
            // cannot be resolved, and the null check below handles that case.
            Type typ = Type.GetType(typeName + ", " + assemblyName);
            if (typ == null || !istErlaubt(typ))
                throw new SerializationException("Nicht erlaubter Datentyp: " + typeName);
            return typ;
        }

        /// <summary>
        /// A type passes only if it and every type nested in it pass: an array is judged by its
        /// element type, a generic type by each type argument and then by its open definition. For
        /// example, List&lt;Teilnehmer&gt; passes because Teilnehmer is in the application's
        /// assembly and List&lt;&gt; is in System.Collections.Generic of the core library.
        /// </summary>
        private static bool istErlaubt(Type typ)
        {
            // The recursion also covers nested arrays: a jagged int[][] is checked as int[] and
            // then as int.
            if (typ.IsArray)
                return istErlaubt(typ.GetElementType());

            if (typ.IsGenericType)
            {
                foreach (Type arg in typ.GetGenericArguments())
                {
                    if (!istErlaubt(arg))
                        return false;
                }
                // Reducing to the open definition means the assembly and namespace tests below
                // judge List<> itself, after its arguments were checked one by one.
                typ = typ.GetGenericTypeDefinition();
            }

            // Any type from the assembly that defines Wettbewerb is accepted without further
            // checks.
            if (typ.Assembly == typeof(Wettbewerb).Assembly)
                return true;

            // A type from any assembly other than the application's own and the core library that
            // holds object is refused.
            if (typ.Assembly != typeof(object).Assembly)
                return false;

            // From the core library, only value types and string in namespace System, such as int,
            // double or byte, and types in System.Collections.Generic pass; a generic from that
            // namespace still needs every type argument to pass as well.
            return (typ.Namespace == "System" && (typ.IsValueType || typ == typeof(string)))
                || typ.Namespace == "System.Collections.Generic";
        }
    }

    public partial class AuswertungDMMainWindow : ModernWindow
    {
        /// <summary>
        /// Both slots stay null until the matching import succeeds. ergebnislisteSchreiben,
        /// ergebnislisteUeberschriftSchreiben and print read them without null checks and rely on
        /// the result list button being enabled only after both are set.
        /// </summary>
        Wettbewerb teilwettbewerb1 = null;
        Wettbewerb teilwettbewerb2 = null;

        public AuswertungDMMainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns to the start panel; printing is disabled here because print sends output only
        /// while AuswertungPanel is visible.
        /// </summary>
        private void BtnHome_Click(object sender, RoutedEventArgs e)
        {
            // Sets ActivButtonCanvas to a top margin of 75, while BtnErgebnisliste_Click uses 175,
            // so its position follows the chosen view.
            this.ActivButtonCanvas.Margin = new Thickness(20, 75, 0, 0);

            this.HomePanel.Visibility = Visibility.Visible;
            this.AuswertungPanel.Visibility = Visibility.Hidden;
            BtnAktuelleAnsichtDrucken.IsEnabled = false;
        }

        private void BtnErgebnisliste_Click(object sender, RoutedEventArgs e)
        {
            this.ActivButtonCanvas.Margin = new Thickness(20, 175, 0, 0);

            this.HomePanel.Visibility = Visibility.Hidden;
            this.AuswertungPanel.Visibility = Visibility.Visible;

            // The list is rebuilt from the imported contests on every click, so a contest imported
            // again later appears the next time this runs.
            this.ergebnislisteSchreiben();
            BtnAktuelleAnsichtDrucken.IsEnabled = true;
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Starts over by opening a fresh window and closing this one; the imported contests are
        /// held only in this window's fields, so they are dropped.
        /// </summary>
        private void BtnWettbewerbNeu_Click(object sender, RoutedEventArgs e)
        {
            AuswertungDMMainWindow win2 = new AuswertungDMMainWindow();
            win2.Show();

            this.Close();
        }

        /// <summary>
        /// The file dialog opens before the slot is known. The button's Content text then picks the
        /// slot, so a caption that differs from both strings below sends a loaded contest into the
        /// "could not be assigned" branch. A failed load leaves both slots as they were.
        /// </summary>
        private void BtnImportieren_Click(object sender, RoutedEventArgs e)
        {
            Wettbewerb wettbewerb = laden();
            Button boundButton = (Button)sender;

            if (wettbewerb != null)
            {
                if (((string)boundButton.Content) == "Ergebnisse des 1. Teilwettbewerbs importieren")
                {
                    this.teilwettbewerb1 = wettbewerb;

                    // Each successful import adds another TextBlock showing the contest's Ort at a
                    // fixed canvas position; importing again into the same slot draws a new block
                    // at the same spot over the old one.
                    TextBlock ort = new TextBlock();
                    Canvas.SetTop(ort, 230);
                    Canvas.SetLeft(ort, 505);
                    ort.FontSize = 20;
                    ort.Text = wettbewerb.Ort;

                    this.HomePanel.Children.Add(ort);

                    this.HakenTW1.Visibility = Visibility.Visible;
                    MessageBox.Show("Wettbewerbsauswertung für " + wettbewerb.Ort + " erfolgreich als 1. Teilwettbewerb importiert.", "Importieren erfolgreich", MessageBoxButton.OK);
                }
                else if (((string)boundButton.Content) == "Ergebnisse des 2. Teilwettbewerbs importieren")
                {
                    this.teilwettbewerb2 = wettbewerb;

                    TextBlock ort = new TextBlock();
                    Canvas.SetTop(ort, 280);
                    Canvas.SetLeft(ort, 505);
                    ort.FontSize = 20;
                    ort.Text = wettbewerb.Ort;

                    this.HomePanel.Children.Add(ort);

                    this.HakenTW2.Visibility = Visibility.Visible;
                    MessageBox.Show("Wettbewerbsauswertung für " + wettbewerb.Ort + " erfolgreich als 2. Teilwettbewerb importiert.", "Importieren erfolgreich", MessageBoxButton.OK);
                }
                else
                {
                    MessageBox.Show("Daten konnten keinem Teilwettbewerb zugeordnet werden.", "Importieren fehlgeschlagen", MessageBoxButton.OK);
                }
            }
            else
            {
                MessageBox.Show("Daten konnten nicht korrekt importiert werden.", "Importieren fehlgeschlagen", MessageBoxButton.OK);
            }

            // This check runs after every attempt, including failed ones, so the result list
            // unlocks as soon as both slots hold a contest; nothing in this window disables it
            // again.
            if (this.teilwettbewerb1 != null && this.teilwettbewerb2 != null)
            {
                this.BtnErgebnisliste.IsEnabled = true;
                this.ImgResult.Opacity = 1;
            }
        }

        private void BtnAktuelleAnsichtDrucken_Click(object sender, RoutedEventArgs e)
        {
            print();
        }

        /// <summary>
        /// Returns without printing when the dialog is cancelled. Otherwise it prints only the
        /// result list panel, in landscape, with the first contest's Jahr in the job description;
        /// with the home panel showing, the dialog appears but nothing is printed.
        /// </summary>
        private void print(System.Windows.Media.Visual v = null)
        {
            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog() != true)
                return;

            if (AuswertungPanel.IsVisible)
            {
                printDialog.PrintTicket.PageOrientation = PageOrientation.Landscape;
                printDialog.PrintVisual(AuswertungPanel, "Ergebnisse der deutschen Meisterschaft " + teilwettbewerb1.Jahr);
            }
        }

        /// <summary>
        /// Returns null when the file dialog is cancelled or when reading or deserialising the
        /// chosen file fails.
        /// </summary>
        private Wettbewerb laden()
        {
            Wettbewerb wettbewerb = null;
            OpenFileDialog op = new OpenFileDialog();
            // The "all files" entry lets any file be chosen, but its content still passes through
            // WettbewerbBinder.
            op.Filter = "Unterstützte Dateien (*.bb)|*.bb|Alle Dateitypen (*.*)|*.*";

            if (op.ShowDialog() == true)
            {
                BinaryFormatter txFormatter = new BinaryFormatter();
                // The binder must be set before Deserialize so that every type named in the stream
                // goes through WettbewerbBinder.BindToType.
                txFormatter.Binder = new WettbewerbBinder();

                try
                {
                    // The using block closes the file even when deserialising throws.
                    using (Stream strIn = new FileStream(op.FileName, FileMode.Open, FileAccess.Read))
                    {
                        // The cast throws if the file holds a different root type, which ends in
                        // null like every other failure to read the file.
                        wettbewerb = (Wettbewerb)txFormatter.Deserialize(strIn);
                    }
                }
                catch (Exception)
                {
                    // Any exception, whether from opening the file, the binder's refusal or the
                    // cast, yields null, and the caller then reports only a general failure.
                    return null;
                }
            }

            return wettbewerb;
        }

        /// <summary>
        /// Redraws the whole result canvas. For each of the four classes it merges and normalises
        /// the participants, sorts them, then draws a heading followed by one row per participant,
        /// advancing posY downward; a class with no participants gets no heading.
        /// </summary>
        private void ergebnislisteSchreiben()
        {
            int posY = 75;
            int index;
            double height = 75;

            // Each of these four calls first normalises both whole contests again in
            // teilnehmerErstellen, before reading their GesamtErgebnis values.
            List<TeilnehmerDM> teilnehmerF4C = teilnehmerErstellen(this.teilwettbewerb1.TnF4C, this.teilwettbewerb2.TnF4C);
            List<TeilnehmerDM> teilnehmerF4G = teilnehmerErstellen(this.teilwettbewerb1.TnF4G, this.teilwettbewerb2.TnF4G);
            List<TeilnehmerDM> teilnehmerF4H = teilnehmerErstellen(this.teilwettbewerb1.TnF4H, this.teilwettbewerb2.TnF4H);
            List<TeilnehmerDM> teilnehmerEinsteiger = teilnehmerErstellen(this.teilwettbewerb1.TnEinsteiger, this.teilwettbewerb2.TnEinsteiger);
            gesamtergebnisseNormalisieren(teilnehmerF4C);
            gesamtergebnisseNormalisieren(teilnehmerF4G);
            gesamtergebnisseNormalisieren(teilnehmerF4H);
            gesamtergebnisseNormalisieren(teilnehmerEinsteiger);

            TextBlock titel = new TextBlock();
            titel.FontSize = 24;
            Canvas.SetLeft(titel, 10);
            Canvas.SetTop(titel, 25);
            titel.Text = "Ergebnisliste für die deutsche Meisterschaft " + this.teilwettbewerb2.Jahr;

            // Clearing before adding keeps repeated clicks from stacking old lists on the canvas.
            this.AuswertungPanel.Children.Clear();
            this.AuswertungPanel.Children.Add(titel);

            // Ranks the highest total first but moves every total of exactly 0 to the end; for
            // example, totals 150, 0 and 180 come out as 180, 150, 0. List.Sort is not stable, so
            // participants with equal totals may change places between runs.
            teilnehmerF4C.Sort(delegate (TeilnehmerDM t1, TeilnehmerDM t2) {
                                                                            if (t1.GesamtErgebnis == 0 && t2.GesamtErgebnis == 0)
                                                                                return 0;
                                                                            else if (t1.GesamtErgebnis == 0)
                                                                                return 1;
                                                                            else if (t2.GesamtErgebnis == 0)
                                                                                return -1;
                                                                            else
                                                                                return (-1) * t1.GesamtErgebnis.CompareTo(t2.GesamtErgebnis);
            });

            // Same ordering as for F4C: descending, with totals of 0 last.
            teilnehmerF4G.Sort(delegate (TeilnehmerDM t1, TeilnehmerDM t2)
            {
                                                                            if (t1.GesamtErgebnis == 0 && t2.GesamtErgebnis == 0)
                                                                                return 0;
                                                                            else if (t1.GesamtErgebnis == 0)
                                                                                return 1;
                                                                            else if (t2.GesamtErgebnis == 0)
                                                                                return -1;
                                                                            else
                                                                                return (-1) * t1.GesamtErgebnis.CompareTo(t2.GesamtErgebnis);
            });

            // Same ordering as for F4C: descending, with totals of 0 last.
            teilnehmerF4H.Sort(delegate (TeilnehmerDM t1, TeilnehmerDM t2)
            {
                                                                            if (t1.GesamtErgebnis == 0 && t2.GesamtErgebnis == 0)
                                                                                return 0;
                                                                            else if (t1.GesamtErgebnis == 0)
                                                                                return 1;
                                                                            else if (t2.GesamtErgebnis == 0)
                                                                                return -1;
                                                                            else
                                                                                return (-1) * t1.GesamtErgebnis.CompareTo(t2.GesamtErgebnis);
            });

            // Same ordering as for F4C: descending, with totals of 0 last.
            teilnehmerEinsteiger.Sort(delegate (TeilnehmerDM t1, TeilnehmerDM t2)
            {
                                                                            if (t1.GesamtErgebnis == 0 && t2.GesamtErgebnis == 0)
                                                                                return 0;
                                                                            else if (t1.GesamtErgebnis == 0)
                                                                                return 1;
                                                                            else if (t2.GesamtErgebnis == 0)
                                                                                return -1;
                                                                            else
                                                                                return (-1) * t1.GesamtErgebnis.CompareTo(t2.GesamtErgebnis);
            });

            // For the first class, the heading is drawn at posY 75 and the first row at 145, with
            // later rows 15 apart.
            if (teilnehmerF4C.Count != 0)
            {
                ergebnislisteUeberschriftSchreiben("Ergebnisse der Klasse F4C", height, posY);

                posY = posY + 70;
                height = height + 30 + 20 + 30 + 11;
            }

            // index restarts at 1 for each class and is the printed rank, so equal totals get
            // consecutive ranks rather than a shared one.
            index = 1;
            foreach (TeilnehmerDM t in teilnehmerF4C)
            {
                ergebnislisteZeileSchreiben(t, index, height, posY);
                index++;
                posY = posY + 15;
                height = height + 27;
            }

            if (teilnehmerF4G.Count != 0)
            {
                ergebnislisteUeberschriftSchreiben("Ergebnisse der Klasse F4G", height, posY);

                // Later classes get 8 extra pixels of gap. For example, after three F4C rows at
                // 145, 160 and 175, posY is 190, so the F4G heading is at 190 and its first row at
                // 268.
                posY = posY + 70 + 8;
                height = height + 30 + 20 + 30 + 11;
            }

            index = 1;
            foreach (TeilnehmerDM t in teilnehmerF4G)
            {
                ergebnislisteZeileSchreiben(t, index, height, posY);
                index++;
                posY = posY + 15;
                height = height + 27;
            }

            if (teilnehmerF4H.Count != 0)
            {
                ergebnislisteUeberschriftSchreiben("Ergebnisse der Klasse F4H", height, posY);

                posY = posY + 70 + 8;
                height = height + 30 + 20 + 30 + 11;
            }

            index = 1;
            foreach (TeilnehmerDM t in teilnehmerF4H)
            {
                ergebnislisteZeileSchreiben(t, index, height, posY);
                index++;
                posY = posY + 15;
                height = height + 27;
            }

            if (teilnehmerEinsteiger.Count != 0)
            {
                ergebnislisteUeberschriftSchreiben("Ergebnisse der Klasse Einsteiger", height, posY);

                posY = posY + 70 + 8;
                height = height + 30 + 20 + 30 + 11;
            }

            index = 1;
            foreach (TeilnehmerDM t in teilnehmerEinsteiger)
            {
                ergebnislisteZeileSchreiben(t, index, height, posY);
                index++;
                posY = posY + 15;
                height = height + 27;
            }
        }

        /// <summary>
        /// Scales both contest totals of one class to percent of the class best, then sums them
        /// again. For example, A with (80, 0) and B with (60, 50) become A (100, 0) with total 100
        /// and B (75, 100) with total 175.
        /// </summary>
        private void gesamtergebnisseNormalisieren(List<TeilnehmerDM> teilnehmerliste)
        {
            // Starting at 0 means negative totals never become the maximum; if every total is 0,
            // normalisiereGesamtergebnisTW leaves that contest at 0.
            double maxTW1 = 0;
            double maxTW2 = 0;

            foreach (TeilnehmerDM t in teilnehmerliste)
            {
                if (maxTW1 < t.GesamtErgebnisTW1)
                    maxTW1 = t.GesamtErgebnisTW1;
                if (maxTW2 < t.GesamtErgebnisTW2)
                    maxTW2 = t.GesamtErgebnisTW2;
            }

            // The maxima must be complete before the first participant is scaled, which is why
            // this runs as a second loop.
            foreach (TeilnehmerDM t in teilnehmerliste)
            {
                t.normalisiereGesamtergebnisTW(maxTW1, maxTW2);
                t.berechneEndergebnis();
            }
        }

        /// <summary>
        /// For each class of one contest, finds the best Flug1, Flug2, Flug3 and BauErgebnis and
        /// passes these maxima to each participant's normalisiertePunkteSpeichern. Only after all
        /// four classes are done does berechneGesamtErgebnis run for every participant. Because the
        /// maxima start at 0, values of 0 or below never become a maximum.
        /// </summary>
        public void ergebnisseNormalisieren(Wettbewerb w)
        {
            double max1 = 0;
            double max2 = 0;
            double max3 = 0;
            double maxB = 0;

            foreach (Teilnehmer t in w.TnF4C)
            {
                if (max1 < t.Flug1Ergebnis)
                    max1 = t.Flug1Ergebnis;
                if (max2 < t.Flug2Ergebnis)
                    max2 = t.Flug2Ergebnis;
                if (max3 < t.Flug3Ergebnis)
                    max3 = t.Flug3Ergebnis;
                if (maxB < t.BauErgebnis)
                    maxB = t.BauErgebnis;
            }

            foreach (Teilnehmer t in w.TnF4C)
            {
                t.normalisiertePunkteSpeichern(max1, max2, max3, maxB);
            }

            // The maxima are reset so that one class's best values do not carry over into the next
            // class.
            max1 = 0;
            max2 = 0;
            max3 = 0;
            maxB = 0;

            foreach (Teilnehmer t in w.TnF4G)
            {
                if (max1 < t.Flug1Ergebnis)
                    max1 = t.Flug1Ergebnis;
                if (max2 < t.Flug2Ergebnis)
                    max2 = t.Flug2Ergebnis;
                if (max3 < t.Flug3Ergebnis)
                    max3 = t.Flug3Ergebnis;
                if (maxB < t.BauErgebnis)
                    maxB = t.BauErgebnis;
            }
            foreach (Teilnehmer t in w.TnF4G)
            {
                t.normalisiertePunkteSpeichern(max1, max2, max3, maxB);
            }

            max1 = 0;
            max2 = 0;
            max3 = 0;
            maxB = 0;

            foreach (Teilnehmer t in w.TnF4H)
            {
                if (max1 < t.Flug1Ergebnis)
                    max1 = t.Flug1Ergebnis;
                if (max2 < t.Flug2Ergebnis)
                    max2 = t.Flug2Ergebnis;
                if (max3 < t.Flug3Ergebnis)
                    max3 = t.Flug3Ergebnis;
                if (maxB < t.BauErgebnis)
                    maxB = t.BauErgebnis;
            }
            foreach (Teilnehmer t in w.TnF4H)
            {
                t.normalisiertePunkteSpeichern(max1, max2, max3, maxB);
            }

            max1 = 0;
            max2 = 0;
            max3 = 0;
            maxB = 0;

            foreach (Teilnehmer t in w.TnEinsteiger)
            {
                if (max1 < t.Flug1Ergebnis)
                    max1 = t.Flug1Ergebnis;
                if (max2 < t.Flug2Ergebnis)
                    max2 = t.Flug2Ergebnis;
                if (max3 < t.Flug3Ergebnis)
                    max3 = t.Flug3Ergebnis;
            }
            foreach (Teilnehmer t in w.TnEinsteiger)
            {
                t.normalisiertePunkteSpeichern(max1, max2, max3, maxB);
            }

            // Totals are computed in separate loops, after every class has received its maxima.
            foreach (Teilnehmer t in w.TnF4C)
                t.berechneGesamtErgebnis();
            foreach (Teilnehmer t in w.TnF4G)
                t.berechneGesamtErgebnis();
            foreach (Teilnehmer t in w.TnF4H)
                t.berechneGesamtErgebnis();
            foreach (Teilnehmer t in w.TnEinsteiger)
                t.berechneGesamtErgebnis();
        }

        /// <summary>
        /// Merges one class from both contests. A participant found in both gets both totals, one
        /// found only in the first gets 0 for the second, and the reverse for the second. The list
        /// holds first-contest participants in their order, followed by those found only in the
        /// second. If either list is null, the result is empty even when the other has
        /// participants.
        /// </summary>
        private List<TeilnehmerDM> teilnehmerErstellen(List<Teilnehmer> klassenlisteTW1, List<Teilnehmer> klassenlisteTW2)
        {
            List<TeilnehmerDM> klassenliste = new List<TeilnehmerDM>();

            // This runs before the GesamtErgebnis values below are read, so they are the totals
            // after normalisation.
            this.ergebnisseNormalisieren(this.teilwettbewerb1);
            this.ergebnisseNormalisieren(this.teilwettbewerb2);

            if (klassenlisteTW1 != null && klassenlisteTW2 != null)
            {
                foreach (Teilnehmer t in klassenlisteTW1)
                {
                    bool inBeidenTW = false;

                    foreach (Teilnehmer t2 in klassenlisteTW2)
                    {
                        // The key joins first name, last name and Klasse in the form "Vorname
                        // Nachname (2)", so any difference in spelling, case or spacing makes two
                        // separate entries.
                        string nameTW1 = t.Vorname + " " + t.Nachname + " (" + t.Klasse + ")";
                        string nameTW2 = t2.Vorname + " " + t2.Nachname + " (" + t2.Klasse + ")";

                        if (nameTW1 == nameTW2)
                        {
                            inBeidenTW = true;
                            klassenliste.Add(new TeilnehmerDM(t.Vorname, t.Nachname, t.Verband, t.Modell, t.Klasse, t.GesamtErgebnis, t2.GesamtErgebnis));

                            // Only the first match in the second contest is used; a second entry
                            // with the same key there is not listed on its own either, because the
                            // loop below finds its key in the first contest.
                            break;
                        }
                    }

                    // The 0 for the missing contest is later shown as "-" in the row.
                    if (!inBeidenTW)
                        klassenliste.Add(new TeilnehmerDM(t.Vorname, t.Nachname, t.Verband, t.Modell, t.Klasse, t.GesamtErgebnis, 0));
                }

                // The second pass adds only participants whose key matches no one in the first
                // contest; those who do match were already added with both totals above.
                foreach (Teilnehmer t2 in klassenlisteTW2)
                {
                    bool inBeidenTW = false;

                    foreach (Teilnehmer t in klassenlisteTW1)
                    {
                        string nameTW1 = t.Vorname + " " + t.Nachname + " (" + t.Klasse + ")";
                        string nameTW2 = t2.Vorname + " " + t2.Nachname + " (" + t2.Klasse + ")";

                        if (nameTW1 == nameTW2)
                        {
                            inBeidenTW = true;
                        }
                    }

                    if (!inBeidenTW)
                        klassenliste.Add(new TeilnehmerDM(t2.Vorname, t2.Nachname, t2.Verband, t2.Modell, t2.Klasse, 0, t2.GesamtErgebnis));
                }
            }

            return klassenliste;
        }

        /// <summary>
        /// Draws a class title and the column headings below it. The three Gesamt columns at x 510,
        /// 660 and 810 carry the first contest's Ort, the second contest's Ort and "Deutsche
        /// Meisterschaft" in small type underneath. These x positions must match those in
        /// ergebnislisteZeileSchreiben. posY and height are local copies, so the caller advances
        /// its own posY.
        /// </summary>
        private void ergebnislisteUeberschriftSchreiben(string titel, double height, int posY)
        {
            //Titel
            TextBlock tb1 = new TextBlock();
            Canvas.SetLeft(tb1, 10);
            Canvas.SetTop(tb1, posY);
            tb1.FontSize = 20;
            tb1.Text = titel;

            this.AuswertungPanel.Children.Add(tb1);

            posY = posY + 30;
            height = height + 30 + 20;

            //Rang
            TextBlock tb2 = new TextBlock();
            Canvas.SetLeft(tb2, 10);
            Canvas.SetTop(tb2, posY + 7);
            tb2.FontSize = 18;
            tb2.Text = "Rang";

            //Vorname
            TextBlock tb3 = new TextBlock();
            Canvas.SetLeft(tb3, 60);
            Canvas.SetTop(tb3, posY + 7);
            tb3.FontSize = 18;
            tb3.Text = "Vorname";

            //Nachname
            TextBlock tb4 = new TextBlock();
            Canvas.SetLeft(tb4, 210);
            Canvas.SetTop(tb4, posY + 7);
            tb4.FontSize = 18;
            tb4.Text = "Nachname";

            //Modell
            TextBlock tb5 = new TextBlock();
            Canvas.SetLeft(tb5, 360);
            Canvas.SetTop(tb5, posY + 7);
            tb5.FontSize = 18;
            tb5.Text = "Modell";

            //Gesamt TW1
            TextBlock tb6 = new TextBlock();
            Canvas.SetLeft(tb6, 510);
            Canvas.SetTop(tb6, posY );
            tb6.FontSize = 18;
            tb6.Text = "Gesamt";

            //Gesamt TW2
            TextBlock tb7 = new TextBlock();
            Canvas.SetLeft(tb7, 660);
            Canvas.SetTop(tb7, posY);
            tb7.FontSize = 18;
            tb7.Text = "Gesamt";

            //Gesamt
            TextBlock tb8 = new TextBlock();
            Canvas.SetLeft(tb8, 810);
            Canvas.SetTop(tb8, posY);
            tb8.FontSize = 18;
            tb8.Text = "Gesamt";

            //Name Wettbewerb TW1
            TextBlock tb9 = new TextBlock();
            Canvas.SetLeft(tb9, 510);
            Canvas.SetTop(tb9, posY + 22);
            tb9.FontSize = 12;
            tb9.Text = this.teilwettbewerb1.Ort;

            //Name Wettbewerb TW2
            TextBlock tb10 = new TextBlock();
            Canvas.SetLeft(tb10, 660);
            Canvas.SetTop(tb10, posY + 22);
            tb10.FontSize = 12;
            tb10.Text = this.teilwettbewerb2.Ort;

            //Name DM
            TextBlock tb11 = new TextBlock();
            Canvas.SetLeft(tb11, 810);
            Canvas.SetTop(tb11, posY + 22);
            tb11.FontSize = 12;
            tb11.Text = "Deutsche Meisterschaft";

            this.AuswertungPanel.Children.Add(tb2);
            this.AuswertungPanel.Children.Add(tb3);
            this.AuswertungPanel.Children.Add(tb4);
            this.AuswertungPanel.Children.Add(tb5);
            this.AuswertungPanel.Children.Add(tb6);
            this.AuswertungPanel.Children.Add(tb7);
            this.AuswertungPanel.Children.Add(tb8);
            this.AuswertungPanel.Children.Add(tb9);
            this.AuswertungPanel.Children.Add(tb10);
            this.AuswertungPanel.Children.Add(tb11);
        }

        /// <summary>
        /// Draws one participant row using the same x positions as the headings. Values are shown
        /// unrounded through Convert.ToString with the current culture, for example 75% or
        /// 83.3333333333333%.
        /// </summary>
        private void ergebnislisteZeileSchreiben(TeilnehmerDM t, int index, double height, int posY)
        {
            TextBlock tb1 = new TextBlock();

            Canvas.SetLeft(tb1, 10);
            Canvas.SetTop(tb1, posY);
            tb1.Text = Convert.ToString(index);

            TextBlock tb2 = new TextBlock();

            Canvas.SetLeft(tb2, 60);
            Canvas.SetTop(tb2, posY);
            tb2.Text = t.Vorname;

            TextBlock tb3 = new TextBlock();

            Canvas.SetLeft(tb3, 210);
            Canvas.SetTop(tb3, posY);
            tb3.Text = t.Nachname;

            TextBlock tb4 = new TextBlock();

            Canvas.SetLeft(tb4, 360);
            Canvas.SetTop(tb4, posY);
            tb4.Text = t.Modell;

            TextBlock tb5 = new TextBlock();

            Canvas.SetLeft(tb5, 510);
            Canvas.SetTop(tb5, posY);
            // A contest total of 0 shows as "-", so missing from that contest and scoring nothing
            // there look the same.
            if (t.GesamtErgebnisTW1 == 0)
            {
                tb5.Text = "-";
            }
            else
            {
                tb5.Text = Convert.ToString(t.GesamtErgebnisTW1) + "%";
            }

            TextBlock tb6 = new TextBlock();

            Canvas.SetLeft(tb6, 660);
            Canvas.SetTop(tb6, posY);
            if (t.GesamtErgebnisTW2 == 0)
            {
                tb6.Text = "-";
            }
            else
            {
                tb6.Text = Convert.ToString(t.GesamtErgebnisTW2) + "%";
            }

            TextBlock tb7 = new TextBlock();

            Canvas.SetLeft(tb7, 810);
            Canvas.SetTop(tb7, posY);
            // The championship total always gets a percent sign, so a participant with no points
            // shows "0%".
            tb7.Text = Convert.ToString(t.GesamtErgebnis) + "%";

            this.AuswertungPanel.Children.Add(tb1);
            this.AuswertungPanel.Children.Add(tb2);
            this.AuswertungPanel.Children.Add(tb3);
            this.AuswertungPanel.Children.Add(tb4);
            this.AuswertungPanel.Children.Add(tb5);
            this.AuswertungPanel.Children.Add(tb6);
            this.AuswertungPanel.Children.Add(tb7);
        }
    }
}
