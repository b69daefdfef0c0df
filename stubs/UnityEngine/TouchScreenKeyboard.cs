// Stands in for the engine's on-screen keyboard. Nothing shows it: the host or a test finds the one
// open through Opened, types by setting text and closes it by setting done or wasCanceled.
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		bool bDone;
		bool bCanceled;

		public string text;
		public bool active;

		/// <summary>Host-facing: the keyboard opened last.</summary>
		public static TouchScreenKeyboard Opened { get; private set; }

		/// <summary>True once the player finished with Done; this closes the keyboard.</summary>
		public bool done
		{
			get { return bDone; }
			set
			{
				bDone = value;
				if (value)
					active = false;
			}
		}

		/// <summary>True once the player cancelled; this closes the keyboard.</summary>
		public bool wasCanceled
		{
			get { return bCanceled; }
			set
			{
				bCanceled = value;
				if (value)
					active = false;
			}
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			TouchScreenKeyboard keyboard = new TouchScreenKeyboard();
			keyboard.text = text;
			keyboard.active = true;
			Opened = keyboard;
			return keyboard;
		}
	}
}
