/*
 * Connects the layer properties dialog to timeline map members. Definitions are read through
 * ITimelineService and written back through MappingModule.Current.TimelineService. Each write runs
 * inside QueuedTask.Run on the queued worker thread. CIM definition objects are first serialized
 * to JSON payloads.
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
  public class TimelinePropertiesManager : MapMemberPropertiesManager<Mapping.Timeline>
  {
    public TimelinePropertiesManager(List<Mapping.Timeline> timelines) : base(timelines)
    { }

    internal override Operation CreateOKButtonOperation()
    {
      return new UpdateTimelinePropertiesOperation(Project.Current.GetID(), this);
    }

    internal override Operation CreateApplyButtonOperation()
    {
      return new ApplyTimelinePropertiesOperation(Project.Current.GetID(), this);
    }

    internal override ICIMPayload[] QueryMapMemberDefinitions(int projectID, string[] mapMemberPaths, CIMPayloadFormat format)
    {
      // One map URI per managed timeline, taken in the order of MapMembers rather than from the
      // mapMemberPaths argument.
      var mapPaths = MapMembers.Select(p => p.Map.URI).ToArray();
      ITimelineService timelineService = ServiceManager.Find<ITimelineService>();
      return timelineService.QueryTimelineDefinitions(projectID, mapPaths, mapMemberPaths, format);
    }

    internal override Task UpdateMapMemberDefinitionsAsync(int repositoryID, string[] mapPaths, string[] mapMemberPaths, string[] mapMemberXMLs, Progressor progressor)
    {
      // The service call runs on the queued task thread; the returned Task completes when the
      // update has finished.
      return QueuedTask.Run(() =>
      {
        Current.TimelineService.UpdateTimelineDefinitions(Project.Current.GetID(), mapPaths, mapMemberPaths, MakePayloads(mapMemberXMLs));
      }, Progressor.None);
    }

    internal override Task UpdateMapMemberDefinitionsAsync(int repositoryID, string[] mapPaths, string[] mapMemberPaths, CIMDefinition[] mapMemberXMLs, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        // GetLength(0) on this one-dimensional array is its length, so the payloads are one-to-one
        // with the input definitions. An empty input sends an empty payload array.
        var definitions = new ICIMPayload[mapMemberXMLs.GetLength(0)];
        for (var i = 0; i < mapMemberXMLs.GetLength(0); i++)
          definitions[i] = InternalCoreModule.CIMPayloadUtil.Serialize(mapMemberXMLs[i], CIMPayloadFormat.JSON);
        Current.TimelineService.UpdateTimelineDefinitions(Project.Current.GetID(), mapPaths, mapMemberPaths, definitions);
      }, Progressor.None);
    }
  }
}
