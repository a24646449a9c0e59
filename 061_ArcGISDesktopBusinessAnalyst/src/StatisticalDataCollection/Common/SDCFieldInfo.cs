using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common
{
  /// <summary>
  /// A source field of a feature class together with the statistical data collection field made from
  /// it (summed, in the default category, with the given apportionment method).
  /// </summary>
  internal class SDCFieldInfo
  {
    public SDCFieldInfo(Field field, string defaultSDCXApportionmentMethod)
    {
      // The CIM field is built while the field is still open; the caller disposes the field after.
      SDCField = field.ToSDCField(defaultSDCXApportionmentMethod);
    }

    public CIMStatisticalDataCollectionField SDCField { get; }
  }
}
