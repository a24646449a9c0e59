using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The rights that the signed-in user has on a folder, read from the folder's access rules: a right is
  /// held when a rule for the user or one of the user's groups allows it and none denies it.
  /// </summary>
  internal class CurrentUserSecurity
  {
    private readonly WindowsIdentity _currentUser = WindowsIdentity.GetCurrent();
    private readonly WindowsPrincipal _currentPrincipal;

    public CurrentUserSecurity()
    {
      _currentPrincipal = new WindowsPrincipal(_currentUser);
    }

    public bool HasAccess(DirectoryInfo directory, FileSystemRights right)
    {
      if (directory == null || !directory.Exists)
        return false;
      AuthorizationRuleCollection rules = directory.GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier));
      bool allowed = false;
      foreach (FileSystemAccessRule rule in rules)
      {
        var identity = rule.IdentityReference as SecurityIdentifier;
        if (identity == null || !(identity.Equals(_currentUser.User) || _currentPrincipal.IsInRole(identity)))
          continue;
        if ((rule.FileSystemRights & right) != right)
          continue;
        if (rule.AccessControlType == AccessControlType.Deny)
          return false;
        allowed = true;
      }
      return allowed;
    }
  }
}
