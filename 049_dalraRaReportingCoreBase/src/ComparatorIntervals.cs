/*
 * Parses text keys such as ">=5", "<3" or ">=1;<10" into Interval objects, writes them back as
 * keys, and intersects and orders them. TryParse and ParseInterval both strip spaces and run
 * IntervalRegex. They pass the match to ParseNumericInterval when a ";" part is present, or to
 * ParseSingleNumericValue otherwise. Both helpers go through ParseBorder, which maps each sign
 * through ReverseIntervalSigns and then runs the validator stored in IntervalSigns. Any exception
 * while building a border is caught and becomes a null interval, and InvervalsComparer orders
 * intervals by their left border for Intersect.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace dalraRa.ReportingCoreBase
{
	public class Interval
	{
		/// <summary>
		/// The left sign group may match empty text, and the pattern is anchored only at the start,
		/// so text after the numbers is ignored; numbers carry no minus sign.
		/// </summary>
		private static readonly Regex IntervalRegex = new Regex(@"^(?<left_border>[!<>]?\=?)(?<left_number>\d+\.?\d*)(?<interval_delimeter>;(?<right_border>[<>]?\=?)(?<right_number>\d+\.?\d*))?", RegexOptions.Compiled);
		/// <summary>
		/// Item1 is the text CreateKey writes. Item2 is a validator called with whether the border
		/// stands alone; only "=" and "!=" throw inside a two-border interval, so "=5;&lt;7" fails
		/// to parse.
		/// </summary>
		public static readonly Dictionary<IntervalBorderType, Tuple<string, Action<bool>>> IntervalSigns =
			new Dictionary<IntervalBorderType, Tuple<string, Action<bool>>>
			{
				{ IntervalBorderType.LeftClosed, new Tuple<string, Action<bool>>(">=", x => { }) },
				{ IntervalBorderType.LeftOpened, new Tuple<string, Action<bool>>(">", x => { }) },
				{ IntervalBorderType.RightClosed, new Tuple<string, Action<bool>>("<=", x => { }) },
				{ IntervalBorderType.RightOpened, new Tuple<string, Action<bool>>("<", x => { }) },
				{ IntervalBorderType.Equal, new Tuple<string, Action<bool>>("=", is_single => { if (!is_single) throw new Exception("unexpected interval border"); }) },
				{ IntervalBorderType.NotEqual, new Tuple<string, Action<bool>>("!=", is_single => { if (!is_single) throw new Exception("unexpected interval border"); }) },
			};

		/// <summary>
		/// Keys are matched exactly, so an empty sign (a bare number such as "5") or a lone "!" is
		/// not found and the lookup throws, which the parse helpers turn into null.
		/// </summary>
		private static readonly Dictionary<String, IntervalBorderType> ReverseIntervalSigns =
			new Dictionary<String, IntervalBorderType>
			{
				{ ">=", IntervalBorderType.LeftClosed },
				{ ">", IntervalBorderType.LeftOpened },
				{ "<=", IntervalBorderType.RightClosed },
				{ "<", IntervalBorderType.RightOpened },
				{ "=", IntervalBorderType.Equal },
				{ "!=", IntervalBorderType.NotEqual },
			};


		/// <summary>
		/// Equal border values give an empty interval unless both borders are Equal or the pair is
		/// "&gt;=" and "&lt;=". So "&gt;=5;&lt;=5" keeps the single value 5, while "&gt;5;&lt;5" or
		/// "&gt;=5;&lt;5" become empty with Left and Right null. A left value above the right value
		/// is not checked here.
		/// </summary>
		public Interval(IntervalBorder left, IntervalBorder right)
		{
			if (left.Value == right.Value &&
				(left.Type != IntervalBorderType.Equal || right.Type != IntervalBorderType.Equal) &&
				(left.Type != IntervalBorderType.LeftClosed || right.Type != IntervalBorderType.RightClosed))
			{
				IsEmpty = true;
				IsSingleValue = false;
			}
			else
			{
				Left = left;
				Right = right;
				IsEmpty = false;
				IsSingleValue = left.Value == right.Value;
			}
		}

		/// <summary>
		/// Builds a half-unbounded interval from one border: "&gt;5" becomes (5; +infinity) and
		/// "&lt;5" becomes (-infinity; 5), with the infinite side open. IsSingleValue is set for
		/// every border type here, so it marks an interval made from one border rather than one
		/// number. A NotEqual border matches no case, so Left and Right stay null while IsEmpty
		/// stays false.
		/// </summary>
		public Interval(IntervalBorder border)
		{
			switch (border.Type)
			{
				case IntervalBorderType.Equal:
					Left = new IntervalBorder(border.Type, border.Value);
					Right = Left;
					break;

				case IntervalBorderType.LeftOpened:
				case IntervalBorderType.LeftClosed:
					Left = new IntervalBorder(border.Type, border.Value);
					Right = new IntervalBorder(IntervalBorderType.RightOpened, Double.PositiveInfinity);
					break;

				case IntervalBorderType.RightOpened:
				case IntervalBorderType.RightClosed:
					Left = new IntervalBorder(IntervalBorderType.LeftOpened, Double.NegativeInfinity);
					Right = new IntervalBorder(border.Type, border.Value);
					break;
			}
			IsEmpty = false;
			IsSingleValue = true;
		}

		/// <summary>
		/// The empty interval that Intersect returns when nothing overlaps; Left and Right stay
		/// null.
		/// </summary>
		public Interval()
		{
			IsEmpty = true;
			IsSingleValue = false;
		}

		public IntervalBorder Left
		{
			get;
			private set;
		}

		public IntervalBorder Right
		{
			get;
			private set;
		}

		public static bool TryParse(String key, out Interval interval)
		{
			// All spaces are removed first, so "> = 5 ; < 10" parses like ">=5;<10".
			string trimmedKey = key.Replace(" ", "");
			var match = IntervalRegex.Match(trimmedKey);
			// Regex.Match returns a failed Match rather than null, and a failed match leaves every
			// group unsuccessful. Because the left sign group also succeeds on empty text, a bare
			// number takes the second branch and then fails the sign lookup.
			if (match != null && match.Groups["interval_delimeter"].Success)
			{
				interval = ParseNumericInterval(match);
			}
			else if (match != null && match.Groups["left_border"].Success)
			{
				interval = ParseSingleNumericValue(match);
			}
			else
			{
				interval = null;
			}

			return interval != null;
		}

		/// <summary>
		/// Reverses TryParse for the forms it builds, printing the finite side of a one-border
		/// interval. (5; +infinity) from "&gt;5" gives "&gt;5", and (-infinity; 3) from "&lt;=3"
		/// gives "&lt;=3" because Left is -infinity. "&gt;=5;&lt;=5" also has IsSingleValue set,
		/// but its left type is not Equal and its values match, so it falls through to the two-part
		/// form. Numbers are formatted with the current culture.
		/// </summary>
		public static String CreateKey(Interval interval)
		{
			if (interval.IsSingleValue &&
				(interval.Left.Type == IntervalBorderType.Equal || interval.Left.Value != interval.Right.Value))
			{
				String sign = IntervalSigns[interval.Left.Type].Item1;
				Double value = interval.Left.Value;
				if (interval.Left.Value == Double.NegativeInfinity)
				{
					sign = IntervalSigns[interval.Right.Type].Item1;
					value = interval.Right.Value;
				}
				return String.Format("{0}{1}", sign, value);
			}
			return String.Format("{0}{1};{2}{3}",
				IntervalSigns[interval.Left.Type].Item1, interval.Left.Value,
				IntervalSigns[interval.Right.Type].Item1, interval.Right.Value);
		}

		public static void ParseInterval(String key, out Interval interval, out Comparator comparator)
		{
			string trimmedKey = key.Replace(" ", "");
			interval = null;
			var match = IntervalRegex.Match(trimmedKey);
			if (match != null && match.Groups["interval_delimeter"].Success)
			{
				interval = ParseNumericInterval(match);
				comparator = new IntervalComparator();
			}
			else if (match != null && match.Groups["left_border"].Success && match.Groups["left_border"].Value.Length > 0)
			{
				interval = ParseSingleNumericValue(match);
				comparator = new IntervalComparator();
			}
			else
			{
				comparator = new StandardComparator();
			}
		}

		/// <summary>
		/// The number is checked first, then the sign lookup, then the validator, and any of the
		/// three can throw; both callers catch and return null.
		/// </summary>
		private static void ParseBorder(Match mc, String border_prefix, bool single_value, out IntervalBorder border)
		{
			Double value;
			if (!Double.TryParse(mc.Groups[border_prefix + "_number"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				throw new Exception("undefined interval value");

			IntervalBorderType type = ReverseIntervalSigns[mc.Groups[border_prefix + "_border"].Value];
			IntervalSigns[type].Item2(single_value);
			border = new IntervalBorder(type, value);
		}

		private static Interval ParseSingleNumericValue(Match mc)
		{
			try
			{
				IntervalBorder border;
				ParseBorder(mc, "left", true, out border);
				return new Interval(border);
			}
			catch
			{
				return null;
			}
		}

		private static Interval ParseNumericInterval(Match mc)
		{
			try
			{
				IntervalBorder left, right;
				ParseBorder(mc, "left", false, out left);
				ParseBorder(mc, "right", false, out right);
				return new Interval(left, right);
			}
			catch
			{
				return null;
			}
		}

		public bool IsEmpty
		{
			get;
			private set;
		}

		public bool IsSingleValue
		{
			get;
			private set;
		}

		/// <summary>
		/// Empty intervals have null Left and never overlap. The test compares values only and
		/// ignores whether borders are open, so a shared endpoint passes and the Interval
		/// constructor then judges it.
		/// </summary>
		private static bool Overlap(Interval i1, Interval i2)
		{
			if (i1.Left != null && i2.Left != null && i1.Left.Value <= i2.Right.Value && i2.Left.Value <= i1.Right.Value)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// After sorting, test_ranges[0] starts no later than test_ranges[1]. The result spans the
		/// larger left border and the smaller right border chosen by IntervalBorder.Max and Min, so
		/// "&gt;=1;&lt;10" and "&gt;=5;&lt;20" give the bounds 5 and 10.
		/// </summary>
		public static Interval Intersect(Interval i1, Interval i2)
		{
			List<Interval> test_ranges = new List<Interval> { i1, i2 };
			test_ranges.Sort(new InvervalsComparer());
			if (Overlap(test_ranges[0], test_ranges[1]) == false)
			{
				return new Interval();
			}
			else
			{
				return new Interval(IntervalBorder.Max(test_ranges[0].Left, test_ranges[1].Left),
					IntervalBorder.Min(test_ranges[0].Right, test_ranges[1].Right));
			}
		}
	}

	public class InvervalsComparer : IComparer<Interval>
	{
		/// <summary>
		/// Empty intervals sort before non-empty ones. Equal left values are broken by type: a left
		/// border of "&gt;=" or "=" sorts before one of another type, so [5;...) comes before
		/// (5;...).
		/// </summary>
		public int Compare(Interval left, Interval right)
		{
			if (left.IsEmpty || right.IsEmpty)
			{
				return left.IsEmpty ? -1 : 1;
			}
			int result = left.Left.Value.CompareTo(right.Left.Value);
			if (result != 0)
			{
				return result;
			}
			else if (left.Left.Type != right.Left.Type)
			{
				return left.Left.Type == IntervalBorderType.LeftClosed || left.Left.Type == IntervalBorderType.Equal ? -1 : 1;
			}
			else
			{
				return 0;
			}
		}
	}
}
