using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>The comparison's explore statistics panel, as SACompareUtil.GetExploreStatisticsPaneVM finds it among
    /// the open panes (its charts' state comes with SAChartsUtil, held).</summary>
    internal class ExploreStatisticsPanelViewModel : Pane
    {
    }
}
