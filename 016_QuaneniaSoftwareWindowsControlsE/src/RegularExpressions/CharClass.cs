using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions
{
	/// <summary>
	/// A set of characters, kept as sorted intervals that don't touch. Its lookup string, which a compiled mask holds,
	/// is a flag character (1 for a negated class, 0 otherwise) followed by the first and last character of each interval.
	/// </summary>
	internal class CharClass
	{
		private const char NegatedFlag = '\u0001';
		private const char NormalFlag = '\u0000';

		private static readonly Dictionary<string, UnicodeCategory[]> Categories = CreateCategories();

		private readonly List<CharInterval> intervals = new List<CharInterval>();

		/// <summary>Gets the digits (\d).</summary>
		public static CharClass Digit => FromPredicate(char.IsDigit);

		/// <summary>Gets the characters other than digits (\D).</summary>
		public static CharClass NonDigit => FromPredicate(ch => !char.IsDigit(ch));

		/// <summary>Gets the word characters (\w): letters, digits, marks and connector punctuation.</summary>
		public static CharClass Word => FromPredicate(IsWordChar);

		/// <summary>Gets the characters other than word characters (\W).</summary>
		public static CharClass NonWord => FromPredicate(ch => !IsWordChar(ch));

		/// <summary>Gets the white-space characters, line terminators included (\s).</summary>
		public static CharClass LineTerminatorWhitespace => FromPredicate(char.IsWhiteSpace);

		/// <summary>Gets the characters other than white space (\S).</summary>
		public static CharClass NonLineTerminatorWhitespace => FromPredicate(ch => !char.IsWhiteSpace(ch));

		/// <summary>Gets or sets whether the class stands for the characters outside its intervals.</summary>
		public bool IsNegated { get; set; }

		/// <summary>Adds a character.</summary>
		public void Add(char ch) => this.Add(ch, ch);

		/// <summary>Adds the characters from <paramref name="first"/> to <paramref name="last"/>.</summary>
		public void Add(char first, char last)
		{
			if (last < first)
				throw new InvalidRegexPatternException(Products.Editors.SR.GetString(Products.Editors.SRName.ExRegexParserInvalidRangeCharacter));
			int start = first, end = last;
			int index = 0;
			// Intervals that overlap or touch the new one merge into it.
			while (index < this.intervals.Count && this.intervals[index].End + 1 < start)
				index++;
			while (index < this.intervals.Count && this.intervals[index].Start <= end + 1)
			{
				start = Math.Min(start, this.intervals[index].Start);
				end = Math.Max(end, this.intervals[index].End);
				this.intervals.RemoveAt(index);
			}
			this.intervals.Insert(index, new CharInterval((char)start, (char)end));
		}

		/// <summary>Adds the characters of another class.</summary>
		public void AddRange(CharClass charClass)
		{
			if (charClass == null)
				throw new ArgumentNullException(nameof(charClass));
			foreach (CharInterval interval in charClass.intervals)
				this.Add(interval.Start, interval.End);
		}

		/// <summary>Adds the characters of a Unicode general category, such as "Lu" or "L", or with <paramref name="negate"/>
		/// the characters outside it; an unknown name throws <see cref="ArgumentException"/>.</summary>
		public void AddCategory(string categoryName, bool negate)
		{
			if (categoryName == null || !Categories.TryGetValue(categoryName, out UnicodeCategory[] categories))
				throw new ArgumentException(Products.Editors.SR.GetString(Products.Editors.SRName.ExInvalidUnicodeCategoryName), nameof(categoryName));
			this.AddRange(FromPredicate(ch => Array.IndexOf(categories, char.GetUnicodeCategory(ch)) >= 0 != negate));
		}

		/// <summary>Returns whether the class holds a character.</summary>
		public bool Contains(char ch) => IndexOf(this.intervals, ch) >= 0;

		/// <summary>Returns the lookup string of the class, or of its complement when <paramref name="isNegated"/> is set.</summary>
		public string ToLookupString(bool isNegated)
		{
			var builder = new StringBuilder(1 + this.intervals.Count * 2);
			builder.Append(isNegated ? NegatedFlag : NormalFlag);
			foreach (CharInterval interval in this.intervals)
				builder.Append(interval.Start).Append(interval.End);
			return builder.ToString();
		}

		/// <summary>Returns whether a character matches a lookup string made by <see cref="ToLookupString"/>.</summary>
		public static bool IsLookupStringMatch(string lookupString, char ch)
		{
			if (string.IsNullOrEmpty(lookupString))
				return false;
			// The intervals are sorted: a binary search finds the one that could hold the character.
			int low = 0, high = (lookupString.Length - 1) / 2 - 1;
			bool found = false;
			while (low <= high)
			{
				int middle = (low + high) / 2;
				char start = lookupString[1 + middle * 2], end = lookupString[2 + middle * 2];
				if (ch < start)
					high = middle - 1;
				else if (ch > end)
					low = middle + 1;
				else
				{
					found = true;
					break;
				}
			}
			return found != (lookupString[0] == NegatedFlag);
		}

		/// <summary>Returns the class in pattern form, such as <c>[^a-z0]</c>.</summary>
		public override string ToString()
		{
			var builder = new StringBuilder("[");
			if (this.IsNegated)
				builder.Append('^');
			foreach (CharInterval interval in this.intervals)
				builder.Append(interval.ToString());
			return builder.Append(']').ToString();
		}

		private static int IndexOf(List<CharInterval> intervals, char ch)
		{
			for (int i = 0; i < intervals.Count; i++)
			{
				if (intervals[i].Contains(ch))
					return i;
			}
			return -1;
		}

		private static bool IsWordChar(char ch)
		{
			switch (char.GetUnicodeCategory(ch))
			{
				case UnicodeCategory.UppercaseLetter:
				case UnicodeCategory.LowercaseLetter:
				case UnicodeCategory.TitlecaseLetter:
				case UnicodeCategory.ModifierLetter:
				case UnicodeCategory.OtherLetter:
				case UnicodeCategory.NonSpacingMark:
				case UnicodeCategory.DecimalDigitNumber:
				case UnicodeCategory.ConnectorPunctuation:
					return true;
				default:
					return false;
			}
		}

		private static CharClass FromPredicate(Func<char, bool> predicate)
		{
			var result = new CharClass();
			int start = -1;
			for (int i = 0; i <= char.MaxValue; i++)
			{
				bool inClass = predicate((char)i);
				if (inClass && start < 0)
					start = i;
				else if (!inClass && start >= 0)
				{
					result.intervals.Add(new CharInterval((char)start, (char)(i - 1)));
					start = -1;
				}
			}
			if (start >= 0)
				result.intervals.Add(new CharInterval((char)start, char.MaxValue));
			return result;
		}

		private static Dictionary<string, UnicodeCategory[]> CreateCategories()
		{
			var names = new Dictionary<string, UnicodeCategory>
			{
				["Lu"] = UnicodeCategory.UppercaseLetter, ["Ll"] = UnicodeCategory.LowercaseLetter, ["Lt"] = UnicodeCategory.TitlecaseLetter,
				["Lm"] = UnicodeCategory.ModifierLetter, ["Lo"] = UnicodeCategory.OtherLetter, ["Mn"] = UnicodeCategory.NonSpacingMark,
				["Mc"] = UnicodeCategory.SpacingCombiningMark, ["Me"] = UnicodeCategory.EnclosingMark, ["Nd"] = UnicodeCategory.DecimalDigitNumber,
				["Nl"] = UnicodeCategory.LetterNumber, ["No"] = UnicodeCategory.OtherNumber, ["Zs"] = UnicodeCategory.SpaceSeparator,
				["Zl"] = UnicodeCategory.LineSeparator, ["Zp"] = UnicodeCategory.ParagraphSeparator, ["Cc"] = UnicodeCategory.Control,
				["Cf"] = UnicodeCategory.Format, ["Cs"] = UnicodeCategory.Surrogate, ["Co"] = UnicodeCategory.PrivateUse,
				["Pc"] = UnicodeCategory.ConnectorPunctuation, ["Pd"] = UnicodeCategory.DashPunctuation, ["Ps"] = UnicodeCategory.OpenPunctuation,
				["Pe"] = UnicodeCategory.ClosePunctuation, ["Pi"] = UnicodeCategory.InitialQuotePunctuation, ["Pf"] = UnicodeCategory.FinalQuotePunctuation,
				["Po"] = UnicodeCategory.OtherPunctuation, ["Sm"] = UnicodeCategory.MathSymbol, ["Sc"] = UnicodeCategory.CurrencySymbol,
				["Sk"] = UnicodeCategory.ModifierSymbol, ["So"] = UnicodeCategory.OtherSymbol, ["Cn"] = UnicodeCategory.OtherNotAssigned,
			};
			var result = new Dictionary<string, UnicodeCategory[]>();
			foreach (var pair in names)
				result[pair.Key] = new[] { pair.Value };
			// A one-letter name stands for every category whose name starts with it.
			foreach (string group in new[] { "L", "M", "N", "Z", "C", "P", "S" })
			{
				var members = new List<UnicodeCategory>();
				foreach (var pair in names)
				{
					if (pair.Key[0] == group[0])
						members.Add(pair.Value);
				}
				result[group] = members.ToArray();
			}
			return result;
		}
	}
}
