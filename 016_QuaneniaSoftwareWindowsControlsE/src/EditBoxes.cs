using System;
using System.Globalization;
using QuaneniaSoftware.Windows.Controls.Editors.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Editors
{
	/// <summary>An edit box for an <see cref="int"/> value.</summary>
	public class Int32EditBox : PartEditBoxBase<int>
	{
		/// <summary>Identifies the <see cref="IsThousandsSeparated"/> dependency property.</summary>
		public static readonly System.Windows.DependencyProperty IsThousandsSeparatedProperty = System.Windows.DependencyProperty.Register(nameof(IsThousandsSeparated), typeof(bool), typeof(Int32EditBox),
			new System.Windows.FrameworkPropertyMetadata(false));

		/// <summary>Gets or sets whether the default format groups thousands ("N0" rather than "D").</summary>
		public bool IsThousandsSeparated
		{
			get => (bool)GetValue(IsThousandsSeparatedProperty);
			set => SetValue(IsThousandsSeparatedProperty, value);
		}

		private string ResolveFormat(string format) => Int32Helper.GetResolvedFormat(format ?? (this.IsThousandsSeparated ? "N0" : null), this.Culture);

		/// <inheritdoc/>
		protected override string ConvertToString(int? value, string format) => Int32Helper.ConvertToString(value, this.ResolveFormat(format));

		/// <inheritdoc/>
		protected override bool TryConvertFromString(string text, string format, out int? value) => Int32Helper.TryConvertFromString(text, this.ResolveFormat(format), out value);

		/// <inheritdoc/>
		protected override int Coerce(int value, int? minimum, int? maximum) => Int32Helper.Range(value, minimum ?? int.MinValue, maximum ?? int.MaxValue);

		/// <inheritdoc/>
		protected override int Spin(int value, IncrementalChangeRequestKind kind)
		{
			var request = new IncrementalChangeRequest<int?>(kind, value) { Minimum = this.Minimum, Maximum = this.Maximum, SmallChange = this.SmallChange, LargeChange = this.LargeChange, SpinWrapping = this.SpinWrapping };
			new Int32Part().ApplyIncrementalChange(request);
			return request.Value ?? value;
		}
	}

	/// <summary>An edit box for a <see cref="long"/> value.</summary>
	public class Int64EditBox : PartEditBoxBase<long>
	{
		/// <inheritdoc/>
		protected override string ConvertToString(long? value, string format) => Int64Helper.ConvertToString(value, Int64Helper.GetResolvedFormat(format, this.Culture));

		/// <inheritdoc/>
		protected override bool TryConvertFromString(string text, string format, out long? value) => Int64Helper.TryConvertFromString(text, Int64Helper.GetResolvedFormat(format, this.Culture), out value);

		/// <inheritdoc/>
		protected override long Coerce(long value, long? minimum, long? maximum) => Int64Helper.Range(value, minimum ?? long.MinValue, maximum ?? long.MaxValue);

		/// <inheritdoc/>
		protected override long Spin(long value, IncrementalChangeRequestKind kind)
		{
			var request = new IncrementalChangeRequest<long?>(kind, value) { Minimum = this.Minimum, Maximum = this.Maximum, SmallChange = this.SmallChange, LargeChange = this.LargeChange, SpinWrapping = this.SpinWrapping };
			new Int64Part().ApplyIncrementalChange(request);
			return request.Value ?? value;
		}
	}

	/// <summary>An edit box for a <see cref="double"/> value.</summary>
	public partial class DoubleEditBox : PartEditBoxBase<double>
	{
		/// <inheritdoc/>
		protected override string ConvertToString(double? value, string format) => DoubleHelper.ConvertToString(value, DoubleHelper.GetResolvedFormat(format, this.Culture));

		/// <inheritdoc/>
		protected override bool TryConvertFromString(string text, string format, out double? value) => this.TryConvertFromString(text, false, out value);

		/// <inheritdoc/>
		protected override double Coerce(double value, double? minimum, double? maximum) => DoubleHelper.Range(value, minimum ?? double.MinValue, maximum ?? double.MaxValue, null, true, true, true);

		/// <inheritdoc/>
		protected override double Spin(double value, IncrementalChangeRequestKind kind) => this.CreateIncrementalChangeRequest(kind).Value ?? value;
	}

	/// <summary>An edit box for a <see cref="Guid"/> value; spinning leaves the value as it is.</summary>
	public class GuidEditBox : PartEditBoxBase<Guid>
	{
		/// <inheritdoc/>
		protected override string ConvertToString(Guid? value, string format) => GuidHelper.ConvertToString(value, GuidHelper.GetResolvedFormat(format));

		/// <inheritdoc/>
		protected override bool TryConvertFromString(string text, string format, out Guid? value) => GuidHelper.TryConvertFromString(text, out value);

		/// <inheritdoc/>
		protected override Guid Coerce(Guid value, Guid? minimum, Guid? maximum) => value;

		/// <inheritdoc/>
		protected override Guid Spin(Guid value, IncrementalChangeRequestKind kind) => value;
	}

	/// <summary>An edit box for the date of a <see cref="DateTime"/>; spinning steps days, or months with CTRL.</summary>
	public class DateEditBox : PartEditBoxBase<DateTime>
	{
		/// <inheritdoc/>
		protected override string ConvertToString(DateTime? value, string format) => value?.ToString(format ?? "d", this.Culture);

		/// <inheritdoc/>
		protected override bool TryConvertFromString(string text, string format, out DateTime? value) => DateTimeEditBoxHelper.TryParse(text, this.Culture, out value);

		/// <inheritdoc/>
		protected override DateTime Coerce(DateTime value, DateTime? minimum, DateTime? maximum)
			=> DateTimeHelper.Range(value, minimum ?? DateTimeHelper.DefaultMinDateTime, maximum ?? DateTimeHelper.DefaultMaxDateTime);

		/// <inheritdoc/>
		protected override DateTime Spin(DateTime value, IncrementalChangeRequestKind kind)
		{
			switch (kind)
			{
				case IncrementalChangeRequestKind.MultipleIncrease:
				case IncrementalChangeRequestKind.MultipleDecrease:
					return DateTimeHelper.IncrementMonths(value, kind == IncrementalChangeRequestKind.MultipleIncrease ? 1 : -1, this.Minimum, this.Maximum, this.SpinWrapping);
				default:
					return DateTimeHelper.IncrementDays(value, kind == IncrementalChangeRequestKind.Increase ? 1 : -1, this.Minimum, this.Maximum, this.SpinWrapping);
			}
		}
	}

	/// <summary>An edit box for the time of day of a <see cref="DateTime"/>; spinning steps minutes, or hours with CTRL.</summary>
	public class TimeEditBox : PartEditBoxBase<DateTime>
	{
		/// <inheritdoc/>
		protected override string ConvertToString(DateTime? value, string format) => value?.ToString(format ?? "t", this.Culture);

		/// <inheritdoc/>
		protected override bool TryConvertFromString(string text, string format, out DateTime? value) => DateTimeEditBoxHelper.TryParse(text, this.Culture, out value);

		/// <inheritdoc/>
		protected override DateTime Coerce(DateTime value, DateTime? minimum, DateTime? maximum)
			=> DateTimeHelper.Range(value, minimum ?? DateTimeHelper.DefaultMinDateTime, maximum ?? DateTimeHelper.DefaultMaxDateTime);

		/// <inheritdoc/>
		protected override DateTime Spin(DateTime value, IncrementalChangeRequestKind kind)
		{
			switch (kind)
			{
				case IncrementalChangeRequestKind.MultipleIncrease:
				case IncrementalChangeRequestKind.MultipleDecrease:
					return DateTimeHelper.IncrementHours(value, kind == IncrementalChangeRequestKind.MultipleIncrease ? 1 : -1, this.Minimum, this.Maximum, this.SpinWrapping);
				default:
					return DateTimeHelper.IncrementMinutes(value, kind == IncrementalChangeRequestKind.Increase ? 1 : -1, this.Minimum, this.Maximum, this.SpinWrapping);
			}
		}
	}

	/// <summary>Reads date and time text for the date and time edit boxes.</summary>
	internal static class DateTimeEditBoxHelper
	{
		/// <summary>Reads the text in the culture; empty text is a <c>null</c> value.</summary>
		public static bool TryParse(string text, CultureInfo culture, out DateTime? value)
		{
			value = null;
			if (string.IsNullOrWhiteSpace(text))
				return true;
			if (!DateTime.TryParse(text, culture, DateTimeStyles.AllowWhiteSpaces, out var parsed))
				return false;
			value = parsed;
			return true;
		}
	}
}
