/*
 * Supplies WPF converters for bindings: nullable float-to-double and string-to-Guid conversions
 * that return null on bad input, visual-tree climbs that read a parent's DataContext or count
 * TreeViewItem nesting, a relationship-direction label picker, an empty-string-to-Visibility
 * mapping and a resource-key-to-image lookup. Each converter keeps no state apart from its
 * settable flags or parent type, which are read on every call. Five of the seven converters throw
 * NotImplementedException from ConvertBack, so they serve one-way bindings only. SortInformation
 * is a plain holder of sort column, direction and path.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	[ValueConversion(typeof(float?), typeof(double?))]
	internal sealed class NullableSingleToDoubleConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			double? returnValue = null;
			try
			{
				// Null and DBNull both map to null here, where System.Convert would otherwise
				// yield 0 for null.
				if (value != null && !DBNull.Value.Equals(value))
				{
					returnValue = System.Convert.ToDouble(value);
				}
			}
			catch (Exception) { }
			// A failed conversion, such as the string "abc" raising FormatException, is caught, so
			// the binding receives null.
			return returnValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			float? returnValue = null;
			try
			{
				// Only null is checked here, not DBNull; a double beyond float range such as 1e300
				// becomes infinity rather than failing.
				if (value != null)
				{
					returnValue = System.Convert.ToSingle(value);
				}
			}
			catch (Exception) { }
			return returnValue;
		}	
	}

	[ValueConversion(typeof(string), typeof(Guid?))]
	internal sealed class NullableStringToGuidConverter : IValueConverter
	{
		/// <summary>
		/// A string is parsed with Guid.Parse in any of its standard layouts and a boxed Guid
		/// passes through; a string that is not a GUID, or any other type, yields null.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Guid? returnValue = null;
			if (value != null && !DBNull.Value.Equals(value))
			{
				try
				{
					if (value is string)
					{
						string curString = value as string;
						returnValue = Guid.Parse(curString);
					}
					if (value is Guid)
					{
						Guid curGuid = (Guid)value;
						returnValue = curGuid;
					}
				}
				catch (Exception)
				{
				}
			}
			return returnValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string returnValue = null;
			if (value != null)
			{
				try
				{
					if (value is string)
					{
						string curString = value as string;
						returnValue = curString;
					}
					if (value is Guid)
					{
						// The "B" format writes the 32 hex digits with hyphens inside braces;
						// strings in the other branch pass through unchanged and unvalidated.
						returnValue = ((Guid)value).ToString("B");
					}
				}
				catch (Exception)
				{
				}
			}
			return returnValue;
		}
	}

	/// <summary>
	/// Converter that returns the datacontext of the visual parent (of the configured type) of the element the converter is used on.
	/// </summary>
	internal class ParentDataContextConverter : IValueConverter
	{
		/// <summary>
		/// Defaults to ItemsControl and becomes the generic type argument of the lookup method, so
		/// it must be a type that method accepts.
		/// </summary>
		private Type _visualParentType = typeof(ItemsControl);
		public Type VisualParentType
		{
			get { return _visualParentType; }
			set { _visualParentType = value; }
		}

		#region IValueConverter Members

		/// <summary>
		/// If the value is not a FrameworkElement or no parent is found, the input itself comes
		/// back unchanged; a found parent with a null DataContext gives null.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			object result = value;

			//start by obtaining the Visual Parent
			if (value is FrameworkElement)
			{
				FrameworkElement visualParent = GetVisualParent(value as FrameworkElement);

				if (visualParent != null)
				{
					//obtain the DataContext from the visual parent
					result = visualParent.DataContext;
				}
			}

			return result;
		}

		/// <summary>
		/// Finds a public method named FindVisualParent on Utilities by reflection, closes it over
		/// VisualParentType and invokes it statically with the control as the only argument; a
		/// missing method or a result that is not a FrameworkElement gives null.
		/// </summary>
		private FrameworkElement GetVisualParent(FrameworkElement control)
		{
			FrameworkElement returnValue = null;

			//try to obtain the VisualParent of the type specified
			System.Reflection.MethodInfo miGenericFindVisualParent = typeof(Utilities).GetMethod("FindVisualParent");

			if (miGenericFindVisualParent != null)
			{
				miGenericFindVisualParent = miGenericFindVisualParent.MakeGenericMethod(_visualParentType);
				if (miGenericFindVisualParent != null)
				{
					returnValue = miGenericFindVisualParent.Invoke(null, new object[] { control }) as FrameworkElement;
				}
			}

			return returnValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}

	public class RelationshipDirectionStringMultiValConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Anything other than exactly two values with an AggregatedResultInstance first
			// returns Visibility.Collapsed instead of a label string.
			if (values.Length != 2 || values[0] is not AggregatedResultInstance aggregatedResultInstance)
			{
				// Either we did not find the correct number of arguments, or it is not the correct type
				return Visibility.Collapsed;
			}

			// Because && binds tighter than ||, this reads as (the name equals
			// DifferentRelationships, navigation is off, and both ToEntity and
			// RelationshipInstance are empty) or HasDifferentDirection, which alone selects the
			// mixed-direction label; a null name counts as false.
			if ((aggregatedResultInstance.RelationshipTypeName?.Equals(Properties.Resources.DifferentRelationships) ?? false) && !aggregatedResultInstance.CanNavigate && aggregatedResultInstance.ToEntity.IsEmptyEntity && aggregatedResultInstance.RelationshipInstance.IsEmptyEntity || aggregatedResultInstance.HasDifferentDirection)
			{
				return KnowledgeGraph.Properties.Resources.DifferentRelationshipDirection;
			}

			switch (aggregatedResultInstance.RelationshipDirection)
			{
				case RelationshipDirection.OriginToDestination:
					return KnowledgeGraph.Properties.Resources.OriginToDestination;
				case RelationshipDirection.DestinationToOrigin:
					return KnowledgeGraph.Properties.Resources.DestinationToOrigin;
				// Any other direction value gives an empty string.
				default:
					return string.Empty;
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	public class SortInformation
	{
		public string SortColumnName { get; set; }
		public System.ComponentModel.ListSortDirection? SortDirection { get; set; }
		public string SortPath { get; set; }
	}

	/// <summary>
	/// Converter that converts a string to a Visibility.
	/// </summary>
	public class StringEmpty2VisibilityConverter : IValueConverter
	{
		private bool _invertResult = false;
		public bool InvertResult
		{
			get { return _invertResult; }
			set { _invertResult = value; }
		}

		private bool _useHide = false;
		public bool UseHide
		{
			get { return _useHide; }
			set { _useHide = value; }
		}

		/// <summary>
		/// With both flags false, null or "" gives Visible and "a" gives Collapsed; InvertResult
		/// swaps these, then UseHide turns any Collapsed into Hidden. A non-string value skips all
		/// of this and stays Collapsed whatever the flags.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var returnValue = Visibility.Collapsed;

			if (value is string || value == null)
			{
				if (string.IsNullOrEmpty(value as string))
				{
					returnValue = _invertResult ? Visibility.Collapsed : Visibility.Visible;
				}
				else
				{
					returnValue = _invertResult ? Visibility.Visible : Visibility.Collapsed;
				}

				if (_useHide && returnValue == Visibility.Collapsed)
				{
					returnValue = Visibility.Hidden;
				}
			}
			return returnValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	public class StringToImageConverter : IMultiValueConverter
	{
		private bool _returnImage = true;
		public bool ReturnImage
		{
			get { return _returnImage; }
			set { _returnImage = value; }
		}

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values == null)
				return Binding.DoNothing;

			object returnValue = null;
			// With one value the resource key comes from the parameter, with two from the second
			// value; either way the first value must be a FrameworkElement, whose TryFindResource
			// searches up the element tree and then application resources. Any other count gives
			// Binding.DoNothing.
			if (values.Length == 1)
			{
				//assume values[0] is the control and parameter is the resource
				if (values[0] is FrameworkElement control)
				{
					if (parameter is string resourceLoc)
					{
						returnValue = control.TryFindResource(resourceLoc);
					}
				}
			}
			if (values.Length == 2)
			{
				//assume values[0] is the control and values[1] is the resource
				if (values[0] is FrameworkElement control)
				{
					//try to find by xaml path
					if (values[1] is string resourcePath)
					{
						returnValue = control.TryFindResource(resourcePath);
					}
				}
			}

			// A found resource is cast to ImageSource, so a resource of another type throws
			// InvalidCastException; ReturnImage picks between a new Image control and the bare
			// ImageSource, and a missing resource leaves the target unchanged.
			if (returnValue != null)
			{
				if (_returnImage)
				{
					return new Image { Source = (System.Windows.Media.ImageSource)returnValue };
				}
				else
				{
					return (System.Windows.Media.ImageSource)returnValue;
				}
			}
			return Binding.DoNothing;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Converter that returns the nesting level of a given TreeViewItem 
	/// by the number of TreeViewItems found traversing up the visual tree.
	/// </summary>
	public class TreeViewItemLevelConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Stays -1 when the value is not a DependencyObject or no TreeViewItem lies on the way
			// up.
			int level = -1;

			if (value is DependencyObject targetControl)
			{
				// Counting starts at the target if it is a TreeViewItem, otherwise at its visual
				// parent, and climbs to a TreeView or the root. An item directly inside the
				// TreeView gives 0, its child item 1, and a TextBlock inside that child also 1.
				DependencyObject element = targetControl as TreeViewItem ?? System.Windows.Media.VisualTreeHelper.GetParent(targetControl);
				while (element is not TreeView && element != null)
				{
					if (element is TreeViewItem)
					{
						level++;
					}
					element = System.Windows.Media.VisualTreeHelper.GetParent(element);
				}
			}

			return level;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
