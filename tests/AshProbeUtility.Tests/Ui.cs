using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ash_Probe_Utility.Tests
{
    /// <summary>
    /// The display-unit stand-in joined to /dev/ttyUSB9 by socat for one test, as stubs/with-probe
    /// joins it.
    /// </summary>
    sealed class Probe : IDisposable
    {
        public const string Port = "/dev/ttyUSB9";
        readonly Process socat;

        public Probe(string kind, string option = "")
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + Port + " EXEC:\"mono " + Path.Combine(dir, "ProbeSim.exe") + " " + Path.Combine(dir, kind + ".txt") + " " + option + "\"") { UseShellExecute = false });
            for (int i = 0; i < 50 && !File.Exists(Port); i++)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>The unit's Transmit button.</summary>
        public static void Transmit()
        {
            File.WriteAllText(ProbeSim.Program.TransmitFile, "");
        }

        public void Dispose()
        {
            Process.Start("kill", socat.Id.ToString()).WaitForExit();
            socat.WaitForExit();
        }
    }

    /// <summary>
    /// Drives the program's windows as a person would, from a timer that ticks in the modal loops.
    /// </summary>
    static class Ui
    {
        public static string DataFolder =>
            Environment.ExpandEnvironmentVariables(@"%Appdata%\Renlador Belvatro\Ash Probe Utility").Replace('\\', '/');

        /// <summary>
        /// Puts every setting back to its default in memory, which Mono's Reset() does not do.
        /// </summary>
        public static void Defaults()
        {
            foreach (SettingsProperty p in Properties.Settings.Default.Properties)
            {
                Properties.Settings.Default[p.Name] = TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString((string)p.DefaultValue);
            }
        }

        /// <summary>Runs the body with the windows' thread in the named culture, as on a PC set up for it.</summary>
        public static void InCulture(string name, Action body)
        {
            CultureInfo was = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
            try
            {
                body();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = was;
            }
        }

        /// <summary>The main window, shown, with default settings and an empty comms.log.</summary>
        public static MainForm Start()
        {
            Defaults();
            Properties.Settings.Default.UpgradeSettings = false;
            MainForm main = new MainForm();
            File.Delete(DataFolder + "/comms.log");
            main.Show();
            return main;
        }

        /// <summary>
        /// Runs open, which shows a modal window, while each step is tried on every tick until it
        /// returns true. Fails unless the steps are all done and the window has closed within the
        /// time allowed.
        /// </summary>
        public static void Drive(Action open, params Func<bool>[] steps)
        {
            int step = 0;
            Exception error = null;
            bool timedOut = false;
            DateTime end = DateTime.Now.AddSeconds(30);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                try
                {
                    if (step < steps.Length && steps[step]())
                    {
                        step++;
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                if (error != null || DateTime.Now > end)
                {
                    timedOut = error == null;
                    timer.Stop();
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).Reverse().ToList())
                    {
                        f.Close();
                    }
                }
            };
            timer.Start();
            open();
            timer.Stop();
            if (error != null)
            {
                throw error;
            }
            Assert.True(step == steps.Length && !timedOut, "stopped at step " + step + " of " + steps.Length);
        }

        /// <summary>Clicks a button of the main window.</summary>
        public static void Click(string button)
        {
            Find<Button>("Ash Probe Utility", button).PerformClick();
        }

        /// <summary>The commands sent to the unit, from comms.log.</summary>
        public static string[] Sent() =>
            File.ReadAllLines(DataFolder + "/comms.log").Where(l => l.StartsWith("TX(")).Select(l => l.Substring(l.IndexOf("): ") + 3)).ToArray();

        public static string NewCsv() =>
            Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");

        static IEnumerable<Control> All(Control c) =>
            new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All));

        public static Form Window(string title) =>
            Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Text == title);

        public static T Find<T>(string title, string name) where T : Control =>
            (T)Window(title).Controls.Find(name, true).Single();

        public static string Text(string title, string name) =>
            Window(title) == null ? null : Find<Control>(title, name).Text;

        /// <summary>
        /// Clicks the button whose text is given, in the window of that title, once it shows. The
        /// click comes after the tick, so a window that it opens does not hold up the steps.
        /// </summary>
        public static bool Press(string title, string button)
        {
            Button b = Window(title)?.Controls.Cast<Control>().SelectMany(All).OfType<Button>().FirstOrDefault(c => c.Text.Replace("&", "") == button);
            b?.BeginInvoke((Action)b.PerformClick);
            return b != null;
        }

        /// <summary>Types the text into the named text box, then presses the button.</summary>
        public static bool Type(string title, string name, string text, string button)
        {
            Find<TextBox>(title, name).Text = text;
            return Press(title, button);
        }

        /// <summary>Answers the Save As dialog with the given file.</summary>
        public static bool SaveAs(string file)
        {
            ComboBox name = Window("Save As")?.Controls.Cast<Control>().SelectMany(All).OfType<ComboBox>().FirstOrDefault(c => c.Text == "");
            if (name != null)
            {
                name.Text = file;
                Press("Save As", "Save");
            }
            return name != null;
        }
    }
}
