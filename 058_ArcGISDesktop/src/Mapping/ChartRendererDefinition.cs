using System.Collections.Generic;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Base of the definitions of the renderers the engine makes for a feature layer.</summary>
  public abstract class RendererDefinition : LayerDrawingDefinition
  {
    internal RendererDefinition() { }
  }

  /// <summary>
  /// A chart renderer's settings: its type and the fields whose values the chart parts show (when
  /// none are given the engine picks the layer's numeric fields).
  /// </summary>
  public abstract class ChartRendererDefinition : RendererDefinition
  {
    internal ChartRendererDefinition() { }

    public List<string> ChartFields { get; set; }

    internal abstract FeatureRendererType ChartType { get; }

    internal override INativePropertySet GetProperties()
    {
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      if (properties == null)
        return null;
      properties.AddKeyValue("Type", (int)ChartType);
      if (ChartFields != null && ChartFields.Count > 0)
        properties.AddKeyValue("ChartFields", ChartFields.ToArray());
      return properties;
    }
  }

  public class PieChartRendererDefinition : ChartRendererDefinition
  {
    internal override FeatureRendererType ChartType => FeatureRendererType.ChartPieRenderer;
  }

  public class BarChartRendererDefinition : ChartRendererDefinition
  {
    internal override FeatureRendererType ChartType => FeatureRendererType.ChartBarRenderer;
  }

  public class StackedChartRendererDefinition : ChartRendererDefinition
  {
    internal override FeatureRendererType ChartType => FeatureRendererType.ChartStackedRenderer;
  }
}
