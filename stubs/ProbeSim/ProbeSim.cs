// Stand-in for the display unit of an ash probe or a Lab Ash unit. It plays one unit on its
// standard input and output, which socat joins to a pseudo-terminal that the utility opens as
// a serial port. The unit's state comes from a data file (pile.txt, truck.txt, labash.txt) and
// is held in memory; parameters and calibrations written to it are kept until it ends.
//
//   ProbeSim DATAFILE [--runtime-error | --no-cr | --old]
//
// --runtime-error answers the port check with "Runtime error", --no-cr answers it with a "1"
// and no carriage return, and --old (older firmware) answers the port check only. While the
// file /tmp/ash-probe-transmit exists, the unit's Transmit button is pressed: the file is
// removed and the stored data goes out as the unit's text report.
namespace Ash_Probe_Utility.ProbeSim
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;

    public static class Program
    {
        public const string TransmitFile = "/tmp/ash-probe-transmit";

        private static readonly Stream output = Console.OpenStandardOutput();
        private static string[] unit;                    // serial, software version, battery volts
        private static string[] parameters;              // the fields of an APS line after the tag
        private static readonly SortedDictionary<int, string[]> calibrations = new SortedDictionary<int, string[]>();
        private static readonly List<string> records = new List<string>();
        private static string endLine;

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ProbeSim DATAFILE [--runtime-error | --no-cr | --old]");
                return 2;
            }
            Load(args[0]);
            bool runtimeError = args.Contains("--runtime-error");
            bool noCr = args.Contains("--no-cr");
            bool old = args.Contains("--old");

            Thread transmit = new Thread(WatchTransmitButton);
            transmit.IsBackground = true;
            transmit.Start();

            // Lines end with CR; empty lines, such as the bare CRs sent before a command, are
            // ignored.
            Stream input = Console.OpenStandardInput();
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = input.ReadByte()) >= 0)
            {
                if (b != '\r' && b != '\n')
                {
                    line.Append((char)b);
                    continue;
                }
                string command = line.ToString();
                line.Clear();
                if (command == "AP101,")
                {
                    Send(runtimeError ? "Runtime error\r" : noCr ? "1" : "1\r");
                }
                else if (command.Length > 0 && !old)
                {
                    Answer(command);
                }
            }
            return 0;
        }

        /// <summary>
        /// The data file holds a "unit,serial,version,battery" line, an APS line, APC lines and
        /// the stored records in the form the unit sends them.
        /// </summary>
        private static void Load(string path)
        {
            foreach (string line in File.ReadAllLines(path).Where(l => l.Length > 0 && l[0] != '#'))
            {
                string[] fields = line.Split(',');
                if (fields[0] == "unit")
                {
                    unit = fields.Skip(1).ToArray();
                }
                else if (fields[0] == "APS")
                {
                    parameters = fields.Skip(1).ToArray();
                }
                else if (fields[0] == "APC")
                {
                    calibrations[int.Parse(fields[1])] = fields.Skip(2).ToArray();
                }
                else
                {
                    records.Add(line);
                    endLine = "AP" + line[2] + "E";
                }
            }
        }

        private static void Answer(string command)
        {
            string[] fields = command.Split(',');
            if (command == "AP?I")
            {
                Send("API," + unit[0] + "," + unit[1] + "," + parameters[0] + "," + unit[2] + "," + calibrations.Count + "," +
                    records.Count(r => r[3] == 'D') + "," + records.Count(r => r[3] == 'S') + "," + parameters[7] + "\r");
            }
            else if (command == "AP?S")
            {
                Send("APS," + string.Join(",", parameters) + "\r");
            }
            else if (command == "AP?C")
            {
                foreach (KeyValuePair<int, string[]> cal in calibrations)
                {
                    Send("APC," + cal.Key + "," + string.Join(",", cal.Value) + "\r");
                }
                Send("APCE\r");
            }
            else if (command == "AP?P" || command == "AP?D")
            {
                // AP?D leaves out the sample lines (APPS, APTS).
                foreach (string record in records.Where(r => command == "AP?P" || r[3] != 'S'))
                {
                    Send(record + "\r");
                }
                Send(endLine + "\r");
            }
            else if (fields[0] == "APS" && fields.Length >= 9)
            {
                // The product count is sent only for Lab Ash units; otherwise the stored one stays.
                Array.Copy(fields, 1, parameters, 0, 8);
                if (fields.Length >= 10 && fields[9].Length > 0)
                {
                    parameters[8] = fields[9];
                }
                Send("APSE\r");
            }
            else if (fields[0] == "APC" && fields.Length >= 5)
            {
                int number = int.Parse(fields[1]);
                string name = calibrations.ContainsKey(number) ? calibrations[number][3] : "";
                if (fields.Length >= 6 && fields[5].Length > 0)
                {
                    name = fields[5];
                }
                calibrations[number] = new string[] { fields[2], fields[3], fields[4], name };
                Send("APCE\r");
            }
        }

        private static void WatchTransmitButton()
        {
            while (true)
            {
                if (File.Exists(TransmitFile))
                {
                    File.Delete(TransmitFile);
                    foreach (string line in TextReport())
                    {
                        Send(line + "\r");
                    }
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The stored data as the unit prints it when Transmit is chosen on its menu.
        /// </summary>
        private static IEnumerable<string> TextReport()
        {
            bool labAsh = parameters[0] == "30" || parameters[0] == "31";
            yield return (labAsh ? "Lab Ash: " : "Ash Probe: ") + unit[0];
            yield return "Battery: " + unit[2] + "V";
            yield return "Calibration,Intercept,Slope,Ash Error";
            foreach (KeyValuePair<int, string[]> cal in calibrations)
            {
                yield return cal.Key + "," + cal.Value[0] + "," + cal.Value[1] + "," + cal.Value[2];
            }
            if (labAsh)
            {
                yield return "Sample,Date,Time,Product,Cal,Ash,CPS";
            }
            else if (endLine == "APTE")
            {
                yield return "Number,Date,Time,Truck Code,Cal.,Sample,CPS,Ash,Sigma";
            }
            foreach (string record in records)
            {
                string[] f = record.Split(',');
                string[] samples = records.Select(r => r.Split(',')).Where(s => s[0] == f[0].Substring(0, 3) + "S" && s[1] == f[1])
                    .Select(s => s[2] + "," + s[3] + "," + s[4]).ToArray();
                if (f[0] == "APL")
                {
                    yield return string.Join(",", f.Skip(1));
                }
                else if (f[0] == "APPD")
                {
                    // APPD,pile,name,samples,average cps,cal,ash,error
                    yield return "PILE," + f[1] + "," + f[2];
                    yield return "Sample CPS Ash%";
                    foreach (string sample in samples)
                    {
                        yield return ",," + sample;
                    }
                    yield return ",No. of Samples," + f[3];
                    yield return ",Average CPS," + f[4];
                    yield return ",Calibration:," + f[5];
                    yield return ",Ash Content," + f[6];
                    yield return ",Ash Sampling Error," + f[7];
                }
                else if (f[0] == "APTD")
                {
                    // APTD,truck,date,time,name,cal,samples,average cps,ash,error: the first
                    // sample shares the truck's line.
                    for (int i = 0; i < samples.Length; i++)
                    {
                        yield return (i == 0 ? string.Join(",", f, 1, 5) : ",,,,") + "," + samples[i];
                    }
                    yield return ",,,,Truck Average,," + f[7] + "," + f[8] + "," + f[9];
                }
            }
            yield return "Data Transfer Complete";
        }

        private static void Send(string text)
        {
            lock (output)
            {
                byte[] bytes = Encoding.ASCII.GetBytes(text);
                output.Write(bytes, 0, bytes.Length);
                output.Flush();
            }
        }
    }
}
