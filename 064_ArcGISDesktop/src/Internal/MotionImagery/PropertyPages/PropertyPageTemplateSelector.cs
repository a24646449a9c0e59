using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.MotionImagery.PropertyPages
{
  /// <summary>
  /// Picks the view of a page that is shown both as an application option and as a map's FMV
  /// workspace setting: each page's selector returns OptionsTemplate or WorkspaceTemplate.
  /// </summary>
  internal abstract class PropertyPageTemplateSelector : DataTemplateSelector
  {
    public DataTemplate OptionsTemplate { get; set; }

    public DataTemplate WorkspaceTemplate { get; set; }
  }
}
