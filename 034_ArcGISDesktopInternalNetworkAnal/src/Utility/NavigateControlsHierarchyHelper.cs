using System.Windows;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>Walks the control hierarchy for the part's behaviors.</summary>
  internal static class NavigateControlsHierarchyHelper
  {
    /// <summary>The nearest visual ancestor of the type, or null.</summary>
    public static T FindVisualParent<T>(DependencyObject element) where T : DependencyObject => ArcGIS.Desktop.Framework.UIHelper.FindVisualParent<T>(element);
  }
}
