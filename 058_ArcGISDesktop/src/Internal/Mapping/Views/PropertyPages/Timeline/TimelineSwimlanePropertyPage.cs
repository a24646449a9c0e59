using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Timeline
{
  /// <summary>The base of the timeline lane pages: the lane manager they share, as the layer pages share theirs.</summary>
  public class TimelineSwimlanePropertyPage : TimelinePropertyPageBase<TimelineSwimlane, CIMTimelineSwimlane>
  {
    /// <summary>True only when the manager holds exactly one lane.</summary>
    public bool IsSingleSwimlane => PropertyManager != null && PropertyManager.TimelineItems.Count == 1;

    public bool SwimlaneModified
    {
      get => PropertyManager.ItemsModified;
      set => PropertyManager.ItemsModified = value;
    }

    public TimelineSwimlanePropertyManager SwimlanePropertyManager
    {
      // Null if the attached manager is not a TimelineSwimlanePropertyManager.
      get => PropertyManager as TimelineSwimlanePropertyManager;
      protected set => PropertyManager = value;
    }
  }
}
