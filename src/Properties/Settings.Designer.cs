namespace Ash_Probe_Utility.Properties
{
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.Diagnostics;

    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)SettingsBase.Synchronized(new Settings()));

        public static Settings Default =>
            defaultInstance;

        [DebuggerNonUserCode, DefaultSettingValue("True"), UserScopedSetting]
        public bool AllowConfiguration
        {
            get =>
                (bool)this["AllowConfiguration"];
            set
            {
                this["AllowConfiguration"] = value;
            }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("COM1")]
        public string FocredPort
        {
            get =>
                (string)this["FocredPort"];
            set
            {
                this["FocredPort"] = value;
            }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("0")]
        public int FunctionalityMode
        {
            get =>
                (int)this["FunctionalityMode"];
            set
            {
                this["FunctionalityMode"] = value;
            }
        }

        [DebuggerNonUserCode, UserScopedSetting, DefaultSettingValue("0")]
        public int ForcedBaud
        {
            get =>
                (int)this["ForcedBaud"];
            set
            {
                this["ForcedBaud"] = value;
            }
        }

        [DefaultSettingValue("False"), DebuggerNonUserCode, UserScopedSetting]
        public bool DownloadAllData
        {
            get =>
                (bool)this["DownloadAllData"];
            set
            {
                this["DownloadAllData"] = value;
            }
        }

        [DebuggerNonUserCode, DefaultSettingValue("False"), UserScopedSetting]
        public bool IncludeCalibrations
        {
            get =>
                (bool)this["IncludeCalibrations"];
            set
            {
                this["IncludeCalibrations"] = value;
            }
        }

        [DefaultSettingValue("True"), DebuggerNonUserCode, UserScopedSetting]
        public bool UpgradeSettings
        {
            get =>
                (bool)this["UpgradeSettings"];
            set
            {
                this["UpgradeSettings"] = value;
            }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("0")]
        public int LastUsedBaud
        {
            get =>
                (int)this["LastUsedBaud"];
            set
            {
                this["LastUsedBaud"] = value;
            }
        }

        [UserScopedSetting, DebuggerNonUserCode, DefaultSettingValue("0")]
        public int LastUsedPort
        {
            get =>
                (int)this["LastUsedPort"];
            set
            {
                this["LastUsedPort"] = value;
            }
        }

        [DefaultSettingValue("True"), UserScopedSetting, DebuggerNonUserCode]
        public bool UseHandshaking
        {
            get =>
                (bool)this["UseHandshaking"];
            set
            {
                this["UseHandshaking"] = value;
            }
        }
    }
}
