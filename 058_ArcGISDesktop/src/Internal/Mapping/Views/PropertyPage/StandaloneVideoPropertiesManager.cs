/*
 * Connects the layer properties dialog to standalone videos. OK and Apply each build their own
 * operation over this manager. Definitions are read through the map authoring service. Edited
 * definitions are written back through MappingModule.Current, as XML strings or as CIM objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;
using static ArcGIS.Desktop.Mapping.MappingModule;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage
{
  public class StandaloneVideoPropertiesManager : MapMemberPropertiesManager<StandaloneVideo>
  {
    public StandaloneVideoPropertiesManager(List<StandaloneVideo> standaloneVideos) : base(standaloneVideos) { }

    internal override Operation CreateOKButtonOperation()
    {
      // The operation is bound to the project that is current when OK is pressed.
      return new UpdateStandaloneVideoPropertiesOperation(Project.Current.GetID(), this);
    }

    internal override Operation CreateApplyButtonOperation()
    {
      return new ApplyStandaloneVideoPropertiesOperation(Project.Current.GetID(), this);
    }

    internal override ICIMPayload[] QueryMapMemberDefinitions(int projectID, string[] mapMemberPaths, CIMPayloadFormat format)
    {
      // Returns whatever payloads the authoring service produces for the given paths, in the
      // requested format.
      return ServiceManager.Find<_IMapAuthoringService>().QueryStandaloneVideoDefinitions(projectID, mapMemberPaths, format);
    }

    internal override Task UpdateMapMemberDefinitionsAsync(int repositoryID, string[] mapPaths, string[] mapMemberPaths, string[] mapMemberXMLs, Progressor progressor)
    {
      // Updates always target the current project's ID and report through Progressor.None,
      // whatever repositoryID and progressor are passed.
      return Current.UpdateStandaloneVideoDefinitionsAsync(Project.Current.GetID(), mapPaths, mapMemberPaths, mapMemberXMLs, Progressor.None);
    }

    internal override Task UpdateMapMemberDefinitionsAsync(int repositoryID, string[] mapPaths, string[] mapMemberPaths, CIMDefinition[] mapMemberXMLs, Progressor progressor)
    {
      // Cast throws InvalidCastException if any definition is not a CIMStandaloneVideo, so a mixed
      // array fails before any update is sent.
      return Current.UpdateStandaloneVideoDefinitionsAsync(Project.Current.GetID(), mapPaths, mapMemberPaths, mapMemberXMLs.Cast<CIMStandaloneVideo>().ToArray(), Progressor.None);
    }
  }
}
