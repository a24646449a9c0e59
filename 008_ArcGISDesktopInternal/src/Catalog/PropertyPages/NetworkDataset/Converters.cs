/*
 * WPF binding converters for the network dataset property pages: they map enum values to and from
 * selector indexes, compare integers and values, count characters left in a text box, size screen
 * tips to their text, and format dates and durations as text. Most converters accept either the
 * native type or anything System.Convert can parse under the current culture, and answer unusable
 * input with DependencyProperty.UnsetValue, which makes the binding fall back instead of throwing.
 * ConverterHelper supplies the shared HasValue test and the ConvertBack refusal used by the
 * one-way converters. The only state is settable properties and cached converter instances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Two-way mapping between TravelAttributeItemType and the integer index of a selector, such as
	/// a tab or list selection, so that a member's numeric value is its index.
	/// </summary>
	public sealed class TravelAttributeItemTypeToIndexConverter : IValueConverter
	{
		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			TravelAttributeItemType enumValue = TravelAttributeItemType.TravelMode;
			// A boxed int can be unboxed straight to the enum because both share the int
			// underlying type, so 2 and TravelAttributeItemType members both take this branch.
			if (value is TravelAttributeItemType || value is int)
			{
				enumValue = (TravelAttributeItemType)value;
			}
			else
			{
				try
				{
					// The parse result is ignored; Enum.TryParse also accepts numeric text such as
					// "2", and when parsing fails the out value becomes the enum's zero value, so
					// the IsDefined check below decides the outcome.
					Enum.TryParse(value?.ToString(), out enumValue);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			// An int cast never fails, so undefined numbers such as 99 are only filtered out here.
			if (!Enum.IsDefined(typeof(TravelAttributeItemType), enumValue))
				return DependencyProperty.UnsetValue;

			return (int)enumValue;
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			// Parsing uses the current thread culture, not the culture argument the binding passes
			// in.
			CultureInfo culture = CultureInfo.CurrentCulture;

			int valueAsInt = 0;
			if (value is int)
			{
				valueAsInt = (int)value;
			}
			else
			{
				try
				{
					valueAsInt = System.Convert.ToInt32(value, culture);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			// The cast accepts any int; the IsDefined check below returns UnsetValue for numbers
			// outside the enum, such as a selector's -1 when nothing is selected.
			TravelAttributeItemType enumValue = (TravelAttributeItemType)valueAsInt;

			if (!Enum.IsDefined(typeof(TravelAttributeItemType), enumValue))
				return DependencyProperty.UnsetValue;

			return enumValue;
		}
	}

	/// <summary>
	/// Same index mapping as the travel attribute converter, applied to DirectionsSettingsItemType.
	/// </summary>
	public sealed class DirectionsSettingsItemTypeToIndexConverter : IValueConverter
	{
		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			DirectionsSettingsItemType enumValue = DirectionsSettingsItemType.General;
			if (value is DirectionsSettingsItemType || value is int)
			{
				enumValue = (DirectionsSettingsItemType)value;
			}
			else
			{
				try
				{
					Enum.TryParse(value?.ToString(), out enumValue);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			if (!Enum.IsDefined(typeof(DirectionsSettingsItemType), enumValue))
				return DependencyProperty.UnsetValue;

			return (int)enumValue;
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			CultureInfo culture = CultureInfo.CurrentCulture;

			int valueAsInt = 0;
			if (value is int)
			{
				valueAsInt = (int)value;
			}
			else
			{
				try
				{
					valueAsInt = System.Convert.ToInt32(value, culture);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			DirectionsSettingsItemType enumValue = (DirectionsSettingsItemType)valueAsInt;

			if (!Enum.IsDefined(typeof(DirectionsSettingsItemType), enumValue))
				return DependencyProperty.UnsetValue;

			return enumValue;
		}
	}

	/// <summary>
	/// Expects exactly two bound values: the current text first and the maximum length second, and
	/// returns the number of characters still allowed, never below zero.
	/// </summary>
	public sealed class CharactersRemainingInStringConverter : IMultiValueConverter
	{
		public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo cultureInfo)
		{
			if (values == null || values.Length != 2)
				return DependencyProperty.UnsetValue;

			// Without a usable maximum the count shows 0 rather than falling back.
			if (!ConverterHelper.HasValue(values[1]))
				return 0;

			CultureInfo culture = CultureInfo.CurrentCulture;

			String theString = String.Empty;
			// A non-string first value, including null, counts as empty text, so the full maximum
			// remains.
			String stringValue = values[0] as String;
			if (stringValue != null)
				theString = stringValue;

			Int32 maxLength = 0;
			if (values[1] is int)
			{
				maxLength = (int)values[1];
			}
			else
			{
				try
				{
					maxLength = System.Convert.ToInt32(values[1], culture);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			// A zero or negative maximum means no limit is shown, so the count is 0.
			if (maxLength <= 0)
				return 0;

			Int32 currentLength = theString.Length;
			// For example, a maximum of 10 and "abcd" give 6; "abcdefghijkl" gives -2, which is
			// raised to 0.
			Int32 charsRemaining = maxLength - currentLength;
			if (charsRemaining < 0)
				charsRemaining = 0;

			return charsRemaining;
		}

		public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	/// <summary>
	/// Tests whether the bound value equals the integer given as ConverterParameter, for example
	/// value 3 and parameter "3" give true, or false when Inverted is set.
	/// </summary>
	public sealed class IntsAreEqualConverter : IValueConverter
	{
		#region Constructor

		public IntsAreEqualConverter()
		{
			Inverted = false;
		}

		#endregion // Constructor

		#region Properties

		public Boolean Inverted { get; set; }

		#endregion // Properties

		#region IValueConverter Members

		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo cultureInfo)
		{
			// Both the value and the parameter are required; a missing parameter yields
			// UnsetValue, not false.
			if (!ConverterHelper.HasValue(value) || !ConverterHelper.HasValue(parameter))
				return DependencyProperty.UnsetValue;

			CultureInfo culture = CultureInfo.CurrentCulture;

			int valueAsInt = 0;
			if (value is int)
			{
				valueAsInt = (int)value;
			}
			else
			{
				try
				{
					valueAsInt = System.Convert.ToInt32(value, culture);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			int parameterAsInt = 0;
			if (parameter is int)
			{
				parameterAsInt = (int)parameter;
			}
			else
			{
				try
				{
					// A ConverterParameter written in XAML arrives as a string, so this conversion
					// is the usual path for the parameter.
					parameterAsInt = System.Convert.ToInt32(parameter, culture);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			Boolean areEqual = valueAsInt == parameterAsInt;
			return Inverted ? !areEqual : areEqual;
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}

		#endregion // IValueConverter Members
	}

	/// <summary>
	/// Computes a width for a ribbon ScreenTip from the widest of its visible text parts, measured
	/// with the tip's own font settings.
	/// </summary>
	public sealed class ScreenTipWidthConverter : IValueConverter
	{
		#region IValueConverter Members

		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo cultureInfo)
		{
			ScreenTip screenTip = value as ScreenTip;
			if (screenTip == null)
				return DependencyProperty.UnsetValue;
			CultureInfo culture = CultureInfo.CurrentCulture;
			// The result is a coulple things:
			// 1) if only one string item is available, the screen tip will span the width of that string,
			// 2) if all other string items are available, the screen tip will span the width of the string with the greatest width,
			// 3) .. and never less than a minumum width.
			Double greatestWidth = Double.NaN;
			// Only the parts whose Is... flags are set are measured, so hidden text never widens
			// the tip.
			List<String> items = new List<String>();
			if (screenTip.IsHeaderText)
				items.Add(screenTip.Header?.ToString());
			if (screenTip.IsDescriptionText)
				items.Add(screenTip.Description?.ToString());
			if (screenTip.IsDisabledTextVisible)
				items.Add(screenTip.DisabledText);			
			if (screenTip.IsFooterText)
				items.Add(screenTip.Footer?.ToString());
			Typeface typeFace = new Typeface(screenTip.FontFamily, screenTip.FontStyle, screenTip.FontWeight, screenTip.FontStretch);
			foreach (String item in items)
			{
				Double itemWidth = Double.NaN;
				if (!String.IsNullOrEmpty(item))
				{
					// The width of a FormattedText instance is only the width of the longest line in the item.
					itemWidth = new FormattedText(item, culture, screenTip.FlowDirection, typeFace, screenTip.FontSize, Brushes.Black, VisualTreeHelper.GetDpi(screenTip).PixelsPerDip).Width;
					// Items that measure as NaN or zero are skipped so they cannot become the
					// greatest width.
					if (Double.IsNaN(itemWidth) || (itemWidth <= 0.0))
						continue;
					greatestWidth = Double.IsNaN(greatestWidth) ? itemWidth : Math.Max(greatestWidth, itemWidth);					
				}
			}
			// When no part has measurable text, UnsetValue leaves the width to the binding's
			// fallback.
			if (Double.IsNaN(greatestWidth) || (greatestWidth <= 0.0))
				return DependencyProperty.UnsetValue;
			// Adds 30 units of padding, then clamps to 300..640: a widest text of 200 gives 300,
			// 400 gives 430, and 700 gives 640.
			greatestWidth += 30;
			greatestWidth = Math.Min(greatestWidth, 640);
			greatestWidth = Math.Max(greatestWidth, 300);
			return greatestWidth;
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}

		#endregion // IValueConverter Members
	}

	/// <summary>
	/// Converts a DateTime to a long date or short date description string.
	/// </summary>
	/// <example>{Binding MyDateTimeObject, Converter={dc:DateTimeToDescriptionConverter Format=g}}</example>
	public sealed class DateTimeToDescriptionConverter : IValueConverter
	{
		#region Constructor

		/// <summary>
		/// "g" is the general short date and short time pattern of the current culture.
		/// </summary>
		public DateTimeToDescriptionConverter()
		{
			Format = "g";
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Any standard or custom DateTime format string; an invalid one is caught in Convert and
		/// yields UnsetValue.
		/// </summary>
		public String Format { get; set; }

		#endregion // Properties

		#region IValueConverter Members

		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			CultureInfo culture = CultureInfo.CurrentCulture;

			DateTime valueAsDateTime = default(DateTime);
			if (value is DateTime)
			{
				valueAsDateTime = (DateTime)value;
			}
			else
			{
				try
				{
					// Strings are parsed under the current culture, so the same text can yield
					// different dates on machines with different regional settings.
					valueAsDateTime = System.Convert.ToDateTime(value, culture);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			String result = String.Empty;
			try
			{
				// The culture argument passed by the binding is not used here either; output
				// follows the current culture.
				result = valueAsDateTime.ToString(Format, CultureInfo.CurrentCulture);
			}
			catch (Exception ex)
			{
				ExceptionLogger.Log(ex);
				return DependencyProperty.UnsetValue;
			}
			return result;
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}

		#endregion // IValueConverter Members
	}

	/// <summary>
	/// Turns a duration into short localized text picking days, hours, minutes or hours and
	/// minutes, from either a TimeSpan or a whole number of minutes.
	/// </summary>
	public sealed class TimeSpanDescriptionConverter : IValueConverter
	{
		#region IValueConverter Members

		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			CultureInfo culture = CultureInfo.CurrentCulture;

			TimeSpan? timeSpan = null;
			Int32 minutes = 0;
			if (value is TimeSpan)
			{
				TimeSpan valueAsTimeSpan = (TimeSpan)value;
				timeSpan = valueAsTimeSpan;
				// The truncated total minutes are kept only for the fallback text in the catch
				// block; the TimeSpan itself is formatted below.
				minutes = (int)timeSpan.Value.TotalMinutes;
			}
			else if (value is int)
			{
				Int32 valueAsInt = (int)value;
				// A plain int is taken as a count of minutes.
				minutes = valueAsInt;
			}
			else
			{
				try
				{
					minutes = System.Convert.ToInt32(value, culture);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			String result = String.Empty;
			try
			{
				if (!timeSpan.HasValue)
				{
					// The TimeSpan constructor normalizes large minute counts, so 90 becomes 1
					// hour 30 minutes and 1500 becomes 1 day 1 hour.
					timeSpan = new TimeSpan(0, minutes, 0);
				}

				(Int32 days, Int32 hours, Int32 mins) = (timeSpan.Value.Days, timeSpan.Value.Hours, timeSpan.Value.Minutes);
				Int32 dayValue = days;
				Int32 hourValue = hours;
				Int32 minuteValue = mins;

				// If we are 24 hours or more over the start of the next day (i.e., one or more midnights)...
				if (dayValue == 1)
				{
					// Carry the fractional day into the hours and clear the number of days.
					hourValue += 24;
					// With the carry, 1500 minutes shows as 25 hours instead of one day; from two
					// days on only the day count is shown, so 2880 and 2900 minutes both show 2
					// days.
					dayValue = 0;
				}

				// Remaining hours and minutes are dropped once days are shown.
				if (dayValue != 0)
				{
					result = String.Format(TrafficSettingsPropertyPageViewRes.Historical_TimeSpanDaysFormat1Arg, dayValue);
				}
				else if (hourValue != 0 || minuteValue != 0)
				{
					if (hourValue == 0)
					{
						result = String.Format(TrafficSettingsPropertyPageViewRes.Historical_TimeSpanMinutesFormat1Arg, minuteValue);
					}
					else if (minuteValue == 0)
					{
						result = String.Format(TrafficSettingsPropertyPageViewRes.Historical_TimeSpanHoursFormat1Arg, hourValue);
					}
					else
					{
						result = String.Format(TrafficSettingsPropertyPageViewRes.Historical_TimeSpanHoursAndMinutesFormat2Arg, hourValue, minuteValue);
					}
				}
				else
				{
					// A zero duration still shows a minutes text, formatted with 0.
					result = String.Format(TrafficSettingsPropertyPageViewRes.Historical_TimeSpanMinutesFormat1Arg, minuteValue);
				}
			}
			catch (Exception ex)
			{
				// If a resource format string does not fit its arguments, the raw minute count is
				// shown instead, for example "90 m".
				result = $"{minutes} m";
				ExceptionLogger.Log(ex);
			}
			return result;
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}

		#endregion // IValueConverter Members
	}

	/// <summary>
	/// Type converter with a settable Type property (useful for passing data-bound values as parameters to converters)
	/// </summary>
	public sealed class ProxyValueConverter : IValueConverter
	{
		/// <summary>
		/// The chosen converter type; changing it discards the cached instance below.
		/// </summary>
		private Type _type;
		/// <summary>
		/// Instance created lazily from _type on first use and then reused by every Convert and
		/// ConvertBack call.
		/// </summary>
		private IValueConverter _converter;

		/// <summary>
		/// Gets or sets the value converter type
		/// </summary>
		public Type Type
		{
			get { return _type; }
			set
			{
				// Assigning the type already set is a no-op and keeps the cached converter.
				if (value != _type)
				{
					// Check to see if an interface named "IValueConverter" is implemented...
					Type interfaceType = value.GetInterface("IValueConverter");
					if (interfaceType != null)
					{
						_type = value;
						_converter = null;
					}
					else
						throw new ArgumentException("Type " + value.FullName + " doesn't implement IValueConverter", "value");
				}
			}
		}

		/// <summary>
		/// Must run before each forwarded call; it throws when no Type has been set, and
		/// CreateInstance needs a public parameterless constructor on the type.
		/// </summary>
		private void InitializeConverter()
		{
			if (_converter == null)
			{
				if (_type != null)
					_converter = Activator.CreateInstance(_type) as IValueConverter;
				else
					throw new InvalidOperationException("Converter type is not defined");
			}
		}

		/// <summary>
		/// Converts the value
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			InitializeConverter();
			return _converter.Convert(value, targetType, parameter, cultureInfo);
		}

		/// <summary>
		/// Converts the value back
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			InitializeConverter();
			return _converter.ConvertBack(value, targetType, parameter, cultureInfo);
		}

	}

	/// <summary>
	/// Binds a boolean target, such as a radio button's IsChecked, to whether the source equals
	/// ConverterParameter; checking the target writes the parameter back to the source.
	/// </summary>
	public sealed class ComparisonConverter : IValueConverter
	{

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Equals does no type conversion, so a string parameter never matches a boxed enum or
			// int; a null value gives null rather than false.
			return (value != null ? (bool?)value.Equals(parameter) : null);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Unchecking or a null value leaves the source unchanged, so only the newly checked
			// option updates it.
			if (value == null || !value.Equals(true))
				return Binding.DoNothing;
			return parameter;
		}
	}

	/// <summary>
	/// Clones an array of values.
	/// </summary>
	public sealed class CloneValuesConverter : IMultiValueConverter
	{

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Array.Clone is shallow: the target gets its own array, but its elements are the same
			// objects.
			return values.Clone();
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	/// <summary>
	/// Usable directly as a XAML markup extension; it passes values through unchanged.
	/// </summary>
	[MarkupExtensionReturnType(typeof(IValueConverter))]
	public sealed class DebugValueConverter : MarkupExtension, IValueConverter
	{
		private static DebugValueConverter _converter;
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Every use of the extension gets the same lazily created static instance.
			return _converter ?? (_converter = new DebugValueConverter());
		}
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Usable values pass through unchanged; the rest become UnsetValue so the binding
			// falls back.
			if (ConverterHelper.HasValue(value))
				return value;
			return DependencyProperty.UnsetValue;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	[MarkupExtensionReturnType(typeof(IMultiValueConverter))]
	public sealed class DebugMultiValueConverter : MarkupExtension, IMultiValueConverter
	{
		private static DebugMultiValueConverter _converter;
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return _converter ?? (_converter = new DebugMultiValueConverter());
		}
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values == null || values.Length == 0)
				return DependencyProperty.UnsetValue;
			// One unusable input makes the whole result UnsetValue.
			if (values.Any(value => !ConverterHelper.HasValue(value)))
				return DependencyProperty.UnsetValue;
			// Only the first value is passed on; the others are just checked.
			return values[0];
		}
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}
}
