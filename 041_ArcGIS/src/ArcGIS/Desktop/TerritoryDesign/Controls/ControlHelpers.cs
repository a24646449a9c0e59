/*
 * Visual tree searches: GetAncestor climbs parents until it reaches an element of T, and
 * GetDescendantByType searches children depth first for the type.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.TerritoryDesign.Controls
{
	/// <summary>Visual tree look-ups that the list view sorting uses.</summary>
	internal static class ControlHelpers
	{
		public static T GetAncestor<T>(DependencyObject element) where T : DependencyObject
		{
			// The element itself counts; the result is null when no ancestor matches.
			while (element != null && element is not T)
				element = VisualTreeHelper.GetParent(element);
			return element as T;
		}

		public static Visual GetDescendantByType(Visual element, Type type)
		{
			if (element == null || type.IsInstanceOfType(element))
				return element;
			// Applies the template first so a control's templated parts count as children.
			if (element is FrameworkElement fe)
				fe.ApplyTemplate();
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
			{
				if (GetDescendantByType(VisualTreeHelper.GetChild(element, i) as Visual, type) is Visual found)
					return found;
			}
			return null;
		}
	}
}
