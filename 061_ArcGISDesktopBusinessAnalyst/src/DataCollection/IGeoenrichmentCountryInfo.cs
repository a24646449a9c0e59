/*
 * Country info: ID, alias with and without hierarchy, default hierarchy ID, hierarchies, and a
 * region flag.
 */
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Countries;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface IGeoenrichmentCountryInfo
  {
    string ID { get; }
    string Alias { get; }
    string AliasWithHierarchy { get; }
    string DefaultHierarchyID { get; }
    Hierarchy[] Hierarchies { get; }
    bool IsRegion { get; }
  }
}
