using System.Diagnostics.CodeAnalysis;

namespace QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions
{
	/// <summary>
	/// Contains the result of a mask match.
	/// </summary>
	internal class MaskMatchResult
	{
		/// <summary>
		/// Gets the editable text that matches the pattern.
		/// </summary>
		/// <value>The editable text that matches the pattern.</value>
		public string EditableText { get { return (this.MatchedText + this.PromptText); } }

		/// <summary>
		/// Gets or sets the original input text.
		/// </summary>
		/// <value>The original input text.</value>
		public string InputText { get; set; }

		/// <summary>
		/// Gets or sets a value that indicates whether the entire pattern was matched.
		/// </summary>
		/// <value><c>true</c> if the entire pattern was matched; otherwise, <c>false</c>.</value>
		public bool IsMatch { get; set; }

		/// <summary>
		/// Gets or sets a value that indicates whether a partial match was found.
		/// </summary>
		/// <value><c>true</c> if a partial match was found; otherwise, <c>false</c>.</value>
		public bool IsPartialMatch { get; set; }

		/// <summary>
		/// Gets or sets the offsets within the <see cref="EditableText"/> of the pattern's unescaped literal characters.
		/// </summary>
		/// <value>The offsets within the <see cref="EditableText"/> of the pattern's unescaped literal characters.</value>
		/// <remarks>
		/// An offset is the index within the <see cref="EditableText"/> immediately preceding the literal character.
		/// </remarks>
		public int[] LiteralOffsets { get; set; }

		/// <summary>
		/// Gets or sets the matched text.
		/// </summary>
		/// <value>The matched text.</value>
		public string MatchedText { get; set; }

		/// <summary>
		/// Gets or sets the prompt text.
		/// </summary>
		/// <value>The prompt text.</value>
		public string PromptText { get; set; }
	}
}
