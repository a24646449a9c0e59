/*
 * Contract for one swimlane: its id, layer URI and name, a collection view over its temporal
 * items, a filter value, whether to show the layer name, and a read-only display text.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline
{
    internal interface ITimelineSwimlane
    {
        string Id { get; set; }
        string LayerUri { get; set; }
        string LayerName { get; set; }
        int MaxTemporalItemHeight { get; set; }
        ICollectionView TemporalItemsView { get; set; }
        bool ShowLayerName { get; set; }
        object FilterValue { get; set; }
        string SwimlaneText { get; }
    }
}
