using ArcGIS.Desktop.Workflow.Models.ConfigItems;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  /// <summary>
  /// Raised when a user has been updated
  /// </summary>
  internal class UserUpdatedEventArgs : System.EventArgs
  {
    /// <summary>
    /// Details of the updated user
    /// </summary>
    public UserDetails User { get; private set; }

    /// <summary>
    /// Carries full user details for an update, whereas UserCreatedEventArgs carries only UserInfo.
    /// </summary>
    public UserUpdatedEventArgs(UserDetails user)
    {
      this.User = user;
    }
  }

  /// <summary>
  /// Raised when a user has been created.
  /// </summary>
  internal class UserCreatedEventArgs : System.EventArgs
  {
    /// <summary>
    /// Info of the newly created user
    /// </summary>
    public UserInfo User { get; private set; }

    public UserCreatedEventArgs(UserInfo user)
    {
      this.User = user;
    }
  }
}
