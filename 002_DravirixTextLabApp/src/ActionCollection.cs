using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dravirix.Util;
using Dravirix.WinApi;

namespace Dravirix.TextLab.App
{
	/// <summary>
	/// Holds the actions and hands out hotkey ids from a running counter shared by every
	/// registration path.
	/// </summary>
	public class ActionCollection
	{
		/// <summary>
		/// Next id to pass to RegisterHotKey; it advances only after a registration succeeds and
		/// returns to 0 only in UnregisterAllHotKeys.
		/// </summary>
		private int nextHotKeyIndex;

		// Collection of actions
		public List<Action> Items { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionCollection"/> class.
		/// </summary>
		public ActionCollection() { Items = new List<Action>(); }

		/// <summary>
		/// Registers all hotkeys to the window
		/// </summary>
		/// <param name="hwnd">Window handle</param>
		public void RegisterAllHotKeys (IntPtr hwnd)
		{
			// Each action gets the next free id in list order, so ids follow the order of Items
			// only right after a full unregister.
			foreach (var a in Items)
			{
				try
				{
					// If this throws, the counter is not advanced, so the failed action's id is
					// reused by the next action.
					a.RegisterHotKey(hwnd, nextHotKeyIndex);
					nextHotKeyIndex++;
				}
				catch
				{
					// It's hard to test whether hotkeys get removed properly when the program terminates,
					// since Windows keeps a counter of how many times the hotkey is registered, and simply
					// decrements it each time the process exits.  It's fine.
					a.HotKeyEnabled = false;
				}
			}
			Trace.Info("All Hot Keys reregistered.");
		}

		/// <summary>
		/// Unregisters all hotkeys from the window
		/// </summary>
		/// <param name="hwnd">A window's handle.</param>
		public void UnregisterAllHotKeys (IntPtr hwnd)
		{
			// A failure on one action is logged and the loop goes on, so the remaining hotkeys are
			// still released.
			foreach (var a in Items)
			{
				try
				{
					a.UnregisterHotKey(hwnd);
				}
				catch (Exception ex)
				{
                    Trace.Error(ex);
				}
			}
			// Ids may be handed out from 0 again only once every action has been unregistered.
			nextHotKeyIndex = 0;
			Trace.Info("All Hot Keys unregistered.");
		}

        /// <summary>
        /// Finds the action by its hotkey index and 
        /// calls its action procedure.
        /// </summary>
        /// <param name="hotkeyIdx">The hotkey index.</param>
        /// <param name="options">The options.</param>
		public void FindAndCallAction(int hotkeyIdx, Options options)
		{
			foreach (var a in Items)
			{
                // An action that is assigned but disabled never matches, even if its HotKeyId
                // still equals the incoming index.
                if (a.HotKeyAssigned && a.HotKeyEnabled && a.HotKeyId == hotkeyIdx)
				{
					a.CallActionProc(options);
					return;
				}
			}
			// Reached when no enabled action has this id, so callers must expect an exception
			// rather than a silent no-op.
			throw new ArgumentOutOfRangeException("hotkeyIdx");
		}
		
		/// <summary>
		/// Clones the collection into a separated object
		/// </summary>
		/// <returns>The collection cloned</returns>
		public ActionCollection Clone()
		{
			var actc = new ActionCollection();
			foreach(var itema in Items)
			{
				// Each action is cloned on its own; the copy starts with its counter at 0, not at
				// this collection's value.
				actc.Items.Add(itema.Clone());
			}
			return actc;
		}

		#region Helpers

		/// <summary>
		/// Finds the action by its name
		/// </summary>
		/// <param name="actionName">Action name</param>
		/// <returns>The action object found</returns>
		public Action FindActionByName(string actionName)
		{
			foreach(var action in Items)
			{
				// Exact, case-sensitive match; the first action with that name wins and null means
				// none.
				if (action.Name == actionName)
					return action;
			}
			return null;
		}
		
		// State property

		/// <summary>
		/// Gets a value indicating whether the <see cref="ActionCollection"/> contains <see cref="Action">Action</see>
		/// of external type
		/// </summary>
		/// <value>
		/// 	<c>true</c> if contains external action; otherwise, <c>false</c>.
		/// </value>
		public bool ContainsExternalActions
		{
			get {
					foreach (Action a in Items)
					{
						if (a.External)
							return true;
					}
					return false;
				}
		}
		
		/// <summary>
		/// Gets the action last executed object.
		/// </summary>
		/// <returns>The action found in the collection, if not found a new exception is thrown</returns>
		public Action GetActionLastExecuted()
		{
			// Gets the last action executed
			Action last = FindActionByName("Repeat Action");
			
			// The collection is expected to always contain an action named "Repeat Action";
			// without it this throws.
			if (last == null)
			    throw new Exception("Can't find RepeateAction action.");

			return last;
		}
		#endregion
		
		#region Shortcuts Manger methods
		
		/// <summary>
		/// Unassigns hotkey.
		/// </summary>
		/// <param name="hwnd">Handle of the window this hotkey is linked to.</param>
		/// <param name="action">The action.</param>
		public static void UnassignHotkey(IntPtr hwnd, Action action)
		{
			// The registration is released first, so the window stops receiving this hotkey before
			// its keys are cleared.
			action.UnregisterHotKey(hwnd);
			action.HotKeyAssigned = false;
			action.HotKeyEnabled = false;
			action.KeyModifiers = 0;
			action.Keys = Keys.None;
		}

        /// <summary>
        /// Assigns and activates hotkey.
        /// </summary>
        /// <param name="hwnd">Handle of the window this hotkey is linked to.</param>
        /// <param name="action">The action.</param>
        /// <param name="keyModifiers">The key modifiers.</param>
        /// <param name="keys">The keys.</param>
        /// <param name="activate">If set to <c>true</c> activate; otherwise it won't.</param>
        /// <returns>
        /// True if it activated correctly.
        /// </returns>
        public bool AssignAndActivateHotkey(
			IntPtr hwnd, Action action, KeyModifiers keyModifiers, Keys keys, bool activate)
        {
			// Any earlier registration is dropped so the action never holds two ids at once.
			action.UnregisterHotKey(hwnd);
			action.HotKeyAssigned = true;
			action.HotKeyEnabled = activate;
			action.KeyModifiers = keyModifiers;
			action.Keys = keys;
			
			if (activate)
			{
				try
				{
					// A failed registration, for example a combination already taken, leaves the
					// keys assigned but disabled.
					action.RegisterHotKey(hwnd, nextHotKeyIndex);
					nextHotKeyIndex++;
				}
				catch (Exception) // Not critical to not be able to register
				{
					action.HotKeyEnabled = false;
				}
			}
			// True when no activation was asked for, or when it was asked for and registration
			// succeeded.
			return !activate || action.HotKeyEnabled;
		}

		/// <summary>
		/// Turns an already assigned hotkey on or off without changing its keys; same return rule
		/// as AssignAndActivateHotkey.
		/// </summary>
		public bool ActivateHotkey(IntPtr hwnd, Action action, bool activate)
		{
			action.UnregisterHotKey(hwnd);
			action.HotKeyEnabled = activate;
			
			if (activate)
			{
				try
				{
					action.RegisterHotKey(hwnd, nextHotKeyIndex);
					nextHotKeyIndex++;
				}
				catch (Exception) // Not critical to not be able to register
				{
					action.HotKeyEnabled = false;
				}
			}
			return !activate || action.HotKeyEnabled;
		}
		#endregion

        /// <summary>
        /// Writes a string to the trace.
        /// Used for nUnit/debug purposes only.
        /// </summary>
        /// <param name="title">The text to output as title of the section.</param>
        public void WriteTrace(string title)
		{
			// writes the title
			Trace.Info(Environment.NewLine + title);
			
			// Iterate on actions
			int i = 0;
			foreach (var action in Items)
			{
				Trace.Info(string.Format("{0} {1}", i, action));
				i++;
			}
			Trace.Info(Environment.NewLine);
		}
	}
}
