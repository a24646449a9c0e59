/*
 * Wraps a WPF Selector with its item and selected-item lists, converts view-model values to
 * control values, and returns the selected view-model items.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Behaviors.DataGridBehaviors
{
  internal interface IControlWrapper
  {
    IList Items { get; }
    IList SelectedItems { get; }
    Selector Selector { get; }
    object ConvertVMToControl(object vmValue);
    IEnumerable<object> GetSelectedVMItems();
  }
}
