/*
 * Supplies WPF value converters for bindings. Booleans and enum matches become Visibility values,
 * booleans become scroll bar modes, counts become "Overflow" or "Normal", widths are divided or
 * offset, and step execution states become indicator names. Each converter that derives from
 * MarkupExtension hands XAML one lazily created static instance from ProvideValue, so every markup
 * use shares it. Only the four Visibility converters convert back, by reading the Visibility
 * enum's underlying number; the rest return null or throw. StaticConverters exposes one shared
 * BooleanToVisibilityConverter through a static property.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.WorkflowPane;

namespace ArcGIS.Desktop.Workflow.Client.Dialogs
{
	/// <summary>
	/// Maps true to Hidden and false to Collapsed, so a true value hides the element but keeps its
	/// space, while false removes it from layout.
	/// </summary>
	internal class BoolToVisibleConverterHiddenCollapsed : MarkupExtension, IValueConverter
	{
		private static BoolToVisibleConverterHiddenCollapsed _instance;

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (_instance == null)
			{
				_instance = new BoolToVisibleConverterHiddenCollapsed();
			}

			return _instance;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only Visibility targets are accepted; binding this to any other property type throws
			// when the value is converted.
			if (targetType != typeof(Visibility))
			{
				throw new InvalidOperationException("The target must be of type Visibility");
			}

			// A bool parameter is used as is, and any other non-null parameter goes through
			// Convert.ToBoolean. The string "True" therefore inverts, and a string that is not a
			// boolean throws. A null parameter means no inversion.
			var parms = parameter is bool
				? (bool?)parameter
				: parameter != null && System.Convert.ToBoolean(parameter);

			var boolVal = System.Convert.ToBoolean(value);
			// Example: value true with parameter "True" becomes false here, giving Collapsed.
			if (parms == true)
			{
				boolVal = !boolVal;
			}

			return boolVal ? Visibility.Hidden : Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (targetType != typeof(bool))
			{
				throw new InvalidOperationException("The target must be of type bool");
			}

			if (value == null)
				return true;

			// Hidden is 1 and yields true, while Visible (0) and Collapsed (2) yield false. A null
			// value gives true, and the parameter's inversion is not applied on the way back.
			return (byte)System.Convert.ToInt32(value) == 1;
		}
	}

	/// <summary>
	/// Same scheme as the Hidden/Collapsed converter, except that true shows the element as
	/// Visible.
	/// </summary>
	[ValueConversion(typeof(bool), typeof(Visibility))]
	internal class BoolToVisibleConverterCollapsed : MarkupExtension, IValueConverter
	{
		private static BoolToVisibleConverterCollapsed _instance;

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (_instance == null)
			{
				_instance = new BoolToVisibleConverterCollapsed();
			}

			return _instance;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (targetType != typeof(Visibility))
			{
				throw new InvalidOperationException("The target must be of type Visibility");
			}

			var parms = parameter is bool
				? (bool?)parameter
				: parameter != null && System.Convert.ToBoolean(parameter);

			var boolVal = System.Convert.ToBoolean(value);
			if (parms == true)
			{
				boolVal = !boolVal;
			}

			return boolVal ? Visibility.Visible : Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (targetType != typeof(bool))
			{
				throw new InvalidOperationException("The target must be of type bool");
			}

			if (value == null)
				return true;

			// Visible is 0, so only Visible converts back to true; Hidden and Collapsed give
			// false.
			return ((byte)System.Convert.ToInt32(value) == 0);
		}
	}

	/// <summary>
	/// Holds one lazily created BooleanToVisibilityConverter that callers reach through the static
	/// property instead of creating their own.
	/// </summary>
	internal class StaticConverters
	{
		private static BooleanToVisibilityConverter booleanToVisibilityConverter;
		public static BooleanToVisibilityConverter BooleanToVisibilityConverter
		{
			get
			{
				if (booleanToVisibilityConverter == null)
				{
					booleanToVisibilityConverter = new BooleanToVisibilityConverter();
				}

				return booleanToVisibilityConverter;
			}
		}
	}

	[ValueConversion(typeof(bool), typeof(string))]
	internal class BooleanToScrollBarVisibilityConverter : MarkupExtension, IValueConverter
	{
		private static BooleanToScrollBarVisibilityConverter _instance;

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (_instance == null)
			{
				_instance = new BooleanToScrollBarVisibilityConverter();
			}

			return _instance;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (targetType != typeof(ScrollBarVisibility))
			{
				throw new InvalidOperationException("The target must be of type System.Windows.Controls.ScrollBarVisibility");
			}

			// The cast needs a boxed bool, so null or any other type throws. True gives the name
			// "Auto" and false gives "Disabled", returned as strings.
			if ((bool)value)
			{
				return "Auto";
			}

			return "Disabled";
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	internal class EnumMatchToVisibilityConverter : MarkupExtension, IValueConverter
	{
		private static EnumMatchToVisibilityConverter _instance;

		/// <summary>
		/// Each instance owns its match converter, so the shared instance from ProvideValue reuses
		/// a single one.
		/// </summary>
		private EnumMatchToBooleanConverter matchConverter = new EnumMatchToBooleanConverter();

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (_instance == null)
			{
				_instance = new EnumMatchToVisibilityConverter();
			}
			return _instance;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Anything the match converter returns that is not a bool, null included, counts as no
			// match and gives Collapsed.
			var match = matchConverter.Convert(value, targetType, parameter, culture) as bool?;

			return match.GetValueOrDefault()
				? Visibility.Visible
				: Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter,
			CultureInfo culture)
		{
			if (value == null || parameter == null)
				return null;

			// Visible (0) is read as true and Hidden or Collapsed as false. That bool is then
			// handed to the match converter's ConvertBack with the same parameter.
			var boolVal = (byte)System.Convert.ToInt32(value) == 0;
			return matchConverter.ConvertBack(boolVal, targetType, parameter, culture);
		}
	}

	internal class InverseEnumMatchToVisibilityConverter : MarkupExtension, IValueConverter
	{
		private static InverseEnumMatchToVisibilityConverter _instance;

		private EnumMatchToBooleanConverter matchConverter = new EnumMatchToBooleanConverter();

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (_instance == null)
			{
				_instance = new InverseEnumMatchToVisibilityConverter();
			}
			return _instance;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var match = matchConverter.Convert(value, targetType, parameter, culture) as bool?;

			// A match collapses the element; no match or a non-bool result shows it.
			return match.GetValueOrDefault()
				? Visibility.Collapsed
				: Visibility.Visible;
		}

		public object ConvertBack(object value, Type targetType, object parameter,
			CultureInfo culture)
		{
			if (value == null || parameter == null)
				return null;

			// Opposite reading of EnumMatchToVisibilityConverter: any visibility other than
			// Visible (0) is read as true.
			var boolVal = (byte)System.Convert.ToInt32(value) != 0;
			return matchConverter.ConvertBack(boolVal, targetType, parameter, culture);
		}
	}

	internal class SizeConverter : MarkupExtension, IValueConverter
	{
		private static SizeConverter _instance;
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (_instance == null)
			{
				_instance = new SizeConverter();
			}
			return _instance;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The threshold defaults to 3. A parameter that cannot be cast to string and parsed as
			// an int leaves it at 3, because the exception is swallowed.
			int MaxItems = 3;
			try
			{
				MaxItems = parameter != null ? int.Parse((string)parameter) : 3;
			}
			catch (Exception)
			{
			}

			// A null count is treated as overflowing.
			if (value == null)
			{
				return "Overflow";
			}
			// Only counts strictly above the threshold overflow: with parameter "3", a value of 3
			// gives "Normal" and 4 gives "Overflow". The unboxing cast needs a boxed int.
			if ((int)value > MaxItems)
			{
				return "Overflow";
			}
			else
			{
				return "Normal";
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	internal class WidthDividerConverter : MarkupExtension, IValueConverter
	{
		private static WidthDividerConverter _instance;

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (_instance == null)
			{
				_instance = new WidthDividerConverter();
			}

			return _instance;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// Any failure falls to the catch and yields 0, such as a value that is not a boxed
				// double, a null parameter or unparsable text.
				double width = (double)value;
				// This parse uses the invariant culture, like WidthConverter, so "2.5" works in
				// any locale.
				double divider = double.Parse((string)parameter, CultureInfo.InvariantCulture);
				var result = width / divider;
				// Negative results are clamped to 0. Width 300 with "2.5" gives 120, and -50 with
				// "2" gives 0. A divider of "0" does not throw, because double division yields
				// infinity.
				return Math.Max(result, 0);
			}
			catch (Exception)
			{
				return 0d;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	internal class WidthConverter : MarkupExtension, IValueConverter
	{
		private static WidthConverter _instance;

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (_instance == null)
			{
				_instance = new WidthConverter();
			}

			return _instance;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				double width = (double)value;
				double offset = double.Parse((string)parameter, CultureInfo.InvariantCulture);
				var result = width + offset;
				// The offset is added and the sum clamped at 0: width 200 with "-20" gives 180,
				// and width 10 with "-30" gives 0.
				return Math.Max(result, 0);
			}
			catch (Exception)
			{
				return 0d;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	internal class ExecutionStateConverter : MarkupExtension, IValueConverter
	{
		private static ExecutionStateConverter _instance;

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (_instance == null)
			{
				_instance = new ExecutionStateConverter();
			}

			return _instance;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A missing state shows no indicator. A non-null value must be a boxed
			// StepExecutionState, or the cast throws.
			if (value == null)
				return "NoIndicator";
			var state = (StepExecutionState)value;
			// Starting, StepInfoRequired and Running all share the running indicator name.
			if (state == StepExecutionState.Starting ||
			    state == StepExecutionState.StepInfoRequired ||
			    state == StepExecutionState.Running)
				return "RunningIndicator";
			if (state == StepExecutionState.Stopped)
				return "CompleteIndicator";
			if (state == StepExecutionState.Error)
				return "ErrorIndicator";
			if (state == StepExecutionState.Hold)
				return "HoldIndicator";
			if(state == StepExecutionState.ScheduledHold)
				return "ScheduledHoldIndicator";

			// Any state not listed above also gets no indicator.
			return "NoIndicator";

		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

}
