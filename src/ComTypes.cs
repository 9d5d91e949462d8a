namespace Ash_Probe_Utility
{
    /// <summary>
    /// The states CComms moves through while it scans, reads, writes and downloads.
    /// </summary>
    public enum comModeVals
    {
        Idle,
        CheckingPort,
        CheckingType,
        AwaitingDownload,
        DownloadingData,
        DownloadComplete,
        ReadingParameters,
        ReadingParametersComplete,
        ReadFailed,
        WritingParameters,
        WritingParametersComplete,
        WriteFailed,
        WritingCalibrations,
        WriteCalibrationsComplete,
        ScanFailed,
        UnitRuntimeError
    }

    /// <summary>
    /// The unit's reply to "AP?I". Fields are public because CComms parses into them with out.
    /// </summary>
    public class AshProbeInfo
    {
        public string SerialNumber;
        public float SWVersion;
        public int OperatingMode;
        public float BatteryVoltage;
        public int NumCalibrations;
        public int NumPiles;
        public int NumPileSamples;
        public string SwitchOnMessage = "";
        public bool DataDownloaded;
    }

    /// <summary>
    /// The unit's reply to "AP?S", and what WriteParameters sends back as "APS,...".
    /// </summary>
    public class AshProbeParameters
    {
        public int OperatingMode;
        public int DateFormat;
        public int AshDecimalPlaces;
        public float DefaultIntercept;
        public float DefaultSlope;
        public float DefaultSigma;
        public int TimeUp;
        public string SwitchOnMessage = "";
        public int NumProducts;
        public bool DataDownloaded;
    }

    /// <summary>
    /// One "APC" calibration slot.
    /// </summary>
    public class CalibrationsData
    {
        public float Intercept;
        public float Slope;
        public float AshError;
        public string Name;
    }
}
