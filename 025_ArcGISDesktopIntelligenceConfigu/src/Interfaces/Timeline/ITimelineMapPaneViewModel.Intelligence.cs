namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline
{
    /// <summary>What the timeline selection manager asks of the pane when the selection changes.</summary>
    internal partial interface ITimelineMapPaneViewModel
    {
        /// <summary>Raises the change of the selection readout.</summary>
        void TriggerNotifyPropertyChangedForSelectionReadout();

        /// <summary>Redraws the timeline control (after its items' selection or filters changed).</summary>
        void TriggerTimelineControlRefresh();
    }
}
