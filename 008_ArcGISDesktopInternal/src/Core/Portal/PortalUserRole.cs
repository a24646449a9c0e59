/*
 * DataContract serialization reads and writes these members as the EnumMember strings, for example
 * Admin as "org_admin", and does not use the numbers.
 */
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Internal.Core.Portal
{
  [DataContract]
  public enum PortalUserRole
  {
    [EnumMember(Value = "org_user")]
    User = 0,
    [EnumMember(Value = "org_admin")]
    Admin = 1,
    [EnumMember(Value = "org_publisher")]
    Publisher = 2,
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [EnumMember(Value = "unknown")]
    Unknown = 3,
  }
}
