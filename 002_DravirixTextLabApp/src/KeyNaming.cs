/*
 * Translates between Windows Forms key codes and the display names used for hotkeys, using one
 * static table of name and key pairs. GetHotKeyString builds a label such as "Ctrl+Alt+F5" by
 * prefixing modifier names to the result of KeyName. SimpleKeyNames lists the table's names, and
 * ToKey maps a chosen name back to its key. ToKey and KeyName are linear scans that return the
 * first matching entry, so table order decides which entry wins, and no method changes the table.
 */
using System;
using System.Windows.Forms;
using Dravirix.WinApi;

namespace Dravirix.TextLab.App
{
	internal static class KeyNaming
	{
		/// <summary>
		/// Pairs one display name with one key code; entries are only created in the table
		/// initializer below.
		/// </summary>
		private class KeyItem
		{
			public string Name { get; set; }
			public Keys Key { get; set; }
		}
		/// <summary>
		/// Entry order matters: SimpleKeyNames returns names in this order, and ToKey and KeyName
		/// stop at the first match. Keys here are plain key codes without the Control, Shift or Alt
		/// modifier bits, because KeyName compares the whole Keys value.
		/// </summary>
		private static readonly KeyItem[] simpleKeys =
		{
			new KeyItem() { Name = ",", Key = Keys.Oemcomma },
			new KeyItem() { Name = ".", Key = Keys.OemPeriod },
			new KeyItem() { Name = "?", Key = Keys.OemQuestion },
			new KeyItem() { Name = "~", Key = Keys.Oemtilde },
			new KeyItem() { Name = "|", Key = Keys.OemPipe },
			new KeyItem() { Name = "\"", Key = Keys.OemQuotes },
			new KeyItem() { Name = ";", Key = Keys.OemSemicolon },
			new KeyItem() { Name = "]", Key = Keys.OemCloseBrackets },
			new KeyItem() { Name = "[", Key = Keys.OemOpenBrackets },
			
			new KeyItem() { Name = "Plus", Key = Keys.Oemplus },
			new KeyItem() { Name = "Minus", Key = Keys.OemMinus },
			new KeyItem() { Name = "NumPad  /", Key = Keys.Divide },
			new KeyItem() { Name = "NumPad  *", Key = Keys.Multiply },
			new KeyItem() { Name = "NumPad  /", Key = Keys.Divide },
			new KeyItem() { Name = "NumPad  Plus", Key = Keys.Add },
			new KeyItem() { Name = "NumPad  -", Key = Keys.Subtract },
			
			new KeyItem() { Name = "NumPad 0", Key = Keys.NumPad0 },
			new KeyItem() { Name = "NumPad 1", Key = Keys.NumPad1 },
			new KeyItem() { Name = "NumPad 2", Key = Keys.NumPad2 },
			new KeyItem() { Name = "NumPad 3", Key = Keys.NumPad3 },
			new KeyItem() { Name = "NumPad 4", Key = Keys.NumPad4 },
			new KeyItem() { Name = "NumPad 5", Key = Keys.NumPad5 },
			new KeyItem() { Name = "NumPad 6", Key = Keys.NumPad6 },
			new KeyItem() { Name = "NumPad 7", Key = Keys.NumPad7 },
			new KeyItem() { Name = "NumPad 8", Key = Keys.NumPad8 },
			new KeyItem() { Name = "NumPad 9", Key = Keys.NumPad9 },

			new KeyItem() { Name = "Backspace", Key = Keys.Back },
			new KeyItem() { Name = "Tab", Key = Keys.Tab }, 
			new KeyItem() { Name = "Enter", Key = Keys.Return },
			new KeyItem() { Name = "CapsLock", Key = Keys.Capital },
			new KeyItem() { Name = "Escape", Key = Keys.Escape },
			new KeyItem() { Name = "Space", Key = Keys.Space },
			new KeyItem() { Name = "PageUp", Key = Keys.Prior },
			new KeyItem() { Name = "PageDown", Key = Keys.Next },
			new KeyItem() { Name = "End", Key = Keys.End },
			new KeyItem() { Name = "Home", Key = Keys.Home },
			new KeyItem() { Name = "Insert", Key = Keys.Insert },
			new KeyItem() { Name = "Delete", Key = Keys.Delete },
			new KeyItem() { Name = "Left", Key = Keys.Left },
			new KeyItem() { Name = "Up", Key = Keys.Up },
			new KeyItem() { Name = "Right", Key = Keys.Right },
			new KeyItem() { Name = "Down", Key = Keys.Down },
			new KeyItem() { Name = "NumLock", Key = Keys.NumLock },
			new KeyItem() { Name = "ScrollLock", Key = Keys.Scroll },
			new KeyItem() { Name = "PrintScreen", Key = Keys.Snapshot },
			new KeyItem() { Name = "Pause/Break", Key = Keys.Pause },
			
			new KeyItem() { Name = "0", Key = Keys.D0 },
			new KeyItem() { Name = "1", Key = Keys.D1 },
			new KeyItem() { Name = "2", Key = Keys.D2 },
			new KeyItem() { Name = "3", Key = Keys.D3 },
			new KeyItem() { Name = "4", Key = Keys.D4 },
			new KeyItem() { Name = "5", Key = Keys.D5 },
			new KeyItem() { Name = "6", Key = Keys.D6 },
			new KeyItem() { Name = "7", Key = Keys.D7 },
			new KeyItem() { Name = "8", Key = Keys.D8 },
			new KeyItem() { Name = "9", Key = Keys.D9 },
			new KeyItem() { Name = "A", Key = Keys.A },
			new KeyItem() { Name = "B", Key = Keys.B },
			new KeyItem() { Name = "C", Key = Keys.C },
			new KeyItem() { Name = "D", Key = Keys.D },
			new KeyItem() { Name = "E", Key = Keys.E },
			new KeyItem() { Name = "F", Key = Keys.F },
			new KeyItem() { Name = "G", Key = Keys.G },
			new KeyItem() { Name = "H", Key = Keys.H },
			new KeyItem() { Name = "I", Key = Keys.I },
			new KeyItem() { Name = "J", Key = Keys.J },
			new KeyItem() { Name = "K", Key = Keys.K },
			new KeyItem() { Name = "L", Key = Keys.L },
			new KeyItem() { Name = "M", Key = Keys.M },
			new KeyItem() { Name = "N", Key = Keys.N },
			new KeyItem() { Name = "O", Key = Keys.O },
			new KeyItem() { Name = "P", Key = Keys.P },
			new KeyItem() { Name = "Q", Key = Keys.Q },
			new KeyItem() { Name = "R", Key = Keys.R }, 
			new KeyItem() { Name = "S", Key = Keys.S }, 
			new KeyItem() { Name = "T", Key = Keys.T }, 
			new KeyItem() { Name = "U", Key = Keys.U }, 
			new KeyItem() { Name = "V", Key = Keys.V }, 
			new KeyItem() { Name = "W", Key = Keys.W }, 
			new KeyItem() { Name = "X", Key = Keys.X },
			new KeyItem() { Name = "Y", Key = Keys.Y },
			new KeyItem() { Name = "Z", Key = Keys.Z },

			new KeyItem() { Name = "NumPad 0", Key = Keys.NumPad0 },
			new KeyItem() { Name = "NumPad 1", Key = Keys.NumPad1 },
			new KeyItem() { Name = "NumPad 2", Key = Keys.NumPad2 },
			new KeyItem() { Name = "NumPad 3", Key = Keys.NumPad3 },
			new KeyItem() { Name = "NumPad 4", Key = Keys.NumPad4 },
			new KeyItem() { Name = "NumPad 5", Key = Keys.NumPad5 },
			new KeyItem() { Name = "NumPad 6", Key = Keys.NumPad6 },
			new KeyItem() { Name = "NumPad 7", Key = Keys.NumPad7 },
			new KeyItem() { Name = "NumPad 8", Key = Keys.NumPad8 },
			new KeyItem() { Name = "NumPad 9", Key = Keys.NumPad9 },
			
			new KeyItem() { Name = "F1", Key = Keys.F1 },
			new KeyItem() { Name = "F2", Key = Keys.F2 },
			new KeyItem() { Name = "F3", Key = Keys.F3 },
			new KeyItem() { Name = "F4", Key = Keys.F4 },
			new KeyItem() { Name = "F5", Key = Keys.F5 },
			new KeyItem() { Name = "F6", Key = Keys.F6 },
			new KeyItem() { Name = "F7", Key = Keys.F7 },
			new KeyItem() { Name = "F8", Key = Keys.F8 },
			new KeyItem() { Name = "F9", Key = Keys.F9 },
			new KeyItem() { Name = "F10", Key = Keys.F10 },
			new KeyItem() { Name = "F11", Key = Keys.F11 },
			new KeyItem() { Name = "F12", Key = Keys.F12 }
		};
		
