/*
 * Turns a value into a string key that describes where it falls, for use with a Trigger.
 * StandardComparator sorts a value into ">0", "=0" or "<0" by comparing it with its type's
 * default. IntervalComparator turns the value into a double and builds the key from the first of
 * the trigger's intervals that contains it. IntervalBorder is one end of an interval; its Min and
 * Max choose between two borders and settle ties at the same value by border type.
 */
using System;
using System.Globalization;

namespace dalraRa.ReportingCoreBase
{
	public abstract class Comparator
	{
		public abstract String GetKey(Trigger trigger, Object value);

		internal static Int32? CompareToZero(Object value)
		{
			IComparable comparable = value as IComparable;
			// A value that is not IComparable gives null, which the comparators return as "no
			// key".
			if (comparable == null)
				return null;
			if (ExtensionMethods.IsNullable(value.GetType()))
				return comparable.CompareTo(null);

			// The value is compared with a new default instance of its own type. For example,
			// Int32 5 compared with 0 gives a positive result.
			return comparable.CompareTo(Activator.CreateInstance(value.GetType()));
		}
	}

	public class StandardComparator : Comparator
	{
		public override String GetKey(Trigger trigger, Object value)
		{
			Int32? compared = CompareToZero(value);
			if (compared == null)
				return null;
			// For example, -3 gives "<0" and 0 gives "=0".
			return compared > 0 ? ">0" : compared == 0 ? "=0" : "<0";
		}
	}

	public class IntervalComparator : Comparator
	{
		public override String GetKey(Trigger trigger, Object value)
		{
			IComparable comparable = null;
			try
			{
				String stringValue = value as String;
				if (stringValue != null)
				{
					Double doubleValue;
					// Invariant culture without thousands separators is tried first, so "1.5"
					// reads as 1.5 and "1,5" fails. The fallback uses the current culture, where a
					// comma may be the decimal separator.
					if (Double.TryParse(stringValue, NumberStyles.Any & ~NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleValue))
						comparable = doubleValue;
					else if (Double.TryParse(stringValue, NumberStyles.Any, CultureInfo.CurrentCulture, out doubleValue))
						comparable = doubleValue;
				}
				else
					comparable = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			}
			catch
			{ }
			if (comparable == null)
				return null;
			foreach (Interval interval in trigger.Intervals)
			{
				Int32 leftValueCompared = comparable.CompareTo(interval.Left.Value);
				Int32 rightValueCompared = comparable.CompareTo(interval.Right.Value);
				// Equal comparison results on both ends mean the value is below both ends, above
				// both, or equal to both. For example, 7 against 1 and 5 gives 1 and 1, so the
				// interval is skipped. The exception is an interval whose borders are both Equal.
				if (leftValueCompared == rightValueCompared &&
					!(interval.Left.Type == interval.Right.Type && interval.Left.Type == IntervalBorderType.Equal))
					continue;

				if (interval.IsSingleValue)
				{
					// The chain reaches continue only when no test matches. The value matches on
					// equality for Equal, inequality for NotEqual, >= for LeftClosed, > for
					// LeftOpened, <= for RightClosed and < for RightOpened, each tested against
					// the left value.
					if (interval.Left.Type != IntervalBorderType.Equal || leftValueCompared != 0)
						if (interval.Left.Type != IntervalBorderType.NotEqual || leftValueCompared == 0)
							if (interval.Left.Type != IntervalBorderType.LeftClosed || leftValueCompared < 0)
								if (interval.Left.Type != IntervalBorderType.LeftOpened || leftValueCompared <= 0)
									if (interval.Left.Type != IntervalBorderType.RightClosed || leftValueCompared > 0)
										if (interval.Left.Type != IntervalBorderType.RightOpened || leftValueCompared >= 0)
											continue;
					// An infinite left value stands for the open side of a one-sided bound, so the
					// right border supplies both the sign and the number.
					IntervalBorder border = Double.IsInfinity(interval.Left.Value) ? interval.Right : interval.Left;
					return String.Format("{0}{1}", Interval.IntervalSigns[border.Type].Item1,
						Double.IsInfinity(interval.Left.Value) ? interval.Right.Value : interval.Left.Value);
				}

				// Two-sided check: the value must pass the left border (>= when closed, > when
				// opened) and the right border (<= when closed, < when opened). For example, 3
				// between a left-closed 1 and a right-opened 5 matches.
				if (interval.Left.Type == IntervalBorderType.LeftClosed && leftValueCompared >= 0 ||
					interval.Left.Type == IntervalBorderType.LeftOpened && leftValueCompared > 0)
					if (interval.Right.Type == IntervalBorderType.RightClosed && rightValueCompared <= 0 ||
						interval.Right.Type == IntervalBorderType.RightOpened && rightValueCompared < 0)
						return String.Format("{0}{1};{2}{3}", Interval.IntervalSigns[interval.Left.Type].Item1, interval.Left.Value,
							Interval.IntervalSigns[interval.Right.Type].Item1, interval.Right.Value);
			}
			// Reached when no interval matches. Earlier intervals win over later ones.
			return null;
		}
	}

