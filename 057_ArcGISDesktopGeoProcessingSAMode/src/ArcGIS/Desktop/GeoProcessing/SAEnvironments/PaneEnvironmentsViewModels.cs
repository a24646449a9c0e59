using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace ArcGIS.Desktop.GeoProcessing.SAEnvironments
{
  /// <summary>
  /// The suitability pane's environments tab: its environment controls listed as the geoprocessing environments' lists
  /// list them (searched by name, sorted by score).
  /// </summary>
  internal class SuitabilityPaneEnvironmentsViewModel
  {
    internal class suitabilityFilteredItem : EnvironmentsViewModel.filteredItem
    {
      public suitabilityFilteredItem(IValueControl ctrl) : base(ctrl) { }
    }
  }

  /// <summary>The locate pane's environments tab, as the suitability pane's.</summary>
  internal class LocatePaneEnvironmentsViewModel
  {
    internal class locateFilteredItem : EnvironmentsViewModel.filteredItem
    {
      public locateFilteredItem(IValueControl ctrl) : base(ctrl) { }
    }
  }
}
