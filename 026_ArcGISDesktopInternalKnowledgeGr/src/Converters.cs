/*
 * WPF binding converters for a knowledge graph view. They format DateTime values as text relative
 * to today, compare a bound value with the converter parameter, map a number's sign to Visibility,
 * build a bar geometry sized by centrality, combine booleans with AND or OR, read a named property
 * from a collection view group, and convert between nullable short and int. Each converter works
 * on its own, and its settable properties are read on every call. Most ConvertBack methods throw.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class DateTimeConverter : IValueConverter
	{
		private static string FormatDateWithDetails(DateTime dt)
		{
			// CompareTo returns 1 for any moment after midnight today, future dates included.
			// Exactly midnight returns 0 and falls through to the full date.
			if (dt.CompareTo(DateTime.Today) >= 1)
				return Resources.TodayAt + " " + dt.ToLongTimeString();
			// Only English cultures get the literal " at " between date and time; other cultures
			// get a plain space.
			if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "en")
				return dt.ToLongDateString() + " at " + dt.ToLongTimeString();
			return dt.ToLongDateString() + " " + dt.ToLongTimeString();
		}
		private static string FormatDate(DateTime dt)
		{
			if (dt.CompareTo(DateTime.Today) >= 1)
				return dt.ToLongTimeString();

			// Days from dt back to midnight today, so yesterday at 18:00 gives 0.25.
			double diff = DateTime.Today.Subtract(dt).TotalDays;

			// If the date is within the last 7 days, display the day name of the week
			DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
			if (diff < 7.0)
			{
				// Sunday is 0, so the day name is used only when dt falls earlier in the current
				// Sunday-based week. For example, today Monday (1) and dt last Saturday (6) falls
				// through to the short date.
				if (DateTime.Today.DayOfWeek > dt.DayOfWeek)
					return dtfi.DayNames[(int)dt.DayOfWeek] + " " + dt.ToLongTimeString();
			}

			return dt.ToShortDateString() + " " + dt.ToShortTimeString();
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null or non-DateTime values return DoNothing, so the target keeps its current value.
			if (value is DateTime)
			{
				DateTime dt = (DateTime)value;
				// Append extra detail if specified
				if (parameter is string && ((string)parameter == "withdetails"))
				{
					return FormatDateWithDetails(dt);
				}

				return FormatDate(dt);
			}
			return Binding.DoNothing;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	internal class ComparisonConverter : IValueConverter
	{
		public bool CompareAsStrings { get; set; }

		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null value yields null rather than false. With CompareAsStrings, int 1 matches
			// parameter "1"; without it, the boxed int does not equal the string.
			return CompareAsStrings ?
			  value?.ToString().Equals(parameter?.ToString()) :
			  value?.Equals(parameter);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (CompareAsStrings)
			{
				// Only a true value (or its "True" text) pushes the parameter back to the source.
				// False or null leaves the source unchanged.
				if (value == null || !value.ToString().Equals(true.ToString()))
					return Binding.DoNothing;
				return parameter;
			}
			if (value == null || !value.Equals(true))
				return Binding.DoNothing;
			return parameter;
		}

		#endregion
	}

	//returns Visibility. If the value is a negative number Visibility = Visible else Visibility = Collapsed (or Hidden)
	public class NegativeNumber2VisibilityConverter : IValueConverter
	{
		public bool InvertResult { get { return _invertResult; } set { _invertResult = value; } }
		public bool UseHide { get { return _useHide; } set { _useHide = value; } }
		private bool _invertResult;
		private bool _useHide;

		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Visibility vis = (_useHide) ? Visibility.Hidden : Visibility.Collapsed;
			if (value != null)
			{
				try
				{
					if (System.Convert.ToDouble(value) < 0)
					{
						if (!_invertResult)
							vis = Visibility.Visible;
					}
					else if (_invertResult)
						vis = Visibility.Visible;
				}
				catch
				{
				}
			}
			return vis;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}

	public class CentralityHistogramConverter : IMultiValueConverter
	{
		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			Geometry g = Geometry.Empty;

			// Expects width, height, centrality and max centrality in that order. Any other count,
			// or an unresolved binding, gives an empty geometry.
			if (values.Length == 4)
			{
				if (values.All(val => val != DependencyProperty.UnsetValue))
				{
					// Width and height are unboxed directly and must be doubles, while the
					// centrality values may be any convertible number.
					double availableWidth = (double)values[0];
					double availableHeight = (double)values[1];
					double centrality = System.Convert.ToDouble(values[2]);
					double maxCentrality = System.Convert.ToDouble(values[3]);
					double width = 0;
					// A zero maximum leaves width at 0. For example, width 200, centrality 3 and
					// max 4 gives a 150-wide bar.
					if (maxCentrality != 0)
						width = (availableWidth * centrality) / maxCentrality;

					// A negative centrality or height skips the rectangle and returns the empty
					// geometry.
					if (width >= 0 && availableHeight >= 0)
					{
						g = new RectangleGeometry(new Rect(0, 0, width, availableHeight));
					}
				}
			}
			return g;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
	public class LogicalMultiBoolConverter : IMultiValueConverter
	{
		private bool _useLogicalAnd = true;
		private bool _invertResult;
		public bool UseLogicalAnd { get { return _useLogicalAnd; } set { _useLogicalAnd = value; } }
		public bool InvertResult { get { return _invertResult; } set { _invertResult = value; } }
		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Seeds with each operator's identity: true for AND, false for OR.
			bool result = _useLogicalAnd;

			// If any value is not bool, the loop is skipped and the seed is returned (after
			// inversion). An empty array also returns the seed.
			if (values.All(v => v is bool))
			{
				foreach (bool b in values.OfType<bool>())
				{
					if (_useLogicalAnd)
						result &= b;
					else
						result |= b;
				}
			}

			if (_invertResult)
				result = !result;

			return result;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}

	internal class GroupToPropertyConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object res = Binding.DoNothing;

			if (!String.IsNullOrEmpty(TargetProperty))
			{
				System.Windows.Data.CollectionViewGroup cvg = value as System.Windows.Data.CollectionViewGroup;

				// Only the group's first item is read. A non-group, an empty group, an empty
				// TargetProperty or a missing property gives DoNothing.
				if (cvg != null && cvg.Items.Count > 0)
				{
					object firstItem = cvg.Items[0];
					PropertyInfo propInfo = firstItem.GetType().GetProperty(TargetProperty);
					if (propInfo != null)
						res = propInfo.GetValue(firstItem);
				}
			}

			return res;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion

		public string TargetProperty { get; set; } = String.Empty;
	}

	[ValueConversion(typeof(short?), typeof(int?))]
	internal sealed class NullableInt16ToInt32Converter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			int? r = null;
			// Null, DBNull and unconvertible values all become null.
			if ((value != null) && (!DBNull.Value.Equals(value)))
			{
				try
				{
					r = System.Convert.ToInt32(value);
				}
				catch (Exception) { }
			}
			return r;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			short? r = null;
			if (value != null)
			{
				try
				{
					// Values outside the short range, such as 40000, throw OverflowException,
					// which is swallowed, so null is returned.
					r = System.Convert.ToInt16(value);
				}
				catch (Exception) { }
			}
			return r;
		}
	}
}
