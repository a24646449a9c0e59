using System.Windows;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>Walks the control hierarchy for the part's behaviors.</summary>
  internal static class NavigateControlsHierarchyHelper
  {
    /// <summary>The nearest visual ancestor of the type, or null.</summary>
    public static T FindVisualParent<T>(DependencyObject element) where T : DependencyObject => ArcGIS.Desktop.Framework.UIHelper.FindVisualParent<T>(element);

    /// <summary>Opens the project history pane on its geoprocessing page.</summary>
    public static void ShowHistoryPaneGeoprocessingPage()
      => (ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_core_module") as ArcGIS.Desktop.Internal.Core.IInternalCoreModule)?.ShowHistory("esri_geoprocessing_history_ctrl");
  }
}
