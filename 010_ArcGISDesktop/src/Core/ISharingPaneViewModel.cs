using System.Collections.Generic;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Public interface to the sharing pane view model		
  /// </summary>
  public interface ISharingPaneViewModel
  {
    /// <summary>
    /// Get-only, like CanShareToOrganization, so callers can read these capability flags but not
    /// set them.
    /// </summary>
    bool CanShareToEveryOne { get; }

    bool CanShareToOrganization { get; }

    /// <summary>
    /// OrganizationName, IsSignedIn and SignedUserName are all settable, and nothing in this
    /// interface keeps the name in step with the sign-in flag. The group and privilege updates
    /// default to connectionID -1.
    /// </summary>
    string OrganizationName { get; set; }
    /// <summary>
    /// Gets a flag indicating if the Group Items are valid
    /// </summary>
    /// <returns><c>bool</c> <c>true</c> if the availableGroupItems are Collection<IGroupProp> is not null; otherwise, returns <c>false</c>.</returns>
    bool ValidGroupItems { get; }
    /// <summary>
    /// Update the available groups asynchronously 
    /// </summary>
    /// <param name="connectionID">Connection ID where the changes were made</param>
    /// <returns></returns>
    System.Threading.Tasks.Task UpdateGroupItemsAsync(int connectionID = -1);
    /// <summary>
    /// Update the group privileges as asynchronously 
    /// </summary>
    /// <param name="connectionID">Connection ID where the changes were made</param>
    /// <returns></returns>
    System.Threading.Tasks.Task UpdatePrivilegeAsync(int connectionID = -1);

    /// <summary>
    /// Is the user signed into the Application
    /// </summary>
    bool IsSignedIn { get; set; }
    /// <summary>
    /// The user that is signed  into the application
    /// </summary>
    string SignedUserName { get; set; }
    /// <summary>
    /// Get the selected groups for shareing
    /// </summary>
    /// <remarks>Empty list partal</remarks>
    List<string> SelectedGroupIDs { get; }
    /// <summary>
    /// Get the selected group names for shareing
    /// </summary>
    /// <remarks>Empty list partal</remarks>
    List<string> SelectedGroupNames { get; }
    /// <summary>
    /// Clear the list of selected group response from the user in the sharing view for portal publishing
    /// </summary>
    void ClearSelectedGroups();
  }
}
