using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>What the catalog commands read of the active catalog window: its selection and the item its view shows.</summary>
  public sealed partial class GeoprocessingModule
  {
    /// <summary>Whether exactly one item is selected in the active catalog pane or view.</summary>
    internal static bool IsSingleItemSelected()
    {
      return Project.GetActiveCatalogWindow()?.SelectionCount == 1;
    }

    /// <summary>The item that the active catalog view shows (its current container); null where no catalog view is active.</summary>
    internal static Item CatalogViewItem => (Project.GetActiveCatalogWindow() as IProjectView)?.CurrentItem;
  }
}
