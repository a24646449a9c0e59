/*
 * Works out what may be done when opening and saving a portal-hosted project. It compares the
 * version status of the portal copy with that of the local cache, and checks whether the signed-on
 * user owns the portal item. The two entry overloads gather version strings and status levels and
 * pass them to the eight-argument overload. One overload reads them from ProjectService for a URL
 * and a local cache file; the other follows a package's basemanifest.json source URL. The
 * eight-argument overload reduces the levels to three booleans, adds ownership, and looks the
 * four-flag key up in a fixed table of open and save actions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text.Json;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core.Portal;
using ArcGIS.Desktop.Internal.Models.Utilities;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Core
{
  internal class PortalProjectActionsHelper
  {
    #region Fields

    /// <summary>
    /// Set on every call of the eight-argument GetActions and shared by all callers, so these
    /// reflect only the most recent evaluation.
    /// </summary>
    private static string _portalProjectVersion = string.Empty;
    private static string _localProjectVersion = string.Empty;
    /// <summary>
    /// Written only by the two-argument GetActions, from the application version that the portal
    /// lookup reports.
    /// </summary>
    private static string _applicationVersion = string.Empty;
    /// <summary>
    /// Every one of the 16 combinations of the four flags has a row. Each pair of rows that differ
    /// only in the ownership flag has the same open and save actions and differs only in its key
    /// string.
    /// </summary>
    private static readonly
      Dictionary<(bool isOlderThanAppVersion, bool isLocalCacheNewThanPortalProject, bool isLocalCacheOlderThanPortalProject, bool isPortalItemUser),
                  (string key, OpenPortalProjectAction OpenAction, SavePortalProjectAction SaveAction)      
          >  _actions = new Dictionary<
                                          (bool isOlderThanAppVersion, bool isLocalCacheNewThanPortalProject, bool isLocalCacheOlderThanPortalProject, bool isPortalItemUser),
                                          (string key, OpenPortalProjectAction OpenAction, SavePortalProjectAction SaveAction)
                                      >  
    {
      {(true, true, true, true),          ("1", OpenPortalProjectAction.NoAction,                      SavePortalProjectAction.Save)},
      {(true, true, true, false),         ("2", OpenPortalProjectAction.NoAction,                      SavePortalProjectAction.Save)},
      {(true, true, false, true),         ("3", OpenPortalProjectAction.CanNotOpenWithBothOldVersion,  SavePortalProjectAction.NoAction)},
      {(true, true, false, false),        ("4", OpenPortalProjectAction.CanNotOpenWithBothOldVersion,  SavePortalProjectAction.NoAction)}, 

      {(true, false, true, true),         ("5", OpenPortalProjectAction.CanNotOpenWithNewerLocalCache, SavePortalProjectAction.CanNotSaveUnlessDirty)}, 
      {(true, false, true, false),        ("6", OpenPortalProjectAction.CanNotOpenWithNewerLocalCache, SavePortalProjectAction.CanNotSaveUnlessDirty)}, 
      {(true, false, false, true),        ("7", OpenPortalProjectAction.CanNotOpenWithOlderPortalVersion, SavePortalProjectAction.Save)},
      {(true, false, false, false),       ("8", OpenPortalProjectAction.CanNotOpenWithOlderPortalVersion, SavePortalProjectAction.Save)},

      {(false, true, true, true),         ("9", OpenPortalProjectAction.CanNotOpenWithNewerPortalVersion, SavePortalProjectAction.Save)},
      {(false, true, true, false),        ("10", OpenPortalProjectAction.CanNotOpenWithNewerPortalVersion, SavePortalProjectAction.Save)},
      {(false, true, false, true),        ("11", OpenPortalProjectAction.CanNotOpenWithOlderLocalCache, SavePortalProjectAction.NoAction)},
      {(false, true, false, false),       ("12", OpenPortalProjectAction.CanNotOpenWithOlderLocalCache, SavePortalProjectAction.NoAction)}, 

      {(false, false, true, true),        ("13", OpenPortalProjectAction.CanNotOpenWithBothNewVersion, SavePortalProjectAction.CanNotSaveUnlessDirty)},
      {(false, false, true, false),       ("14", OpenPortalProjectAction.CanNotOpenWithBothNewVersion, SavePortalProjectAction.CanNotSaveUnlessDirty)},
      {(false, false, false, true),       ("15", OpenPortalProjectAction.Open, SavePortalProjectAction.Save)},
      {(false, false, false, false),      ("16", OpenPortalProjectAction.Open, SavePortalProjectAction.Save)}
    };

    #endregion

    #region Startup information

    public static string PortalProjectVersion => _portalProjectVersion;
    public static string LocalProjectVersion => _localProjectVersion;
    public static string ApplicationVersion => _applicationVersion;

    #endregion

    #region GetActions

    public static (string key, OpenPortalProjectAction OpenAction, SavePortalProjectAction SaveAction) GetActions(
      string portalUrl, 
      string localCachePath)
    {
      try
      {
        // The second out value is the application version; it is stored before dummy is reused for
        // the local cache call.
        CoreModule.ProjectService.GetDocumentVersionInfo(portalUrl, out string portalDocVer,
          out string dummy, out int portalDocVerStatus, out int portalDocMinorVerStatus, out _);
        _applicationVersion = dummy;
        string localDocVer;
        int localDocVerStatus;
        int localDocMinorVerStatus;
        // With no local cache file, the local side copies the portal side, so both sets of levels
        // and version strings are equal in the comparison.
        if (!File.Exists(localCachePath))
        {
          localDocVer = portalDocVer;
          localDocVerStatus = portalDocVerStatus;
          localDocMinorVerStatus = portalDocMinorVerStatus;
        }
        else
          CoreModule.ProjectService.GetDocumentVersionInfo(localCachePath, out localDocVer,
            out dummy, out localDocVerStatus, out localDocMinorVerStatus, out var _);

        return GetActions(portalUrl, dummy, portalDocVer, portalDocVerStatus, portalDocMinorVerStatus, localDocVer,
          localDocVerStatus, localDocMinorVerStatus);
      }
      catch (COMException)
      {
        throw;
      }
    }

    public static (string key, OpenPortalProjectAction OpenAction, SavePortalProjectAction SaveAction) GetActions(
      string projectOrPackageUri,
      string appVer,
      string docVer,
      int verLevel,
      int minorVerLevel,
      bool isPortalProject)
    {
      string actualProjPath = string.Empty;
      string actualDocVer = string.Empty;
      int actualVerLevel = 0;
      int actualMinorVerLevel = 0;

      // The local-cache side is always the arguments passed in, while the actual* values describe
      // the project's source, so a package is compared with the project it came from.
      string actualDocVerOfLocalCache = docVer;
      int actualVerLevelOfLocalCache = verLevel;
      int actualMinorVerLevelOfLocalCache = minorVerLevel;

      // For a web URL there is no separate source, so both sides get the same version values.
      if (Util.IsWebURL(projectOrPackageUri))
      {
        // cloud native
        actualProjPath = projectOrPackageUri;
        actualDocVer = docVer;
        actualVerLevel = verLevel;
        actualMinorVerLevel = minorVerLevel;
      }
      else 
      {
        // A local path must name a zip archive; ZipFile.OpenRead throws for a missing or non-zip
        // file.
        using (ZipArchive zipArch = ZipFile.OpenRead(projectOrPackageUri))
        {
          ZipArchiveEntry entry = zipArch.GetEntry("basemanifest.json");
          if (entry != null)
          {
            using (StreamReader reader = new StreamReader(entry.Open()))
            {
              using (JsonDocument doc = JsonDocument.Parse(reader.ReadToEnd()))
              {
                // An absent sourceUrl leaves the path empty; this method has no catch.
                if (doc.RootElement.TryGetProperty("sourceUrl", out JsonElement elem))
                  actualProjPath = elem.GetString();
              }
            }
          }
        }

        // No manifest, no sourceUrl, or a JSON null value leaves the path empty, and the package's
        // own values are then used for both sides.
        if (string.IsNullOrEmpty(actualProjPath))
        {
          actualProjPath = projectOrPackageUri;
          actualDocVer = docVer;
          actualVerLevel = verLevel;
          actualMinorVerLevel = minorVerLevel;
        }
        else
        {
          string dummy11 = string.Empty;
          string dummy12 = string.Empty;
          bool dummy14 = false;

          // Only the document version and the two status levels are used from this call; the other
          // outputs are discarded.
          CoreModule.ProjectService.GetCanOpen(actualProjPath, out actualDocVer, out dummy12, out actualVerLevel, out actualMinorVerLevel, out dummy11, out dummy14);
        }
      }

      return GetActions(actualProjPath, appVer, actualDocVer, actualVerLevel, actualMinorVerLevel, actualDocVerOfLocalCache, actualVerLevelOfLocalCache, actualMinorVerLevelOfLocalCache);
    }

    public static (string key, OpenPortalProjectAction OpenAction, SavePortalProjectAction SaveAction) GetActions(
      string portalUrl,
      string appVer,
      string portalDocVer,
      int portalVerLevel,
      int portalMinorVerLevel,
      string localCacheDocVer,
      int localCacheVerLevel,
      int localCacheMinorVerLevel)
    {
      // Version strings are shortened to major.minor for the version properties: 3.2.1 becomes
      // 3.2, while a string without a dot, or null, is kept as is.
      string[] verItems = portalDocVer?.Split('.');
      if (verItems != null && verItems.Length >= 2)
        _portalProjectVersion = verItems[0] + '.' + verItems[1];
      else
        _portalProjectVersion = portalDocVer;

      verItems = localCacheDocVer?.Split('.');
      if (verItems != null && verItems.Length >= 2)
        _localProjectVersion = verItems[0] + '.' + verItems[1];
      else
        _localProjectVersion = localCacheDocVer; var isLocalCacheOlderThanPortalProject = false;
      // The two if blocks derive the flags from the status levels. A level counts as positive when
      // the major level is above zero, or is zero with a minor level above zero. The portal block
      // runs second and overrides what the local block set, and equality checks use the full
      // version strings, not the shortened ones.
      var isLocalCacheNewerThanPortalProject = false;
      var isOlderThanAppVersion = false;
      if (localCacheVerLevel > 0 || localCacheVerLevel == 0 && localCacheMinorVerLevel > 0)
      {
        isLocalCacheNewerThanPortalProject = true;
        isOlderThanAppVersion = portalDocVer == localCacheDocVer ? true : false;
      }
      else if (localCacheVerLevel < 0 || localCacheVerLevel == 0 && localCacheMinorVerLevel < 0)
      {
        isLocalCacheOlderThanPortalProject = true;
        isOlderThanAppVersion = !(portalDocVer == localCacheDocVer);
      }

      // Example: portal and local levels both (1, 0) with equal strings give isOlderThanAppVersion
      // and isLocalCacheNewerThanPortalProject true and the older flag false, mapping to row 3 or
      // 4 (CanNotOpenWithBothOldVersion, NoAction); all levels zero leave every flag false and map
      // to Open with Save.
      if (portalVerLevel > 0 || portalVerLevel == 0 && portalMinorVerLevel > 0)
      {
        isOlderThanAppVersion = true;
        isLocalCacheNewerThanPortalProject = portalDocVer == localCacheDocVer ? true : false;
      }
      else if (portalVerLevel < 0 || portalVerLevel == 0 && portalMinorVerLevel < 0)
      {
        // A negative portal level marks the local cache older, and also newer when the strings
        // differ, so both flags can be true at once.
        isLocalCacheOlderThanPortalProject = true;
        isLocalCacheNewerThanPortalProject = !(portalDocVer == localCacheDocVer);
      }

      var isUser = false;
      // Ownership is true only when the item JSON has an owner equal to the signed-on user name,
      // ignoring case; an empty response or a missing owner leaves it false.
      var item = OnlineItemFactory.Instance.GetContentItemJson(portalUrl);
      if (!string.IsNullOrEmpty(item))
      {
        var itemProperties = JsonConvert.DeserializeObject<Dictionary<string, object>>(item);
        if (itemProperties.ContainsKey("owner"))
        {
          var owner = itemProperties["owner"] as string;
          var userName = ((IInternalCoreModule)CoreModule.Current).GetSignOn().GetSignedOnUsername("");
          isUser = string.Equals(owner, userName, StringComparison.OrdinalIgnoreCase);
        }
      }

      var key = (isOlderThanAppVersion, isLocalCacheNewerThanPortalProject, isLocalCacheOlderThanPortalProject, isUser); 
      if (_actions.TryGetValue(key, out var value))
        return value;

      return ("-1", OpenPortalProjectAction.CanNotOpenBecauseOfException, SavePortalProjectAction.CanNotSaveUnlessDirty);
    }

    #endregion

  }
}
