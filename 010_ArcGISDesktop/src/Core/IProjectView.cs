namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The public interface to the shell project pane.
  /// </summary>
  /// <remarks>controller for ProjectViewDetails</remarks>
  /// <example>
  /// Refers to IProjectViewDetails implementation ProjectViewDetails
  /// <code>
  ///	 if (shellProjects.IsDetailsView) (shellProject.NavTVZoneControl.Content as IProjectViewDetails).ShowDetails();
  /// </code>
  /// </example>
  public interface IProjectView
  {
    /// <summary>
    /// Read-only pane state; IProjectViewDetails holds the commands that switch the view.
    /// </summary>
    bool IsDetailsView { get; }

    Item CurrentItem { get; }

  }
}
