using System.Windows;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolizerUtils
  {
    /// <summary>The first element of the type under the element in its visual tree (depth first); null when there is none or the element is null.</summary>
    internal static T GetChildOfType<T>(DependencyObject element) where T : DependencyObject =>
      WpfUtil.GetChildOfType<T>(element);
  }
}
