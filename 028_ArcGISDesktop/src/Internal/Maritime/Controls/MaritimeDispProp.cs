/*
 * A static-only helper that climbs the WPF visual tree to find an element's nearest ancestor of a
 * given type; the private constructor prevents instances.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Maritime.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  internal class MaritimeDispProp
  {
    private MaritimeDispProp() { }

    // go up the visual tree looking for the specified parent type
    public static T FindParentOfType<T>(DependencyObject child)
      where T : DependencyObject
    {
      // The child itself is never tested, because the first step moves to its parent; reaching the
      // root returns null.
      var parent = child;
      do
      {
        parent = VisualTreeHelper.GetParent(parent);
        var typedParent = parent as T;
        if (typedParent != null) return typedParent;
      } while (parent != null);

      return null;
    }

    private void FromDatePicker_DateChanged(object sender, System.EventArgs e)
    {

    }

    private void ToDatePicker_DateChanged(object sender, System.EventArgs e)
    {

    }
  }
}
