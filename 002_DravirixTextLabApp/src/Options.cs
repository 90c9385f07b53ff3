/*
 * Holds the text-formatting and application preferences passed to actions. Defaults come from the
 * constructor, and LoadConfig and SaveConfig copy values to and from the application settings.
 * Text type, list mark and menu location are kept as display names, but they are persisted and
 * mapped as their positions in newline-separated resource lists. SaveFile and LoadFile export and
 * import the settings as XML, leaving out the trial entries. LoadFile also saves and reloads the
 * settings into these properties.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Xml.Linq;
using Dravirix.TextLab.Engine;
using TextTypes = Dravirix.TextLab.Engine.TextTypes;
using Dravirix.Util;
using Dravirix.TextLab.App.Properties;

namespace Dravirix.TextLab.App
{
    public class Options
    {
        #region Properties

        public string TextTypeName { get; set; }

        public byte TabSize { get; set; }

        public bool IsTabUsed { get; set; }

        public string ListBullets { get; set; }
        public string ListMarkName { get; set; }

        public int MaxColumns { get; set; }
        public int TextWidth { get; set; }

        public bool KeepLeft { get; set; }

        public bool NoListLowLevel { get; set; }

        /// <summary>
        /// Casts the name's position in ListMarkNames to the enum. A name not in the list gives -1.
        /// </summary>
        public ListMark ListMark
        {
            get { return (ListMark)ListMarkIdx; }
        }

        /// <summary>
        /// Array.IndexOf returns -1 when ListMarkName is not among the resource names.
        /// </summary>
        public int ListMarkIdx
        {
            get
            {
                return Array.IndexOf<string>(ListMarkNames, ListMarkName);
            }
        }

        public int TextTypeIdx
        {
            get
            {
                return Array.IndexOf<string>(TextTypeNames, TextTypeName);
            }
        }

        /// <summary>
        /// Positions 0 to 4 pick a text type in resource order. Any other position, including -1
        /// for an unknown name, falls back to natural text.
        /// </summary>
        public TextType TextType
        {
            get
            {
                switch (TextTypeIdx)
                {
                case 0:  return TextTypes.NaturalText.Instance;

                case 1:  return TextTypes.CLikeText.Instance;

                case 2:  return TextTypes.ShellScript.Instance;

                case 3:  return TextTypes.Vb.Instance;

                case 4:  return TextTypes.Sql.Instance;

                default: return TextTypes.NaturalText.Instance;
                }
            }
        }

        public MainForm Form { get; set; }

        public bool RunAtStartup { get; set; }
        public bool PlaySounds { get; set; }

        public string MenuLocationName { get; set; }

        public int DelayTimeoutGui { get; set; }

        /// <summary>
        /// Higher slider values give shorter delays, for example 0 gives 4000, 5 gives 1000 and 10
        /// gives 100. Values outside 0 to 10 give 1000, the same as the default 5.
        /// </summary>
        public int DelayTimeout
        {
            get
            {
                switch (DelayTimeoutGui)
                {
                case 0 : return 4000;
                case 1 : return 3000;
                case 2 : return 2500;
                case 3 : return 2000;
                case 4 : return 1500;
                case 5 : return 1000;
                case 6 : return   800;
                case 7 : return   700;
                case 8 : return   500;
                case 9 : return   300;
                case 10: return   100;
                default: return  1000;
                }
            }
        }

        public ScreenPoint MenuLocation
        {
            get { return (ScreenPoint)MenuLocationIdx; }
        }

        public int MenuLocationIdx
        {
            get
            {
                return Array.IndexOf<string>(ScreenPointNames, MenuLocationName);
            }
        }

        /// <summary>
        /// Defaults that apply until LoadConfig overwrites them. IsTabUsed is not set here, so it
        /// starts false.
        /// </summary>
        public Options(MainForm form)
        {
            Form = form;

            KeepLeft = false;
            TextWidth = 80;
            TabSize = 4;
            MaxColumns = 3;
            TextTypeName = TextTypeNames[0];
            ListBullets = "*, -, •, +, ¤, ·, o, √, <>, []";
            ListMarkName = ListMarkNames[0];
            NoListLowLevel = false;
            RunAtStartup = true;
            PlaySounds = false;
            MenuLocationName = ScreenPointNames[0];
            DelayTimeoutGui = 5;
        }

        /// <summary>
        /// Re-reads and splits the resource on every access, returning a new array each time.
        /// Splitting uses Environment.NewLine, so the resource's line endings must match the
        /// platform's or the whole text becomes one name. StringSplitOptions.None keeps empty
        /// entries, so a trailing newline adds an empty last name.
        /// </summary>
        public static string[] ScreenPointNames
        {
            get { return Properties.Resources.ScreenPointNames.Split(new string[] { Environment.NewLine }, StringSplitOptions.None); }
        }

        public static string[] TextTypeNames
        {
            get { return Properties.Resources.TextTypeNames.Split(new string[] { Environment.NewLine }, StringSplitOptions.None); }
        }

        public static string[] ListMarkNames
        {
            get { return Properties.Resources.ListMarkNames.Split(new string[] { Environment.NewLine }, StringSplitOptions.None); }
        }

        #endregion

        #region Load, Save, Write

        /// <summary>
        /// The stored indexes are used directly as array positions, so an index outside a resource
        /// list throws IndexOutOfRangeException.
        /// </summary>
        public void LoadConfig()
        {
            KeepLeft = Settings.Default.KeepLeftBorder;
            TextWidth = Settings.Default.RightBorder;
            TabSize = Settings.Default.TabSize;
            IsTabUsed = Settings.Default.UseTab;
            MaxColumns = Settings.Default.MaxColumns;
            TextTypeName = TextTypeNames[Settings.Default.TextTypeIdx];
            ListMarkName = ListMarkNames[Settings.Default.ListMarkIdx];
            ListBullets = Settings.Default.ListBullets;
            NoListLowLevel = Settings.Default.NoListLowLevel;
            RunAtStartup = Settings.Default.RunAtStartup;
            PlaySounds = Settings.Default.PlaySounds;
            MenuLocationName = ScreenPointNames[Settings.Default.ScreenPointIdx];
            DelayTimeoutGui = Settings.Default.DelayTimeoutGui;
        }

        /// <summary>
        /// Persists positions rather than names, so stored values keep their meaning only while the
        /// order of the resource lists stays the same.
        /// </summary>
        public void SaveConfig()
        {
            Settings.Default.TextTypeIdx = TextTypeIdx;
            Settings.Default.KeepLeftBorder = KeepLeft;
            Settings.Default.RightBorder = TextWidth;
            Settings.Default.TabSize = TabSize;
            Settings.Default.UseTab = IsTabUsed;
            Settings.Default.MaxColumns = MaxColumns;
            Settings.Default.ListMarkIdx = ListMarkIdx;
            Settings.Default.ListBullets = ListBullets;
            Settings.Default.NoListLowLevel = NoListLowLevel;
            Settings.Default.RunAtStartup = RunAtStartup;
            Settings.Default.PlaySounds = PlaySounds;
            Settings.Default.ScreenPointIdx = MenuLocationIdx;
            Settings.Default.DelayTimeoutGui = DelayTimeoutGui;

            Settings.Default.Save();

            Trace.Info("Configuration saved.");
        }

        /// <summary>
        /// The trial's own state is neither exported nor imported.
        /// </summary>
        private static readonly string[] trialSettings = { "TrialStart", "UsageCount", "TotalTicks" };

        /// <summary>
        /// Writes the user settings to the given path as the user's configuration file holds them.
        /// Mono's ConfigurationManager does not open the file that its settings provider writes,
        /// so the settings themselves are written here.
        /// </summary>
        public void SaveFile(string filePath)
        {
            // The root is named after the Settings type, matching the userSettings layout of a
            // configuration file. Each value goes through its type's converter in invariant
            // culture, so numbers and booleans round-trip regardless of the user's locale.
            var settings = new XElement(typeof(Settings).FullName);
            foreach (SettingsProperty property in Settings.Default.Properties)
                if (Array.IndexOf(trialSettings, property.Name) < 0)
                    settings.Add(new XElement("setting", new XAttribute("name", property.Name), new XAttribute("serializeAs", "String"),
                        new XElement("value", TypeDescriptor.GetConverter(property.PropertyType).ConvertToInvariantString(Settings.Default[property.Name]))));

            // XElement.Save replaces any existing file at filePath.
            new XElement("configuration", new XElement("userSettings", settings)).Save(filePath);
        }

        /// <summary>
        /// Keeps the settings of a file that SaveFile wrote and reads the options from them.
        /// </summary>
        public void LoadFile(string filePath)
        {
            // Descendants finds setting elements at any depth. Names unknown to Settings are
            // skipped, as are trial entries. A value its converter cannot parse throws, which
            // leaves earlier values changed in memory but unsaved.
            foreach (XElement setting in XElement.Load(filePath).Descendants("setting"))
            {
                SettingsProperty property = Settings.Default.Properties[(string)setting.Attribute("name")];
                if (property != null && Array.IndexOf(trialSettings, property.Name) < 0)
                    Settings.Default[property.Name] = TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString((string)setting.Element("value"));
            }
            // Saving first persists the imported values, and LoadConfig then copies them into this
            // object's properties.
            Settings.Default.Save();
            LoadConfig();
        }

        /// <summary>
        /// Logs both the raw DelayTimeoutGui and the delay it maps to, and logs the mapped enums
        /// rather than the stored names.
        /// </summary>
        public void WriteTrace()
        {
            Trace.Info("Options:");
            Trace.Info("        TextType = {0}.", TextType);
            Trace.Info("       TextWidth = {0}.", TextWidth);
            Trace.Info("         TabSize = {0}.", TabSize);
            Trace.Info("       IsTabUsed = {0}.", IsTabUsed);
            Trace.Info("      MaxColumns = {0}.", MaxColumns);
            Trace.Info("     ListBullets = {0}.", ListBullets);
            Trace.Info("        ListMark = {0}.", ListMark);
            Trace.Info("        KeepLeft = {0}.", KeepLeft);
            Trace.Info("  NoListLowLevel = {0}.", NoListLowLevel);
            Trace.Info(" DelayTimeoutGui = {0}.", DelayTimeoutGui);
            Trace.Info("    DelayTimeout = {0}.", DelayTimeout);
            Trace.Info("    RunAtStartup = {0}.", RunAtStartup);
            Trace.Info("      PlaySounds = {0}.", PlaySounds);
            Trace.Info("    MenuLocation = {0}.", MenuLocation);
            Trace.Info("--");
        }

        #endregion

        #region Clone

        /// <summary>
        /// The copy shares the same MainForm reference. Every other property is a value type or an
        /// immutable string, so changing the clone leaves the original's options unchanged.
        /// </summary>
        public Options Clone()
        {
            Options options = (Options)this.MemberwiseClone();

            return options;
        }

        #endregion
    }
}
