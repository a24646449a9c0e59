/*
 * A collections group: its default or custom kind, alias and group ID.
 */
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface ICollectionsGroup
  {
    ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common.GroupType GroupType { get; }
    string Alias { get; }
    ICollectionsGroupID GroupID { get; }
  }
}
