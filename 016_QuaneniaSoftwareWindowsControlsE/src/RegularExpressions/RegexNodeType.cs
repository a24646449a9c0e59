namespace QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions
{
	/// <summary>
	/// The kinds of node of a parsed mask pattern. A leaf kind carries the code of the operation that matches it
	/// (<see cref="Operand"/>); Word through NonWhitespace stay contiguous, and every kind stays under 0x40 so that
	/// the compiler can add its before-child and after-child flags.
	/// </summary>
	internal enum RegexNodeType
	{
		/// <summary>One character.</summary>
		SingleChar = Operand.Chars,
		/// <summary>Any character but a new line.</summary>
		AnyCharNotNewLine = Operand.CharNegative,
		/// <summary>A character class.</summary>
		Set = Operand.CharClass,
		/// <summary>A literal string.</summary>
		SingleString = Operand.String,
		/// <summary>A word character (\w).</summary>
		Word = Operand.Word,
		/// <summary>A character other than a word character (\W).</summary>
		NonWord = Operand.NotWord,
		/// <summary>A digit (\d).</summary>
		Digit = Operand.Digit,
		/// <summary>A character other than a digit (\D).</summary>
		NonDigit = Operand.NotDigit,
		/// <summary>A white-space character (\s).</summary>
		Whitespace = Operand.Whitespace,
		/// <summary>A character other than white space (\S).</summary>
		NonWhitespace = Operand.NotWhitespace,
		/// <summary>Children matched one after the other.</summary>
		Concatenate = 0x20,
		/// <summary>Children tried one after the other until one matches.</summary>
		Alternate = 0x21,
		/// <summary>A child repeated between a minimum and a maximum number of times.</summary>
		Loop = 0x22,
		/// <summary>A capturing group.</summary>
		Capture = 0x23,
		/// <summary>A group that doesn't capture.</summary>
		Group = 0x24,
		/// <summary>A comment; it matches nothing.</summary>
		CommentGroup = 0x25,
		/// <summary>A positive look-ahead.</summary>
		PositiveLookahead = 0x26,
		/// <summary>A negative look-ahead.</summary>
		NegativeLookahead = 0x27,
		/// <summary>A positive look-behind.</summary>
		PositiveLookbehind = 0x28,
		/// <summary>A negative look-behind.</summary>
		NegativeLookbehind = 0x29,
		/// <summary>A back-reference to a group.</summary>
		BackreferenceGroup = 0x2A,
	}
}
