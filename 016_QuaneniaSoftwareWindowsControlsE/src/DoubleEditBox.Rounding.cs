using QuaneniaSoftware.Windows.Controls.Editors.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Editors
{
	public partial class DoubleEditBox
	{
		/// <summary>Gets or sets the decimal places a stepped value is rounded to; <c>null</c> leaves it as it is.</summary>
		public int? RoundingDecimalPlace { get; set; }

		/// <summary>
		/// Reads the text in the box's format; with <paramref name="canCoerce"/>, the value is brought
		/// within the box's bounds. Empty text is a <c>null</c> value.
		/// </summary>
		protected virtual bool TryConvertFromString(string text, bool canCoerce, out double? value)
		{
			if (!DoubleHelper.TryConvertFromString(text, DoubleHelper.GetResolvedFormat(this.Format, this.Culture), out value))
				return false;
			if (canCoerce && value.HasValue)
				value = this.Coerce(value.Value, this.Minimum, this.Maximum);
			return true;
		}

		/// <summary>The box's value stepped by the kind of change, within the box's bounds, steps, wrapping and rounding.</summary>
		protected virtual IncrementalChangeRequest<double?> CreateIncrementalChangeRequest(IncrementalChangeRequestKind kind)
		{
			var request = new IncrementalChangeRequest<double?>(kind, this.Value) { Minimum = this.Minimum, Maximum = this.Maximum, SmallChange = this.SmallChange, LargeChange = this.LargeChange, SpinWrapping = this.SpinWrapping, RoundingDecimalPlace = this.RoundingDecimalPlace };
			if (request.Value.HasValue)
				new DoublePart().ApplyIncrementalChange(request);
			return request;
		}
	}
}
