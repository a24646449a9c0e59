using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// Logs the clicks of the ribbon's and the menus' controls in the user experience improvement
  /// log: where the control stands (the configuration ID of the nearest logging control around
  /// it) and what was clicked.
  /// </summary>
  internal static class LogHelper
  {
    /// <summary>
    /// The configuration ID of the nearest control around the element that logs (IEuei), or
    /// empty. throughPopups true goes on from a popup to the control that opened it (a button in
    /// a menu or a gallery's popup logs under the control it opened from).
    /// </summary>
    public static string FindSource(DependencyObject element, bool throughPopups)
    {
      DependencyObject current = Parent(element, throughPopups);
      while (current != null)
      {
        if (current is IEuei euei && !string.IsNullOrEmpty(euei.DamlID))
          return euei.DamlID;
        current = Parent(current, throughPopups);
      }
      return string.Empty;
    }

    /// <summary>Logs a click of the element: where (source) and which command (id).</summary>
    public static void Log(DependencyObject element, string source, string id)
    {
      UserExperienceImprovementLog.Log(UserExperienceEventType.EventClick, source ?? string.Empty, id ?? string.Empty);
    }

    private static DependencyObject Parent(DependencyObject element, bool throughPopups)
    {
      if (throughPopups && element is Popup popup)
        return popup.PlacementTarget;
      DependencyObject parent = element is Visual ? VisualTreeHelper.GetParent(element) : null;
      return parent ?? LogicalTreeHelper.GetParent(element);
    }
  }
}
