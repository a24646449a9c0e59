using System;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  /// <summary>Finds elements in a visual tree.</summary>
  public static class TreeHelper
  {
    /// <summary>The element itself or the first of its descendants (depth first) of the type; null when none is.</summary>
    public static Visual GetDescendantByType(Visual element, Type type)
    {
      if (element == null || type.IsInstanceOfType(element))
        return element;
      (element as FrameworkElement)?.ApplyTemplate();
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
      {
        if (GetDescendantByType(VisualTreeHelper.GetChild(element, i) as Visual, type) is Visual found)
          return found;
      }
      return null;
    }
  }
}