		public static string GetHotKeyString(KeyModifiers modifiers, Keys keys)
		{
			// Modifier prefixes always come out in the fixed order Ctrl, Alt, Shift, Win, whatever
			// flags are set; for example Shift|Control with Keys.F5 gives "Ctrl+Shift+F5". If
			// KeyName returns null because the key is not in the table, string concatenation
			// treats it as empty, so the result ends with the last prefix, such as "Ctrl+", or is
			// an empty string when no modifiers are set either.
			string hotKeyStr =
				(((modifiers & KeyModifiers.Control) != 0) ? "Ctrl+" : "") +
				(((modifiers & KeyModifiers.Alt) != 0) ? "Alt+" : "") +
				(((modifiers & KeyModifiers.Shift) != 0) ? "Shift+" : "") +
				(((modifiers & KeyModifiers.Windows) != 0) ? "Win+" : "") +
				KeyName(keys);
			
			return hotKeyStr;
		}
		
		public static string[] SimpleKeyNames()
	    {
			// One slot per table entry, so the array length always equals the table length and
			// index i holds the name of entry i.
			string[] keyNames = new String[simpleKeys.Length];
			
			for (int i = 0; i < simpleKeys.Length; i++)
			    keyNames[i] = simpleKeys[i].Name;
			
			return keyNames;
	    }
		
		/// <summary>
		/// Returns the System.Windows.Forms.Keys enum object of a given simple key name ("UpArrow" etc...)
		/// </summary>
		/// <param name="simpleKeyName">Simple key name ("UpArrow" etc...)</param>
		/// <returns>See description.</returns>
		public static Keys ToKey(string simpleKeyName)
		{
			// The comparison is an exact, case-sensitive ordinal match, so the name must be
			// spelled as in the table, including the double space in the keypad operator names;
			// "a" does not find Keys.A.
			for (int i = 0; i < simpleKeys.Length; i++)
				if (simpleKeys[i].Name == simpleKeyName)
					return simpleKeys[i].Key;
			
			// Keys.None signals an unknown name; nothing is thrown, so callers must check for it
			// themselves.
			return Keys.None;
		}
		
		public static string KeyName(Keys simpleKey)
	    {
			// Matches the whole enum value, so a Keys value carrying modifier bits such as
			// Keys.Control | Keys.A finds no entry and falls through to null.
			for (int i = 0; i < simpleKeys.Length; i++)
				if (simpleKeys[i].Key == simpleKey)
					return simpleKeys[i].Name;
			
			// A null here becomes an empty key part in GetHotKeyString rather than an error.
			return null;
	    }
	}
}