	/// <summary>
	/// Represents border for <see cref="Interval"/>.
	/// </summary>
	public class IntervalBorder
	{
		public IntervalBorder(IntervalBorderType type, Double value)
		{
			Type = type;
			Value = value;
		}

		/// <summary>
		/// Type of this border.
		/// </summary>
		public IntervalBorderType Type { get; private set; }

		/// <summary>
		/// Value of this border.
		/// </summary>
		public Double Value { get; private set; }

		public static IntervalBorder Min(IntervalBorder border1, IntervalBorder border2)
		{
			// Different values pick the smaller border. Ties are resolved by type.
			Int32 comparison = border1.Value.CompareTo(border2.Value);
			if (comparison != 0)
				return comparison < 0 ? border1 : border2;
			if (border1.Type != IntervalBorderType.RightOpened && border2.Type != IntervalBorderType.RightOpened)
			{
				// On a tie with no RightOpened border, Equal wins first and RightClosed second,
				// each as a new border at the shared value.
				if (border1.Type == IntervalBorderType.Equal || border2.Type == IntervalBorderType.Equal)
					return new IntervalBorder(IntervalBorderType.Equal, border1.Value);
				if (border1.Type == IntervalBorderType.RightClosed || border2.Type == IntervalBorderType.RightClosed)
					return new IntervalBorder(IntervalBorderType.RightClosed, border1.Value);
			}
			// On a tie with a RightOpened border, the result is RightOpened. For example,
			// RightClosed 5 and RightOpened 5 give RightOpened 5. Any other tie returns border1.
			return (border1.Type != IntervalBorderType.RightOpened && border2.Type != IntervalBorderType.RightOpened) ?
				border1 : new IntervalBorder(IntervalBorderType.RightOpened, border1.Value);
		}

		public static IntervalBorder Max(IntervalBorder border1, IntervalBorder border2)
		{
			// The mirror of Min: the larger value wins. Ties favour Equal, then LeftClosed, and
			// LeftOpened on either side makes the result LeftOpened. Tie results use border2's
			// value, and a tie with no deciding type returns border2.
			Int32 comparison = border1.Value.CompareTo(border2.Value);
			if (comparison != 0)
				return comparison < 0 ? border2 : border1;
			if (border2.Type != IntervalBorderType.LeftOpened && border1.Type != IntervalBorderType.LeftOpened)
			{
				if (border1.Type == IntervalBorderType.Equal || border2.Type == IntervalBorderType.Equal)
					return new IntervalBorder(IntervalBorderType.Equal, border2.Value);
				if (border1.Type == IntervalBorderType.LeftClosed || border2.Type == IntervalBorderType.LeftClosed)
					return new IntervalBorder(IntervalBorderType.LeftClosed, border2.Value);
			}
			return (border1.Type != IntervalBorderType.LeftOpened && border2.Type != IntervalBorderType.LeftOpened) ?
				border2 : new IntervalBorder(IntervalBorderType.LeftOpened, border2.Value);
		}
	}
}
