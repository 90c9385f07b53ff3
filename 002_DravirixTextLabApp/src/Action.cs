/*
 * Represents one command: its name and menu appearance, an optional global hot key and optional
 * external program settings, plus the procedure that runs it. RegisterHotKey and UnregisterHotKey
 * form a pair around the shared HotKeyId. RegisterHotKey stores the id it was given and
 * UnregisterHotKey later frees that id and sets it to -1. Both do nothing unless the hot key is
 * both assigned and enabled.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Dravirix.Util;
using Dravirix.WinApi;

namespace Dravirix.TextLab.App
{
    public class Action
    {
        #region Properties

        public string Name { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }

        public ActionProcedure ActionProc { get; set; }

        public bool IsMenuItem { get; set; }
        public bool IsMenuSeparator { get; set; }
        public System.Drawing.Image MenuImage { get; set; }

        public int HotKeyId { get; set; }
        public bool HotKeyAssigned { get; set; }

        public KeyModifiers KeyModifiers { get; set; }
        public System.Windows.Forms.Keys Keys { get; set; }
        public bool HotKeyEnabled { get; set; }
        public bool Interactive { get; set; }

        /// <summary>
        /// Returns an empty string when no hot key is assigned, so menus and ToString show nothing
        /// for unbound actions.
        /// </summary>
        public string HotKeyString
        {
            get
            {
                if (!HotKeyAssigned)
                    return "";

                return KeyNaming.GetHotKeyString(KeyModifiers, Keys);
            }
        }

        public bool External { get; set; }
        public string ExternalPath { get; set; }
        public string ExternalArgs { get; set; }
        public int ExternalTimeout { get; set; }

        #endregion

        #region ctor

        /// <summary>
        /// Every action starts as a menu item with hot keys enabled but none assigned. A new
        /// external action waits 1000 msec. by default, the unit ToString prints.
        /// </summary>
        public Action()
        {
            Name = "----";

            HotKeyEnabled = true;
            HotKeyAssigned = false;
            IsMenuItem = true;
            IsMenuSeparator = false;

            Interactive = false;
            External = false;

            ExternalTimeout = 1000;
        }

        #endregion

        #region Clone

        /// <summary>
        /// MemberwiseClone copies references, so the clone shares the same ActionProc delegate and
        /// MenuImage object with the original.
        /// </summary>
        public Action Clone()
        {
            Action action = (Action)this.MemberwiseClone();

            return action;
        }

        #endregion

        /// <summary>
        /// ActionProc must be set before this is called. If the procedure throws, the usage count
        /// is not incremented and the exception reaches the caller. Otherwise the result is always
        /// true.
        /// </summary>
        public bool CallActionProc(Options options)
        {
            Trace.Info("Action calling... name = {0}, hotkeyId = {1}", Name, HotKeyId);

            ActionProc(this, options);

            Registrator.IncrementUsageCount(1);
            
            Misc.CompactMemory();

            return true;
        }

        public void RegisterHotKey(IntPtr hwnd, int idHotKey)
        {
            if (!HotKeyAssigned || !HotKeyEnabled)
                return;

            try
            {
                // Keys can carry modifier flags in its upper bits, so the ushort cast keeps only
                // the key code. For example, Keys.Control|Keys.A (0x20041) becomes 0x41. Modifiers
                // travel separately in KeyModifiers.
                Dravirix.WinApi.Entry.RegisterHotKeySafe(hwnd, idHotKey, KeyModifiers, (VK)(ushort)(int)Keys);
                HotKeyId = idHotKey;
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                throw new System.InvalidOperationException(
                    string.Format("Can't register hot key. Hwnd={0}, HotKeyId={1}", hwnd, idHotKey), e);
            }
        }

        /// <summary>
        /// Frees the id saved by RegisterHotKey. The assigned and enabled checks read the flags'
        /// current values, not their values at registration.
        /// </summary>
        public void UnregisterHotKey(IntPtr hwnd)
        {
            if (!HotKeyAssigned || !HotKeyEnabled)
                return;

            try
            {
                Dravirix.WinApi.Entry.UnregisterHotKeySafe(hwnd, HotKeyId);
                HotKeyId = -1;
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                throw new System.InvalidOperationException(
                    string.Format("Can't unregister hot key. Hwnd={0}, HotKeyId={1}", hwnd, HotKeyId), e);
            }
        }

        /// <summary>
        /// Gives the name and hot key text, followed by path, arguments and timeout only for
        /// external actions.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("{0}, {1}", Name, HotKeyString);

            if (External)
                sb.AppendFormat(", {0}, {1}, {2} msec.", ExternalPath, ExternalArgs, ExternalTimeout);

            return sb.ToString();
        }
    }
}
