namespace QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions
{
	/// <summary>
	/// Reads the characters of a text forwards or backwards from an offset.
	/// </summary>
	internal interface ITextBufferReader
	{
		/// <summary>Gets whether the offset is at the end of the text.</summary>
		bool IsAtEnd { get; }

		/// <summary>Gets whether the offset is at the start of the text.</summary>
		bool IsAtStart { get; }

		/// <summary>Gets the length of the text.</summary>
		int Length { get; }

		/// <summary>Gets or sets the offset of the next character read forwards.</summary>
		int Offset { get; set; }

		/// <summary>Gets the amount added to <see cref="Offset"/> to get the number of characters a backward read may still take.</summary>
		int OffsetDelta { get; }

		/// <summary>Returns the character at the offset without moving, or the null character at the end.</summary>
		char Peek();

		/// <summary>Returns the character before the offset without moving, or the null character at the start.</summary>
		char PeekReverse();

		/// <summary>Returns the character at the offset and moves past it.</summary>
		char Read();

		/// <summary>Returns the character before the offset and moves back over it.</summary>
		char ReadReverse();
	}
}
