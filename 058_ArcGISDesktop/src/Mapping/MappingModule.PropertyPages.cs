/*
 * Queues updates of standalone table and video definitions onto the worker thread under the
 * caller's progressor. Each kind has two overloads. One takes definition XML strings and hands
 * them to MakePayloads. The other takes CIM objects and converts them with Serialize. Both call
 * the same MapAuthoringService method, passing the project ID and path arrays unchanged. The class
 * also exposes the timeline service and the map views of a map.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>What the property managers write the edited definitions through.</summary>
  internal sealed partial class MappingModule
  {
    private ITimelineService _timelineService;

    internal ITimelineService TimelineService => FindService(ref _timelineService);

    internal static IList<MapViewInternal> GetMapViewsInternal(Map map) => Current.GetMapViews(map);

    internal Task UpdateStandaloneTableDefinitionsAsync(int projectID, string[] mapPaths, string[] tablePaths, string[] tableXMLs, Progressor progressor) =>
      QueuedTask.Run(() => MapAuthoringService.UpdateStandaloneTableDefinitions(projectID, mapPaths, tablePaths, MakePayloads(tableXMLs)), progressor);

    /// <summary>
    /// The conversion runs inside the queued lambda, so a null tables array faults the returned
    /// task instead of throwing to the caller.
    /// </summary>
    internal Task UpdateStandaloneTableDefinitionsAsync(int projectID, string[] mapPaths, string[] tablePaths, CIMStandaloneTable[] tables, Progressor progressor) =>
      QueuedTask.Run(() => MapAuthoringService.UpdateStandaloneTableDefinitions(projectID, mapPaths, tablePaths, Serialize(tables)), progressor);

    internal Task UpdateStandaloneVideoDefinitionsAsync(int projectID, string[] mapPaths, string[] videoPaths, string[] videoXMLs, Progressor progressor) =>
      QueuedTask.Run(() => MapAuthoringService.UpdateStandaloneVideoDefinitions(projectID, mapPaths, videoPaths, MakePayloads(videoXMLs)), progressor);

    internal Task UpdateStandaloneVideoDefinitionsAsync(int projectID, string[] mapPaths, string[] videoPaths, CIMStandaloneVideo[] videos, Progressor progressor) =>
      QueuedTask.Run(() => MapAuthoringService.UpdateStandaloneVideoDefinitions(projectID, mapPaths, videoPaths, Serialize(videos)), progressor);

    /// <summary>
    /// Keeps the input order and makes one XML payload per definition; ToArray runs the whole
    /// conversion at once.
    /// </summary>
    private static ICIMPayload[] Serialize(IEnumerable<CIMObject> definitions) =>
      definitions.Select(definition => InternalCoreModule.CIMPayloadUtil.Serialize(definition, CIMPayloadFormat.XML)).ToArray();
  }
}
