using System;
using System.Globalization;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster
{
	/// <summary>
	/// One value of a dimension of a multidimensional raster, as text (Min, Max) and as numbers
	/// (MinDbl, MaxDbl; time values as OLE automation dates). Min equals Max for a single value; a
	/// [min, max] pair is an interval. An empty Min stands for all values. Recurring time values are
	/// an integer with the dimension's interval and unit.
	/// </summary>
	internal class DimensionValue
	{
		public DimensionValue(string min, string max, bool isTime)
		{
			Min = min ?? string.Empty;
			Max = max ?? string.Empty;
			IsTime = isTime;
			MinDbl = ToDouble(Min, isTime);
			MaxDbl = ToDouble(Max, isTime);
		}

		public DimensionValue(double min, double max, bool isTime)
		{
			Min = ToText(min, isTime);
			Max = ToText(max, isTime);
			IsTime = isTime;
			MinDbl = min;
			MaxDbl = max;
		}

		public DimensionValue(int recurringValue, double interval, string intervalUnit)
		{
			Min = Max = recurringValue.ToString(CultureInfo.InvariantCulture);
			MinDbl = MaxDbl = recurringValue;
			IsTime = true;
			Interval = interval;
			IntervalUnit = intervalUnit ?? string.Empty;
		}

		public string Min { get; }

		public string Max { get; }

		public double MinDbl { get; }

		public double MaxDbl { get; }

		public bool IsTime { get; }

		public double Interval { get; }

		public string IntervalUnit { get; } = string.Empty;

		/// <summary>
		/// True for the blank entry that stands for all values.
		/// </summary>
		public bool IsAll => string.IsNullOrEmpty(Min);

		/// <summary>
		/// True when the value spans an interval rather than a single instant.
		/// </summary>
		public bool HasInterval => Interval > 0 || string.Compare(Min, Max, StringComparison.Ordinal) != 0;

		/// <summary>
		/// The text a picker shows for the value (its string form).
		/// </summary>
		public string DisplayString => ToString();

		public override string ToString()
		{
			if (Interval > 0)
				return $"{Min} ({Interval.ToString(CultureInfo.InvariantCulture)} {IntervalUnit})";
			return string.Compare(Min, Max, StringComparison.Ordinal) == 0 ? Min : $"{Min} - {Max}";
		}

		public override bool Equals(object obj) => obj is DimensionValue other && this == other;

		public override int GetHashCode() => HashCode.Combine(Min, Max);

		public static bool operator ==(DimensionValue left, DimensionValue right)
		{
			if (ReferenceEquals(left, right))
				return true;
			if (left is null || right is null)
				return false;
			return string.Compare(left.Min, right.Min, StringComparison.Ordinal) == 0 &&
			       string.Compare(left.Max, right.Max, StringComparison.Ordinal) == 0;
		}

		public static bool operator !=(DimensionValue left, DimensionValue right) => !(left == right);

		public static bool operator >(DimensionValue left, DimensionValue right) => left.MinDbl > right.MinDbl;

		public static bool operator <(DimensionValue left, DimensionValue right) => left.MinDbl < right.MinDbl;

		private static double ToDouble(string text, bool isTime)
		{
			if (string.IsNullOrEmpty(text))
				return double.NaN;
			if (isTime && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var time))
				return time.ToOADate();
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : double.NaN;
		}

		private static string ToText(double value, bool isTime)
		{
			return isTime ? DateTime.FromOADate(value).ToString("s") : value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
