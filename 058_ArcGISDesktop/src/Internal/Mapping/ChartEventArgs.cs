namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Event args for internal ChartEvent
  /// </summary>
  public class ChartEventArgs : System.EventArgs
  {
    /// <summary>
    /// Creates new instance of ChartEventArgs
    /// </summary>
    public ChartEventArgs() { }

    /// <summary>
    /// Creates new instance of ChartEventArgs with specified hint
    /// </summary>
    public ChartEventArgs(
        string mapMemberUri,
        string chartName,
        ChartEventArgs.ChartEventHint hint)
    {
      // No argument is checked; null values reach subscribers unchanged.
      MapMemberUri = mapMemberUri;
      ChartName = chartName;
      Hint = hint;
    }

    /// <summary>
    /// Gets or sets the mapMemberUri
    /// </summary>
    public string MapMemberUri { get; set; }

    /// <summary>
    /// Gets or sets the chart name
    /// </summary>
    public string ChartName { get; set; }

    /// <summary>
    /// Says what happened to ChartName on the member at MapMemberUri. The parameterless constructor
    /// leaves it at Changed, the enum's first value.
    /// </summary>
    public ChartEventArgs.ChartEventHint Hint { get; set; }

    /// <summary>
    /// Hint for ChartEvent info
    /// </summary>
    public enum ChartEventHint
    {
      /// <summary>
      /// Chart changed
      /// </summary>
      Changed,
      /// <summary>
      /// Chart removed
      /// </summary>
      Removed,
      /// <summary>
      /// Add to layout
      /// </summary>
      AddToLayout,
      /// <summary>
      /// Chart select request
      /// </summary>
      RequestSelect,
      /// <summary>
      /// Chart unselect request
      /// </summary>
      RequestUnselect,
      /// <summary>
      /// Chart show request
      /// </summary>
      RequestShow,
      /// <summary>
      /// Chart show request without showing the property pane
      /// </summary>
      RequestShowNoPropertyPane,
      /// <summary>
      /// Chart activated in a view other than the chart pane
      /// </summary>
      Activated,
      /// <summary>
      /// Chart deactivated
      /// </summary>
      Deactivated,
      /// <summary>
      /// Chart added to the map member (the space time cube's charts)
      /// </summary>
      Add
    }
  }
}
