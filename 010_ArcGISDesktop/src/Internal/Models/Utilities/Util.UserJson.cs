using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Internal.Models.Utilities
{
  public static partial class Util
  {
    /// <summary>
    /// The JSON the active portal answers for the path under sharing/rest (with the signed in
    /// user's token); empty when there is no active portal or the request fails.
    /// </summary>
    private static Task<string> GetPortalJsonAsync(string restPath)
    {
      return Task.Run(() =>
      {
        try
        {
          var portal = ArcGISPortalManager.Current.GetActivePortal();
          if (portal == null)
            return string.Empty;
          string url = $"{portal.PortalUri.ToString().TrimEnd('/')}/sharing/rest/{restPath}?f=json";
          if (portal.IsSignedOn())
            url += $"&token={portal.GetToken()}";
          var response = new EsriHttpClient().Get(url);
          if (response == null || !response.IsSuccessStatusCode)
            return string.Empty;
          string json = response.Content.ReadAsStringAsync().Result;
          return JObject.Parse(json).ContainsKey("error") ? string.Empty : json;
        }
        catch (Exception)
        {
          return string.Empty;
        }
      });
    }

    private static async Task<string> GetUserPropertyAsync(string userName, string property)
    {
      if (string.IsNullOrEmpty(userName))
        return string.Empty;
      string json = await GetPortalJsonAsync($"community/users/{Uri.EscapeDataString(userName)}");
      return string.IsNullOrEmpty(json) ? string.Empty : JObject.Parse(json).Value<string>(property) ?? string.Empty;
    }

    /// <summary>The JSON of the owner's item.</summary>
    public static Task<string> GetUserItemJsonAsync(string owner, string itemID) =>
      string.IsNullOrEmpty(owner) || string.IsNullOrEmpty(itemID) ? Task.FromResult(string.Empty)
        : GetPortalJsonAsync($"content/users/{Uri.EscapeDataString(owner)}/items/{Uri.EscapeDataString(itemID)}");

    /// <summary>The owner of the portal item the URL ends with (its item ID).</summary>
    public static async Task<string> GetOwnerFromJsonAsync(string itemUrl)
    {
      if (string.IsNullOrEmpty(itemUrl))
        return string.Empty;
      string itemID = itemUrl.TrimEnd('/').Substring(itemUrl.TrimEnd('/').LastIndexOf('/') + 1);
      string json = await GetPortalJsonAsync($"content/items/{Uri.EscapeDataString(itemID)}");
      return string.IsNullOrEmpty(json) ? string.Empty : JObject.Parse(json).Value<string>("owner") ?? string.Empty;
    }

    /// <summary>The user's full name; the user name when the portal gives none.</summary>
    public static async Task<string> GetFullNameFromUserJsonAsync(string userName)
    {
      string fullName = await GetUserPropertyAsync(userName, "fullName");
      return string.IsNullOrEmpty(fullName) ? userName : fullName;
    }

    /// <summary>The full names of the users, by user name.</summary>
    public static async Task<System.Collections.Generic.Dictionary<string, string>> GetFullNamesFromUserJsonAsync(System.Collections.Generic.IEnumerable<string> userNames)
    {
      var fullNames = new System.Collections.Generic.Dictionary<string, string>();
      foreach (var userName in userNames)
      {
        if (userName != null && !fullNames.ContainsKey(userName))
          fullNames[userName] = await GetFullNameFromUserJsonAsync(userName);
      }
      return fullNames;
    }

    /// <summary>The saves of a portal project as CSV text: a header, then the time, user and machine of each save.</summary>
    internal static string SaveInfoToCSV(System.Collections.Generic.IEnumerable<ArcGIS.Desktop.Core.PortalProjectSaveInfoViewModel> saves)
    {
      static string field(string value) =>
        value != null && (value.Contains(',') || value.Contains('"') || value.Contains('\n')) ? "\"" + value.Replace("\"", "\"\"") + "\"" : value ?? string.Empty;
      var csv = new System.Text.StringBuilder("SaveTime,UserName,MachineName").AppendLine();
      foreach (var save in saves)
        csv.Append(field(save.SaveTime)).Append(',').Append(field(save.UserName)).Append(',').Append(field(save.MachineName)).AppendLine();
      return csv.ToString();
    }

    /// <summary>True when the user is an administrator of the portal's organization.</summary>
    public static async Task<bool> GetIsAdminFromUserJsonAsync(string userName) =>
      string.Equals(await GetUserPropertyAsync(userName, "role"), "org_admin", StringComparison.OrdinalIgnoreCase);
  }
}
