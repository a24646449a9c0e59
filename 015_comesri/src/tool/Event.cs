/*
 * Holds one input event: a type code with a wheel count, or a key-down/up type with its key code
 * and character.
 */
namespace com.esri.tool
{
	class Event
	{
		internal const int KeyDown = 1;
		internal const int MouseVerticalWheel = 37;
		internal const int KeyUp = 2;

		/// <summary>
		/// Bit 24 lifts arrow codes above the char range, so casting them to char keeps only the
		/// low 16 bits: ARROW_UP becomes character 1.
		/// </summary>
		internal const int KEYCODE_BIT = 1 << 24;
		internal const int ARROW_UP = KEYCODE_BIT + 1;
		internal const int ARROW_DOWN = KEYCODE_BIT + 2;

		internal const char ESC = (char)27;

		internal readonly int type;
		internal readonly int count;
		internal readonly int keyCode = default(int);
		internal char character;

		internal Event(int type, int count)
		{
			this.type = type;
			this.count = count;
		}

		internal Event(int keyCode, bool up)
			: this(up ? KeyUp : KeyDown, 0)
		{
			this.keyCode = keyCode;
			character = (char)keyCode;
		}

		internal Event(char keyChar, bool up)
			: this(up ? KeyUp : KeyDown, 0)
		{
			this.keyCode = (int)keyChar;
			character = keyChar;
		}
	}
}
