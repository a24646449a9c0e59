using System.ComponentModel;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Mapping.Controls
{
  public partial class MapControl
  {
    private MapControlView _mapControlView;

    public MapControl()
    {
      DependencyPropertyDescriptor.FromProperty(ViewContentProperty, typeof(MapControl))
        .AddValueChanged(this, (s, e) => GetMapControlView().SetContent(ViewContent));
    }

    /// <summary>The view the control shows; each new content is loaded into it.</summary>
    public MapControlView GetMapControlView() => _mapControlView ??= new MapControlView();
  }
}
