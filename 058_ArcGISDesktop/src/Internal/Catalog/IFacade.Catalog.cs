using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Catalog
{
  // What the catalog's data reviewer page of a feature dataset asks of the design views.
  public partial interface IDesignViewItem
  {
    /// <summary>
    /// The datasets of a workspace, each with its name and geometry type (a dataset without
    /// geometry has mitaDorNull); object classes only when includeObjectClasses is true.
    /// </summary>
    Task<DatasetProperties[]> QueryWorkspaceDEDatasetsAsync(CIMWorkspaceConnection workspaceConnection, bool includeObjectClasses);
  }

  /// <summary>A dataset of a workspace as the design views list it.</summary>
  public class DatasetProperties
  {
    public string Name { get; set; }
    public mitaDorType GeometryType { get; set; }
  }
}
