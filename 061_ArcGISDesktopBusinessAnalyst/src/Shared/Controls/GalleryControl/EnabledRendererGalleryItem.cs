using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.BusinessAnalyst.Shared.Controls.GalleryControl
{
  /// <summary>
  /// A renderer style of the colour-coded layer's symbology gallery: the renderer it draws with, the
  /// geometry it is offered for and whether it can be chosen now.
  /// </summary>
  internal class EnabledRendererGalleryItem : PropertyChangedBase
  {
    private bool _isEnabled;

    private EnabledRendererGalleryItem(FeatureRendererType rendererType, mitaDorType geometryType, bool isEnabled)
    {
      FeatureRendererType = rendererType;
      GeometryType = geometryType;
      _isEnabled = isEnabled;
    }

    public static EnabledRendererGalleryItem CreateNew(FeatureRendererType rendererType, mitaDorType geometryType, bool isEnabled) =>
      new EnabledRendererGalleryItem(rendererType, geometryType, isEnabled);

    public FeatureRendererType FeatureRendererType { get; }

    public FeatureRendererType RendererType => FeatureRendererType;

    public mitaDorType GeometryType { get; }

    public bool IsEnabled
    {
      get => _isEnabled;
      set => SetProperty(ref _isEnabled, value);
    }
  }
}
