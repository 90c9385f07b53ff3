/*
 * Runs as a hidden tray window that listens for global hotkeys and offers a popup menu of text
 * actions. The constructor copies the default actions, loads the stored action settings and the
 * options over them, and Load registers every hotkey against this window's handle and builds the
 * menus from the action list. A WM_HOTKEY message or a popup click records the foreground window
 * in hwndActive, and the chosen action then runs with the current options after TakeFocus hands
 * focus back to that window. The options dialog edits clones, which replace the live action set
 * and options only on OK; they are then saved and the menus rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Media;
using System.Windows.Forms;
using Dravirix.TextLab.App.Forms;
using Dravirix.TextLab.Engine;
using Dravirix.Util;
using Dravirix.WinApi;

namespace Dravirix.TextLab.App
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Win32 message id for a registered hotkey; the WParam of such a message carries the id
        /// given at registration, which WndProc passes on to find the action.
        /// </summary>
        private const int WM_HOTKEY = 0x0312;

        // Player for audible feedback.
        private readonly SoundPlayer player = new SoundPlayer();

        #region Private fields
        /// <summary>
        /// Live action collection; its hotkeys are registered against this form's handle, and
        /// ShowOptionDialog swaps in the dialog's edited copy on OK.
        /// </summary>
        private ActionCollection actionSet;
        #endregion

        #region Internal fields
        /// <summary>
        /// Passed to every action call; replaced together with actionSet when the options dialog
        /// returns OK.
        /// </summary>
        internal Options options;
        /// <summary>
        /// Non-null only while that dialog is open; ShowOptionDialog, MainForm_FormClosing and
        /// CloseAllDialogs read it as an "already open" guard, and aboutForm and registrationForm
        /// follow the same pattern.
        /// </summary>
        internal OptionsForm optionsForm;
        internal Form aboutForm;
        internal Form registrationForm;
        /// <summary>
        /// ShowTextInfoDialog shows this form modeless and leaves the field set, so later calls
        /// reuse the form by replacing its TextInfo; CloseAllDialogs closes and clears it.
        /// </summary>
        internal TextInfoForm textInfoForm;
        /// <summary>
        /// Name of the last popup action outside the "TextLab" category; null means none, which
        /// disables the Last Action item and makes ExecuteLastExecutedAction do nothing.
        /// </summary>
        internal string lastActionName;
        #endregion

        #region Constructor
        public MainForm()
        {
            // Init user interface components.
            InitializeComponent();

            // Move the form out of the visible screen.
            this.Location = new Point(-99999, -99999);

            // The defaults are added before ActionConfigSection.LoadConfig, so it receives the
            // filled item list; the two traces record the list before and after the stored
            // settings.
            actionSet = new ActionCollection();
            foreach (Action a in DefaultActions.Clone())
                actionSet.Items.Add(a);
            actionSet.WriteTrace("Default configuration:");

            this.options = new Options(this);

            // Read stored action configuration from applicaiton configuration file.
            ActionConfigSection.LoadConfig(actionSet.Items);
            actionSet.WriteTrace("User configuration:");

            // Read stored configuration from application configuration file.
            this.options.LoadConfig();
            // Assigned again after LoadConfig, so this form is the Form value in effect once
            // loading finishes.
            this.options.Form = this;
            this.options.WriteTrace();
        }
        #endregion

        #region Main UI method handlers

        void MainForm_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                this.Text = "A068306C-FACF-4e05-92E3-1699FF0008A7";

                // Needs the window handle; from here on each pressed hotkey arrives in WndProc as
                // WM_HOTKEY.
                actionSet.RegisterAllHotKeys(this.Handle);

                RefreshGuiState();

                this.Visible = false;
                this.Hide();

                // The warning icon and nag text are used when Registrator.NeedNag is true, the
                // info icon and normal text otherwise.
                notifyIcon.BalloonTipIcon = Registrator.NeedNag ? ToolTipIcon.Warning : ToolTipIcon.Info;
                notifyIcon.BalloonTipText = Registrator.NeedNag
                                              ? Properties.Resources.NotifyIcon_BalloonTipNagText
                                              : Properties.Resources.NotifyIcon_BalloonTipText;
                // The balloon timeout is given in milliseconds.
                notifyIcon.ShowBalloonTip(5000);

                Misc.CompactMemory();
            }
            catch (Exception exc)
            {
                // Any startup failure is reported and the form closed, which runs
                // MainForm_FormClosed and unregisters the hotkeys.
                Messages.Error(this, exc);
                this.Close();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }


        void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While the options dialog is open, closing is cancelled and the dialog brought
            // forward instead.
            if (optionsForm != null)
            {
                optionsForm.Activate();

                // User closeing application while opitons dialog is opend.
                // This should not happen, but canceling close application will fix behavior problem.
                e.Cancel = true;
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Releases the hotkeys registered in MainForm_Load; an error is shown, not thrown,
                // so closing still finishes.
                actionSet.UnregisterAllHotKeys(this.Handle);
            }
            catch (Exception exc)
            {
                Messages.Error(this, exc);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        protected override void WndProc(ref Message msg)
        {
            // Every other message goes straight to the base handler.
            if (msg.Msg != WM_HOTKEY)
            {
                base.WndProc(ref msg);
                return;
            }

            try
            {
                Trace.Info(new String('`', 60));
                // Recorded before the action runs so TakeFocus can give focus back to the window
                // that had it when the hotkey was pressed.
                hwndActive = Entry.GetForegroundWindow();
                Trace.Debug("Get ActiveWindow {0}", hwndActive);

                int id = (int)msg.WParam;
                actionSet.FindAndCallAction(id, options);
            }
            catch (Exception exc)
            {
                Messages.Error(this, exc);
            }
            finally
            {
                Trace.Info(new String('-', 60));
            }
            // Reached after a hotkey too, even when the action failed, since errors are caught
            // above.
            base.WndProc(ref msg);
        }

        /// <summary>
        /// Window that had focus when a hotkey or the popup menu began; IntPtr.Zero until the first
        /// of these.
        /// </summary>
        internal IntPtr hwndActive = IntPtr.Zero;

        /// <summary>
        /// Hides this form and returns the foreground to hwndActive so the action then works on
        /// that window; always returns true.
        /// </summary>
        public bool TakeFocus()
        {
            this.Hide();
            WindowsEx.SetForegroundWindow(hwndActive, 1000, 300);
            Trace.Debug("TakeFocus.");
            return true;
        }

        /// <summary>
        /// ShowPopupMenu calls this before showing the menu, so the hidden form is brought to the
        /// foreground and activated first.
        /// </summary>
        public void GetFocus()
        {
            WindowsEx.SetForegroundWindow(this.Handle, 1000, 300);
            this.Show();
            this.Activate();
            this.Select();
            this.Focus();
            Trace.Debug("GetFocus.");
        }

        #endregion

        #region Dialog display logic

        // For Exit menu item event.
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        // For Options menu item event and notify icon left click event.
        public void ShowOptionDialog()
        {
            // A second call while the dialog is open just activates it.
            if (optionsForm != null)
            {
                optionsForm.Activate();
                return;
            }

            try
            {
                // The dialog edits clones, so on any result but OK the live set and options stay
                // as they were; only the live set's hotkeys are registered again and nothing is
                // saved.
                optionsForm = new OptionsForm(actionSet.Clone(), options.Clone());
                if (optionsForm.ShowDialog(this) != DialogResult.OK)
                {
                    actionSet.RegisterAllHotKeys(this.Handle);
                    return;
                }

                // The action set and options may changed by OptionForm.
                actionSet = optionsForm.ActionSet;
                options = optionsForm.Options;

                // Save new configuration.
                ActionConfigSection.SaveConfig(actionSet.Items);
                // Saved after the action settings; the startup setting is applied only after both
                // saves succeed.
                options.SaveConfig();
                Trace.Info("Configuration saved.");
                options.WriteTrace();
                Misc.SetApplicationStartingOnSystemStartup(options.RunAtStartup);

                // Refresh UI toolstrips and menu items.
                RefreshGuiState();
            }
            catch (Exception exc)
            {
                Messages.Error(this, exc);
            }
            finally
            {
                // Cleared in finally so the next call opens a new dialog even after an exception.
                optionsForm = null;
                Misc.CompactMemory();
            }
        }

        /// <summary>
        /// Chooses whether NewMenuItemProperties draws the item in bold.
        /// </summary>
        enum DefaultMenuItem
        {
            Yes,
            No
        }

        private ToolStripMenuItem NewMenuItemProperties(Action action)
        {
            return NewMenuItemProperties(action, DefaultMenuItem.No);
        }

        /// <summary>
        /// The Action is stored in Tag, which OnPopupAction reads back. Shortcut text shows only
        /// for an enabled hotkey outside the "TextLab" category; a bold item gets a new Font with
        /// the same name and point size.
        /// </summary>
        private ToolStripMenuItem NewMenuItemProperties(Action action, DefaultMenuItem defaultItem)
        {
            ToolStripMenuItem newMenuItem = new ToolStripMenuItem
                                                {
                                                    Text = action.Name,
                                                    Tag = action,
                                                    ToolTipText = action.Description,
                                                    Image = action.MenuImage,
                                                    ShowShortcutKeys = action.Category != "TextLab" && action.HotKeyEnabled,
                                                    ShortcutKeyDisplayString = action.HotKeyEnabled ? action.HotKeyString : "",
                                                    DisplayStyle = ToolStripItemDisplayStyle.ImageAndText,
                                                    ImageScaling = ToolStripItemImageScaling.None,
                                                    ImageTransparentColor = Color.Magenta
                                                };
            if (defaultItem == DefaultMenuItem.Yes)
                newMenuItem.Font = new Font(newMenuItem.Font.Name, newMenuItem.Font.SizeInPoints, FontStyle.Bold);
            newMenuItem.Click += OnPopupAction;
            return newMenuItem;
        }

        /// <summary>
        /// Rebuilds both menus from the current action set, so it must run again after actionSet or
        /// registration state changes.
        /// </summary>
        private void RefreshGuiState()
        {
            #region Tray menu item refreshing

            // Show or hide the register menu itme by current registration stats.
            if (Registrator.IsRegistered)
            {
                if (trayMenu.Items.Contains(registerMenuItem))
                    trayMenu.Items.Remove(registerMenuItem);
            }
            else
            {
                // Inserted at the index of the Options item, so it lands just before Options.
                if (!trayMenu.Items.Contains(registerMenuItem))
                    trayMenu.Items.Insert(trayMenu.Items.IndexOf(optionsMenuItem), registerMenuItem);
            }
            #endregion

            // Clearing drops the layout made in InitializeComponent; the items are re-added below
            // in this order, with a new bold Last Action item built from GetActionLastExecuted
            // each time.
            popupMenu.Items.Clear();

            // Create "Last Action" item.
            lastActionMenuItem = NewMenuItemProperties(actionSet.GetActionLastExecuted(), DefaultMenuItem.Yes);
            popupMenu.Items.Add(lastActionMenuItem);
            popupMenu.Items.Add(new ToolStripSeparator());
            
            // Create "Paragraph" menu item.
            popupMenu.Items.Add(formattingMenuItem);
            
            // Create "List" menu item.
            popupMenu.Items.Add(listsMenuItem);

            // Create "Table" menu item.
            popupMenu.Items.Add(tablingMenuItem);

            // Create "Whitespaces" menu item.
            popupMenu.Items.Add(whitespacesMenuItem);

            // Create "Characters" menu item.
            popupMenu.Items.Add(charactersMenuItem);

            // Create "Programming" menu item.
            popupMenu.Items.Add(programmingMenuItem);

            // Create "Custom Actions" menu item.
            if (actionSet.ContainsExternalActions)
                popupMenu.Items.Add(externalsMenuItem);

            // Install other all actions for popup menu.
            popupMenu.Items.Add(new ToolStripSeparator());

            #region Remove all children menu items
            // Submenus are emptied first so repeated refreshes do not add duplicates.
            tablingMenu.Items.Clear();
            formatMenu.Items.Clear();
            listsMenu.Items.Clear();
            whitespaceMenu.Items.Clear();
            charactersMenu.Items.Clear();
            programmingMenu.Items.Clear();
            externalsMenu.Items.Clear();
            #endregion

            ToolStripItem newMenuItem;
            foreach (Action action in actionSet.Items)
            {
                if (!action.IsMenuItem) continue;

                if (action.IsMenuSeparator)
                    newMenuItem = new ToolStripSeparator();
                else
                    newMenuItem = NewMenuItemProperties(action);

                // Plain string match, case-sensitive: an action with Category "table" matches no
                // case and is added to the top-level popup after the final separator, like any
                // other unknown category.
                switch (action.Category)
                {
                    case "Table":
                        tablingMenu.Items.Add(newMenuItem);
                        break;
                    case "Paragraph":
                        formatMenu.Items.Add(newMenuItem);
                        break;
                    case "List":
                        listsMenu.Items.Add(newMenuItem);
                        break;
                    case "Whitespaces":
                        whitespaceMenu.Items.Add(newMenuItem);
                        break;
                    case "Characters":
                        charactersMenu.Items.Add(newMenuItem);
                        break;
                    case "Programming":
                        programmingMenu.Items.Add(newMenuItem);
                        break;
                    case "Custom Actions":
                        externalsMenu.Items.Add(newMenuItem);
                        break;
                    default:
                        popupMenu.Items.Add(newMenuItem);
                        break;
                }
            }
        }

        /// <summary>
        /// When the form already exists, its text statistics are replaced and it is activated
        /// instead of opening a second one.
        /// </summary>
        internal void ShowTextInfoDialog(TextStatistics textInfo)
        {
            if (textInfoForm != null)
            {
                textInfoForm.TextInfo = textInfo;
                textInfoForm.Activate();
                return;
            }

            try
            {
                textInfoForm = new TextInfoForm { TextInfo = textInfo };
                textInfoForm.Show(this);
            }
            catch (Exception exc)
            {
                Messages.Error(this, exc);
            }
            finally
            {
                Misc.CompactMemory();
            }
        }

        internal void ShowRegistrationDialog()
        {
            if (registrationForm != null)
            {
                registrationForm.Activate();
                return;
            }

            try
            {
                registrationForm = new RegistrationForm();
                DialogResult result = registrationForm.ShowDialog(this);
                // On OK, RefreshGuiState re-checks Registrator.IsRegistered to remove or keep the
                // Registration tray item.
                if (result == DialogResult.OK)
                {
                    Messages.Info(this, Properties.Resources.ThanksForRegistration_MessageText);
                    RefreshGuiState();
                }
            }
            catch (Exception exc)
            {
                Messages.Error(this, exc);
            }
            finally
            {
                registrationForm = null;
                Misc.CompactMemory();
            }
        }
        
        #endregion

        #region Event handlers for GUI components

        private void registerMenuItem_Click(object sender, EventArgs e)
        {
            ShowRegistrationDialog();
        }

        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowOptionDialog();
        }

        // Event handler for notify icon click event.
        // For right click event, it shows context menu.
        // For left click event, it shows option dialog.
        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // Left click opens the options dialog, right click shows the tray menu; other buttons
            // do nothing.
            switch (e.Button)
            {
                case MouseButtons.Left:
                    ShowOptionDialog();
                    break;
                case MouseButtons.Right:
                    trayMenu.Show();
                    break;
            }
        }

        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double click is handled the same way as a single click.
            notifyIcon_MouseClick(sender, e);
        }

        #endregion

        #region PopupMenu locating logic

        /// <summary>
        /// Returns the top-left point for a box of the given size in the primary screen's working
        /// area. Example: a 1920x1040 area and a 142x186 menu at Center give (960-71, 520-93) =
        /// (889, 427). Only the area's Width and Height are used, so points are measured from (0,
        /// 0); an unknown value throws.
        /// </summary>
        public Point ScreenPointLocation(ScreenPoint screenPoint, Size size)
        {
            Rectangle screenRect = Screen.PrimaryScreen.WorkingArea;
            int screenHalfWidth = screenRect.Width / 2;
            int screenHalfHeight = screenRect.Height / 2;

            switch (screenPoint)
            {
                case ScreenPoint.TopLeft:
                    return new Point(0, 0);
                case ScreenPoint.TopCenter:
                    return new Point(screenHalfWidth - (size.Width / 2), 0);
                case ScreenPoint.TopRight:
                    return new Point(screenRect.Width - size.Width, 0);
                case ScreenPoint.CenterLeft:
                    return new Point(0, screenHalfHeight - (size.Height / 2));
                case ScreenPoint.Center:
                    return new Point(screenHalfWidth - (size.Width / 2), screenHalfHeight - (size.Height / 2));
                case ScreenPoint.CenterRight:
                    return new Point(screenRect.Width - size.Width, screenHalfHeight - (size.Height / 2));
                case ScreenPoint.BottomLeft:
                    return new Point(0, screenRect.Height - (size.Height));
                case ScreenPoint.BottomCenter:
                    return new Point(screenHalfWidth - (size.Width / 2), screenRect.Height - (size.Height));
                case ScreenPoint.BottomRight:
                    return new Point(screenRect.Width - size.Width, screenRect.Height - (size.Height));
                default:
                    throw new InvalidOperationException("Invalide ScreenPointName");
            }
        }
        
        /// <summary>
        /// Closes each open dialog and clears its field; DoEvents then processes pending messages
        /// and Sleep(0) yields the thread's time slice.
        /// </summary>
        private void CloseAllDialogs()
        {
            if (optionsForm != null)
            {
                optionsForm.Close();
                optionsForm = null;
            }

            if (aboutForm != null)
            {
                aboutForm.Close();
                aboutForm = null;
            }

            if (registrationForm != null)
            {
                registrationForm.Close();
                registrationForm = null;
            }

            if (textInfoForm != null)
            {
                textInfoForm.Close();
                textInfoForm = null;
            }

            Application.DoEvents();
            System.Threading.Thread.Sleep(0);
        }

        #endregion

        #region Popup Menu logic

        public void ShowPopupMenu()
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                hwndActive = Entry.GetForegroundWindow();
                // Without a foreground window the menu is not shown at all.
                if (hwndActive == IntPtr.Zero)
                {
                    Trace.Error("No Foreground Window.");
                    return;
                }

                GetFocus();

                CloseAllDialogs();

                Trace.Info("Starting show popup menu...");

                // The Last Action item is usable only once a popup action has recorded a name.
                lastActionMenuItem.Enabled = lastActionName != null;
                // Placed by options.MenuLocation using the menu's current Size.
                popupMenu.Show(ScreenPointLocation(options.MenuLocation, popupMenu.Size));

                lastActionMenuItem.Select();

                Trace.Debug("Popup menu visible.");
            }
            catch (Exception exc)
            {
                Messages.Error(this, exc);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Shared Click handler for every generated item; the sender must be a ToolStripMenuItem
        /// whose Tag holds an Action. Focus goes back to hwndActive before the action runs.
        /// </summary>
        private void OnPopupAction(object obj, EventArgs args)
        {
            try
            {
                TakeFocus();

                Action action = (Action)((ToolStripMenuItem)obj).Tag;
                action.CallActionProc(options);

                // Actions in the "TextLab" category run but never become the last action.
                if (action.Category != "TextLab")
                {
                    lastActionName = action.Name;
                    Trace.Debug("Last Action Name: {0}.", lastActionName);
                }
            }
            catch (Exception exc)
            {
                Messages.Error(this, exc);
            }
            finally
            {
                Misc.CompactMemory();
            }
        }

        private void popupMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Runs however the menu closes, with or without a choice, so the form is hidden again.
            Hide();
            Misc.CompactMemory();
        }
        #endregion

        #region Helper methods

        public static int MaxLineRestriction { get; set; }

        public static String NagText(string usageFormatString, string nagFormatString, object param1)
        {
            // Returns null when registered, so callers show no usage text.
            if (Registrator.IsRegistered) return null;

            int usageCount;
            int totalTicks;
            Registrator.GetTrialInfo(out usageCount, out totalTicks);

            // Raised to 1 so the average below cannot divide by zero: usageCount 0 and totalTicks
            // 500 give {0}=1 and {3}=500. The format gets {0} usage count, {1} MaxTrialDayCount,
            // {2} totalTicks, {3} average per use, {4} param1.
            if (usageCount == 0) usageCount = 1;
            string format = Registrator.NeedNag ? nagFormatString : usageFormatString;
            return String.Format(format, usageCount, Registrator.MaxTrialDayCount, totalTicks, totalTicks / usageCount, param1);
        }

        public static void NavigateToAfterRegistrationPage()
        {
            System.Diagnostics.Process.Start(Properties.Resources.FeaturesAfterRegistration_Url);
        }

        public static void NavigateToRequestKeyPage()
        {
            // Mono 6 opens no web page through the shell on Linux; xdg-open does.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                System.Diagnostics.Process.Start("xdg-open", Properties.Resources.RequestKey_Url);
            else
                System.Diagnostics.Process.Start(Properties.Resources.RequestKey_Url);
        }

        #endregion
        #region ExecuteAction

        public void ExecuteLastExecutedAction()
        {
            if (lastActionName == null) return;
            Action action = actionSet.FindActionByName(lastActionName);
            // A name no longer in the action set, for example after the options dialog replaced
            // it, is cleared so later calls return at once.
            if (action == null)
            {
                lastActionName = null;
                return;
            }

            action.CallActionProc(options);
        }
        #endregion
        #region Audible feedback
        internal void PlaySound(UnmanagedMemoryStream soundResource)
        {
            // Does nothing when sounds are turned off in options.
            if (!options.PlaySounds) return;
            // Stopping first lets the stream be replaced; PlayLooping repeats until StopSound or
            // the next PlaySound.
            player.Stop();
            player.Stream = soundResource;
            player.PlayLooping();
        }

        internal void StopSound()
        {
            player.Stop();
        }
        #endregion

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same guard as the other dialogs: activate the open one instead of creating another.
            if (aboutForm != null)
            {
                aboutForm.Activate();
                return;
            }

            try
            {
                aboutForm = new AboutForm();
                aboutForm.ShowDialog(this);
            }
            catch (Exception exc)
            {
                Messages.Error(this, exc);
            }
            finally
            {
                // Cleared once the modal dialog returns or fails, so the next click opens a new
                // one.
                aboutForm = null;
                Misc.CompactMemory();
            }
        }

    }
}
