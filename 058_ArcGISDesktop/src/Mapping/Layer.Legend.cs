using System;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class Layer
  {
    /// <summary>Reads the layer's legend from the engine; the legend is then loaded. Must run on the MCT.</summary>
    public void LoadLegend()
    {
      SetLegendGroups(MappingModule.Current.MapAuthoringService.LoadLayerLegend(ProjectID, Map?.URI, URI) ?? Array.Empty<ILegendGroupInterop>());
    }
  }
}
