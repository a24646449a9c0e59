/*
 * Maps a boolean layer-validity value to a brush for binding, giving red for invalid and a gray
 * theme brush for valid. Setting Inverted swaps which direction Convert and ConvertBack use. The
 * brush-to-value direction does not return a bool: it returns Visibility.Visible only for the
 * exact default brush instance and Collapsed for any other SolidColorBrush.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Windows.Automation.Peers;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Events;
using System.Windows.Controls.Primitives;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Thread = System.Threading.Thread;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using System.Threading.Tasks.Dataflow;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
	internal class LayerValidityToBrush : IValueConverter
	{
		private SolidColorBrush _defaultBrush;

		public LayerValidityToBrush()
		{
			ResourceDictionary resourceDictionary = new ResourceDictionary();
			// The theme dictionary is loaded each time a converter is built. The as cast leaves
			// _defaultBrush null if the entry is not a SolidColorBrush.
			resourceDictionary.Source = new Uri("pack://application:,,,/ArcGIS.Desktop.Framework;component\\Themes\\Default.xaml");
			_defaultBrush = resourceDictionary["Esri_Gray155"] as SolidColorBrush;

			Inverted = false;
		}

		public bool Inverted { get; set; }

		private object ValidityToBrush(object value)
		{
			// Any non-bool input, including null, gives UnsetValue, so the binding falls back to
			// its default.
			if (!(value is bool))
				return DependencyProperty.UnsetValue;

			bool valid = ((bool)value);
			if (!valid)
				return Brushes.Red;

			return _defaultBrush;
		}

		private object BrushToValidity(object value)
		{
			if (!(value is SolidColorBrush))
				return DependencyProperty.UnsetValue;

			SolidColorBrush brush = value as SolidColorBrush;
			// This compares references, so red or an equal-colored copy of the gray brush both
			// give Collapsed.
			if (brush == _defaultBrush)
				return Visibility.Visible;

			return Visibility.Collapsed;
		}

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (!Inverted)
				return ValidityToBrush(value);
			else
				return BrushToValidity(value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (!Inverted)
				return BrushToValidity(value);
			else
				return ValidityToBrush(value);
		}
	}
}
