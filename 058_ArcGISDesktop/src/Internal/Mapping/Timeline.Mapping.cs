using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public sealed partial class Timeline
  {
    /// <summary>The timeline's CIM definition as the engine holds it now (null when it has none); on the worker thread.</summary>
    public CIMTimeline GetDefinition()
    {
      var payloads = MappingModule.Current.TimelineService.QueryTimelineDefinitions(Project.Current.GetID(),
        new[] { Map?.URI }, new[] { URI }, CIMPayloadFormat.XML);
      return payloads == null || payloads.Length == 0 ? null : MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMTimeline>(payloads[0]);
    }
  }

  public sealed partial class TimelineSwimlane
  {
    /// <summary>The lane's display name (the CIM swimlane's Alias).</summary>
    public string Alias { get; internal set; }
  }
}
