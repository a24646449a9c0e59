/*
 * Computes tick marks and labels for one timeline axis, either horizontal or vertical. The caller
 * sets the value range, margins and size through the Update methods, then calls
 * UpdateTickIntervals, which does nothing while Range is zero. Each read of MajorTickPosition or
 * MinorTickPosition rebuilds its list. To build it, the axis edges are mapped from pixels back to
 * values, the values are stepped by the interval, and each value is mapped forward to a pixel
 * position with a label. On the vertical axis pixels are inverted, so larger values sit higher.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Extensions;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Models
{
	internal class TimelineTickBarManager
	{
		public double? MaximumValue { get; private set; }

		public double MaximumOrDefault => MaximumValue.GetValueOrDefault();

		public double? MinimumValue { get; private set; }

		public double MinimumOrDefault => MinimumValue.GetValueOrDefault();

		public double Range { get; private set; }
		public double MajorTickInterval { get; private set; }

		public double MinorTickInterval { get; private set; }

		public double FarOffset { get; private set; }

		public double NearOffset { get; private set; }

		public double Size { get; private set; }

		public bool IsXAxis { get; set; }

		public string LabelFormat { get; private set; } = "{1:0.##}";

		public bool AreMajorTicksVisible { get; set; } = true;

		public bool AreMinorTicksVisible { get; set; } = true;

		public bool AreLabelsVisible { get; set; } = true;

		public Style MajorTickStyle { get; set; }

		public Style MinorTickStyle { get; set; }

		public Style LabelStyle { get; set; }

		public double LabelAngle { get; set; }

		public bool UseDisplayOptimizations { get; set; } = true;

		internal IReadOnlyList<TimelineTickInfoBase> MajorTickPosition => MajorTickInterval > 0 ? GetTicksForInterval(MajorTickInterval) : Array.Empty<TimelineTickInfoBase>();

		internal IReadOnlyList<TimelineTickInfoBase> MinorTickPosition => MinorTickInterval > 0 ? GetTicksForInterval(MinorTickInterval) : Array.Empty<TimelineTickInfoBase>();

		internal void UpdateMinimumAndMaximumValues(double min, double max)
		{
			MinimumValue = min;
			MaximumValue = max;
			// If max is below min, Range is clamped to zero rather than going negative (min 10,
			// max 4 gives 0), and no ticks are then produced.
			Range = Math.Max(0d, MaximumOrDefault - MinimumOrDefault);
		}

		internal void UpdateOffsets(Thickness thickness)
		{
			NearOffset = IsXAxis ? thickness.Left : thickness.Top;
			FarOffset = IsXAxis ? thickness.Right : thickness.Bottom;
		}

		internal void UpdateSize(Size size)
		{
			Size = IsXAxis ? size.Width : size.Height;
		}

		internal void UpdateTickIntervals(Size plotSize)
		{
			// With a zero Range the previous intervals are kept unchanged.
			if (Range > 0)
			{
				MajorTickInterval = GetMajorTickInterval(plotSize, Range);
				MinorTickInterval = GetMinorTickInterval(MajorTickInterval);
			}
		}

		private double GetMajorTickInterval(Size size, double range)
		{
			// An unbounded measure gives an infinite size, so a fixed length of 300 (width) or 200
			// (height) is used instead. Aim for about one tick every 50 pixels, with at least 2.
			// Example: width 400 and range 1000 give 8 ticks and about 142.86 per step, so power
			// is 100 and the interval is 200. The outer Ceiling raises any result below 1 to 1, so
			// a raw 0.5 becomes 1.
			var length = Math.Max(0d, IsXAxis ? (double.IsInfinity(size.Width) ? 300 : size.Width) : (double.IsInfinity(size.Height) ? 200 : size.Height));
			var tickCount = Math.Round(Math.Max(2d, length / 50));

			var approximateInterval = range / (tickCount - 1);

			var power = Math.Pow(10, Math.Ceiling(Math.Log10(approximateInterval) - 1));
			return Math.Ceiling(Math.Ceiling(approximateInterval / power) * power);
		}

		private static double GetMinorTickInterval(double majorTickInterval)
		{
			// The major interval is split into 5 by default. A whole-number interval uses the
			// first of 5, 4, 3 or 2 that divides it evenly: 200 gives 40, 12 gives 3. If none
			// divides it, the count stays 5, so 7 gives 1.4.
			var count = 5d;
			var rounded = Math.Round(majorTickInterval);
			if (majorTickInterval.IsEffectivelyEqual(rounded) && majorTickInterval > 0)
			{
				if ((rounded / 5) == Math.Round(rounded / 5))
				{
					count = 5;
				}
				else if ((rounded / 4) == Math.Round(rounded / 4))
				{
					count = 4;
				}
				else if ((rounded / 3) == Math.Round(rounded / 3))
				{
					count = 3;
				}
				else if ((rounded / 2) == Math.Round(rounded / 2))
				{
					count = 2;
				}
			}
			return majorTickInterval / count;
		}

		private List<TimelineTickInfoBase> GetTicksForInterval(double interval)
		{
			if (Range.IsEffectivelyZero() || Size.IsEffectivelyZero())
			{
				return _emptyListForGetTicksForInterval;
			}

			// Both pixel edges are mapped back to values, including the offsets. On either axis
			// optimizedMaximum ends up holding the lower value and optimizedMinimum the higher
			// one.
			var optimizedMaximum = (double)GetValue(Size + FarOffset + NearOffset);
			var optimizedMinimum = (double)GetValue(0);
			if (IsXAxis)
			{
				optimizedMaximum = (double)GetValue(0);
				optimizedMinimum = (double)GetValue(Size + FarOffset + NearOffset);
			}
			// Rounds the lower value up to the next multiple of the interval. Example: 37 with an
			// interval of 20 gives 40. For -37, the C# remainder is -17, which gives -20.
			var remainder = optimizedMaximum % interval;
			var firstTickInitialValue = optimizedMaximum - remainder;
			if (firstTickInitialValue < optimizedMaximum)
			{
				firstTickInitialValue += interval;
			}

			if (firstTickInitialValue <= optimizedMinimum)
			{
				var tickRange = Math.Abs(optimizedMinimum - firstTickInitialValue);
				List<TimelineTickInfoBase> ticks = new List<TimelineTickInfoBase>();
				// Stepping is inclusive of the upper value and accumulates floating-point
				// additions.
				for (var i = firstTickInitialValue; i <= (firstTickInitialValue + tickRange); i += interval)
				{
					ticks.Add(GetTickFromValue(i));
				}
				return ticks;
			}

			return _emptyListForGetTicksForInterval;
		}

		/// <summary>
		/// A single empty list shared by all instances.
		/// </summary>
		private static readonly List<TimelineTickInfoBase> _emptyListForGetTicksForInterval = new List<TimelineTickInfoBase>();

		private TimelineTickInfoBase GetTickFromValue(object value)
		{
			var tickValue = Convert.ToDouble(value, CultureInfo.CurrentCulture);
			var position = GetPositionForValue(value);

			// LabelFormat reads the value at index 1. The value is passed three times so that a
			// format may use any index. Example: 42.5 becomes "42.5".
			var formattedString = String.Format(CultureInfo.CurrentCulture, LabelFormat, value, value, value);

			return new TimelineTickInfoBase(position, formattedString);
		}

		private object GetValue(double position)
		{
			// Inverse of GetPositionForValue. Example on the X axis with NearOffset 10, Size 400,
			// minimum 0 and Range 1000: position 210 maps to 500.
			position = position - NearOffset;
			if (!IsXAxis)
			{
				position = Size - position;
			}

			return MinimumOrDefault + (position / Size) * Range;
		}

		private double GetPositionForValue(object value)
		{
			// With no range, a vertical axis whose minimum is 0 puts the tick at the bottom edge.
			// Every other case puts it at 0.
			if (Range == 0)
			{
				if (MinimumOrDefault == 0 && !IsXAxis)
				{
					return Size + NearOffset;
				}

				return 0;
			}
			// Example with Range 1000, Size 400 and NearOffset 10: the value 500 maps to 200, then
			// 210 after the offset. Floor snaps the result to a whole pixel.
			var result = ((Convert.ToDouble(value, CultureInfo.InvariantCulture) - MinimumOrDefault) / Range) * Size;

			if (!IsXAxis)
			{
				result = Size - result;
			}

			if (UseDisplayOptimizations)
			{
				return Math.Floor(result + NearOffset);
			}

			return result + NearOffset;
		}
	}

	internal sealed class TimelineTickInfo : TimelineTickInfoBase
	{
		public DateTime TickDateTime { get; }
		public TimelineTickInfo(DateTime datetime, bool isMajor) : base(isMajor)
		{
			TickDateTime = datetime;
		}
	}

	internal class TimelineTickInfoBase
	{
		public double Position { get; }

		public bool IsMajor { get; }

		public string Label { get; }

		/// <summary>
		/// Leaves Position at 0 and Label null. This is the constructor TimelineTickInfo uses.
		/// </summary>
		public TimelineTickInfoBase(bool isMajor)
		{
			IsMajor = isMajor;
		}

		public TimelineTickInfoBase(double position)
		{
			Position = position;
		}

		public TimelineTickInfoBase(double position, string label)
			: this(position)
		{
			Label = label;
		}

		public TimelineTickInfoBase(double position, string label, bool isMajor)
			: this(position, label)
		{
			IsMajor = isMajor;
		}

		public override int GetHashCode()
		{
			// Combines Position and Label, the same fields Equals compares. IsMajor plays no part
			// in either.
			var hashCode = Position.GetHashCode();
			return 31 * hashCode + (Label?.GetHashCode() ?? 0);
		}

		public override string ToString()
		{
			return String.Format(CultureInfo.CurrentCulture, "Label: {0}, Position {1}", Label, Position);
		}

		public override bool Equals(Object obj)
		{
			TimelineTickInfoBase tickToCompare = obj as TimelineTickInfoBase;
			if (tickToCompare != null)
			{
				if (tickToCompare.Position == Position)
				{
					if (Label == null && tickToCompare.Label == null)
					{
						return true;
					}
					if (tickToCompare.Label != null && tickToCompare.Label.Equals(Label))
					{
						return true;
					}
					return Label != null && Label.Equals(tickToCompare.Label);
				}
			}
			return false;
		}
	}
}
