using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common
{
  /// <summary>
  /// A segmentation profile file that the project holds.
  /// </summary>
  internal sealed class SegmentationProfileProjectItem : ProjectItem
  {
    internal SegmentationProfileProjectItem(ItemInfoValue iiv)
      : base(iiv)
    {
    }
  }
}
