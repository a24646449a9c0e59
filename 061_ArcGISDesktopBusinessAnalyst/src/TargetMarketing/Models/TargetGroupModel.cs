using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models
{
  /// <summary>
  /// A target group being made: its CIM document part (targets, colours, profiles, thresholds) over
  /// the data source's segmentation system.
  /// </summary>
  internal class TargetGroupModel
  {
    private List<Target> _targets;

    public TargetGroupModel(SegmentationSystemInfo segmentationSystem, CIMSegmentationTargetGroup targetGroup)
    {
      SegmentationSystem = segmentationSystem;
      TargetGroup = targetGroup;
    }

    public SegmentationSystemInfo SegmentationSystem { get; }

    public CIMSegmentationTargetGroup TargetGroup { get; }

    private CIMSegmentationTargetGroupVisualizationProperties Properties =>
      TargetGroup.VisualizationProperties ??= new CIMSegmentationTargetGroupVisualizationProperties();

    public CIMSegmentationProfile CIMTargetProfile
    {
      get => TargetGroup.VisualizationProperties?.TargetProfile;
      set => Properties.TargetProfile = value;
    }

    public CIMSegmentationProfile CIMBaseProfile
    {
      get => TargetGroup.VisualizationProperties?.BaseProfile;
      set => Properties.BaseProfile = value;
    }

    /// <summary>The group's index threshold; null until one is set.</summary>
    public double? ThresholdIndex { get; set; }

    /// <summary>The group's composition threshold; null until one is set.</summary>
    public double? ThresholdComposition { get; set; }

    public List<Target> GetTargets()
    {
      return _targets;
    }

    /// <summary>
    /// Takes the targets and writes them (names, segment IDs and, when asked, colours) and the
    /// thresholds set into the CIM target group.
    /// </summary>
    public void UpdateTargetGroup(List<Target> targets, bool updateColors)
    {
      CIMSegmentationTarget[] previous = TargetGroup.Targets;
      _targets = targets;
      TargetGroup.Targets = targets.Select((target, i) => new CIMSegmentationTarget
      {
        Name = target.Name,
        SegmentIDs = target.Segments.Select(segment => segment.ID).ToArray(),
        Color = updateColors || previous == null || i >= previous.Length ? target.Color : previous[i].Color
      }).ToArray();
      if (ThresholdIndex.HasValue)
        Properties.ThresholdIndex = ThresholdIndex.Value;
      if (ThresholdComposition.HasValue)
        Properties.ThresholdComposition = ThresholdComposition.Value;
    }
  }
}
