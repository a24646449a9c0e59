/*
 * Turns a graduated symbols renderer's settings into a native property set for the map authoring
 * service. Callers set the properties first, then GetProperties writes each one under a fixed key,
 * with enums as their integer values.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A graduated symbols renderer's settings: the field whose values are classed, how and into how many classes
  /// they are broken, the range of symbol sizes the classes take, the template symbol and the normalization.
  /// </summary>
  public class GraduatedSymbolsRendererDefinition : RendererDefinition
  {
    public GraduatedSymbolsRendererDefinition() { }

    public string ClassificationField { get; set; }
    /// <summary>
    /// By default the values are split into five natural-breaks classes. Sizes, sample size and
    /// normalization start at their type's zero value and are written as such.
    /// </summary>
    public ClassificationMethod ClassificationMethod { get; set; } = ClassificationMethod.NaturalBreaks;
    public int BreakCount { get; set; } = 5;
    public double MinimumSymbolSize { get; set; }
    public double MaximumSymbolSize { get; set; }
    public int SampleSize { get; set; }
    public CIMSymbolReference SymbolTemplate { get; set; }
    public DataNormalizationMethod NormalizationType { get; set; }
    public string NormalizationField { get; set; }

    internal override INativePropertySet GetProperties()
    {
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      // When the service makes no set, the caller gets null rather than a partial set.
      if (properties == null)
        return null;
      properties.AddKeyValue("Type", (int)FeatureRendererType.GraduatedSymbolsRenderer);
      if (ClassificationField != null)
        properties.AddKeyValue("ClassificationField", ClassificationField);
      properties.AddKeyValue("ClassificationMethod", (int)ClassificationMethod);
      properties.AddKeyValue("BreakCount", BreakCount);
      properties.AddKeyValue("MinimumSymbolSize", MinimumSymbolSize);
      properties.AddKeyValue("MaximumSymbolSize", MaximumSymbolSize);
      properties.AddKeyValue("SampleSize", SampleSize);
      // A null field name or template is left out, so its key is absent, but the numeric and enum
      // keys are always written. The template is stored as its serialized text.
      if (SymbolTemplate != null)
        properties.AddKeyValue("SymbolTemplate", XmlUtil.SerializeCartoXObject(SymbolTemplate));
      properties.AddKeyValue("NormalizationType", (int)NormalizationType);
      if (NormalizationField != null)
        properties.AddKeyValue("NormalizationField", NormalizationField);
      return properties;
    }
  }
}
