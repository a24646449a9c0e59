using System;

namespace QuaneniaSoftware.Text {

	/// <summary>
	/// A range of a text, from a start offset to an end offset (an empty range marks one offset).
	/// </summary>
	public struct TextRange {

		/// <summary>Initializes an empty range at an offset.</summary>
		public TextRange(int offset) : this(offset, offset) {
		}

		/// <summary>Initializes a range between two offsets.</summary>
		public TextRange(int startOffset, int endOffset) {
			this.StartOffset = Math.Min(startOffset, endOffset);
			this.EndOffset = Math.Max(startOffset, endOffset);
		}

		public int StartOffset { get; }
		public int EndOffset { get; }
		public int Length => this.EndOffset - this.StartOffset;
		public bool IsZeroLength => this.Length == 0;

		public bool Contains(int offset) => offset >= this.StartOffset && offset <= this.EndOffset;
	}
}
