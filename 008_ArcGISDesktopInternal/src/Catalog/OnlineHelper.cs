/*
 * Holds process-wide sign-on state in static fields: the token and user name taken from a SignOn,
 * and the user's details fetched from the browse service. Initialize and OnSignOnEvent refresh the
 * token and name and reset the cached details to null, so the next org or favorites lookup fetches
 * them again. The async and sync lookups both fetch once and then reuse the cached reply. A failed
 * fetch leaves the cache null, so the next call tries again. FixThumbnailPath builds group or item
 * thumbnail URLs under the sharing REST root, running Initialize first if it hasn't run yet.
 */
using System;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog
{
  internal class OnlineHelper
  {
    #region Private Vars

    private const string BASE_URL = @"https://www.arcgis.com/sharing/rest";
    /// <summary>
    /// Null means the details were never fetched, the last fetch failed, or a sign-on change reset
    /// them.
    /// </summary>
    private static OnlineResponse _onlineUser;
    private static string _onlineUserName = string.Empty;
    /// <summary>
    /// Set only by Initialize. FixThumbnailPath checks it so that Initialize runs at most once
    /// through that path.
    /// </summary>
    private static bool _bInitialized = false;
    private static string _onlineToken;

    #endregion Private Vars

    #region Public Properties


    public static string Token { get { return _onlineToken; } internal set { _onlineToken = value; } }
    public static string UserName { get { return _onlineUserName; } internal set { _onlineUserName = value; } }

    /// <summary>
    /// Returns an empty string when the details can't be got, while GetUserOrgIDSync returns null
    /// in that case. HasOrg treats both as no org.
    /// </summary>
    public static async Task<string> GetUserOrgID()
    {
      if (_onlineUser == null)
        await RetrieveUserDetails(CancelableProgressor.None);

      if (_onlineUser != null)
        return _onlineUser.OrgID;

      return string.Empty;
    }

    #endregion Public Properties

    #region Private Methods

    private static Task RetrieveUserDetails(CancelableProgressor progressor)
    {
      if (_onlineUser != null)  // already has been set
        return Task.FromResult(0);

      // Runs the request on a pool thread. A null deserialization result throws at Validate and is
      // caught like any other failure, leaving _onlineUser null.
      return Task.Factory.StartNew(() =>
      {
        try
        {
          OnlineResponse userDetails = JsonConvert.DeserializeObject<OnlineResponse>(GeoDatabaseModule.AGOBrowseService.GetCommunityUsers());

          userDetails.Validate();

          _onlineUser = userDetails;
        }
        catch (Exception)
        {
          _onlineUser = null;
        }

        return;
      });
    }

    public static string GetUserOrgIDSync()
    {
      if (_onlineUser == null)
        RetrieveUserDetailsSync(CancelableProgressor.None);

      if (_onlineUser == null)
        return null;

      return _onlineUser.OrgID;
    }

    public static string GetUserFavoritesGroupIDSync()
    {
      if (_onlineUser == null)
        RetrieveUserDetailsSync(CancelableProgressor.None);

      if (_onlineUser == null)
        return null;

      return _onlineUser.FavGroupID;
    }

    /// <summary>
    /// The first read may make a blocking service call through GetUserOrgIDSync.
    /// </summary>
    public static bool HasOrg
    {
      get
      {
        return !string.IsNullOrWhiteSpace(GetUserOrgIDSync());
      }
    }

    /// <summary>
    /// Depends only on the user name, not on the token or the cached details.
    /// </summary>
    public static bool IsSignedOn
    {
      get
      {
        return !string.IsNullOrWhiteSpace(_onlineUserName);
      }
    }

    private static void RetrieveUserDetailsSync(CancelableProgressor progressor)
    {
      if (_onlineUser != null)  // already has been set
        return;

      try
      {
        OnlineResponse userDetails = JsonConvert.DeserializeObject<OnlineResponse>(GeoDatabaseModule.AGOBrowseService.GetCommunityUsers());

        userDetails.Validate();

        _onlineUser = userDetails;
      }
      catch (Exception)
      {
        _onlineUser = null;
      }
    }

    #endregion Private Methods

    #region Internal Methods

    internal static void Initialize()
    {
      SignOn signOn = GeoDatabaseModule.InternalCoreModule.GetSignOn();

      if (signOn != null)
      {
        // Blocks on .Result until the token arrives. The state is replaced only for a non-blank
        // token, but _bInitialized is set either way.
        string token = signOn.GetTokenAsync("").Result;
        if (!string.IsNullOrWhiteSpace(token))
        {
          _onlineToken = token;
          _onlineUser = null;
          _onlineUserName = signOn.GetSignedOnUsernameAsync("").Result;
        }
      }

      _bInitialized = true;
    }

    // Can be invoked from either an active portal change event or an AGOL signon event
    internal static async void OnSignOnEvent(object args)
    {
      SignOn signOn = null;

      if (args is AGOLSignOnEventArgs)
        signOn = (args as AGOLSignOnEventArgs).SignOn;
      else if (args is ActivePortalChangeEventArgs)
        signOn = (args as ActivePortalChangeEventArgs).SignOn;
      else if (args is SignOn)
        signOn = args as SignOn;

      if (signOn == null)
        return;

      // Unlike Initialize, this stores the token and name even when they are blank. The details
      // are reset only after both awaits finish.
      _onlineToken = await signOn.GetTokenAsync("");
      _onlineUserName = await signOn.GetSignedOnUsernameAsync("");

      // Retrieve new user details after a next login
      _onlineUser = null;
    }

    /// <summary>
    /// An empty url falls back to BASE_URL. Otherwise "sharing/rest" is appended with no separator,
    /// so a portal URL ending in "/" gives ".../sharing/rest". A group then gets
    /// "{url}/community/groups/{id}/info/{thumb}". A blank thumbnailPath is returned unchanged.
    /// </summary>
    public static string FixThumbnailPath(string itemID, string url, string thumbnailPath, bool isGroup)
    {
      if (!_bInitialized)
        Initialize();

      if (string.IsNullOrEmpty(url))
        url = BASE_URL;
      else
        url += "sharing/rest";

      if (!string.IsNullOrWhiteSpace(thumbnailPath))
      {
        if (isGroup)
          thumbnailPath = string.Format("{0}/community/groups/{1}/info/{2}", url, itemID, thumbnailPath);
        else
          thumbnailPath = string.Format("{0}/content/items/{1}/info/{2}", url, itemID, thumbnailPath);
      }

      return thumbnailPath;
    }

    #endregion Internal Methods
  }
}
