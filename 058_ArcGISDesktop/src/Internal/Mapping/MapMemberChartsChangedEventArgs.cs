using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Event args for internal MapMemberChartsChangedEvent
  /// </summary>
  public class MapMemberChartsChangedEventArgs : System.EventArgs
  {
    /// <summary>
    /// Creates new instance of MapMemberChartsChangedEventArgs
    /// </summary>
    public MapMemberChartsChangedEventArgs() { }

    /// <summary>
    /// Creates new instance of MapMemberChartsChangedEventArgs with the specified charts and their states.
    /// </summary>
    public MapMemberChartsChangedEventArgs(int repositoryID,
                                           string mapPath,
                                           string mapMemberPath,
                                           string[] chartIDs,
                                           ChartState[] chartStates)
    {
      // No argument is validated; nulls pass through to subscribers as given.
      RepositoryID = repositoryID;
      MapPath = mapPath;
      MapMemberPath = mapMemberPath;
      // The arrays are stored by reference, not copied, so later changes by the publisher reach
      // subscribers too.
      ChartIDs = chartIDs;
      ChartStates = chartStates;
    }

    /// <summary>
    /// Gets or sets the repository id.
    /// </summary>
    public int RepositoryID { get; set; }

    /// <summary>
    /// Gets or sets the map path
    /// </summary>
    public string MapPath { get; set; }

    /// <summary>
    /// Gets or sets the map member path
    /// </summary>
    public string MapMemberPath { get; set; }

    /// <summary>
    /// Gets or sets the chart ids
    /// </summary>
    public string[] ChartIDs { get; set; }

    /// <summary>
    /// Gets or sets the chart states
    /// </summary>
    public ChartState[] ChartStates { get; set; }
  }
}
