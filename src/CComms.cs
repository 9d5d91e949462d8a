namespace Ash_Probe_Utility
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.IO.Ports;
    using System.Windows.Forms;

    public class CComms : IDisposable
    {
        /// <summary>
        /// Counted in timer ticks of 100 ms, so a single port and baud probe waits about 0.5 s for
        /// an answer.
        /// </summary>
        private const int ScanTimeout = 5;
        /// <summary>
        /// 40 ticks is about 4 s. Downloads and calibration reads reset it on every line they
        /// receive, so a long transfer only ends early if the unit goes quiet for 4 s.
        /// </summary>
        private const int ResponseTimeout = 40;
        /// <summary>
        /// Sets the size of calibrationsData and the highest calibration number accepted.
        /// Calibration numbers 1 to 100 map to array indexes 0 to 99.
        /// </summary>
        private const int MaxCalibrations = 100;
        /// <summary>
        /// The baud rates, tried in this order for each port.
        /// </summary>
        private int[] baudRates = new int[] { 38400, 115200, 9600 };
        /// <summary>
        /// LastUsedPort is a 1-based index into ports. LastUsedBaud holds the rate itself, such as
        /// 38400, and not an index into baudRates. Both are replaced from the saved settings in the
        /// constructor.
        /// </summary>
        private int LastUsedPort = -1;
        private int LastUsedBaud = -1;
        private bool runtimeError = true;
        /// <summary>
        /// The unit reads and sends numbers with a decimal point, whatever the PC's culture.
        /// </summary>
        private readonly CultureInfo ci = CultureInfo.InvariantCulture;
        /// <summary>
        /// Filled from the API reply. SWVersion is also overwritten with fixed values when the
        /// probe or info request times out.
        /// </summary>
        public AshProbeInfo apInfo = new AshProbeInfo();
        public AshProbeParameters apParams = new AshProbeParameters();
        /// <summary>
        /// 0 selects the download path after the info reply, and any other value selects the
        /// parameter read. The completion checks test for 1.
        /// </summary>
        public int FunctionMode;
        /// <summary>
        /// Static, so every instance shares one port. Each constructor replaces it and each Dispose
        /// disposes it.
        /// </summary>
        private static SerialPort serial;
        /// <summary>
        /// Written by incoming APC lines and read by WriteCalibrations. Every slot is allocated in
        /// the constructor, so those paths never meet a null entry.
        /// </summary>
        public CalibrationsData[] calibrationsData = new CalibrationsData[MaxCalibrations];
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the thread that owns the message loop. It is
        /// started only in the constructor.
        /// </summary>
        private Timer timer1;
        /// <summary>
        /// Holds the line assembled so far, up to 100 characters, until a carriage return arrives.
        /// </summary>
        public string rxBuffer;
        /// <summary>
        /// Set to the exception text plus a short tag when opening a port fails. Cleared when a
        /// port is set up.
        /// </summary>
        public string errText;
        public comModeVals comMode;
        public string[] ports;
        /// <summary>
        /// 1-based index of the port being probed. It stays 0 when the saved port was opened
        /// directly, and becomes -1 once the scan has run out of ports.
        /// </summary>
        public int port;
        /// <summary>
        /// Index into baudRates, where 0 is 38400, 1 is 115200 and 2 is 9600.
        /// </summary>
        private int baud;
        /// <summary>
        /// 0 while scanning, the 1-based port number once the unit answers, and -1 after a failed
        /// scan.
        /// </summary>
        public int ConnectedPort;
        /// <summary>
        /// Ticks left before the current request is treated as unanswered. At 0 no timeout is
        /// armed, and the tick handler ignores it.
        /// </summary>
        private int responseTimeout;
        /// <summary>
        /// 1-based number of the calibration most recently sent by the write sequence.
        /// </summary>
        private int calibNum;
        private bool labAshDownloadInProgress;
        /// <summary>
        /// Set when any '1' character arrives during a probe, even if no full line follows. The
        /// tick handler can accept the port on this alone.
        /// </summary>
        private bool oneReceived;
        /// <summary>
        /// True while the saved port is being probed, so that a timeout restarts the scan at port 1
        /// instead of stepping the baud rate.
        /// </summary>
        private bool TryingLastUsed;
        private bool disposed;

        /// <summary>
        /// mode is stored as FunctionMode. Port names are captured once here, so ports plugged in
        /// later are not seen until a new instance is made. The timer starts at once, and the saved
        /// port and baud are loaded for ScanPorts to try first.
        /// </summary>
        public CComms(int mode)
        {
            this.FunctionMode = mode;
            this.ports = SerialPort.GetPortNames();
            this.port = 0;
            this.baud = 0;
            serial = new SerialPort();
            this.timer1 = new Timer();
            this.timer1.Interval = 100;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            this.timer1.Start();
            this.rxBuffer = "";
            this.errText = "";
            this.comMode = comModeVals.Idle;
            this.ConnectedPort = 0;
            this.LastUsedPort = Properties.Settings.Default.LastUsedPort;
            this.LastUsedBaud = Properties.Settings.Default.LastUsedBaud;
            // Every slot gets an object up front, so APC replies and WriteCalibrations can set and
            // read fields without checking for null.
            for (int i = 0; i < MaxCalibrations; i++)
            {
                this.calibrationsData[i] = new CalibrationsData();
            }
            // Removing the old file means the appends in DecodeDownloadString start a new download
            // from an empty file.
            if (File.Exists(Environment.ExpandEnvironmentVariables(@"%Appdata%\Renlador Belvatro\Ash Probe Utility\temp.csv")))
            {
                File.Delete(Environment.ExpandEnvironmentVariables(@"%Appdata%\Renlador Belvatro\Ash Probe Utility\temp.csv"));
            }
        }

        /// <summary>
        /// Drains every byte waiting on the port. A carriage return ends a line and hands it to
        /// DecodeReceivedData, while empty lines are dropped. Only printable ASCII from 0x20 to
        /// 0x7F and tab are kept, so line feeds and control bytes vanish. Once rxBuffer reaches 100
        /// characters, further characters are dropped until the next carriage return. Any exception
        /// ends the read silently.
        /// </summary>
        public void CheckReceivedData(object sender, EventArgs e)
        {
            try
            {
                if (serial.IsOpen)
                {
                    int lastRead = 0;
                    while (serial.IsOpen && (serial.BytesToRead > 0))
                    {
                        lastRead = serial.ReadByte();
                        // ReadByte returns -1 at the end of the stream. A zero byte is also
                        // skipped by this test.
                        if (lastRead > 0)
                        {
                            if (lastRead == '\r')
                            {
                                if (this.rxBuffer.Length > 0)
                                {
                                    this.DecodeReceivedData(this.rxBuffer);
                                }
                                this.rxBuffer = "";
                            }
                            else if ((this.rxBuffer.Length < 100) && (((lastRead >= 0x20) && (lastRead <= 0x7f)) || (lastRead == '\t')))
                            {
                                if (lastRead == '\t')
                                {
                                    // Tab becomes a comma, so tab-separated replies split the same
                                    // way as comma-separated ones.
                                    lastRead = ',';
                                }
                                this.rxBuffer = this.rxBuffer + ((char)lastRead);
                                // Set as the character arrives, before the line is complete, so a
                                // partial answer still counts when the probe times out.
                                if (lastRead == '1')
                                {
                                    this.oneReceived = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Close stops the timer and the constructor is the only place that starts it, so after
        /// Close no timeout counts down and no timed state change happens on this instance.
        /// </summary>
        public void Close()
        {
            try
            {
                if (serial.IsOpen)
                {
                    serial.Close();
                }
            }
            catch (Exception)
            {
            }
            this.timer1.Stop();
            this.comMode = comModeVals.Idle;
        }

        /// <summary>
        /// Every download line is appended to temp.csv as received, including the end markers, and
        /// the 4 s timeout is re-armed. The transfer ends on "Data Transfer Complete", on a line
        /// starting APPE, APTE or APLE, or after 4 s of silence. In mode 0 an APCE line ends only
        /// the calibrations part and asks for the data with AP?P or AP?D.
        /// </summary>
        private void DecodeDownloadString(string rxBuf)
        {
            // The first line moves the state from AwaitingDownload to DownloadingData, so silence
            // then counts as the end of the download in the tick handler.
            this.comMode = comModeVals.DownloadingData;
            if (rxBuf.Contains("Lab Ash"))
            {
                this.labAshDownloadInProgress = true;
            }
            try
            {
                using (StreamWriter w = File.AppendText(Environment.ExpandEnvironmentVariables(@"%Appdata%\Renlador Belvatro\Ash Probe Utility\temp.csv")))
                {
                    w.WriteLine(rxBuf);
                }
            }
            catch (Exception)
            {
            }
            this.responseTimeout = ResponseTimeout;
            if (rxBuf.Contains("Data Transfer Complete"))
            {
                this.comMode = comModeVals.DownloadComplete;
            }
            if ((rxBuf[0] == 'A') && (rxBuf[1] == 'P'))
            {
                if ((rxBuf[2] == 'C') && (rxBuf[3] == 'E'))
                {
                    if (this.FunctionMode == 0)
                    {
                        if (Properties.Settings.Default.DownloadAllData)
                        {
                            this.SendData("AP?P");
                        }
                        else
                        {
                            this.SendData("AP?D");
                        }
                    }
                    else if (this.FunctionMode == 1)
                    {
                        this.comMode = comModeVals.ReadingParametersComplete;
                    }
                }
                else if (((rxBuf[2] == 'P') || (rxBuf[2] == 'T')) || (rxBuf[2] == 'L'))
                {
                    if (rxBuf[3] == 'E')
                    {
                        this.comMode = comModeVals.DownloadComplete;
                    }
                }
            }
        }

        /// <summary>
        /// Logs the line, then acts on it according to comMode. Lines that do not fit the current
        /// state are ignored, and in that case the pending timeout decides what happens next.
        /// </summary>
        private void DecodeReceivedData(string rxBuf)
        {
            try
            {
                using (StreamWriter w = File.AppendText(Environment.ExpandEnvironmentVariables(@"%Appdata%\Renlador Belvatro\Ash Probe Utility\comms.log")))
                {
                    w.WriteLine("RX(" + serial.PortName + "): " + rxBuf);
                }
            }
            catch (Exception)
            {
            }
            // During a probe, any line with a '1' in it counts as an answer. For example, a reply
            // to AP101, that echoes the command qualifies, and the unit's type is then asked for
            // with AP?I.
            if (this.comMode == comModeVals.CheckingPort)
            {
                if (rxBuf.Contains("Runtime error"))
                {
                    this.comMode = comModeVals.UnitRuntimeError;
                }
                else if (rxBuf.Contains("1"))
                {
                    this.comMode = comModeVals.CheckingType;
                    // A port of zero or less means ScanPorts opened the saved last-used port,
                    // which alone leaves port unset, so the saved values are reused and not
                    // written again.
                    if (this.port <= 0)
                    {
                        this.ConnectedPort = this.LastUsedPort;
                        this.port = this.LastUsedPort;
                    }
                    else
                    {
                        this.ConnectedPort = this.port;
                        this.LastUsedPort = this.port;
                        this.LastUsedBaud = serial.BaudRate;
                        Properties.Settings.Default.LastUsedPort = this.LastUsedPort;
                        Properties.Settings.Default.LastUsedBaud = this.LastUsedBaud;
                        Properties.Settings.Default.Save();
                    }
                    this.SendData("AP?I");
                    this.responseTimeout = ResponseTimeout;
                }
            }
            else
            {
                string[] split;
                if (this.comMode == comModeVals.CheckingType)
                {
                    // Only an API line is accepted here. Other lines are ignored, and after 4 s
                    // the tick handler falls back to AwaitingDownload.
                    if (((rxBuf[0] == 'A') && (rxBuf[1] == 'P')) && (rxBuf[2] == 'I'))
                    {
                        split = rxBuf.Split(new char[] { ',' });
                        // With fewer than 9 fields apInfo keeps its earlier values but the
                        // sequence still goes on. A field that fails to parse is set to 0 by
                        // TryParse.
                        if (split.Length >= 9)
                        {
                            this.apInfo.SerialNumber = split[1];
                            float.TryParse(split[2], NumberStyles.Float, this.ci, out this.apInfo.SWVersion);
                            int.TryParse(split[3], out this.apInfo.OperatingMode);
                            float.TryParse(split[4], NumberStyles.Float, this.ci, out this.apInfo.BatteryVoltage);
                            int.TryParse(split[5], out this.apInfo.NumCalibrations);
                            int.TryParse(split[6], out this.apInfo.NumPiles);
                            int.TryParse(split[7], out this.apInfo.NumPileSamples);
                            this.apInfo.SwitchOnMessage = split[8];
                            this.apInfo.DataDownloaded = true;
                        }
                        // The first request picks the data set. With IncludeCalibrations the
                        // calibrations come first, and their APCE end marker makes
                        // DecodeDownloadString request the data.
                        if (this.FunctionMode == 0)
                        {
                            this.comMode = comModeVals.AwaitingDownload;
                            if (Properties.Settings.Default.IncludeCalibrations)
                            {
                                this.SendData("AP?C");
                            }
                            else if (Properties.Settings.Default.DownloadAllData)
                            {
                                this.SendData("AP?P");
                            }
                            else
                            {
                                this.SendData("AP?D");
                            }
                            this.responseTimeout = ResponseTimeout;
                        }
                        else
                        {
                            this.ReadParameters();
                        }
                    }
                }
                else
                {
                    int calNumber;
                    if (this.comMode == comModeVals.ReadingParameters)
                    {
                        if ((rxBuf[0] == 'A') && (rxBuf[1] == 'P'))
                        {
                            if (rxBuf[2] == 'S')
                            {
                                split = rxBuf.Split(new char[] { ',' });
                                // The first 8 fields are required. A missing ninth field clears
                                // SwitchOnMessage, but a missing tenth field leaves NumProducts at
                                // its earlier value.
                                if (split.Length >= 8)
                                {
                                    int.TryParse(split[1], out this.apParams.OperatingMode);
                                    int.TryParse(split[2], out this.apParams.DateFormat);
                                    int.TryParse(split[3], out this.apParams.AshDecimalPlaces);
                                    float.TryParse(split[4], NumberStyles.Float, this.ci, out this.apParams.DefaultIntercept);
                                    float.TryParse(split[5], NumberStyles.Float, this.ci, out this.apParams.DefaultSlope);
                                    float.TryParse(split[6], NumberStyles.Float, this.ci, out this.apParams.DefaultSigma);
                                    int.TryParse(split[7], out this.apParams.TimeUp);
                                    if (split.Length >= 9)
                                    {
                                        this.apParams.SwitchOnMessage = split[8];
                                    }
                                    else
                                    {
                                        this.apParams.SwitchOnMessage = "";
                                    }
                                    if (split.Length >= 10)
                                    {
                                        int.TryParse(split[9], out this.apParams.NumProducts);
                                    }
                                    this.apParams.DataDownloaded = true;
                                }
                                // The state stays ReadingParameters so the following APC lines
                                // fill calibrationsData. APCE then completes the read.
                                if (this.FunctionMode == 1)
                                {
                                    this.comMode = comModeVals.ReadingParameters;
                                    this.SendData("AP?C");
                                    this.responseTimeout = ResponseTimeout;
                                }
                            }
                        }
                        if ((rxBuf[0] == 'A') && (rxBuf[1] == 'P'))
                        {
                            if (rxBuf[2] == 'C')
                            {
                                if (rxBuf[3] == 'E')
                                {
                                    if (this.FunctionMode == 1)
                                    {
                                        this.comMode = comModeVals.ReadingParametersComplete;
                                    }
                                }
                                else
                                {
                                    // Each line has the form APC,n,intercept,slope,error with an
                                    // optional name. For example, APC,3,1.20,0.0450,0.50,Coal
                                    // fills slot 2. Numbers outside 1 to 100 are ignored, and an
                                    // empty name keeps the old one.
                                    split = rxBuf.Split(new char[] { ',' });
                                    if (split.Length >= 5)
                                    {
                                        int.TryParse(split[1], out calNumber);
                                        if ((calNumber >= 1) && (calNumber <= MaxCalibrations))
                                        {
                                            float.TryParse(split[2], NumberStyles.Float, this.ci, out this.calibrationsData[calNumber - 1].Intercept);
                                            float.TryParse(split[3], NumberStyles.Float, this.ci, out this.calibrationsData[calNumber - 1].Slope);
                                            float.TryParse(split[4], NumberStyles.Float, this.ci, out this.calibrationsData[calNumber - 1].AshError);
                                            if ((split.Length >= 6) && (split[5].Length > 0))
                                            {
                                                this.calibrationsData[calNumber - 1].Name = split[5];
                                            }
                                        }
                                    }
                                    // The timeout is re-armed for every calibration line,
                                    // including ones that were ignored, so only 4 s of silence
                                    // fails the read.
                                    this.responseTimeout = ResponseTimeout;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Only APSE completes the write. Any other line is dropped, and after 4 s
                        // the tick handler reports WriteFailed.
                        if (this.comMode == comModeVals.WritingParameters)
                        {
                            if (((rxBuf[0] == 'A') && (rxBuf[1] == 'P')) && ((rxBuf[2] == 'S') && (rxBuf[3] == 'E')))
                            {
                                this.responseTimeout = 0;
                                this.comMode = comModeVals.WritingParametersComplete;
                            }
                            return;
                        }
                        if (this.comMode == comModeVals.WritingCalibrations)
                        {
                            // Each APCE acknowledges the calibration just sent. With
                            // NumCalibrations 3, calibrations 1, 2 and 3 are sent, and the third
                            // APCE raises calibNum to 4, which completes the write. With
                            // NumCalibrations of 0 or less, calibration 1 is still sent before
                            // completion.
                            if (((rxBuf[0] == 'A') && (rxBuf[1] == 'P')) && ((rxBuf[2] == 'C') && (rxBuf[3] == 'E')))
                            {
                                this.calibNum++;
                                if ((this.calibNum > MaxCalibrations) || (this.calibNum > this.apInfo.NumCalibrations))
                                {
                                    this.responseTimeout = 0;
                                    this.comMode = comModeVals.WriteCalibrationsComplete;
                                }
                                else
                                {
                                    this.responseTimeout = ResponseTimeout;
                                    // Names are sent only when SWVersion is at least 7 or
                                    // OperatingMode is 31.
                                    if ((this.apInfo.SWVersion >= 7f) || (this.apInfo.OperatingMode == 31))
                                    {
                                        // Intercept and ash error go out with two decimals and
                                        // slope with four, using invariant culture. An intercept
                                        // of 12.3 and a slope of 1.5 become 12.30 and 1.5000.
                                        this.SendData("APC," + this.calibNum + "," + this.calibrationsData[this.calibNum - 1].Intercept.ToString("F2", this.ci) + "," + this.calibrationsData[this.calibNum - 1].Slope.ToString("F4", this.ci) + "," + this.calibrationsData[this.calibNum - 1].AshError.ToString("F2", this.ci) + "," + this.calibrationsData[this.calibNum - 1].Name + ",");
                                    }
                                    else
                                    {
                                        this.SendData("APC," + this.calibNum + "," + this.calibrationsData[this.calibNum - 1].Intercept.ToString("F2", this.ci) + "," + this.calibrationsData[this.calibNum - 1].Slope.ToString("F4", this.ci) + "," + this.calibrationsData[this.calibNum - 1].AshError.ToString("F2", this.ci) + ",");
                                    }
                                }
                            }
                        }
                        else if ((this.comMode == comModeVals.AwaitingDownload) || (this.comMode == comModeVals.DownloadingData))
                        {
                            this.DecodeDownloadString(rxBuf);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dispose and the finalizer both go through Dispose(bool), which closes the port once and
        /// then marks the object disposed.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.Close();
                // The port and timer are disposed only on the explicit Dispose path. Because
                // serial is static, this disposes the port used by every instance.
                if (disposing)
                {
                    serial.Dispose();
                    this.timer1.Dispose();
                }
                this.disposed = true;
            }
        }

        /// <summary>
        /// Does nothing. It is only attached to the port's ErrorReceived event.
        /// </summary>
        public void ErrorReceived(object sender, EventArgs e)
        {
        }

        ~CComms()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// p is a 1-based index into ports, and b is an index into baudRates, with values past the
        /// end falling back to 38400. Returns 0 when p is out of range, a negative code from -1 to
        /// -6 when opening fails, and 1 once the probe has been sent. The answer then arrives
        /// through DecodeReceivedData or the timeout.
        /// </summary>
        public int InitPort(int p, int b)
        {
            int pb = b;
            if (b >= this.baudRates.Length)
            {
                pb = 0;
            }
            if ((p >= 1) && (p <= this.ports.Length))
            {
                try
                {
                    if (serial.IsOpen)
                    {
                        try
                        {
                            serial.Close();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    serial.PortName = this.ports[p - 1];
                    serial.BaudRate = this.baudRates[pb];
                    serial.Parity = Parity.None;
                    serial.DataBits = 8;
                    serial.StopBits = StopBits.One;
                    if (Properties.Settings.Default.UseHandshaking)
                    {
                        serial.Handshake = Handshake.XOnXOff;
                    }
                    else
                    {
                        serial.Handshake = Handshake.None;
                    }
                    this.rxBuffer = "";
                    this.errText = "";
                    this.comMode = comModeVals.CheckingPort;
                    // Each handler is removed before it is added, so a scan that opens port after
                    // port leaves one of each on the shared port.
                    serial.DataReceived -= new SerialDataReceivedEventHandler(this.CheckReceivedData);
                    serial.DataReceived += new SerialDataReceivedEventHandler(this.CheckReceivedData);
                    serial.ErrorReceived -= new SerialErrorReceivedEventHandler(this.ErrorReceived);
                    serial.ErrorReceived += new SerialErrorReceivedEventHandler(this.ErrorReceived);
                    this.oneReceived = false;
                }
                catch (Exception)
                {
                }
                try
                {
                    if (!serial.IsOpen)
                    {
                        serial.Open();
                    }
                }
                catch (InvalidOperationException e)
                {
                    this.errText = e.ToString() + ": IOE";
                    serial.Close();
                    return -1;
                }
                catch (ArgumentOutOfRangeException e2)
                {
                    this.errText = e2.ToString() + ": AORE";
                    serial.Close();
                    return -2;
                }
                catch (ArgumentException e3)
                {
                    this.errText = e3.ToString() + ": AE";
                    serial.Close();
                    return -3;
                }
                catch (IOException e4)
                {
                    this.errText = e4.ToString() + ": IO-E";
                    return -4;
                }
                catch (UnauthorizedAccessException e5)
                {
                    this.errText = e5.ToString() + ": UAE";
                    serial.Close();
                    return -5;
                }
                catch (Exception e6)
                {
                    this.errText = e6.ToString() + ": Gen E";
                    serial.Close();
                    return -6;
                }
                try
                {
                    serial.DiscardInBuffer();
                    serial.DiscardOutBuffer();
                    // The two bare carriage returns go out without SendData, so they do not appear
                    // in comms.log.
                    serial.Write("\r\r");
                    this.SendData("AP101,");
                    this.comMode = comModeVals.CheckingPort;
                    // Only the short scan timeout of 5 ticks is armed, so each port and baud pair
                    // costs about 0.5 s.
                    this.responseTimeout = ScanTimeout;
                }
                catch (Exception)
                {
                }
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Appends an INFO line to comms.log. A failed write is ignored.
        /// </summary>
        public void LogMessage(string dbuf)
        {
            try
            {
                using (StreamWriter w = File.AppendText(Environment.ExpandEnvironmentVariables(@"%Appdata%\Renlador Belvatro\Ash Probe Utility\comms.log")))
                {
                    w.WriteLine("INFO: " + dbuf);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens a named port directly, with no probe. A baud of 1 means 9600 and any other value
        /// means 38400. The state goes straight to AwaitingDownload without arming a timeout, and
        /// port and ConnectedPort stay unchanged. The return codes match InitPort, with 1 for
        /// success.
        /// </summary>
        public int OpenPort(string p, int baud)
        {
            int baudRate = 38400;
            if (baud == 1)
            {
                baudRate = 9600;
            }
            try
            {
                if (serial.IsOpen)
                {
                    try
                    {
                        serial.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            try
            {
                serial.PortName = p;
                serial.BaudRate = baudRate;
                serial.Parity = Parity.None;
                serial.DataBits = 8;
                serial.StopBits = StopBits.One;
                if (Properties.Settings.Default.UseHandshaking)
                {
                    serial.Handshake = Handshake.XOnXOff;
                }
                else
                {
                    serial.Handshake = Handshake.None;
                }
                serial.DataReceived -= new SerialDataReceivedEventHandler(this.CheckReceivedData);
                serial.DataReceived += new SerialDataReceivedEventHandler(this.CheckReceivedData);
                serial.ErrorReceived -= new SerialErrorReceivedEventHandler(this.ErrorReceived);
                serial.ErrorReceived += new SerialErrorReceivedEventHandler(this.ErrorReceived);
                serial.PinChanged -= new SerialPinChangedEventHandler(this.PinChanged);
                serial.PinChanged += new SerialPinChangedEventHandler(this.PinChanged);
                this.rxBuffer = "";
                this.errText = "";
                this.comMode = comModeVals.CheckingPort;
                this.oneReceived = false;
            }
            catch (Exception)
            {
            }
            try
            {
                if (!serial.IsOpen)
                {
                    serial.Open();
                }
            }
            catch (InvalidOperationException e)
            {
                this.errText = e.ToString() + ": IOE";
                serial.Close();
                return -1;
            }
            catch (ArgumentOutOfRangeException e2)
            {
                this.errText = e2.ToString() + ": AORE";
                serial.Close();
                return -2;
            }
            catch (ArgumentException e3)
            {
                this.errText = e3.ToString() + ": AE";
                serial.Close();
                return -3;
            }
            catch (IOException e4)
            {
                this.errText = e4.ToString() + ": IO-E";
                return -4;
            }
            catch (UnauthorizedAccessException e5)
            {
                this.errText = e5.ToString() + ": UAE";
                serial.Close();
                return -5;
            }
            catch (Exception e6)
            {
                this.errText = e6.ToString() + ": Gen E";
                serial.Close();
                return -6;
            }
            try
            {
                serial.DiscardInBuffer();
                serial.DiscardOutBuffer();
                // With no timeout armed, AwaitingDownload lasts until the first line arrives, and
                // only then does 4 s of silence end the download.
                this.comMode = comModeVals.AwaitingDownload;
            }
            catch (Exception)
            {
            }
            return 1;
        }

        /// <summary>
        /// Does nothing. It is only attached to PinChanged by OpenPort.
        /// </summary>
        public void PinChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Starts a parameter read. DecodeReceivedData handles the APS reply, and a 4 s silence
        /// turns the state into ReadFailed.
        /// </summary>
        public void ReadParameters()
        {
            this.comMode = comModeVals.ReadingParameters;
            this.SendData("AP?S");
            this.responseTimeout = ResponseTimeout;
        }

        /// <summary>
        /// Logs the command, then writes it with a carriage return as terminator. A failed write is
        /// ignored, so the response timeout is what reports a missing answer.
        /// </summary>
        private void SendData(string dbuf)
        {
            try
            {
                using (StreamWriter w = File.AppendText(Environment.ExpandEnvironmentVariables(@"%Appdata%\Renlador Belvatro\Ash Probe Utility\comms.log")))
                {
                    w.WriteLine("TX(" + serial.PortName + "): " + dbuf);
                }
            }
            catch (Exception)
            {
            }
            try
            {
                serial.Write(dbuf + "\r");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the port being checked (0 for the saved last-used port) while a probe answer is
        /// still pending, and -1 once every port has been tried. The result arrives later through
        /// comMode and ConnectedPort.
        /// </summary>
        public int ScanPorts()
        {
            // With the saved port 3 and a saved baud of 9600, baud becomes index 2 and InitPort(3,
            // 2) is tried. A saved baud not in baudRates leaves index 0. If the saved port cannot
            // be opened, the scan starts at port 1.
            this.port = 0;
            this.baud = 0;
            this.ConnectedPort = 0;
            this.comMode = comModeVals.CheckingPort;
            if (this.LastUsedPort > 0)
            {
                for (int i = 0; i < this.baudRates.Length; i++)
                {
                    if (this.baudRates[i] == this.LastUsedBaud)
                    {
                        this.baud = i;
                    }
                }
            }
            int p = 1;
            if ((this.LastUsedPort > 0) && (this.InitPort(this.LastUsedPort, this.baud) > 0))
            {
                this.TryingLastUsed = true;
            }
            else
            {
                this.baud = 0;
                // Steps past ports that fail to open. With two ports where neither opens, p
                // reaches 3, InitPort(3, 0) returns 0, the test p <= 2 fails, and the scan is
                // reported failed.
                while ((this.InitPort(p, this.baud) <= 0) && (p <= this.ports.Length))
                {
                    p++;
                }
                this.port = p;
                if (p > this.ports.Length)
                {
                    this.port = -1;
                    this.ConnectedPort = -1;
                    this.comMode = comModeVals.ScanFailed;
                }
            }
            return this.port;
        }

        /// <summary>
        /// Runs every 100 ms. When responseTimeout reaches zero, the next step is chosen by
        /// comMode. AwaitingDownload and the complete or failed states have no timeout branch and
        /// stay as they are.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Mono never raises DataReceived, so there the timer reads the port instead.
            if (Type.GetType("Mono.Runtime") != null)
            {
                this.CheckReceivedData(this, EventArgs.Empty);
            }
            if (this.responseTimeout > 0)
            {
                this.responseTimeout--;
                if (this.responseTimeout <= 0)
                {
                    if (this.comMode == comModeVals.CheckingPort)
                    {
                        // When FunctionalityMode is 1, a '1' seen during the probe is enough to
                        // accept the port. It is saved as last used and the state goes straight to
                        // AwaitingDownload without an info request, with SWVersion fixed at 4.1.
                        if (this.oneReceived && (Properties.Settings.Default.FunctionalityMode == 1))
                        {
                            this.ConnectedPort = this.port;
                            this.LastUsedPort = this.port;
                            this.LastUsedBaud = serial.BaudRate;
                            Properties.Settings.Default.LastUsedPort = this.LastUsedPort;
                            Properties.Settings.Default.LastUsedBaud = this.LastUsedBaud;
                            Properties.Settings.Default.Save();
                            this.comMode = comModeVals.AwaitingDownload;
                            this.apInfo.SWVersion = 4.1f;
                            this.rxBuffer = "";
                        }
                        else
                        {
                            // After the saved port times out, the scan restarts at port 1 with
                            // 38400, so the saved port may be probed again in its turn.
                            if (this.TryingLastUsed)
                            {
                                this.TryingLastUsed = false;
                                this.port = 1;
                                this.baud = 0;
                            }
                            else
                            {
                                // Each baud rate is tried before the next port. With two ports
                                // this gives up to six probes of 0.5 s, about 3 s, before
                                // ScanFailed.
                                this.baud++;
                                if (this.baud >= this.baudRates.Length)
                                {
                                    this.baud = 0;
                                    this.port++;
                                }
                            }
                            // Unlike the loop in ScanPorts, this keeps the baud index, so a port
                            // reached after a failed open starts at the rate where the last one
                            // stopped.
                            while ((this.InitPort(this.port, this.baud) <= 0) && (this.port <= this.ports.Length))
                            {
                                this.port++;
                            }
                            if (this.port > this.ports.Length)
                            {
                                this.port = -1;
                                this.ConnectedPort = -1;
                                this.comMode = comModeVals.ScanFailed;
                            }
                        }
                    }
                    else if (this.comMode == comModeVals.CheckingType)
                    {
                        // If the info reply never comes, the download path is taken anyway.
                        // SWVersion is set to 4.27, and below 7 it leaves out calibration names
                        // unless OperatingMode is 31.
                        this.comMode = comModeVals.AwaitingDownload;
                        this.apInfo.SWVersion = 4.27f;
                    }
                    else if (this.comMode == comModeVals.ReadingParameters)
                    {
                        this.comMode = comModeVals.ReadFailed;
                    }
                    else if ((this.comMode == comModeVals.WritingParameters) || (this.comMode == comModeVals.WritingCalibrations))
                    {
                        this.comMode = comModeVals.WriteFailed;
                    }
                    else if (this.comMode == comModeVals.DownloadingData)
                    {
                        // In a download, 4 s without a line counts as the end of the transfer, not
                        // as a failure.
                        this.comMode = comModeVals.DownloadComplete;
                    }
                }
            }
        }

        /// <summary>
        /// Sends calibration 1 only. Each APCE that DecodeReceivedData receives sends the next one,
        /// up to apInfo.NumCalibrations, so apInfo must already hold the unit's info. If an
        /// acknowledgement is missing for 4 s, the state becomes WriteFailed.
        /// </summary>
        public void WriteCalibrations()
        {
            this.comMode = comModeVals.WritingCalibrations;
            this.calibNum = 1;
            this.responseTimeout = ResponseTimeout;
            if ((this.apInfo.SWVersion >= 7f) || (this.apInfo.OperatingMode == 31))
            {
                this.SendData("APC," + this.calibNum + "," + this.calibrationsData[this.calibNum - 1].Intercept.ToString("F2", this.ci) + "," + this.calibrationsData[this.calibNum - 1].Slope.ToString("F4", this.ci) + "," + this.calibrationsData[this.calibNum - 1].AshError.ToString("F2", this.ci) + "," + this.calibrationsData[this.calibNum - 1].Name + ",");
            }
            else
            {
                this.SendData("APC," + this.calibNum + "," + this.calibrationsData[this.calibNum - 1].Intercept.ToString("F2", this.ci) + "," + this.calibrationsData[this.calibNum - 1].Slope.ToString("F4", this.ci) + "," + this.calibrationsData[this.calibNum - 1].AshError.ToString("F2", this.ci) + ",");
            }
        }

        /// <summary>
        /// Intercept goes out with one decimal and slope and sigma with two, using invariant
        /// culture, so 12 and 1.5 become 12.0 and 1.50. APSE completes the write, and 4 s of
        /// silence makes it WriteFailed.
        /// </summary>
        public void WriteParameters(AshProbeParameters prms)
        {
            this.comMode = comModeVals.WritingParameters;
            // Only operating modes 30 and 31 get the NumProducts field. The trailing comma
            // closes the last field in both forms.
            if ((prms.OperatingMode == 30) || (prms.OperatingMode == 31))
            {
                this.SendData("APS," + prms.OperatingMode + "," + prms.DateFormat + "," + prms.AshDecimalPlaces + "," + prms.DefaultIntercept.ToString("F1", this.ci) + "," + prms.DefaultSlope.ToString("F2", this.ci) + "," + prms.DefaultSigma.ToString("F2", this.ci) + "," + prms.TimeUp + "," + prms.SwitchOnMessage + "," + prms.NumProducts + ",");
            }
            else
            {
                this.SendData("APS," + prms.OperatingMode + "," + prms.DateFormat + "," + prms.AshDecimalPlaces + "," + prms.DefaultIntercept.ToString("F1", this.ci) + "," + prms.DefaultSlope.ToString("F2", this.ci) + "," + prms.DefaultSigma.ToString("F2", this.ci) + "," + prms.TimeUp + "," + prms.SwitchOnMessage + ",");
            }
            this.responseTimeout = ResponseTimeout;
        }

        /// <summary>
        /// Read from the shared port, so after a failed scan it names the last port tried.
        /// </summary>
        public string OpenPortName =>
            serial.PortName;

        /// <summary>
        /// Reports the rate of the shared port, such as 38400, and not an index into baudRates.
        /// </summary>
        public int OpenPortSpeed =>
            serial.BaudRate;
    }
}
