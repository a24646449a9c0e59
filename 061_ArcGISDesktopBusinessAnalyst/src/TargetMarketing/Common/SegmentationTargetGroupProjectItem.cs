using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common
{
  /// <summary>
  /// A segmentation target group file that the project holds.
  /// </summary>
  internal sealed class SegmentationTargetGroupProjectItem : ProjectItem
  {
    internal SegmentationTargetGroupProjectItem(ItemInfoValue iiv)
      : base(iiv)
    {
    }
  }
}
