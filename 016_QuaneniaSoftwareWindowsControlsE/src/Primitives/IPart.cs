namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	using System.Collections.Generic;
	using System.Globalization;

	/// <summary>
	/// One part of the text of a part edit box, such as the day of a date or a literal between two
	/// parts: where it starts in the text, how long it is and what text it holds.
	/// </summary>
	internal interface IPart
	{
		/// <summary>Gets whether the user can edit the part.</summary>
		bool IsEditable { get; }

		/// <summary>Gets whether the part is fixed text.</summary>
		bool IsLiteral { get; }

		/// <summary>Gets whether the part may be left out of the text.</summary>
		bool IsOptional { get; }

		/// <summary>Gets or sets the length of the part in the text.</summary>
		int Length { get; set; }

		/// <summary>Gets or sets where the part starts in the text.</summary>
		int StartOffset { get; set; }

		/// <summary>Gets or sets the text of the part.</summary>
		string StringValue { get; set; }

		/// <summary>
		/// Reads the part from <paramref name="text"/> at <paramref name="startOffset"/>; on success
		/// <paramref name="offset"/> is where the part ends.
		/// </summary>
		bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset);
	}

	/// <summary>A part whose text follows a format string.</summary>
	internal interface IFormattedPart
	{
		/// <summary>Gets or sets the format of the part.</summary>
		string Format { get; set; }
	}

	/// <summary>A part whose value can be stepped up and down (spun).</summary>
	/// <typeparam name="T">The type of the value.</typeparam>
	internal interface ISpinnablePart<T>
	{
		/// <summary>Applies the step the request asks for to its value; returns whether the value changed.</summary>
		bool ApplyIncrementalChange(IncrementalChangeRequest<T> request);
	}
}
