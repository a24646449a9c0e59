using System;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  /// <summary>
  /// Raised when the repository name has been updated
  /// </summary>
  internal class RepositoryNameUpdatedEventArgs : EventArgs
  {
    /// <summary>
    /// Set only through the constructor, so it is fixed once the event is raised.
    /// </summary>
    public string repositoryName { get; private set; }

    public RepositoryNameUpdatedEventArgs(string name)
    {
      repositoryName = name;
    }
  }
}
