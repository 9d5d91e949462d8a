/*
 * Exercises the Data Download window end to end. Each test calls Ui.Start, which restores default
 * settings, and may then change settings; it runs a unit on Probe.Port, clicks Download and steps
 * through prompts and the Save As dialog on Drive's timer. It then compares the commands logged in
 * comms.log and the saved CSV lines with fixed text. Setting changes have to come after Ui.Start,
 * or Start's Defaults call would undo them. The culture theories run the window thread under en-GB
 * and de-DE to show that number formats do not follow the PC's culture.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using Settings = Ash_Probe_Utility.Properties.Settings;

namespace Ash_Probe_Utility.Tests
{
    public class DownloadTests
    {
        const string Title = "Data Download";

        /// <summary>
        /// Ui.Text gives null while no window has this title, so the fallback to an empty string
        /// lets callers use Contains and StartsWith on every tick without a null check.
        /// </summary>
        static string Prompt() => Ui.Text(Title, "UserPrompt") ?? "";

        /// <summary>
        /// Downloads from the unit through the main window: the steps, then Save As into a new
        /// CSV file, whose lines are returned.
        /// </summary>
        static string[] Download(string kind, string option, params Func<bool>[] steps)
        {
            // A fresh GUID name in the temp folder, so Save As writes a new file and no earlier
            // run's content can be read back.
            string file = Ui.NewCsv();
            // The Probe is disposed only after Drive returns, so the unit's process stays up
            // through the whole download, including Save As.
            using (new Probe(kind, option))
            {
                // The SaveAs step goes last, so it is tried only after every caller step has
                // returned true. Drive fails if any step is still pending after its 30 seconds.
                Ui.Drive(() => Ui.Click("DownloadBut"), steps.Concat(new Func<bool>[] { () => Ui.SaveAs(file) }).ToArray());
            }
            // This is reached only after Drive's assertion has passed, which means the SaveAs step
            // ran.
            return File.ReadAllLines(file);
        }

        /// <summary>Waits for the prompt to hold the text, then presses the unit's Transmit button.</summary>
        static Func<bool> TransmitOn(string text) => () =>
        {
            // This runs on every tick. It returns false until the prompt shows the text, so Drive
            // tries it again and Transmit is pressed only once.
            if (Prompt().Contains(text))
            {
                // Writes the file named by ProbeSim.Program.TransmitFile, which acts as the unit's
                // button press. Doing it before the prompt appears would send data before the
                // window is waiting for it.
                Probe.Transmit();
                return true;
            }
            return false;
        };

        /// <summary>The unit sends a decimal point, also to a PC whose culture has a decimal comma.</summary>
        [Theory]
        [InlineData("en-GB")]
        [InlineData("de-DE")]
        public void PileUnitWithCalibrationsAndSamples(string culture)
        {
            // Starts as null so that the lambda run under the culture can hand the lines back out.
            string[] csv = null;
            Ui.InCulture(culture, () =>
            {
                MainForm main = Ui.Start();
                // Both flags are set after Start. They add the AP?C and AP?P commands to the sent
                // list and add the calibration and sample blocks to the CSV.
                Settings.Default.IncludeCalibrations = true;
                Settings.Default.DownloadAllData = true;
                csv = Download("pile", "");
                main.Close();
            });

            Assert.Equal(new[] { "AP101,", "AP?I", "AP?C", "AP?P" }, Ui.Sent());
            // Under de-DE the values still read "2.50" and "0.1300" with a point, because the
            // comma already separates the CSV fields.
            Assert.Equal(new[]
            {
                "\"Ash-Probe\",\"100234\",", "\"Software Version\",\"V7.10\",", "\"North Yard\",", "",
                "\"Calibration\",\"Intercept\",\"Slope\",\"Ash Error(%)\",", "1,2.50,0.1300,0.8,", "2,-1.25,0.1550,1.1,", "",
                "\"Pile No.\",\"Pile Name\",\"Cal. No.\",\"No. Samples\",\"Average CPS\",\"Ash Content(%)\",\"Ash Sampling Error(%)\",",
                "1,\"North\",1,2,1234.50,12.34,0.56,", "", ",,,\"Sample No.\",\"CPS\",\"Ash\",", ",,,1,1200.00,12.10,", ",,,2,1269.00,12.58,", "",
                "2,\"South\",2,1,987.60,9.87,0.45,", "", ",,,\"Sample No.\",\"CPS\",\"Ash\",", ",,,1,987.60,9.87,",
            }, csv);
        }

        [Theory]
        [InlineData("truck", "\"Truck No.\",\"Date\",\"Time\",\"Name\",\"Cal. No.\",\"No. Samples\",\"Average CPS\",\"Ash Content(%)\",\"Ash Sampling Error(%)\",",
            "1,\"01/12/2026\",\"08:15\",\"TRK01\",1,2,1205.00,12.15,0.40,", "2,\"01/12/2026\",\"09:30\",\"TRK02\",1,1,980.00,9.80,0.35,")]
        [InlineData("labash", "\"Sample\",\"Date\",\"Time\",\"Product\",\"Cal. No.\",\"Ash Content(%)\",\"Average CPS\",",
            "\"1\",\"01/12/2026\",\"09:00\",\"Coal A\",1,12.34,1500.00,", "\"2\",\"01/12/2026\",\"09:20\",\"Coal B\",2,8.76,1320.50,")]
        public void TruckAndLabAshUnitsWithoutSamples(string kind, params string[] rows)
        {
            MainForm main = Ui.Start();
            string[] csv = Download(kind, "");
            main.Close();

            Assert.Equal(new[] { "AP101,", "AP?I", "AP?D" }, Ui.Sent());
            // Skip(4) drops the first four lines. Everything after them has to equal the header
            // and the two rows exactly, with no trailing blank line.
            Assert.Equal(rows, csv.Skip(4));
        }

        [Theory]
        [InlineData("en-GB")]
        [InlineData("de-DE")]
        public void OlderUnitSendsItsTextReport(string culture)
        {
            string[] csv = null;
            Ui.InCulture(culture, () =>
            {
                MainForm main = Ui.Start();
                // 4.27f is joined into the string under the current culture, so under de-DE the
                // expected prompt reads "4,27". This checks that the window formats the version in
                // the same culture.
                csv = Download("pile", "--old", TransmitOn("software version " + 4.27f + " or earlier"));
                main.Close();
            });

            // Only the two check commands are sent. After that the report comes only when Transmit
            // is pressed.
            Assert.Equal(new[] { "AP101,", "AP?I" }, Ui.Sent());
            // The numbers keep the unit's own text form, such as "2.5" and "0.13", unlike the
            // padded "2.50" and "0.1300" in the newer pile format.
            Assert.Equal(new[]
            {
                "\"Ash Probe Serial Number\",\"100234\",", "\"Battery\",\" 12.45V\",", "",
                "\"Calibration\",\"Intercept\",\"Slope\",\"Ash Error\",", "1,2.5,0.13,0.8,", "2,-1.25,0.155,1.1,", "",
                "\"PILE 1: North\",", ",\"Sample\",\"CPS\",\"Ash%\",", ",1,1200,12.1,", ",2,1269,12.58,", "",
                ",,\"No. of Samples\",2,", ",,\"Average CPS\",1234.5,", ",,\"Calibration\",1,", ",,\"Ash Content(%)\",12.34,", ",,\"Ash Sampling Error(%)\",0.56,", "",
                "\"PILE 2: South\",", ",\"Sample\",\"CPS\",\"Ash%\",", ",1,987.6,9.87,", "",
                ",,\"No. of Samples\",1,", ",,\"Average CPS\",987.6,", ",,\"Calibration\",2,", ",,\"Ash Content(%)\",9.87,", ",,\"Ash Sampling Error(%)\",0.45,", "",
            }, csv);
        }

        [Fact]
        public void MinimalModeOpensTheForcedPortWithoutACheck()
        {
            MainForm main = Ui.Start();
            // Mode 2 uses FocredPort directly, so the Transmit prompt appears without any check
            // command being sent.
            Settings.Default.FunctionalityMode = 2;
            Settings.Default.FocredPort = Probe.Port;
            string[] csv = Download("truck", "", TransmitOn("Ready to receive data"));
            main.Close();

            // Empty shows that no command at all, not even AP101, goes to the unit in this mode.
            Assert.Empty(Ui.Sent());
            Assert.Equal(new[]
            {
                "\"Ash Probe Serial Number\",\"150077\",", "\"Battery\",\" 11.80V\",", "",
                "\"Calibration\",\"Intercept\",\"Slope\",\"Ash Error\",", "1,1.5,0.12,0.7,", "",
                "\"Number\",\"Date\",\"Time\",\"Truck Code\",\"Cal.\",\"Sample\",\"CPS\",\"Ash\",\"Sigma\",",
                "1,\"01/12/2026\",\"08:15\",\"TRK01\",1,1,1200,12.1,", ",,,,,2,1210,12.2,", ",,,,\"Truck Average\",,1205,12.15,0.4,", "",
                "2,\"01/12/2026\",\"09:30\",\"TRK02\",1,1,980,9.8,", ",,,,\"Truck Average\",,980,9.8,0.35,", "",
            }, csv);
        }

        [Fact]
        public void MinimalModeWithAPortThatDoesNotOpen()
        {
            MainForm main = Ui.Start();
            Settings.Default.FunctionalityMode = 2;
            // No Probe is started in this test, so nothing exists at this port and opening it
            // fails.
            Settings.Default.FocredPort = "/dev/ttyUSB8";
            int ticks = 0;
            Ui.Drive(() => Ui.Click("DownloadBut"),
                () =>
                {
                    Assert.Equal("Unable to open port", Ui.Text(Title, "StatusDisplay"));
                    Assert.StartsWith("Unable to open /dev/ttyUSB8", Prompt());
                    Assert.Equal(Color.White, Ui.Find<TextBox>(Title, "StatusDisplay").ForeColor);
                    // The 16th call returns true. The status text, prompt and white colour are
                    // therefore checked on each of 16 ticks, about 1.6 seconds, which shows that
                    // the error display stays in place.
                    return ++ticks > 15;
                },
                () => Ui.Press(Title, "Close"));
            main.Close();
        }

        [Fact]
        public void UnitWhoseCheckAnswerLacksTheCrCountsInFunctionalityMode1()
        {
            MainForm main = Ui.Start();
            Settings.Default.FunctionalityMode = 1;
            // In mode 1 an answer without CRs still counts as a unit. The download then falls back
            // to the text report, which is triggered by Transmit.
            string[] csv = Download("labash", "--no-cr", TransmitOn("software version 4.1 or earlier"));
            main.Close();

            Assert.Equal(new[] { "AP101," }, Ui.Sent());
            Assert.Equal(new[]
            {
                "\"Lab Ash Serial Number\",\"300117\",", "", "\"Battery\",\" 24.10V\",", "",
                "\"Calibration\",\"Intercept\",\"Slope\",\"Ash Error\",", "1,3,0.4,0.6,", "2,2,0.3,0.5,", "",
                "\"Sample\",\"Date\",\"Time\",\"Product\",\"Cal. Used\",\"%Ash\",\"CPS\",",
                "\"1\",\"01/12/2026\",\"09:00\",\"Coal A\",1,12.34,1500,", "\"2\",\"01/12/2026\",\"09:20\",\"Coal B\",2,8.76,1320.5,",
            }, csv);
        }

        [Fact]
        public void RuntimeErrorOffersMinimalModeAndTheNextDownloadOpensThatPort()
        {
            MainForm main = Ui.Start();
            // One Probe serves all three downloads, so the port saved by the Yes answer is the one
            // the third download opens.
            using (new Probe("pile", "--runtime-error"))
            {
                // The first download fails at runtime, and the error dialog is answered No. The
                // window then reports Download Failed and names the port where a unit was seen.
                Ui.Drive(() => Ui.Click("DownloadBut"),
                    () => Ui.Press("Download Error", "No"),
                    () => Ui.Text(Title, "StatusDisplay") == "Download Failed" && Prompt().StartsWith("A unit was detected on port " + Probe.Port),
                    () => Ui.Press(Title, "Close"));
                // Answering No leaves the mode unchanged at 0.
                Assert.Equal(0, Settings.Default.FunctionalityMode);

                // There is no Close step here. Answering Yes has to close the download window on
                // its own, or Drive times out and fails.
                Ui.Drive(() => Ui.Click("DownloadBut"), () => Ui.Press("Download Error", "Yes"));
                Assert.Equal(2, Settings.Default.FunctionalityMode);
                Assert.Equal(Probe.Port, Settings.Default.FocredPort);
                // A ForcedBaud of 0 goes with the forced port. The test expects this exact value
                // after Yes.
                Assert.Equal(0, Settings.Default.ForcedBaud);

                // The third download goes straight to "Awaiting download" on the saved port, which
                // shows that mode 2 is now in effect.
                Ui.Drive(() => Ui.Click("DownloadBut"),
                    () => Ui.Text(Title, "StatusDisplay") == "Awaiting download" && Prompt().StartsWith("Ready to receive data"),
                    () => Ui.Press(Title, "Close"));
            }
            main.Close();
        }
    }
}
