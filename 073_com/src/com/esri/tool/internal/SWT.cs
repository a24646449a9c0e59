/*
 * Holds only event and key constants, plus an empty constructor.
 */
using IKVM.Attributes;
using System.Runtime.CompilerServices;

namespace com.esri.tool.@internal
{
	[Modifiers(Modifiers.Super, true)]
	internal class SWT : java.lang.Object
	{
		public const int KeyDown = 1;

		public const int MouseVerticalWheel = 37;

		public const int KeyUp = 2;

		public const int KEYCODE_BIT = 16777216;

		/// <summary>
		/// Equals KEYCODE_BIT (2 to the 24th) plus 1, and ARROW_DOWN is KEYCODE_BIT plus 2, so both
		/// have that bit set.
		/// </summary>
		public const int ARROW_UP = 16777217;

		public const int ARROW_DOWN = 16777218;

		public const char ESC = '\u001B';

		[LineNumberTable(3)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SWT()
		{
		}
	}
}
