/*
 * Holds a key plus modifier combination that raises a property-change notification on every
 * assignment and renders itself as readable text such as "Ctrl+Shift+Num 5". ToString writes the
 * set modifiers in a fixed Ctrl, Alt, Shift order, each followed by "+", then adds a key name.
 */
using GalaSoft.MvvmLight;
using DorlanoScan.Core;
using System;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using System.Windows.Input;

namespace BrileRa.Hotkeys {
	public class HotKey : ObservableObject {
		// Properties

		public Keys Key {
			get => _key;
			set {
				_key = value;
				RaisePropertyChanged(() => Key);
			}
		}

		public Modifiers Modifiers {
			get => _modifiers;
			set {
				_modifiers = value;
				RaisePropertyChanged(() => Modifiers);
			}
		}


		// Constructors

		public HotKey(Keys Key, Modifiers Modifiers) {
			// Assigning through the properties rather than the fields means notifications fire
			// during construction too.
			this.Key = Key;
			this.Modifiers = Modifiers;
		}


		// Private

        private Keys _key;
        private Modifiers _modifiers;


		// Methods

        public void Change(Keys NewKey, Modifiers NewModifiers) {
			// Listeners get two separate notifications and briefly see the new key with the old
			// modifiers.
			Key = NewKey;
			Modifiers = NewModifiers;
		}
		public override string ToString() {
			var complete = "";

			if (Modifiers.HasFlag(Modifiers.CTRL))
				complete = (complete + "Ctrl") + "+";

			if (Modifiers.HasFlag(Modifiers.ALT))
				complete = (complete + "Alt") + "+";

			if (Modifiers.HasFlag(Modifiers.SHIFT))
				complete = (complete + "Shift") + "+";

			// A few keys get fixed names, and digit keys print their offset from the base key,
			// e.g. Keys.D7 minus Keys.D0 gives 7.
			if (Key == Keys.Back)
				complete = complete + "Backspace";
			else if (Key == Keys.Return)
				complete = complete + "Enter";
			else if (Key == Keys.CapsLock)
				complete = complete + "CapsLock";
			else if (Key == Keys.PageDown)
				complete = complete + "PageDown";
			else if (Key == Keys.Scroll)
				complete = complete + "ScrLk";
			else if (Key >= Keys.D0 && Key <= Keys.D9)
				complete = complete + ((int) Key - (int) Keys.D0);
			else if (Key >= Keys.NumPad0 && Key <= Keys.NumPad9)
				complete = complete + "Num " + ((int) Key - (int) Keys.NumPad0);
			else
				complete = complete + addSpacesToSentence(Key);

			return complete;
		}


        /// <summary>
        /// Splits the enum name before each capital after the first character, so "PageUp" becomes
        /// "Page Up".
        /// </summary>
        String addSpacesToSentence(Keys c) {
	        string original = c.ToString();

	        StringBuilder newText = new StringBuilder();
	        for(int i=0; i<original.Length; i++) {
	            if(i>0 && Char.IsUpper(original[i])) {
	                newText.Append(" " + original[i]);                
	            }else{
	                newText.Append(original[i]);
	            }               
	        }
	        return newText.ToString();                
        }
    }
}
