using System;
using System.Configuration;

namespace Dravirix.TextLab.App.Properties
{
    /// <summary>
    /// The user settings, kept in the user's configuration file. The defaults are those of
    /// Options' constructor; list choices are stored as indexes into the resource name lists.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Mono's settings provider writes the values that were not changed as empty, so every
        /// value is marked changed before a save.
        /// </summary>
        public override void Save()
        {
            foreach (SettingsPropertyValue value in PropertyValues)
                value.PropertyValue = value.PropertyValue;
            base.Save();
        }

        #region Options

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool KeepLeftBorder
        {
            get { return (bool)this["KeepLeftBorder"]; }
            set { this["KeepLeftBorder"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("80")]
        public int RightBorder
        {
            get { return (int)this["RightBorder"]; }
            set { this["RightBorder"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("4")]
        public byte TabSize
        {
            get { return (byte)this["TabSize"]; }
            set { this["TabSize"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool UseTab
        {
            get { return (bool)this["UseTab"]; }
            set { this["UseTab"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("3")]
        public int MaxColumns
        {
            get { return (int)this["MaxColumns"]; }
            set { this["MaxColumns"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int TextTypeIdx
        {
            get { return (int)this["TextTypeIdx"]; }
            set { this["TextTypeIdx"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int ListMarkIdx
        {
            get { return (int)this["ListMarkIdx"]; }
            set { this["ListMarkIdx"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("*, -, •, +, ¤, ·, o, √, <>, []")]
        public string ListBullets
        {
            get { return (string)this["ListBullets"]; }
            set { this["ListBullets"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool NoListLowLevel
        {
            get { return (bool)this["NoListLowLevel"]; }
            set { this["NoListLowLevel"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool RunAtStartup
        {
            get { return (bool)this["RunAtStartup"]; }
            set { this["RunAtStartup"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool PlaySounds
        {
            get { return (bool)this["PlaySounds"]; }
            set { this["PlaySounds"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int ScreenPointIdx
        {
            get { return (int)this["ScreenPointIdx"]; }
            set { this["ScreenPointIdx"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("5")]
        public int DelayTimeoutGui
        {
            get { return (int)this["DelayTimeoutGui"]; }
            set { this["DelayTimeoutGui"] = value; }
        }

        #endregion

        #region Actions and trial

        /// <summary>The hotkeys and custom actions, as ActionConfigSection writes them.</summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string ActionConfig
        {
            get { return (string)this["ActionConfig"]; }
            set { this["ActionConfig"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0001-01-01T00:00:00")]
        public DateTime TrialStart
        {
            get { return (DateTime)this["TrialStart"]; }
            set { this["TrialStart"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int UsageCount
        {
            get { return (int)this["UsageCount"]; }
            set { this["UsageCount"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int TotalTicks
        {
            get { return (int)this["TotalTicks"]; }
            set { this["TotalTicks"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string UserName
        {
            get { return (string)this["UserName"]; }
            set { this["UserName"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string RegistrationKey
        {
            get { return (string)this["RegistrationKey"]; }
            set { this["RegistrationKey"] = value; }
        }

        #endregion
    }
}
