using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>
    /// The engine gives each dataset's description as an XML document; each is read as a table
    /// (a feature class's document gives its shape type), and one that is not a table is left out.
    /// </summary>
    Task<DatasetProperties[]> IDesignViewItem.QueryWorkspaceDEDatasetsAsync(CIMWorkspaceConnection workspaceConnection, bool includeObjectClasses) =>
      QueuedTask.Run(() =>
      {
        var datasetXmls = DesignViewService?.QueryWorkspaceDEDatasets(XmlUtil.ToXml(workspaceConnection), includeObjectClasses) ?? Array.Empty<string>();
        return datasetXmls
          .Select(xml => XmlUtil.DeserializeXMLEx<DETable>(xml, false))
          .Where(table => table != null)
          .Select(table => new DatasetProperties
          {
            Name = table.Name,
            GeometryType = (table as DEFeatureClass)?.ShapeType ?? mitaDorType.mitaDorNull,
          })
          .ToArray();
      });
  }
}
