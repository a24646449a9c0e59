namespace QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions
{
	/// <summary>
	/// The operation codes of a compiled mask pattern. The leaf node types of <see cref="RegexNodeType"/> carry the
	/// codes of the operations that match them, and the compiler's control codes carry the same values as the
	/// operations below; every code stays under the back-track flag (0x40).
	/// </summary>
	internal static class Operand
	{
		/// <summary>Matches one character (argument: the character).</summary>
		internal const int Chars = 0x01;
		/// <summary>Matches one character other than the argument.</summary>
		internal const int CharNegative = 0x02;
		/// <summary>Matches one character of a class (arguments: the lookup string and the original lookup string).</summary>
		internal const int CharClass = 0x03;
		/// <summary>Matches a string (argument: the string).</summary>
		internal const int String = 0x04;
		/// <summary>Matches a word character.</summary>
		internal const int Word = 0x05;
		/// <summary>Matches a character other than a word character.</summary>
		internal const int NotWord = 0x06;
		/// <summary>Matches a digit.</summary>
		internal const int Digit = 0x07;
		/// <summary>Matches a character other than a digit.</summary>
		internal const int NotDigit = 0x08;
		/// <summary>Matches a white-space character.</summary>
		internal const int Whitespace = 0x09;
		/// <summary>Matches a character other than white space.</summary>
		internal const int NotWhitespace = 0x0A;
		/// <summary>Matches a letter.</summary>
		internal const int Letter = 0x0B;
		/// <summary>Matches a character other than a letter.</summary>
		internal const int NotLetter = 0x0C;
		/// <summary>Matches a hexadecimal digit.</summary>
		internal const int HexDigit = 0x0D;
		/// <summary>Matches a character other than a hexadecimal digit.</summary>
		internal const int NotHexDigit = 0x0E;
		/// <summary>Tries the next operation, and on back-tracking the one at the argument.</summary>
		internal const int ContinueLongestMatch = 0x10;
		/// <summary>Ends a repeat whose body may match nothing.</summary>
		internal const int ForcedRepeatAllowEmptyRepeatEndSetup = 0x11;
		/// <summary>Starts a counted repeat that may run zero times (argument: the count to start from).</summary>
		internal const int AllowEmptyMinMaxRepeatStart = 0x12;
		/// <summary>Starts a counted repeat (argument: the count to start from).</summary>
		internal const int MinMaxRepeatStart = 0x13;
		/// <summary>Ends a counted repeat (arguments: the start of the body and the most repeats).</summary>
		internal const int MinMaxRepeatEnd = 0x14;
		/// <summary>Starts a repeat that may run zero times.</summary>
		internal const int AllowEmptyRepeatStart = 0x15;
		/// <summary>Marks the text position.</summary>
		internal const int GenericStart = 0x16;
		/// <summary>Ends a group marked by <see cref="GenericStart"/> (argument: the group number).</summary>
		internal const int LazyRepeatEndSetup = 0x17;
		/// <summary>Goes back to the marked text position.</summary>
		internal const int ForcedRepeatEndSetup = 0x18;
		/// <summary>Matches any character.</summary>
		internal const int AnyCharacter = 0x19;
		/// <summary>Matches any character but a line terminator.</summary>
		internal const int AnyCharacterSingleLine = 0x1A;
		/// <summary>Matches a line terminator.</summary>
		internal const int LineTerminator = 0x1B;
		/// <summary>Goes to the argument.</summary>
		internal const int Goto = 0x1C;
		/// <summary>Ends the pattern: the text matched.</summary>
		internal const int Match = 0x1D;
		/// <summary>Matches a white-space character as ECMAScript defines it.</summary>
		internal const int ECMASpace = 0x1E;
		/// <summary>Matches a character other than ECMAScript white space.</summary>
		internal const int ECMANotSpace = 0x1F;
		/// <summary>Matches nothing.</summary>
		internal const int Nothing = 0x20;
		/// <summary>Reads the text from right to left from here on.</summary>
		internal const int RightToLeft = 0x21;
		/// <summary>Reads the text from left to right from here on.</summary>
		internal const int ForceLeftToRight = 0x22;
		/// <summary>Starts an alternative.</summary>
		internal const int AlternationBranch = 0x30;
		/// <summary>Ends an alternative.</summary>
		internal const int AlternationBranchEnd = 0x31;
	}
}
