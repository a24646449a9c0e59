namespace QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions
{
	/// <summary>
	/// Reads the characters of a string.
	/// </summary>
	internal class StringTextBufferReader : ITextBufferReader
	{
		private readonly string text;

		/// <summary>Initializes a reader at the start of the text.</summary>
		public StringTextBufferReader(string text)
		{
			this.text = text ?? string.Empty;
		}

		/// <inheritdoc/>
		public bool IsAtEnd => this.Offset >= this.text.Length;

		/// <inheritdoc/>
		public bool IsAtStart => this.Offset <= 0;

		/// <inheritdoc/>
		public int Length => this.text.Length;

		/// <inheritdoc/>
		public int Offset { get; set; }

		/// <inheritdoc/>
		public int OffsetDelta => 0;

		/// <inheritdoc/>
		public char Peek() => this.IsAtEnd ? MaskRegexCode.NullChar : this.text[this.Offset];

		/// <inheritdoc/>
		public char PeekReverse() => this.IsAtStart ? MaskRegexCode.NullChar : this.text[this.Offset - 1];

		/// <inheritdoc/>
		public char Read()
		{
			char ch = this.Peek();
			if (!this.IsAtEnd)
				this.Offset++;
			return ch;
		}

		/// <inheritdoc/>
		public char ReadReverse()
		{
			char ch = this.PeekReverse();
			if (!this.IsAtStart)
				this.Offset--;
			return ch;
		}
	}
}
