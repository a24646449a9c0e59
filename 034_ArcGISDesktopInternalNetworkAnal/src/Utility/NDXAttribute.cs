/*
 * Describes one network attribute: its name, kind, data type, unit domain and units, plus two
 * flags about time behavior.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal struct NDXAttribute
  {
    public string Name;
    public NDAttributeItemType ItemType;
    public NDAttributeDataType DataType;
    public NDAttributeUnitsDomainType UnitsDomain;
    public NDAttributeUnitsType Units;
    public bool IsTimeAware;
    public bool IsNonAdjustableTemporal;
  }
}
