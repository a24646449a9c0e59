using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection
{
  /// <summary>
  /// A statistical data collection (.sdcx) that the project holds in its "StatisticalDataCollection"
  /// container.
  /// </summary>
  internal sealed class StatisticalDataCollectionProjectItem : ProjectItem
  {
    internal const string ContainerTypeName = "StatisticalDataCollection";

    internal StatisticalDataCollectionProjectItem(ItemInfoValue iiv)
      : base(iiv)
    {
      ContainerType = ContainerTypeName;
    }
  }
}
