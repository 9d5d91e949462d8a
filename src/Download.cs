/*
 * Runs the data download dialog. On construction it either finds a unit by scanning ports or opens
 * the port given in settings, both through the CComms object. A 100 ms timer then polls that
 * object's comMode and drives the status line, the prompt text and the flashing status. The flags
 * scanning, waiting and downloading and the tick counter timeout are shared by InitiateDownload
 * and the timer handler; they decide which mode changes are acted on and which message a timeout
 * shows. At DownloadComplete, the received lines in temp.csv under the application data folder are
 * rewritten as a CSV file the user chooses, and that file is opened. Closing the form stops the
 * timer and disposes the comms object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Globalization;

namespace Ash_Probe_Utility
{
    public partial class Download : Form
    {
        /// <summary>
        /// Last comms mode that timer1_Tick acted on. A tick only reacts when comClass.comMode
        /// differs from it, so each mode change is handled once rather than on every tick.
        /// </summary>
        private comModeVals oldComMode;                                 // the communications mode the PC thinks the unit is in
        /// <summary>
        /// Set while searching for a unit. If the timeout expires in this state, the form reports
        /// that no unit was found.
        /// </summary>
        private bool scanning;                                          // scanning for a unit
        /// <summary>
        /// Set once a unit is found and the form is waiting for data. It keeps mode changes being
        /// handled after scanning has been cleared.
        /// </summary>
        private bool waiting;                                           // wait for user to transmit data from Ash-Probe
        /// <summary>
        /// Countdown in timer ticks of 100 ms, so 300 gives 30 s. The minimal functionality path
        /// keeps this starting value, while normal scanning replaces it with 100. The tick only
        /// counts down while the value is above zero, so setting it to 0 cancels the timeout.
        /// </summary>
        private int timeout = 300;                                      // initial timeout value
        /// <summary>
        /// Set while DownloadingData is reported. If the timeout expires in this state, the
        /// download is reported as aborted.
        /// </summary>
        private bool downloading;                                       // data is being downloaded
        /// <summary>
        /// Set by DisplayInfo once the unit details are shown, so that DownloadComplete does not
        /// build them a second time.
        /// </summary>
        private bool infoDisplayed;                                     // unit info has been displayed
        private CComms comClass;                                        // comms class containing all com functions
        /// <summary>
        /// Port number last shown in the "Scanning port" prompt; it is 1-based into comClass.ports.
        /// It starts at 0, so the first positive port reported by comClass is shown.
        /// </summary>
        private int port;

        //---------------------------------------------------------------------------------------

        private bool flashStatus; // toggle state of the status text
        /// <summary>
        /// The status text toggles when flashCount exceeds this value. At the 100 ms tick that is
        /// every sixth tick, giving about 0.6 s shown and 0.6 s hidden.
        /// </summary>
        private const int FlashInterval = 5; // flash period (divide by 10)
        /// <summary>
        /// Ticks since the last toggle, reset to 0 at each toggle.
        /// </summary>
        private int flashCount;
        /// <summary>
        /// Whether the status text is currently drawn in white. Hiding it sets its colour to the
        /// text box's back colour.
        /// </summary>
        private bool flashTextVisible=true;

        /// <summary>
        /// InitiateDownload runs after InitializeComponent because it uses timer1, StatusDisplay
        /// and UserPrompt. As a result, the search starts as soon as the form is built, before it
        /// is shown.
        /// </summary>
        public Download()
        {
            comClass = new CComms(0);
            InitializeComponent();
            InitiateDownload();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which stops the timer and disposes the comms object.
            // This holds whether a scan, a wait or a download is in progress.
            Close();  
        }

        /// <summary>
        /// Start download from Ash-Probe or Lab Ash
        /// </summary>
        public void InitiateDownload()
        {
            // There are two ways in. In mode 2, the port name and the speed value come from
            // settings and only that port is opened; otherwise ScanPorts searches for a unit. Both
            // paths end in the same state: scanning set, the other flags cleared, oldComMode at
            // Idle and the 100 ms timer running with a wait cursor.
            if (Properties.Settings.Default.FunctionalityMode == 2) // minimal functionality mode
            {
                // port and speed are defined in settings

                string port = Ash_Probe_Utility.Properties.Settings.Default.FocredPort;
                int speed = Ash_Probe_Utility.Properties.Settings.Default.ForcedBaud;

                // A positive result from OpenPort counts as success. On failure the timer is never
                // started, so the form just shows the error until it is closed.
                if (comClass.OpenPort(port, speed) > 0) // able to open port
                {
                    // Starting at Idle means the first mode the comms object reports other than
                    // Idle is seen as a change by the timer.
                    oldComMode = comModeVals.Idle;
                    scanning = true;
                    downloading = false;
                    waiting = false;

                    // The timer period is 100 ms, and timeout and FlashInterval are counted in
                    // these ticks. timeout is not reset on this path, so it keeps the field's
                    // starting 300 ticks, which is 30 s.
                    timer1.Interval = 100;
                    timer1.Start();
                    Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    StatusDisplay.Text = "Searching for Ash Probe...";

                    flashStatus = true;

                 }
                else // unable to open port
                {
                    UserPrompt.Text = "Unable to open " + port + "\r\rCheck to make sure no other programs are using this port or select another port in Options";
                    UserPrompt.ForeColor = Color.Red;
                    StatusDisplay.Text = "Unable to open port";
                }
            }

            else // normal scanning
            {
                // A result of -1 means no port is available. The timer is still started below, so
                // unless the comms mode changes, the 10 s timeout later replaces this message with
                // the no-unit text.
                if (comClass.ScanPorts() == -1) // no comm ports
                {
                    // display message
                    UserPrompt.Text = "There are no communication ports currently available.\r\rCheck to make sure no other" +
                        " programs are using the port(s)";
                    UserPrompt.ForeColor = Color.Red;
                }

                // Set timeout variable to 10s (* If the unit is in SCAN mode)
                timeout = 100;
                scanning = true;
                downloading = false;
                waiting = false;

                oldComMode = comModeVals.Idle;

                timer1.Interval = 100;
                timer1.Start();
                Cursor = System.Windows.Forms.Cursors.WaitCursor;

                StatusDisplay.Text = "Searching for Ash Probe...";

                flashStatus = true;
            }
       }

        /// <summary>
        /// Each 100 ms tick does three things in order: it flashes or restores the status text,
        /// counts down timeout, and reacts to a new comms mode or to a new port being scanned. Mode
        /// changes are only acted on while scanning, waiting or downloading is set. After a scan
        /// timeout or ScanFailed, with the other two flags still clear, later mode changes are
        /// ignored.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (flashStatus)
            {
                flashCount++;

                // With FlashInterval at 5, flashCount runs from 1 to 6 and the toggle happens on
                // the sixth tick.
                if (flashCount > FlashInterval)
                {
                    flashCount = 0;
                    flashTextVisible = !flashTextVisible;
                    // Hiding paints the text in the box's own back colour, so the text box keeps
                    // its contents while the text disappears.
                    StatusDisplay.ForeColor = flashTextVisible ? Color.White :
                        StatusDisplay.BackColor;
                }
            }
            else // make status text visible if needed
            {
                // Once flashing stops, hidden text is shown again in white, so a final status
                // message is never left invisible.
                if (!flashTextVisible)
                    StatusDisplay.ForeColor = Color.White;
            }
        
            // Example: the normal scan path sets 100, which expires about 10 s after the timer
            // starts. A DownloadingData change sets 600, which gives 60 s.
            if (timeout > 0)
            {
                timeout--;

                if (timeout <= 0)
                {
                    // The message shown depends on which flag is set when the count reaches zero.
                    // If neither scanning nor downloading is set, expiry changes nothing on
                    // screen.
                    if (scanning)
                    {
                        Cursor = System.Windows.Forms.Cursors.Arrow;
                        StatusDisplay.Text = "No unit connected";

                        flashStatus = false;

                        scanning = false;
                        UserPrompt.Text = "Unable to detect any connected Ash Probe unit";
                        UserPrompt.ForeColor = Color.Red;
                    }
                    else if (downloading) // terminate file open
                    {
                        Cursor = System.Windows.Forms.Cursors.Arrow;
                        StatusDisplay.Text = "Download timed out";

                        flashStatus = false;

                        downloading = false;
                        UserPrompt.Text = "Download aborted. The connect unit is not responding";
                        UserPrompt.ForeColor = Color.Red;
                    }
                }
            }

            if (comClass != null)
            {
                // Each tick compares the current mode with the last one handled, so the branches
                // below run once per change instead of on every tick.
                if (comClass.comMode != oldComMode)
                {
                    if (scanning || waiting || downloading)
                    {
                        // oldComMode is recorded before the branches run. A branch that opens a
                        // dialog or closes the form therefore does not meet the same mode again as
                        // a change on a later tick.
                        oldComMode = comClass.comMode;

                        if (comClass.comMode == comModeVals.ScanFailed) // scan operation failed
                        {
                            Cursor = System.Windows.Forms.Cursors.Arrow;

                            scanning = false;
                            StatusDisplay.Text = "No unit connected";

                            flashStatus = false;

                            UserPrompt.ForeColor = Color.Red;

                            UserPrompt.Text = "Unable to detect and Ash Probe ony any of the communication ports" +
                                "\r\rPlease ensure the unit is connected to this PC by the serial cable and that the unit is " +
                                "powered on";
                        }

                        // A unit answered but the data could not be fetched. The user is offered
                        // minimal functionality mode, set up with the port and speed that were in
                        // use.
                        if (comClass.comMode == comModeVals.UnitRuntimeError)
                        {
                            Cursor = System.Windows.Forms.Cursors.Arrow;
                            scanning = false;
                            StatusDisplay.Text = "Download Failed";

                            flashStatus = false;

                            UserPrompt.ForeColor = Color.Red;
                            UserPrompt.Text = "A unit was detected on port " + comClass.OpenPortName + " but there was an error downloading data";

                            string messg = "There was a problem connecting to the unit on " + comClass.OpenPortName + " (" + comClass.OpenPortSpeed
                                + ").\n\nPlease reset the unit by powering it off and on and then select the Minimal Functionality mode in Options and set the com port and speed manually" +
                                "\n\nWould you like me to set these parameters for you now?";

                            // Only Yes changes the settings and closes the form. No and Cancel
                            // leave the error shown on the form.
                            if (MessageBox.Show(messg, "Download Error", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                            {
                                Ash_Probe_Utility.Properties.Settings.Default.FunctionalityMode = 2;
                                Ash_Probe_Utility.Properties.Settings.Default.FocredPort = comClass.OpenPortName;

                                int speed = comClass.OpenPortSpeed;

                                // ForcedBaud is written as 1 when the port ran at 9600 and as 0
                                // for any other speed. The minimal path later passes this value to
                                // OpenPort as its speed argument.
                                if (speed == 9600)
                                    Ash_Probe_Utility.Properties.Settings.Default.ForcedBaud = 1;
                                else
                                    Ash_Probe_Utility.Properties.Settings.Default.ForcedBaud = 0;

                                Close();
                            }
                        }

                        // Once a unit is selected, scanning is cleared and waiting is set, so mode
                        // changes are still handled. A timeout of 0 stops the scan countdown, so
                        // waiting for the user to transmit has no time limit.
                        if (comClass.comMode == comModeVals.AwaitingDownload) // unit selected and waiting for download to begin
                        {
                            StatusDisplay.Text = "Awaiting download";

                            flashStatus = true;

                            timeout = 0;                           // cancel timeout
                            scanning = false;
                            waiting = true;

                            // Instructions are only written when the unit did not send a data
                            // file. The wording depends on whether minimal functionality mode is
                            // set in the settings.
                            if (!comClass.apInfo.DataDownloaded)   // only display message if unit version is less than V1.00
                            {
                                if (Ash_Probe_Utility.Properties.Settings.Default.FunctionalityMode == 2) // minimal
                                {                                
                                   UserPrompt.Text = "Ready to receive data" +
                                        "\r\rOn the Ash-Probe Display Unit, transmit the required data by selecting <Data> " +
                                        "from the main menu and then selecting <Output>, <Transmit> and then <A> (all data) or <S>  " +
                                        "(no samples data)" +
                                        "\n\nFor a Lab-Ash select <File>, <Transmit> and then <A> or <C>";
                                        
                                }
                                else // normal scanning

                                UserPrompt.Text = "Ash-Probe unit detected running software version " + comClass.apInfo.SWVersion + " or earlier." +
                                    "\r\rOn the Display Unit, transmit the required data" +
                                    "\r\rFrom the main menu, select <Data>, <Output>,<Transmit> and then <A> (all data) or <S>  " +
                                    "(no samples data)";
                            }
                        }

                        // Gives the same state as AwaitingDownload: no timeout and waiting set,
                        // while the comms object finds out what kind of unit answered.
                        if (comClass.comMode == comModeVals.CheckingType) // unit found but unknown if it is a LabAsh unit
                        {
                            StatusDisplay.Text = "Unit located. Checking type...";

                            flashStatus = true;

                            timeout = 0;                   // cancel timeout
                            scanning = false;
                            waiting = true;
                        }

                        // Every switch into DownloadingData starts a fresh 600 ticks, 60 s. If
                        // they run out, the timeout branch reports the download as aborted.
                        if (comClass.comMode == comModeVals.DownloadingData) // file download is in progress
                        {
                            scanning = false;
                            downloading = true;
                            timeout = 600;  // 60s

                            StatusDisplay.Text = "Downloading data...";

                            flashStatus = true;

                            DisplayInfo();
                        }

                        // infoDisplayed keeps DisplayInfo from running a second time when
                        // DownloadingData was already seen.
                        if (comClass.comMode == comModeVals.DownloadComplete) // file download is complete
                        {
                            if (!infoDisplayed) // shows for data download, but is timed out for text output
                            {
                                DisplayInfo();
                            }

                            StatusDisplay.Text = "Download Complete";

                            flashStatus = true;

                            // The save dialog below may stay open past the download's 60 s.
                            timeout = 0;                   // cancel timeout

                            Cursor = System.Windows.Forms.Cursors.Arrow;


                            // DataDownloaded picks the converter: the tagged record format or the
                            // text listing. Both converters close the form when they finish,
                            // whether or not a file was saved.
                            if (comClass.apInfo.DataDownloaded) // data download
                            {
                                FormatReceivedDataFile();
                            }
                            else // text download
                            {
                                FormatReceivedTextFile();
                            }
                        }
                    }
                }

                // This check runs on every tick regardless of the flags. The prompt only changes
                // when comClass.port moves to a new number.
                if (comClass.comMode == comModeVals.CheckingPort) // inform user of port being scanned
                {
                    if (port != comClass.port)
                    {
                        port = comClass.port;

                        // comClass.port is 1-based, and the range check keeps ports[port - 1]
                        // inside the list. For example, port 2 shows the second entry.
                        if (port > 0 && port <= comClass.ports.Count())
                        {
                            UserPrompt.Text = "Scanning port " + comClass.ports[port - 1];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Display data received from a text file.
        /// Data is reformatted to add commas to separate
        /// data elements.
        /// </summary>
        private void FormatReceivedTextFile()
        {
            // Converts the text listing one line at a time. Each line is matched by keyword in a
            // fixed order, and lines with no keyword are written according to the section flags
            // below. Text fields are written inside quotes. A number that fails to parse is
            // written as 0, because TryParse sets its out value to zero.
            int iVal, cal, smplCount;
            float intercept, slope, cps;
            string st, val;
            string[] toks;

            // fCalibration marks calibration rows, and fPiles enables pile sample rows that start
            // with a comma. fEnd makes every later line without a keyword a truck data record, and
            // fAshProbeTD marks Ash Probe product rows. Once fEnd is set, no line reaches the
            // calibration or product branches.
            bool fCalibration = false;
            bool fPiles = false;
            bool fEnd = false;
            bool fAshProbeTD = false;

            // As in the data format, the unit's numbers are read and written with en-GB
            // formatting, so a point stays the decimal separator whatever the PC's culture.
            CultureInfo ci = new CultureInfo("en-GB");

            // enclose text in quotation marks, otherwise there will be problems with
            // decimal points not being recognised

            //----------------------------------------------------

            scanning = false;
            // Idle matches no branch of timer1_Tick, so ticks that run while the modal save dialog
            // is open start nothing new.
            comClass.comMode = comModeVals.Idle;

            // If the user cancels the dialog, the conversion is skipped and the form still closes
            // at the end.
            SaveFileDialog sdlg = new SaveFileDialog();
            sdlg.DefaultExt = "csv";
            sdlg.Filter = "CSV Files|*.csv|Text Files|*.txt|All Files|*.*";
            sdlg.AddExtension = true;
            
            if (sdlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Reads temp.csv from the application data folder and writes the CSV in one
                    // pass. Both files are closed by their using blocks before the saved file is
                    // opened.
                    using (StreamReader sr =
                       new StreamReader(Environment.ExpandEnvironmentVariables
                       ("%Appdata%\\Renlador Belvatro\\Ash Probe Utility\\temp.csv")))
                    {
                        using (StreamWriter sw = new StreamWriter(sdlg.FileName))
                        {
                            // Peek returns -1 at end of file, which ends the loop.
                            while (sr.Peek() > 0)
                            {
                                st = sr.ReadLine();

                                // Each line takes the first branch it matches, so the order of
                                // these tests matters. The calibration heading, which contains
                                // both Calibration and Intercept, is tested before the
                                // "Calibration:" field line. The flag-driven branches at the end
                                // only see lines that contain none of the keywords.
                                if (st.Contains("Ash Probe"))
                                {
                                    iVal = st.IndexOf(':');
                                    if (iVal > 0)
                                    {
                                        string strSerialNo = "";

                                        // The serial number is the six characters starting two
                                        // places past the colon. In "Ash Probe: 123456" the colon
                                        // is at index 9, so characters 11 to 16 are taken.
                                        for(int j=0;j<6;j++)
                                        {
                                            strSerialNo += st[iVal + j + 2];
                                        }

                                        val = "\"Ash Probe Serial Number\",\"" + strSerialNo + "\",";
 
                                        sw.WriteLine(val);
                                    }
                                }
                                else if (st.Contains("Lab Ash"))
                                {
                                    iVal = st.IndexOf(':');
                                    if (iVal > 0)
                                    {
                                        string strSerialNo = "";

                                        for (int j = 0; j < 6; j++)
                                        {
                                            strSerialNo += st[iVal + j + 2];
                                        }

                                        val = "\"Lab Ash Serial Number\",\"" + strSerialNo + "\",";

                                        sw.WriteLine(val);
                                        sw.WriteLine("");
                                    }
                                }
                                else if (st.Contains("Battery"))
                                {
                                    // The battery value is the text after the first colon, copied
                                    // unchanged.
                                    toks = st.Split(':');
                                    if (toks.Count() >= 2)
                                    {
                                        val = "\"Battery\",\"" + toks[1] + "\",";
                                        sw.WriteLine(val);
                                        sw.WriteLine("");
                                    }
                                }
                                else if (st.Contains("Calibration") && st.Contains("Intercept"))
                                {
                                    sw.WriteLine("\"Calibration\",\"Intercept\",\"Slope\",\"Ash Error\",");
                                    fCalibration = true;
                                }
                                else if (st.Contains("Product"))
                                {
                                    // A product heading starts the Ash Probe product rows and ends
                                    // any calibration section.
                                    fAshProbeTD = true;
                                    fCalibration = false;
                                    // print a line and insert headings
                                    sw.WriteLine("");
                                    sw.WriteLine("\"Sample\",\"Date\",\"Time\",\"Product\",\"Cal. Used\",\"%Ash\",\"CPS\",");
                                }
                                else if (st.Contains("PILE")) // a pile name
                                {
                                    // A pile heading closes an open calibration section with a
                                    // blank line.
                                    if (fCalibration)
                                    {
                                        sw.WriteLine("");
                                        fCalibration = false;
                                    }
                                    fPiles = true;
                                    // For example, "PILE,3,North" becomes PILE 3: North, and
                                    // "PILE,3" becomes PILE 3, each quoted in one cell.
                                    toks = st.Split(',');
                                    if (toks.Count() >= 2)
                                    {
                                        int.TryParse(toks[1], out iVal);

                                        if (toks.Count() > 2)
                                        {
                                            val = "\"PILE " + iVal + ": " + toks[2] + "\",";
                                        }
                                        else
                                        {
                                            val = "\"PILE " + iVal + "\",";
                                        }
                                        sw.WriteLine(val);
                                    }
                                }
                                else if (st.Contains("Truck Code")) // truck data headings
                                {
                                    if (fCalibration)
                                    {
                                        sw.WriteLine("");
                                        fCalibration = false;
                                    }
                                    // From here on, any line that matches no keyword and is not a
                                    // pile sample row is parsed as a truck data record.
                                    fEnd = true;

                                    // The sixth heading column is Samples or Sample, depending on
                                    // whether the source heading line contains "Samples".
                                    if (st.Contains("Samples"))
                                        sw.WriteLine("\"Number\",\"Date\",\"Time\",\"Truck Code\",\"Cal.\",\"Samples\",\"Average CPS\",\"Ash\",\"Sigma\",");
                                    else
                                        sw.WriteLine("\"Number\",\"Date\",\"Time\",\"Truck Code\",\"Cal.\",\"Sample\",\"CPS\",\"Ash\",\"Sigma\",");
                                }
                                else if (st.Contains("Sample CPS")) // Truck Code Sample data
                                {
                                    val = ",\"Sample\",\"CPS\",\"Ash%\",";

                                    sw.WriteLine(val);
                                }
                                else if (st.Contains("No. of Samples"))
                                {
                                    // Each pile summary starts with a blank line. The summary
                                    // values sit in the fourth column, with their labels in the
                                    // third.
                                    sw.WriteLine("");
                                    toks = st.Split(',');

                                    if (toks.Count() >= 3)
                                    {
                                        int.TryParse(toks[2], out iVal);

                                        val = ",,\"No. of Samples\"," + iVal + ",";

                                        sw.WriteLine(val);
                                    }
                                }
                                else if (st.Contains("Average CPS"))
                                {
                                    toks = st.Split(',');

                                    if (toks.Count() >= 3)
                                    {
                                        float.TryParse(toks[2], NumberStyles.Float, ci, out slope);

                                        val = ",,\"Average CPS\"," + slope.ToString(ci) + ",";

                                        sw.WriteLine(val);
                                    }
                                }
                                else if (st.Contains("Calibration:"))
                                {
                                    toks = st.Split(',');

                                    if (toks.Count() >= 3)
                                    {
                                        int.TryParse(toks[2], out iVal);

                                        val = ",,\"Calibration\"," + iVal + ",";

                                        sw.WriteLine(val);
                                    }
                                }
                                else if (st.Contains("Ash Content"))
                                {
                                    toks = st.Split(',');

                                    if (toks.Count() >= 3)
                                    {
                                        float.TryParse(toks[2], NumberStyles.Float, ci, out slope);

                                        val = ",,\"Ash Content(%)\"," + slope.ToString(ci) + ",";

                                        sw.WriteLine(val);
                                    }
                                }
                                else if (st.Contains("Ash Sampling Error"))
                                {
                                    toks = st.Split(',');

                                    if (toks.Count() >= 3)
                                    {
                                        float.TryParse(toks[2], NumberStyles.Float, ci, out slope);

                                        val = ",,\"Ash Sampling Error(%)\"," + slope.ToString(ci) + ",";

                                        sw.WriteLine(val);
                                        sw.WriteLine("");    
                                    }
                                }
                                else if (fEnd && st.Contains("Truck Average"))
                                {
                                    toks = st.Split(',');
                                    if (toks.Count() >= 9)
                                    {
                                        // This needs nine fields. Fields 6, 7 and 8 are written
                                        // after four empty columns, the label and one more empty
                                        // column, so they land in columns seven to nine, under the
                                        // CPS, Ash and Sigma headings.
                                        float.TryParse(toks[6], NumberStyles.Float, ci, out slope);
                                        float.TryParse(toks[7], NumberStyles.Float, ci, out intercept);
                                        float.TryParse(toks[8], NumberStyles.Float, ci, out cps);

                                        val = ",,,,\"Truck Average\",," + slope.ToString(ci) + "," + intercept.ToString(ci) +
                                            "," + cps.ToString(ci) + ",";

                                        sw.WriteLine(val);
                                        sw.WriteLine("");    
                                    }
                                }
                                else if (fPiles && st.Length > 0 &&
                                    st[0] == ',') // pile sample
                                {
                                    // Pile sample rows start with a comma, so field 0 is empty.
                                    // Field 2 is the sample number, field 3 the value, and an
                                    // optional field 4 the CPS; all are written one column to the
                                    // right.
                                    toks = st.Split(',');
                                    if (toks.Count() >= 4)
                                    {
                                        int.TryParse(toks[2], out iVal);
                                        float.TryParse(toks[3], NumberStyles.Float, ci, out slope);

                                        val = "," + iVal +
                                            "," + slope.ToString(ci) + ",";

                                        if (toks.Count() >= 5) // CPS data
                                        {
                                            float.TryParse(toks[4], NumberStyles.Float, ci, out intercept);
    
                                            val += intercept.ToString(ci) + ",";
                                        }

                                        sw.WriteLine(val);
                                    }
                                }
                                else if (fEnd) // data records
                                {
                                    // A truck record needs eight fields. When field 0 is a number
                                    // the whole row is written. Otherwise the row is a
                                    // continuation and its first five columns stay empty:
                                    // ",,,,2,5,1234.5,8.2" gives ",,,,,5,1234.5,8.2,", and the
                                    // calibration field is not written.
                                    toks = st.Split(',');
                                    if (toks.Count() >= 8)
                                    {
                                        int.TryParse(toks[4], out cal);
                                        int.TryParse(toks[5], out smplCount);
                                        float.TryParse(toks[6], NumberStyles.Float, ci, out intercept);
                                        float.TryParse(toks[7], NumberStyles.Float, ci, out slope);

                                        if(int.TryParse(toks[0], out iVal))
                                            val = "" + iVal + ",\"" + toks[1] + "\",\"" + toks[2] + "\",\"" + toks[3] +
                                            "\"," + cal + "," + smplCount + "," + intercept.ToString(ci) + ","
                                            + slope.ToString(ci) + ",";
                                        else
                                            val = ",,,,," + smplCount + "," + intercept.ToString(ci) + ","
                                            + slope.ToString(ci) + ",";

                                        // An optional ninth field is added as the last column.
                                        if (toks.Count() >= 9)
                                        {
                                            float.TryParse(toks[8], NumberStyles.Float, ci, out cps);

                                            val += cps.ToString(ci) + ",";
                                        }

                                        sw.WriteLine(val);
                                    }
                                }
                                else if (fCalibration) // calibration data
                                {
                                    // A calibration row must start with a digit from 1 to 9. Any
                                    // other line, whether blank or starting with 0, ends the
                                    // section and is not written.
                                    if (st.Length > 0 && st[0] > '0' && st[0] <= '9')
                                    {
                                        toks = st.Split(',');
                                        if (toks.Count() >= 4)
                                        {
                                            if(int.TryParse(toks[0], out iVal))
                                            {
                                                float.TryParse(toks[1], NumberStyles.Float, ci, out intercept);
                                                float.TryParse(toks[2], NumberStyles.Float, ci, out slope);
                                                float.TryParse(toks[3], NumberStyles.Float, ci, out cps);
                                                val = "" + iVal + "," + intercept.ToString(ci) + "," + slope.ToString(ci) + "," + cps.ToString(ci) + ",";

                                                // Unused calibration slots are dropped. Calibration
                                                // 1 is written even when all its values are zero;
                                                // others are written only when intercept or slope is
                                                // non-zero, so "3,0,0,0" is skipped.
                                                if (iVal == 1 || intercept != 0 || slope != 0)
                                                    sw.WriteLine(val);
                                            }
                                        }
                                    }
                                    else
                                        fCalibration = false; // all calibrations have been written
                                }
                                else if (fAshProbeTD) // ash probe TD data
                                {
                                    toks = st.Split(',');
    
                                    // Product rows need seven fields. The sample and product names
                                    // are trimmed, and the four text fields are quoted.
                                    // Calibration, ash and CPS follow as numbers, under the Cal.
                                    // Used, %Ash and CPS headings.
                                    if (toks.Count() >= 7)
                                    {
                                        int.TryParse(toks[4], out cal);
                                        float.TryParse(toks[5], NumberStyles.Float, ci, out intercept);
                                        float.TryParse(toks[6], NumberStyles.Float, ci, out slope);

                                        val = ("\"" + toks[0].Trim() + "\",\"" + toks[1] + "\",\"" + toks[2] + "\",\"" +
                                            toks[3].Trim() + "\"," + cal + "," + intercept.ToString(ci) + "," + slope.ToString(ci) + ",");

                                        sw.WriteLine(val);
                                    }
                                }
                            }
                        }

                        // Opens the saved file with its associated program. Under Mono, detected
                        // by the presence of the Mono.Runtime type, xdg-open is run with the
                        // quoted path instead.
                        Process pss = new Process();
                        pss.StartInfo.FileName = sdlg.FileName;
                        if (Type.GetType("Mono.Runtime") != null) { pss.StartInfo.FileName = "xdg-open"; pss.StartInfo.Arguments = "\"" + sdlg.FileName + "\""; }
                        pss.Start();
                    }
                }
                catch (IOException)
                {
                    // An IOException, such as the file being open in another program, gets this
                    // specific message. Any other exception shows its full text.
                    MessageBox.Show("Unable to create output file.\r\rPlease ensure that the file is not opened by another application",
                        "Unable to create file", MessageBoxButtons.OK);
                }
                catch (Exception ex)
                {
                   MessageBox.Show(ex.ToString(), "Error Opening/Creating File", MessageBoxButtons.OK);
                }

            }
            // This is reached after saving, after cancelling and after a caught error. The form
            // closes in each of these cases, and FormClosing then disposes the comms object.
            Close();
        }

        /// <summary>
        /// Display data received as a data file.
        /// Data is reformatted to add commas to separate
        /// data elements.
        /// </summary>
        private void FormatReceivedDataFile()
        {
            // Converts the tagged record file. Each line is split on commas, and the third
            // character of its first field picks the record kind: C for calibration, P for piles,
            // T for trucks and L for Lab Ash. For P and T, a fourth character of D or S marks
            // summary or sample rows. The float variables are reused for whichever numeric columns
            // a record holds.
            int iVal, cal, smplCount;
            float intercept, slope, cps;
            string st;
            string[] toks;

            // Numbers are read and written with en-GB formatting, so the unit's values and the
            // output always use a point for decimals whatever the PC's culture.
            CultureInfo ci = new CultureInfo("en-GB");

            // fPiles is shared by the pile, truck and Lab Ash branches, so only the first of their
            // headings is written in a file. fLabPiles records whether the last row written was a
            // sample row. Moving between summary and sample rows inserts a blank line, plus a
            // sample heading when moving into samples.
            bool fCalibration = false;
            bool fPiles = false;
            bool fLabPiles = false;
            
            // enclose text in quotation marks, otherwise there will be problems with
            // decimal points not being recognised

            scanning = false;
            // As in the text converter, Idle leaves timer1_Tick with nothing to act on while the
            // save dialog is open.
            comClass.comMode = comModeVals.Idle;

            SaveFileDialog sdlg = new SaveFileDialog();
            sdlg.Filter = "CSV Files|*.csv|Text Files|*.txt|All Files|*.*";
            sdlg.DefaultExt = "csv";
            sdlg.AddExtension = true;
            
            if (sdlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    using (StreamReader sr =
                       new StreamReader(Environment.ExpandEnvironmentVariables
                       ("%Appdata%\\Renlador Belvatro\\Ash Probe Utility\\temp.csv")))
                    {
                        using (StreamWriter sw = new StreamWriter(sdlg.FileName))
                        {
                            // The unit details from the comms object head the file, before any
                            // records. The version uses F2 format, so 1.5 prints as V1.50.
                            sw.WriteLine("\"Ash-Probe\",\"" + comClass.apInfo.SerialNumber + "\",");
                            sw.WriteLine("\"Software Version\",\"V" + comClass.apInfo.SWVersion.ToString("F2", ci) + "\",");

                            // output switch on message only if it is not null and not the default
                            if (comClass.apInfo.SwitchOnMessage.Length > 0 && comClass.apInfo.SwitchOnMessage[0] != '*')
                            {
                                sw.WriteLine("\"" + comClass.apInfo.SwitchOnMessage + "\",");
                            }

                            sw.WriteLine("");

                            while (sr.Peek() > 0)
                            {
                                st = sr.ReadLine();
                                toks = st.Split(',');

                                // The record kind is the third character of the first field; the
                                // first two characters are not checked.
                                if (toks[0][2] == 'C')
                                {
                                    if (!fCalibration)
                                    {
                                        sw.WriteLine("\"Calibration\",\"Intercept\",\"Slope\",\"Ash Error(%)\",");
                                        fCalibration = true;
                                    }
                                    // A fourth character of E ends the calibration block with a
                                    // blank line. Other calibration records need five fields and a
                                    // numeric calibration number in field 1.
                                    if (toks[0].Length >=4 && toks[0][3] == 'E')
                                    {
                                        sw.WriteLine("");
                                    }
                                    else if (toks.Count() >= 5 &&
                                        int.TryParse(toks[1], out iVal))
                                    {
                                        float.TryParse(toks[2], NumberStyles.Float, ci, out intercept);
                                        float.TryParse(toks[3], NumberStyles.Float, ci, out slope);
                                        float.TryParse(toks[4], NumberStyles.Float, ci, out cps);
                                        // Uses the same filter as the text listing: calibration 1
                                        // is written in any case, others only with a non-zero
                                        // intercept or slope. Intercept gets two decimals, slope
                                        // four and ash error one, so 1.5, 0.01234 and 0.47 print
                                        // as 1.50, 0.0123 and 0.5.
                                        if (iVal == 1 || intercept != 0 || slope != 0)
                                            sw.WriteLine(iVal + "," + intercept.ToString("F2", ci) + "," + slope.ToString("F4", ci) + "," +
                                                cps.ToString("F1", ci) + ",");
                                    }
                                }
                                else if (toks[0][2] == 'P') // piles
                                {
                                    // A fourth character of D marks a pile summary row. Coming
                                    // back from sample rows adds a blank line first.
                                    if (toks[0][3] == 'D') // extended data for piles
                                    {
                                        if (fLabPiles)
                                            sw.WriteLine("");
                                        fLabPiles = false;

                                        if (!fPiles)
                                        {
                                            fPiles = true;
                                            sw.WriteLine("\"Pile No.\",\"Pile Name\",\"Cal. No.\",\"No. Samples\",\"Average CPS\",\"Ash Content(%)\",\"Ash Sampling Error(%)\",");
                                        }
                                        if (toks.Count() >= 8)
                                        {
                                            // Fields are read out of order to match the heading.
                                            // They are written as number (1), name (2),
                                            // calibration (5) and sample count (3), followed by
                                            // fields 4, 6 and 7 as average CPS, ash and error.
                                            int.TryParse(toks[1], out iVal);
                                            int.TryParse(toks[5], out cal);
                                            int.TryParse(toks[3], out smplCount);
                                            float.TryParse(toks[4], NumberStyles.Float, ci, out intercept);
                                            float.TryParse(toks[6], NumberStyles.Float, ci, out slope);
                                            float.TryParse(toks[7], NumberStyles.Float, ci, out cps);
                                            sw.WriteLine(iVal + ",\"" + toks[2] + "\"," + cal + "," + smplCount + "," + intercept.ToString("F2", ci) +
                                                "," + slope.ToString("F2", ci) + "," + cps.ToString("F2", ci) + ",");
                                        }
                                    }
                                    else if(toks[0][3] == 'S') // samples within a pile
                                    {
                                        // The first sample after a summary row writes a blank line
                                        // and then the sample heading. That heading is shifted
                                        // three columns to sit beside the summary's leading
                                        // columns.
                                        if (!fLabPiles)
                                        {
                                            fLabPiles = true;

                                            sw.WriteLine("");
                                            sw.WriteLine(",,,\"Sample No.\",\"CPS\",\"Ash\",");
                                        }
                                        // Sample rows need five fields: sample number in field 2,
                                        // CPS in field 3 and ash in field 4. Field 1 is not
                                        // written.
                                        if (toks.Count() >= 5)
                                        {
                                            int.TryParse(toks[2], out iVal);
                                            float.TryParse(toks[3], NumberStyles.Float, ci, out intercept);
                                            float.TryParse(toks[4], NumberStyles.Float, ci, out slope);
                                            sw.WriteLine(",,," + iVal + "," + intercept.ToString("F2", ci) +
                                                "," + slope.ToString("F2", ci) + ",");
                                        }
                                    }
                                }
                                else if (toks[0][2] == 'T') // trucks
                                {
                                    // Truck summary rows follow the pile pattern with date, time
                                    // and name fields added, so they need ten fields.
                                    if (toks[0][3] == 'D') // extended data for trucks
                                    {
                                        if (fLabPiles)
                                            sw.WriteLine("");
                                        fLabPiles = false;

                                        if (!fPiles)
                                        {
                                            fPiles = true;
                                            sw.WriteLine("\"Truck No.\",\"Date\",\"Time\",\"Name\",\"Cal. No.\",\"No. Samples\",\"Average CPS\",\"Ash Content(%)\",\"Ash Sampling Error(%)\",");
                                        }
                                        if (toks.Count() >= 10)
                                        {
                                            int.TryParse(toks[1], out iVal);
                                            int.TryParse(toks[5], out cal);
                                            int.TryParse(toks[6], out smplCount);
                                            float.TryParse(toks[7], NumberStyles.Float, ci, out intercept);
                                            float.TryParse(toks[8], NumberStyles.Float, ci, out slope);
                                            float.TryParse(toks[9], NumberStyles.Float, ci, out cps);
                                            sw.WriteLine(iVal + ",\"" + toks[2] + "\",\"" + toks[3] + "\",\"" + toks[4] + "\"," + cal + "," + smplCount + "," + intercept.ToString("F2", ci) +
                                                "," + slope.ToString("F2", ci) + "," + cps.ToString("F2", ci) + ",");
                                        }
                                    }
                                    else if(toks[0][3] == 'S') // samples within a truck
                                    {
                                        // Truck sample rows are shifted five columns instead of
                                        // three, so they line up past the truck's date, time and
                                        // name columns.
                                        if (!fLabPiles)
                                        {
                                            fLabPiles = true;

                                            sw.WriteLine("");
                                            sw.WriteLine(",,,,,\"Sample No.\",\"CPS\",\"Ash\",");
                                        }
                                        if (toks.Count() >= 5)
                                        {
                                            int.TryParse(toks[2], out iVal);
                                            float.TryParse(toks[3], NumberStyles.Float, ci, out intercept);
                                            float.TryParse(toks[4], NumberStyles.Float, ci, out slope);
                                            sw.WriteLine(",,,,," + iVal + "," + intercept.ToString("F2", ci) +
                                                "," + slope.ToString("F2", ci) + ",");
                                        }
                                    }
                                }
                                else if (toks[0][2] == 'L' && toks[0].Length == 3) // Lab Ash Piles
                                {
                                    // Lab Ash rows are those whose first field is exactly three
                                    // characters long with L as the third. Field 6 is written as
                                    // ash and field 7 as average CPS, matching the heading order.
                                    if (!fPiles)
                                    {
                                        fPiles = true;
                                        sw.WriteLine("\"Sample\",\"Date\",\"Time\",\"Product\",\"Cal. No.\",\"Ash Content(%)\",\"Average CPS\",");
                                    }
                                    if (toks.Count() >= 8)
                                    {
                                        int.TryParse(toks[5], out cal);
                                        float.TryParse(toks[6], NumberStyles.Float, ci, out intercept);
                                        float.TryParse(toks[7], NumberStyles.Float, ci, out cps);

                                        sw.WriteLine("\"" + toks[1].Trim() + "\",\"" + toks[2] + "\",\"" + toks[3] + "\",\"" + toks[4] + "\"," + cal + "," + intercept.ToString("F2", ci) +
                                                "," + cps.ToString("F2", ci) + ",");
                                    }
                                }
                            }
                        }

                        // Opened the same way as in the text converter, with xdg-open used under
                        // Mono.
                        Process pss = new Process();
                        pss.StartInfo.FileName = sdlg.FileName;
                        if (Type.GetType("Mono.Runtime") != null) { pss.StartInfo.FileName = "xdg-open"; pss.StartInfo.Arguments = "\"" + sdlg.FileName + "\""; }
                        pss.Start();
                    }
                }
                catch (IOException)
                {
                    MessageBox.Show("Unable to create output file.\r\rPlease ensure that the file is not opened by another application",
                        "Unable to create file", MessageBoxButtons.OK);
                }
                catch (Exception ex)
                {
                   MessageBox.Show(ex.ToString());
                }
            }
            // The form closes here after saving, cancelling or an error, as in the text converter.
            Close();
        }

        private void Download_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The timer is stopped first, so no tick reads comClass after it is disposed. The comms
        /// object is then disposed. This runs for the Close button and for every Close call in the
        /// timer handler and the converters.
        /// </summary>
        private void Download_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (timer1 != null)
            {
                timer1.Stop();
            }

            if (comClass != null)
            {
                comClass.Dispose();
            }
        }

        /// <summary>
        /// Display information on the connected unit
        /// </summary>
        private void DisplayInfo()
        {
            // Builds the unit summary in UserPrompt from comClass.apInfo. Only a data-file
            // download carries this information. Otherwise a fallback line is shown and
            // infoDisplayed stays false, so DownloadComplete calls this method again.
            CultureInfo ci = new CultureInfo("en-GB");

            string st, deviceType, battery;

            if (comClass.apInfo.DataDownloaded) // display information relating to unit
            {
                // Operating modes 30 and 31 are treated as Lab Ash units, whose voltage line is
                // labelled Supply instead of Battery.
                if (comClass.apInfo.OperatingMode == 30 || comClass.apInfo.OperatingMode == 31) // Lab Ash
                {
                    deviceType = "Lab Ash";
                    battery = "Supply";
                }
                else // Ash Probe
                {
                    deviceType = "Ash Probe";
                    battery = "Battery";
                }
                      
                st = "Connected to " + deviceType + " Display Unit\r\r" +
                    "Serial Number: " + comClass.apInfo.SerialNumber + "\r" +
                    "Software Version: " + comClass.apInfo.SWVersion.ToString("F2", ci) + "\r" +
                    battery + " Voltage: " + comClass.apInfo.BatteryVoltage + "V\r" +
                    "Operation Mode: ";

                // Modes 30, 31, 15 and 21 have their own names; any other value is shown as
                // Original Piles Mode.
                switch (comClass.apInfo.OperatingMode)
                {
                    case 30: // lab ash pile
                        st += "Lab Ash\r";
                        break;
                    case 31: // lab ash truck
                        st += "Lab Ash TS\r";
                        break;
                    case 15: // truck
                        st += "Truck Mode\r";
                        break;
                    case 21: // new piles
                        st += "New Piles Mode\r";
                        break;
                    default: // original piles
                        st += "Original Piles Mode\r";
                        break;
                }

                // append switch on message only if it is not null and not the default
                if (comClass.apInfo.SwitchOnMessage.Length > 0 && comClass.apInfo.SwitchOnMessage[0] != '*')
                {
                    st += "Info: " + comClass.apInfo.SwitchOnMessage + "\r";
                }

                UserPrompt.Text = st;
                // Marks the details as shown, so DownloadComplete does not rebuild them.
                infoDisplayed = true;
            }
            else
                UserPrompt.Text = "No information on connected unit available";
        }
    }
}
