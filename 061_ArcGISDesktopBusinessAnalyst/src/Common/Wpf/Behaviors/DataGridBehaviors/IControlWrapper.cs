using System.Collections;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Behaviors.DataGridBehaviors
{
  /// <summary>
  /// Interface to use to wrap controls
  /// </summary>
  internal interface IControlWrapper
  {
    /// <summary>
    /// Items in the control
    /// </summary>
    IList Items { get; }

    /// <summary>
    /// Selected items of the control
    /// </summary>
    IList SelectedItems { get; }

    /// <summary>
    /// The control object
    /// </summary>
    Selector Selector { get; }

    /// <summary>
    /// Converts the view-model value to the control value
    /// </summary>
    /// <param name="vmValue">view-model value</param>
    /// <returns>the control value</returns>
    object ConvertVMToControl(object vmValue);
    /// <summary>
    /// Gets all selected VM Items
    /// </summary>
    /// <returns>Returns a collection of the Selected Items</returns>
    System.Collections.Generic.IEnumerable<object> GetSelectedVMItems();
  }
}
