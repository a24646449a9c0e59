namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents a delimiter literal editor part.
	/// </summary>
	internal class DelimiterLiteralPart : LiteralPart
	{
		/// <summary>
		/// Gets a value indicating whether the part represents a delimiter.
		/// </summary>
		/// <value>
		///   <b>true</b> if the part represents a delimiter; otherwise, <b>false</b>.
		/// </value>
		public override bool IsDelimiter
		{
			// Always true; reporting itself as a delimiter is all this class adds to LiteralPart.
			get
			{
				return true;
			}
		}

	}
}
