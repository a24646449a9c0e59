namespace ArcGIS.Desktop.Presentations.Events
{ 
    /// <summary>
    /// Hints carried by page events, one for each source kind that a page can change.
    /// </summary>
    public enum PresentationPageEventHint
    {
            PropertyChanged,
            ImageSourceChanged,
            MapSourceChanged,
            VideoSourceChanged
    }

    /// <summary>
    /// Hints carried by presentation events. The Page values cover changes to the page list itself.
    /// </summary>
    public enum PresentationEventHint
    {
        PageSettingChanged,
        PropertyChanged,
        PageAdded,
        PageRemoved,
        PageMoved
    }

    /// <summary>
    /// View lifecycle hints. Closing and Closed are separate so handlers can act both before and
    /// after the close.
    /// </summary>
    public enum PresentationViewEventHint
    {
        Opened,
        Closed,
        Closing,
        Activated,
        Deactivated,
        ExtentChanged,
        DrawingComplete,
        PauseDrawingChanged,
        // The presentation's active map view changed to another or was cleared (published on leaving a map page's view).
        ActiveMapViewChanged,
        ActiveMapViewCleared
    }
}
