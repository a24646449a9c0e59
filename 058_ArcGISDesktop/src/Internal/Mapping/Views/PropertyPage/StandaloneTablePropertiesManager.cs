/*
 * Adapts the shared map member properties manager to standalone tables. The OK and Apply buttons
 * create the table-specific update and apply operations. Definition queries and updates go to the
 * standalone-table calls of the mapping module and its authoring service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;
using DesktopService = ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage
{
  public class StandaloneTablePropertiesManager : MapMemberPropertiesManager<StandaloneTable>
  {
    public StandaloneTablePropertiesManager(List<StandaloneTable> standaloneTables) : base(standaloneTables)
    {
    }

    /// <summary>
    /// OK and Apply differ only in the operation type they create, and both operations receive this
    /// manager.
    /// </summary>
    internal override Operation CreateOKButtonOperation()
    {
      return new UpdateStandaloneTablePropertiesOperation(Project.Current.GetID(), this);
    }

    internal override Operation CreateApplyButtonOperation()
    {
      return new ApplyStandaloneTablePropertiesOperation(Project.Current.GetID(), this);
    }

    internal override DesktopService.ICIMPayload[] QueryMapMemberDefinitions(int projectID, string[] mapMemberPaths, DesktopService.CIMPayloadFormat format)
    {
      return MappingModule.Current.MapAuthoringService.QueryStandaloneTableDefinitions(projectID, mapMemberPaths, format);
    }

    internal override Task UpdateMapMemberDefinitionsAsync(int repositoryID, string[] mapPaths, string[] mapMemberPaths, string[] mapMemberXMLs, Progressor progressor)
    {
      return MappingModule.Current.UpdateStandaloneTableDefinitionsAsync(Project.Current.GetID(), mapPaths, mapMemberPaths, mapMemberXMLs, Progressor.None);
    }

    /// <summary>
    /// Each CIMDefinition must be a CIMStandaloneTable; Cast throws InvalidCastException for any
    /// other type when the array is built.
    /// </summary>
    internal override Task UpdateMapMemberDefinitionsAsync(int repositoryID, string[] mapPaths, string[] mapMemberPaths, CIMDefinition[] mapMemberXMLs, Progressor progressor)
    {
      return MappingModule.Current.UpdateStandaloneTableDefinitionsAsync(Project.Current.GetID(), mapPaths, mapMemberPaths, mapMemberXMLs.Cast<CIMStandaloneTable>().ToArray(), Progressor.None);
    }
  }
}
