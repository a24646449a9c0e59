/*
 * Validates user text in WPF bindings. RangeRuleWrapper is a bindable DependencyObject carrying
 * optional bounds, lists of allowed names and integers, and an IsActive flag. ValidRangeRule reads
 * it to check comma-separated entries that are single integers, dash ranges such as 3-7, or names.
 * Accepted entries are collected into a set of integers that the out overload of Validate returns,
 * with names resolved to indexes through the active layout's map series. PrintToFileRule
 * separately checks that a path names a .prn file inside a directory that exists.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
	class RangeRuleWrapper : DependencyObject
	{
		/// <summary>
		/// IsActive starts true here, so empty input is rejected unless IsActive is later set to
		/// false.
		/// </summary>
		public RangeRuleWrapper()
		{
			Minimum = null;
			Maximum = null;
			IsActive = true;
		}
		/// <summary>
		/// IsActive is not set here and keeps its registered default of null, which also makes
		/// empty input invalid.
		/// </summary>
		public RangeRuleWrapper(int min, int max)
		{
			Minimum = min;
			Maximum = max;
		}
		/// <summary>
		/// Lowest integer value allowed in the range
		/// </summary>
		public int? Minimum
		{
			get => (int?)GetValue(MinimumProperty);
			set => SetValue(MinimumProperty, value);
		}
		/// <summary>
		/// Highest integer value allowed in the range
		/// </summary>
		public int? Maximum
		{
			get => (int?)GetValue(MaximumProperty);
			set => SetValue(MaximumProperty, value);
		}
		/// <summary>
		/// Valid string values such as Page Names
		/// </summary>
		public List<string> ValidValues
		{
			get { return (List<string>)GetValue(ValidValuesProperty); }
			set { SetValue(ValidValuesProperty, value); }
		}
		/// <summary>
		/// Valid int values such as Indexes
		/// </summary>
		public List<int> ValidIntegers
		{
			get => (List<int>)GetValue(ValidIntegersProperty);
			set => SetValue(ValidIntegersProperty, value);
		}
		/// <summary>
		/// Only an explicit false matters to ValidRangeRule: it lets empty input pass, while true
		/// and null both reject it.
		/// </summary>
		public bool? IsActive
		{
			get => (bool?)GetValue(IsActiveProperty);
			set => SetValue(IsActiveProperty, value);
		}
		// Using a DependencyProperty as the backing store for Maximum.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(int?), typeof(RangeRuleWrapper), new FrameworkPropertyMetadata(null));

		// Using a DependencyProperty as the backing store for Minimum.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(int?), typeof(RangeRuleWrapper), new FrameworkPropertyMetadata(null));

		// Using a DependencyProperty as the backing store for ValidValues.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ValidValuesProperty = DependencyProperty.Register("ValidValues", typeof(List<string>), typeof(RangeRuleWrapper), new PropertyMetadata(null));

		// Using a DependencyProperty as the backing store for ValidIntegers.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ValidIntegersProperty = DependencyProperty.Register("ValidIntegers", typeof(List<int>), typeof(RangeRuleWrapper), new PropertyMetadata(null));

		// Using a DependencyProperty as the backing store for IsActive.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool?), typeof(RangeRuleWrapper), new FrameworkPropertyMetadata(null));
	}
	class ValidRangeRule : ValidationRule
	{
		public ValidRangeRule() : base()
		{
		}

		/// <summary>
		/// Supplies bounds and allowed values; when null there are no bounds or lists, so any
		/// integer or text entry is accepted, though empty input is still rejected.
		/// </summary>
		public RangeRuleWrapper Wrapper { get; set; }

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			return InternalValidate(value, cultureInfo, out _);
		}
		/// <summary>
		/// Runs the same check as the override but also hands back the parsed integers; range is a
		/// zero-length array when nothing was collected, including for accepted empty input and
		/// whenever validation fails.
		/// </summary>
		public ValidationResult Validate(object value, CultureInfo cultureInfo, out int[] range)
		{
			return InternalValidate(value, cultureInfo, out range);
		}

		private ValidationResult InternalValidate(object value, CultureInfo cultureInfo, out int[] range)
		{
			range = new int[0];
			bool isValEmpty = value == null || string.IsNullOrWhiteSpace(value.ToString());
			bool isActive = Wrapper?.IsActive != null && !Wrapper.IsActive.Value;
			if (isValEmpty)
			{
				if (isActive)
					return ValidationResult.ValidResult;
				else
					return new ValidationResult(false, Properties.Resources.RangeEmpty);
			}

			// Bounds apply only when both Minimum and Maximum are set; otherwise the -1
			// placeholders below are never compared.
			bool isRangeBounded = Wrapper?.Minimum != null && Wrapper?.Maximum != null;
			int lowBound = isRangeBounded ? (int)Wrapper.Minimum : -1;
			int highBound = isRangeBounded ? Wrapper.Maximum.Value : -1;

			HashSet<string> listValidValues = Wrapper?.ValidValues != null ? new HashSet<string>(Wrapper.ValidValues) : null;
			HashSet<int> listValidIntegers = Wrapper?.ValidIntegers != null ? new HashSet<int>(Wrapper.ValidIntegers) : null;

			// A missing list counts as a match, so an integer passes whenever either list is
			// absent; a name is checked only against ValidValues, case-insensitively under the
			// current culture.
			Func<string, bool> foundInValues = (string sval) =>
			{
				return listValidValues != null ? listValidValues.Contains(sval, StringComparer.CurrentCultureIgnoreCase) : true;
			};
			Func<int, bool> foundInIndexes = (int ival) =>
			{
				return listValidIntegers != null ? listValidIntegers.Contains(ival) : true;
			};

			HashSet<int> res = new HashSet<int>();
			string sval = value.ToString();
			// A dash anywhere in the input makes every non-range entry in it require an integer,
			// so "Intro,2-4" fails on "Intro".
			bool isMultiValue = sval.IndexOf("-") > -1;
			string[] splitInput = sval.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

			foreach ( var subString in splitInput)
			{
				string s = subString.Trim();
				if (s.IndexOf("-") > -1)
				{
					// Empty pieces are dropped, so "5-", "-5" and "1-2-3" all fail the two-part
					// check, which means negative numbers cannot be written.
					var splitRange = s.Split('-', StringSplitOptions.RemoveEmptyEntries);
					if (splitRange.Length != 2)
						return new ValidationResult(false, Properties.Resources.InvalidMapOrTileRange);

					for (int i = 1; i < splitRange.Length; i++)
					{
						string upperString = splitRange[i].Trim();
						string lowerString = splitRange[i - 1].Trim();
						if (!int.TryParse(upperString, out int upperVal))
							return new ValidationResult(false, Properties.Resources.RangeOnlyIntegers);
						if (!int.TryParse(lowerString, out int lowerVal))
							return new ValidationResult(false, Properties.Resources.RangeOnlyIntegers);
						// Bounds are checked on the endpoints before any swap, so both orders of a
						// pair are judged the same way.
						if (isRangeBounded)
						{ 
							if (lowerVal < lowBound || lowerVal > highBound)
								return new ValidationResult(false, string.Format(Properties.Resources.MapOrTilRangeWithin,lowBound,highBound));
							if (upperVal < lowBound || upperVal > highBound)
								return new ValidationResult(false, string.Format(Properties.Resources.MapOrTilRangeWithin, lowBound, highBound));
						}
						// Only the two endpoints are tested against the allowed lists; values
						// between them are not.
						if (!foundInIndexes(lowerVal) && !foundInValues(lowerVal.ToString()))
							return new ValidationResult(false, string.Format(Properties.Resources.RangeNotValidValue, lowerVal));
						if (!foundInIndexes(upperVal) && !foundInValues(upperVal.ToString()))
							return new ValidationResult(false, string.Format(Properties.Resources.RangeNotValidValue, upperVal));
						if (res.Contains(lowerVal))
							return new ValidationResult(false, string.Format(Properties.Resources.RangeDuplicate, lowerVal));
						if (res.Contains(upperVal))
							return new ValidationResult(false, string.Format(Properties.Resources.RangeDuplicate, upperVal));
						// A reversed pair such as 7-3 is swapped to 3-7, giving the same values as
						// the forward form.
						if(lowerVal > upperVal )
						{
							int temp = upperVal;
							upperVal = lowerVal;
							lowerVal = temp;
						}

						// For 3-7 this yields 3,4,5,6,7 (count 7-3+1=5); any overlap with earlier
						// entries, such as a later 5-9, is rejected.
						var subRange = Enumerable.Range(lowerVal, upperVal - lowerVal + 1).ToArray();
						if (subRange.Intersect(res).Any())
							return new ValidationResult(false, Properties.Resources.RangeMultiDuplicate);

						res = res.Union(subRange).ToHashSet();
					}
				}
				else
				{
					bool isInt = int.TryParse(s, out int val);
					// Without bounds or a dash in the input, non-integer text is let through here
					// and judged against ValidValues.
					if (isRangeBounded || isMultiValue)
					{
						//If it's out of the expected range
						if (!isInt)
							return new ValidationResult(false, Properties.Resources.InvalidMapOrTileRange);
						if (isRangeBounded)
						{
							if (val < lowBound || val > highBound)
								return new ValidationResult(false, string.Format(Properties.Resources.MapOrTilRangeWithin, lowBound, highBound));
						}
					}

					bool isValidValue = false;
					if (isInt)
					{
						isValidValue = foundInIndexes(val) || foundInValues(s);
					}
					else
					{
						isValidValue = foundInValues(s);
					}
					if (!isValidValue)
						return new ValidationResult(false, string.Format(Properties.Resources.RangeNotValidValue, s));

					// A name is replaced by its map series index; with no active layout view,
					// layout or map series it becomes -1, so two such names in one input trip the
					// duplicate check.
					if (!isInt)
					{
						//Find the associated index
						val = ArcGIS.Desktop.Layouts.LayoutsModule.ActiveLayoutView?.Layout?.MapSeries?.PageNumberToIndex(s) ?? -1;
					}

					if (res.Contains(val))
						return new ValidationResult(false, string.Format(Properties.Resources.RangeDuplicate, s));

					res.Add(val);
				}
			}
			// Example: "1, 3-5" leaves the set holding 1,3,4,5.
			if (res.Count > 0)
				range = res.ToArray();
			return ValidationResult.ValidResult;
		}
	}
	/// <summary>
	/// Accepts a null value but rejects blank text, a name not ending in .prn or the localized
	/// extension, and a path whose directory part is empty or does not exist at validation time, so
	/// a bare file name like out.prn fails.
	/// </summary>
	class PrintToFileRule : ValidationRule
	{
		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			if (value == null)
				return new ValidationResult(true, null);

			string path = value.ToString();
			if (string.IsNullOrWhiteSpace(path))
				return new ValidationResult(false, Properties.Resources.FilePathRequired);

			if (!path.EndsWith(".prn", StringComparison.OrdinalIgnoreCase) && !path.EndsWith(Properties.Resources.PRNExtension, StringComparison.CurrentCultureIgnoreCase))
				return new ValidationResult(false, Properties.Resources.PrnExtensionRequired);

			string parentDir = System.IO.Path.GetDirectoryName(path);
			if (string.IsNullOrWhiteSpace(parentDir) || !System.IO.Directory.Exists(parentDir))
				return new ValidationResult(false, Properties.Resources.FilePathRequired);

			return ValidationResult.ValidResult;
		}
	}
}
