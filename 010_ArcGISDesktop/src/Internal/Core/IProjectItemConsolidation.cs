namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// This interface the IProjectItemContainer to provide Project Consolidation information to Project API Clients.
  ///
  /// Provides Path Saved Relative information as well as a resource list. When the ProjectCSharp Add-In
  /// sees an implementation of this it can use the new API on the IProjectItemContainer VM to let the users
  /// know that the container dirty state is due to change with the pending resource list.
  ///
  /// The VM will then call Container->PreSaveProjectPath (to implement a client addin specific custom
  /// resource list in a resource switch to get the resources that may be updated and add them to the
  /// ConsolidationResources list). Once added the API will then call SetPathSaveRelative if required.
  /// </summary>
  public interface IProjectItemConsolidation
  {
    /// <summary>
    /// IsPathSavedRelative reports the stored state, and SetPathSaveRelative is the call the API
    /// uses after gathering resources.
    /// </summary>
    bool IsPathSavedRelative { get; set; }

    bool ConsolidatePath { get; set; }

    /// <summary>
    /// Resources whose paths may change when the project is consolidated.
    /// </summary>
    string[] ConsolidationResources { get; set; }

    void SetPathSaveRelative(bool pathSaveRelative);
  }
}
