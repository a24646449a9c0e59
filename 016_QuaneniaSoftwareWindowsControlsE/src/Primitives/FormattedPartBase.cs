namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents a base implementation for a formatted part.
	/// </summary>
	internal abstract class FormattedPartBase<T> : PartBase<T>, IFormattedPart
	{
		private string format;

		/// <summary>
		/// Coerces the format.
		/// </summary>
		/// <param name="value">The value to coerce.</param>
		/// <returns>The coerced value.</returns>
		protected virtual string CoerceFormat(string value)
		{
			// The base keeps the format as given, and subclasses override this to normalize it.
			return value;
		}

		/// <summary>
		/// Gets or sets the format for the part.
		/// </summary>
		/// <value>
		/// The format for the part.
		/// </value>
		public string Format
		{
			get
			{
				return this.format;
			}
			set
			{
				// Every assignment passes through CoerceFormat, so Format reads back the coerced
				// string. For example, "y" assigned to a year part reads back as "%y".
				this.format = this.CoerceFormat(value);
			}
		}
	}
}
