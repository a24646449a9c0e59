using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A dot density renderer's settings: the fields whose values the dots count, the value one dot stands for,
  /// the dots' size, the color ramp the fields' dots take their colors from and the background symbol.
  /// </summary>
  public class DotDensityRendererDefinition : RendererDefinition
  {
    public DotDensityRendererDefinition() { }

    public List<string> ValueFields { get; set; }
    public double DotValue { get; set; }
    public double DotSize { get; set; }
    public CIMColorRamp ColorRamp { get; set; }
    public CIMSymbolReference BackgroundSymbol { get; set; }

    internal override INativePropertySet GetProperties()
    {
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      if (properties == null)
        return null;
      properties.AddKeyValue("Type", (int)FeatureRendererType.DotDensityRenderer);
      if (ValueFields != null && ValueFields.Count > 0)
        properties.AddKeyValue("ValueFields", ValueFields.ToArray());
      properties.AddKeyValue("DotValue", DotValue);
      properties.AddKeyValue("DotSize", DotSize);
      if (ColorRamp != null)
        properties.AddKeyValue("ColorRamp", XmlUtil.SerializeCartoXObject(ColorRamp));
      if (BackgroundSymbol != null)
        properties.AddKeyValue("BackgroundSymbol", XmlUtil.SerializeCartoXObject(BackgroundSymbol));
      return properties;
    }
  }
}
