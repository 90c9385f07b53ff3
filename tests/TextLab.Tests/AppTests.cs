/*
 * Tests the tray program's parts above the text engine. They cover the default text actions run
 * through TextChanger, the comment actions that fill the copy buffer or take pasted text, and
 * option name lookups. They also cover hot-key registration and dispatch, saving and loading of
 * the action configuration and of option files, external programs, and the trial and registration
 * checks. Tests that change Settings.Default set those values again in finally blocks, so a
 * failing assertion does not leave them changed for the tests that follow.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dravirix.TextLab.App;
using Dravirix.TextLab.App.Properties;
using Dravirix.TextLab.Engine;
using Dravirix.Util;
using Dravirix.WinApi;
using Xunit;
using Action = Dravirix.TextLab.App.Action;

namespace Dravirix.TextLab.Tests
{
    /// <summary>
    /// The tray program's own classes as MainForm joins them. These tests share the user
    /// settings, so they stay in one class and run one after another.
    /// </summary>
    public class AppTests
    {
        /// <summary>
        /// Single throws when the name is missing or appears twice, so a renamed default action
        /// fails here first; the cast needs the action to be a TextAction.
        /// </summary>
        static TextAction Find(string name)
        {
            return (TextAction)DefaultActions.Clone().Single(a => a.Name == name);
        }

        /// <summary>
        /// Starts target and copy empty and returns only target; pasted is handed to the changer as
        /// the text it would paste.
        /// </summary>
        static string Change(string name, string source, Options options, string pasted = "")
        {
            string target = "", copy = "";
            var action = Find(name);
            action.TextChanger(source, pasted, ref target, ref copy, action, options);
            return target;
        }

        [Fact]
        public void T2_EveryTextActionChangesTheSelection()
        {
            var options = new Options(null) { TextWidth = 12 };
            foreach (TextAction action in DefaultActions.Clone().OfType<TextAction>())
            {
                if (action.IsMenuSeparator || !action.NeedChange)
                    continue;
                // Target starts as null, so Assert.NotNull shows that the changer wrote to it.
                string target = null, copy = null;
                action.TextChanger("  b line  // x\n\n  a line", "// p", ref target, ref copy, action, options);
                Assert.NotNull(target);
            }
            // With width 8, "one two" is 7 characters and fits, while adding " three" would pass
            // 8, so the line breaks before "three".
            Assert.Equal("one two\nthree", Change("Align Left", "one two three", new Options(null) { TextWidth = 8 }));
            Assert.Equal("1. b\n2. a", Change("Numbered Lines", "b\na", options));
            Assert.Equal("I. b\nII. a", Change("Numbered Lines", "b\na", new Options(null) { ListMarkName = Options.ListMarkNames[2] }));
            Assert.Equal("* b\n* a", Change("Bulleted Lines", "b\na", options));
            // The four-space indent puts "a" one level under "b", so it is numbered 1.1. and keeps
            // its indent.
            Assert.Equal("1. b\n    1.1. a", Change("Multilevel Numbered Lines", "b\n    a", options));
            // Only the first word is split off: "bb" is the longest first word, so the second
            // column starts one space after it, and "a" is padded with two spaces.
            Assert.Equal("a  b c\nbb c", Change("2 Columns", "a b c\nbb c", options));
            Assert.Equal("ABC", Change("Make Uppercase", "aBc", options));
            Assert.Equal("Privet", Change("Cyrilic Transliterate", "Привет", options));
            Assert.Equal("\tx", Change("Tabify", "    x", options));
            // The list marks "1." and "-" go, spaces after them and trailing spaces are dropped,
            // leading spaces stay, and the leading tab becomes four spaces.
            Assert.Equal("  x\n    y", Change("Clear All Formatting", "  1.   x  \n\t-  y", options));
            // TextTypeNames[1] selects C-like text (see the type check below), whose line comment
            // starts with "//".
            Assert.Equal("//x", Change("Comment", "x", new Options(null) { TextTypeName = Options.TextTypeNames[1] }));

            // With nothing selected the clipboard keeps what it held.
            using (var form = new MainForm())
            {
                // The 3000 ms is the total wait and 300 ms the pause between retries while the
                // clipboard is busy.
                WindowsEx.SetClipboardText("kept", 3000, 300);
                var upper = Find("Make Uppercase");
                // ActionProc with Options bound to a real form exercises the path through the
                // clipboard, not TextChanger alone.
                upper.ActionProc(upper, new Options(form));
                Assert.Equal("kept", WindowsEx.GetClipboardText(3000, 300));
            }
        }

        [Fact]
        public void T5_CommentsGoThroughTheClipboard()
        {
            var options = new Options(null) { TextTypeName = Options.TextTypeNames[1] };
            string target = "", copy = "";
            var cut = Find("Cut Comments");
            Assert.True(cut.NeedCopy);
            // Cut Comments takes each comment after "//" into copy, with its leading space kept,
            // and leaves the code without the comment or the space before it.
            cut.TextChanger("a; // one\nb; // two", "", ref target, ref copy, cut, options);
            Assert.Equal("a;\nb;", target);
            Assert.Equal(" one\n two", copy);

            target = copy = "";
            var copyComments = Find("Copy Comments");
            Assert.True(copyComments.NeedCopy);
            copyComments.TextChanger("a; // one", "", ref target, ref copy, copyComments, options);
            Assert.Equal("a; // one", target);
            Assert.Equal(" one", copy);

            Assert.True(Find("Paste Comments").NeedPaste);
            // The pasted lines pair with source lines in order, and the old comment is replaced;
            // "bb;" is the longest code, so both comments start one space after it and "a;" gets
            // two spaces.
            Assert.Equal("a;  // one\nbb; // two", Change("Paste Comments", "a;\nbb; // old", options, " one\n two"));
        }

        [Fact]
        public void OptionsNamesGiveMarksTextTypesAndPlaces()
        {
            var options = new Options(null);
            string[] marks = Options.ListMarkNames;
            // Name i must map to (ListMark)i, so the names must stay in the enum's order and
            // number.
            Assert.Equal(Enum.GetValues(typeof(ListMark)).Length, marks.Length);
            for (int i = 0; i < marks.Length; i++)
            {
                options.ListMarkName = marks[i];
                Assert.Equal((ListMark)i, options.ListMark);
            }
            Type[] types = { typeof(Engine.TextTypes.NaturalText), typeof(Engine.TextTypes.CLikeText),
                             typeof(Engine.TextTypes.ShellScript), typeof(Engine.TextTypes.Vb), typeof(Engine.TextTypes.Sql) };
            for (int i = 0; i < types.Length; i++)
            {
                options.TextTypeName = Options.TextTypeNames[i];
                Assert.IsType(types[i], options.TextType);
            }
            // An unknown name falls back to natural text instead of failing.
            options.TextTypeName = "no such type";
            Assert.IsType<Engine.TextTypes.NaturalText>(options.TextType);
            Assert.Equal(Enum.GetValues(typeof(ScreenPoint)).Length, Options.ScreenPointNames.Length);
            options.MenuLocationName = Options.ScreenPointNames[6];
            Assert.Equal(ScreenPoint.TopRight, options.MenuLocation);
            // The GUI value 10 gives a 100 ms timeout and 11 gives 1000 ms.
            options.DelayTimeoutGui = 10;
            Assert.Equal(100, options.DelayTimeout);
            options.DelayTimeoutGui = 11;
            Assert.Equal(1000, options.DelayTimeout);
        }

        /// <summary>Needs an X display and stubs/user32 on LD_LIBRARY_PATH, as the README's test command gives.</summary>
        [Fact]
        public void HotkeysTakeRunningIdsAndUnknownIdsAreAnError()
        {
            int called = 0;
            // Each built action counts its calls in called, so the test can see which ActionProc
            // ran.
            Func<KeyModifiers, Keys, bool, Action> hotkey = (modifiers, keys, assigned) => new Action
            {
                HotKeyAssigned = assigned, KeyModifiers = modifiers, Keys = keys, ActionProc = (a, o) => called++
            };
            var set = new ActionCollection();
            set.Items.Add(hotkey(KeyModifiers.Control | KeyModifiers.Alt | KeyModifiers.Shift, Keys.F11, true));
            set.Items.Add(hotkey(0, Keys.None, false));
            set.Items.Add(hotkey(KeyModifiers.Control | KeyModifiers.Alt | KeyModifiers.Windows, Keys.F12, true));
            // The fourth action repeats the first one's combination.
            set.Items.Add(hotkey(KeyModifiers.Control | KeyModifiers.Alt | KeyModifiers.Shift, Keys.F11, true));
            var hwnd = new IntPtr(1);
            set.RegisterAllHotKeys(hwnd);
            try
            {
                // The first and third actions take ids 0 and 2, their positions in Items; the
                // unassigned second and the refused fourth read 0 here.
                Assert.Equal(new[] { 0, 0, 2, 0 }, set.Items.Select(a => a.HotKeyId));
                // The same combination twice: the second is refused and disabled.
                Assert.Equal(new[] { true, true, true, false }, set.Items.Select(a => a.HotKeyEnabled));
                set.FindAndCallAction(2, new Options(null));
                Assert.Equal(1, called);
                // Id 1 belongs to no registered hot key, so the lookup throws instead of calling
                // the second action.
                Assert.Throws<ArgumentOutOfRangeException>(() => set.FindAndCallAction(1, new Options(null)));
                // The modifiers come out in the order Ctrl, Alt, Win, whatever order the flags
                // were combined in.
                Assert.Equal("Ctrl+Alt+Win+PageUp", KeyNaming.GetHotKeyString(KeyModifiers.Alt | KeyModifiers.Control | KeyModifiers.Windows, Keys.PageUp));
            }
            finally
            {
                // Unregistering in finally keeps a failed assertion from leaving the combinations
                // held for the whole session.
                set.UnregisterAllHotKeys(hwnd);
            }
            // Once unregistered, an action's id reads -1.
            Assert.Equal(-1, set.Items[0].HotKeyId);
        }

        [Fact]
        public void ActionConfigKeepsHotkeysAndExternalActions()
        {
            var actions = DefaultActions.Clone().ToList();
            actions.Find(a => a.Name == "Align Left").HotKeyAssigned = false;
            actions.Find(a => a.Name == "Sort Lines").KeyModifiers = KeyModifiers.Control | KeyModifiers.Shift;
            actions.Find(a => a.Name == "Sort Lines").Keys = Keys.OemPeriod;
            actions.Find(a => a.Name == "Sort Lines").HotKeyAssigned = true;
            actions.Add(new ExternalAction { Name = "Spell", Category = DefaultActions.ExternalCategory, ExternalPath = "mono", ExternalArgs = "Adapter.SpellChecker.exe -lang:en-us", ExternalTimeout = 5000, Interactive = true });
            try
            {
                ActionConfigSection.SaveConfig(actions);
                var loaded = DefaultActions.Clone().ToList();
                // The saved configuration is applied onto fresh defaults, so only the saved
                // changes and the appended external action can make the result differ.
                ActionConfigSection.LoadConfig(loaded);

                Assert.False(loaded.Find(a => a.Name == "Align Left").HotKeyAssigned);
                // Keys.OemPeriod is named ".", so the hot-key string is "Ctrl+Shift+.".
                Assert.Equal("Ctrl+Shift+.", loaded.Find(a => a.Name == "Sort Lines").HotKeyString);
                var spell = loaded.Last();
                Assert.IsType<ExternalAction>(spell);
                Assert.Equal(new object[] { "Spell", DefaultActions.ExternalCategory, "mono", "Adapter.SpellChecker.exe -lang:en-us", 5000, true },
                             new object[] { spell.Name, spell.Category, spell.ExternalPath, spell.ExternalArgs, spell.ExternalTimeout, spell.Interactive });
                // Equal counts show that the external action was added once and that no default
                // action was duplicated.
                Assert.Equal(actions.Count, loaded.Count);
            }
            finally
            {
                // Setting ActionConfig to empty clears the saved action configuration for the
                // tests that follow.
                Settings.Default.ActionConfig = "";
                Settings.Default.Save();
            }
        }

        [Fact]
        public void T7_SettingsAreExportedAndImportedWithoutTheTrial()
        {
            string file = Path.GetTempFileName();
            var options = new Options(null);
            // The saved configuration is loaded first, so width holds the stored value that the
            // finally block writes back.
            options.LoadConfig();
            int width = options.TextWidth;
            DateTime start = Settings.Default.TrialStart;
            try
            {
                options.TextWidth = 66;
                options.ListMarkName = Options.ListMarkNames[3];
                options.SaveConfig();
                options.SaveFile(file);
                Assert.Contains("<value>66</value>", File.ReadAllText(file));

                options.TextWidth = 99;
                options.ListMarkName = Options.ListMarkNames[0];
                options.SaveConfig();
                // TrialStart is changed after the export, so the check below shows that importing
                // the file leaves it as it is.
                Settings.Default.TrialStart = new DateTime(2001, 2, 3);
                options.LoadFile(file);
                Assert.Equal(66, options.TextWidth);
                Assert.Equal(ListMark.LatinNumbers, options.ListMark);
                // Loading the file also writes the width through to the RightBorder setting.
                Assert.Equal(66, Settings.Default.RightBorder);
                Assert.Equal(new DateTime(2001, 2, 3), Settings.Default.TrialStart);
            }
            finally
            {
                options.TextWidth = width;
                options.ListMarkName = Options.ListMarkNames[0];
                options.SaveConfig();
                Settings.Default.TrialStart = start;
                Settings.Default.Save();
                File.Delete(file);
            }
        }

        [Fact]
        public void T6_ExternalActionRunsTheProgramOnTheSelection()
        {
            // The flag -cp:65001 selects the UTF-8 code page, so Cyrillic text survives the trip
            // through the program's stdin and stdout.
            var action = new ExternalAction { ExternalPath = "mono", ExternalArgs = "TextLabCmd.exe -action:UpperCase -cp:65001", ExternalTimeout = 20000 };
            // The working directory is set so that mono finds TextLabCmd.exe by its relative name.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            string target = "", copy = "";
            action.TextChanger("\nпривет, world\n", "", ref target, ref copy, action, null);
            // The leading and trailing newlines come back unchanged around the uppercased text.
            Assert.Equal("\nПРИВЕТ, WORLD\n", target);

            action.ExternalArgs = "TextLabCmd.exe -no-such-program";
            action.ExternalPath = "no-such-program";
            // A program that cannot be started surfaces as ExternalApplicationException.
            Assert.Throws<ExternalApplicationException>(() => action.TextChanger("x", "", ref target, ref copy, action, null));
        }

        [Fact]
        public void TrialTextForAnOverLongSelection()
        {
            DateTime start = Settings.Default.TrialStart;
            try
            {
                // The first counted use sets TrialStart to now when it was unset, so the trial
                // below is zero days old and NeedNag is false.
                Registrator.IncrementUsageCount(1);
                int usageCount, totalTicks;
                Registrator.GetTrialInfo(out usageCount, out totalTicks);
                string usage = MainForm.NagText(Resources.UsageTextFormat_RestrictedActions, Resources.NagTextFormat_RestrictedActions, 10);
                Assert.Contains(usageCount + " actions", usage);
                Assert.Contains("at most 10 lines", usage);
                Assert.False(Registrator.NeedNag);

                // Moving the start back 31 days gives TotalDays of about 31, which is more than
                // MaxTrialDayCount (30), so the unregistered copy needs the nag.
                Settings.Default.TrialStart = DateTime.Now.AddDays(-Registrator.MaxTrialDayCount - 1);
                Assert.True(Registrator.NeedNag);
                Assert.Contains("trial is over", MainForm.NagText(Resources.UsageTextFormat_RestrictedActions, Resources.NagTextFormat_RestrictedActions, 10));
            }
            finally
            {
                Settings.Default.TrialStart = start;
                Settings.Default.Save();
            }
        }

        [Fact]
        public void T8_RegistratorRefusesKeysItCannotVerify()
        {
            // "not a key" is not Base64, so decoding throws FormatException and the key is
            // refused.
            Assert.False(Registrator.Register("Ann", "not a key"));
            // 256 bytes of well-formed Base64 get past decoding, so here the refusal comes from
            // signature verification.
            Assert.False(Registrator.Register("Ann", Convert.ToBase64String(new byte[256])));
            // An empty name or key is refused before any cryptography runs.
            Assert.False(Registrator.Register("", ""));
            // A refused key stores nothing, so the settings hold no name and key that verify.
            Assert.False(Registrator.IsRegistered);
        }
    }
}
