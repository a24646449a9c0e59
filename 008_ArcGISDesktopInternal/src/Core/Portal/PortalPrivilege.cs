/*
 * Parses a colon-separated privilege string into realm, role and type enums, matching names
 * without regard to case; any missing or unrecognized part stays Unknown, and ToString writes the
 * three values back in the same order.
 */
using System;

namespace ArcGIS.Desktop.Internal.Core.Portal
{
  /// <summary>
  /// Portal's privilege object.
  /// </summary>
  public sealed class PortalPrivilege
  {
    /// <summary>
    /// privilegeString must not be null, because Split is called on it directly; parts after the
    /// third are ignored, so "a:b:c:d" reads only a, b and c.
    /// </summary>
    internal PortalPrivilege(string privilegeString)
    {
      Realm = PortalPrivilegeRealm.Unknown;
      Role = PortalPrivilegeRole.Unknown;
      Type = PortalPrivilegeType.Unknown;

      var privParts = privilegeString.Split(':');
      // Split always returns at least one element, so an empty string gives one empty part, which
      // fails TryParse and leaves Realm Unknown.
      if (privParts.Length > 0)
      {
        if (Enum.TryParse(privParts[0], true, out PortalPrivilegeRealm realmEnum))
        {
          Realm = realmEnum;
        }
      }

      // A two-part string such as "x:y" sets at most Realm and Role, and Type stays Unknown.
      if (privParts.Length > 1)
      {
        if (Enum.TryParse(privParts[1], true, out PortalPrivilegeRole roleEnum))
        {
          Role = roleEnum;
        }
      }

      if (privParts.Length > 2)
      {
        if (Enum.TryParse(privParts[2], true, out PortalPrivilegeType typeEnum))
        {
          Type = typeEnum;
        }
      }
    }

    /// <summary>
    /// Realm of privilege.
    /// </summary>
    public PortalPrivilegeRealm Realm { get; internal set; }
    /// <summary>
    /// Role of privilege.
    /// </summary>
    public PortalPrivilegeRole Role { get; internal set; }
    /// <summary>
    /// Type of privilege.
    /// </summary>
    public PortalPrivilegeType Type { get; internal set; }
    /// <summary>
    /// Type of privilege.
    /// </summary>
    public string TypeName { get; internal set; }
    /// <summary>
    /// TypeName is not set by the constructor and is not part of this text.
    /// </summary>
    public override string ToString()
    {
      return $"{Realm}:{Role}:{Type}";
    }
  }
}
