/*
 * Holds a portal user's name, role and privileges read from JSON; Newtonsoft.Json fills the
 * protected properties through their JsonProperty attributes, and callers read them only through
 * the public getters.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Base
{
  internal class PortalInfo
  {
    [JsonProperty("user")]
    protected PortalUserInfo _user { get; set; }
   
    public PortalUserInfo User { get { return _user; } }
  }

  internal class PortalUserInfo
  {
    [JsonProperty("username")]
    protected string _username { get; set; }
    public string Username { get { return _username; } }

    [JsonProperty("role")]
    protected string _role { get; set; }
    public string Role { get { return _role; } }


    [JsonProperty("privileges")]
    protected List<string> _privileges { get; set; }
    /// <summary>
    /// Returns the deserialized list itself as read-only; it stays null when the JSON has no
    /// "privileges" key.
    /// </summary>
    public IReadOnlyList<string> Privileges { get { return _privileges; } }
  }
 

}
