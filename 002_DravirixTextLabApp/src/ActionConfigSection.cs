using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Dravirix.TextLab.App.Properties;
using Dravirix.Util;
using Dravirix.WinApi;

namespace Dravirix.TextLab.App
{
    /// <summary>
    /// The action configuration in the user's settings: the hotkey state of each action, by name,
    /// and the custom external actions, as one XML element per action.
    /// </summary>
    public static class ActionConfigSection
    {
        /// <summary>
        /// Applies the stored hotkeys to the actions of the same name and adds the stored external
        /// actions. Stored names that no action has are skipped.
        /// </summary>
        public static void LoadConfig(List<Action> actions)
        {
            if (string.IsNullOrEmpty(Settings.Default.ActionConfig))
                return;

            foreach (XElement element in XElement.Parse(Settings.Default.ActionConfig).Elements("action"))
            {
                Action action;
                if ((bool)element.Attribute("external"))
                {
                    action = NewExternalAction((string)element.Attribute("name"), (string)element.Attribute("path"),
                        (string)element.Attribute("args"), (int)element.Attribute("timeout"), (bool)element.Attribute("interactive"));
                    actions.Add(action);
                }
                else
                {
                    action = actions.Find(a => a.Name == (string)element.Attribute("name"));
                    if (action == null)
                    {
                        Trace.Info("Stored action {0} is unknown.", (string)element.Attribute("name"));
                        continue;
                    }
                }
                action.HotKeyAssigned = (bool)element.Attribute("assigned");
                action.HotKeyEnabled = (bool)element.Attribute("enabled");
                action.KeyModifiers = (KeyModifiers)Enum.Parse(typeof(KeyModifiers), (string)element.Attribute("modifiers"));
                action.Keys = (Keys)Enum.Parse(typeof(Keys), (string)element.Attribute("keys"));
            }
        }

        /// <summary>
        /// A custom action that runs the program on the selection; its description is the command.
        /// </summary>
        public static ExternalAction NewExternalAction(string name, string path, string args, int timeout, bool interactive)
        {
            return new ExternalAction
            {
                Name = name,
                Category = DefaultActions.ExternalCategory,
                Description = path + " " + args,
                ExternalPath = path,
                ExternalArgs = args,
                ExternalTimeout = timeout,
                Interactive = interactive
            };
        }

        public static void SaveConfig(List<Action> actions)
        {
            var root = new XElement("actions",
                from action in actions
                where !action.IsMenuSeparator
                select new XElement("action",
                    new XAttribute("name", action.Name),
                    new XAttribute("external", action.External),
                    new XAttribute("assigned", action.HotKeyAssigned),
                    new XAttribute("enabled", action.HotKeyEnabled),
                    new XAttribute("modifiers", action.KeyModifiers),
                    new XAttribute("keys", action.Keys),
                    action.External ? new object[] {
                        new XAttribute("path", action.ExternalPath ?? ""),
                        new XAttribute("args", action.ExternalArgs ?? ""),
                        new XAttribute("timeout", action.ExternalTimeout),
                        new XAttribute("interactive", action.Interactive) } : null));

            Settings.Default.ActionConfig = root.ToString(SaveOptions.DisableFormatting);
            Settings.Default.Save();
        }
    }
}
