/*
 * Describes a classified raster colorizer as a set of optional settings and turns them into a
 * native property set through GetProperties. The field, class count, normalization, interval and
 * method are copied as they are, while the color ramp and NoData color are first serialized to XML
 * strings. Any setting left null or empty is not added to the set.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  public class ClassifyColorizerDefinition : RasterColorizerDefinition
  {
    public string FieldName { get; set; }
    public int? NumberOfClasses { get; set; }
    public DataNormalizationMethod? NormalizationType { get; set; }
    public string NormalizationField { get; set; }
    public double? IntervalSize { get; set; }
    public ClassificationMethod? ClassificationType { get; set; }
    public CIMColorRamp ColorRamp { get; set; }
    public CIMColor NoDataColor { get; set; }

    /// <summary>
    /// Fills in the field, class count, method and ramp, while normalization, interval size and
    /// NoData color stay null until set. For example, new ClassifyColorizerDefinition("Value")
    /// gives five classes with NaturalBreaks and no ramp.
    /// </summary>
    public ClassifyColorizerDefinition(string fieldName, int numberOfClasses = 5, ClassificationMethod classificationType = ClassificationMethod.NaturalBreaks, CIMColorRamp colorRamp = null)
    {
      FieldName = fieldName;
      NumberOfClasses = numberOfClasses;
      ClassificationType = classificationType;
      ColorRamp = colorRamp;
    }

    /// <summary>
    /// Leaves every setting null, so GetProperties writes only the type code until callers set
    /// properties.
    /// </summary>
    public ClassifyColorizerDefinition()
    {
      FieldName = null;
      NumberOfClasses = null;
      ClassificationType = null;
      ColorRamp = null;
      NormalizationType = null;
    }

    /// <summary>
    /// Returns null when the authoring service yields no property set, so callers must check for
    /// that before they use the result.
    /// </summary>
    internal override INativePropertySet GetProperties()
    {
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      if (properties == null)
        return null;

      properties.AddKeyValue("Type", 6);

      // An empty string counts as null here, so a FieldName of "" adds no key.
      if (!string.IsNullOrEmpty(FieldName))
        properties.AddKeyValue("FieldName", FieldName);

      if (NumberOfClasses.HasValue)
        properties.AddKeyValue("NumberOfClasses", NumberOfClasses);

      if (NormalizationType.HasValue)
        properties.AddKeyValue("NormalizationType", NormalizationType);

      if (!string.IsNullOrEmpty(NormalizationField))
        properties.AddKeyValue("NormalizationField", NormalizationField);

      if (IntervalSize.HasValue)
        properties.AddKeyValue("IntervalSize", IntervalSize);

      if (ClassificationType.HasValue)
        properties.AddKeyValue("ClassificationType", ClassificationType);

      if (ColorRamp != null)
      {
        string colorRamp = XmlUtil.SerializeCartoXObject(ColorRamp);
        properties.AddKeyValue("ColorRamp", colorRamp);
      }
      if (NoDataColor != null)
      {
        string noDataColor = XmlUtil.SerializeCartoXObject(NoDataColor);
        properties.AddKeyValue("NoDataColor", noDataColor);
      }
      return properties;
    }
  }
}
