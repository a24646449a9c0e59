using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Utilities;
using System.Windows;


namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon
{
  /// <summary>
  /// Layer Control Properties. Internally Used.
  /// </summary>
  internal struct LayerControlProperties
  {
    /// <summary>
    /// Indicates whether multiselect is enabled. Default is false
    /// </summary>
    internal bool multiSelect;
    /// <summary>
    /// Indicates whether non primary tables are allowed to selected. Default is false
    /// </summary>
    internal bool canSelectComposite;
    /// <summary>
    /// Indicates whether icons are shown
    /// </summary>
    internal bool showIcons;
    /// <summary>
    /// Indicates whether "None" is shown as the first item in the list. Default is false
    /// </summary>
    internal bool showNone;
  }
}
