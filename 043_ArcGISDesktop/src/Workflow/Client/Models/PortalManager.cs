/*
 * Wraps the portal REST calls the workflow client needs: each request goes through GetRequest,
 * which appends f=json, asks for UTF-8 JSON and throws AGOLException on HTTP status 400 or above.
 * The public methods build URLs from a portal base path, parse the reply as JToken, and turn error
 * objects into either null or AGOLException. Portal info, IsPortal and RawJson are cached on the
 * instance and refetched only when another portal path is requested outside test mode. Feature
 * layer properties come from resolving a feature service URL through the portal, then opening the
 * layer as a table on QueuedTask and converting its fields into JobProperty values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using System.Net.Http;
using ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  internal class PortalManager : IWorkflowPortalManager
  {
    /// <summary>
    /// Last portal info fetched by GetPortalInfo; GetIsPortal and GetRawJson read from it, and
    /// IsDifferentPortal compares its portal URI with the requested path to decide whether to
    /// refetch.
    /// </summary>
    private PortalInfo portalInfo;
    internal PortalManager()
    {
    }

    public List<string> GetPortals()
    {
      ThreadUtilities.EnsureBackgroundThread();
      return SignOn.GetPortalList().ToList();
    }

    public async Task<IReadOnlyList<PortalWorkflowItem>> GetWorkflowItems(string portalPath)
    {
      // The query matches items of type Workflow and the second argument limits the result count
      // to 100; only this one result set is read, with no paging loop.
      PortalQueryParameters queryParam = new PortalQueryParameters("type:\"Workflow\"", 100);
      PortalQueryResultSet<PortalItem> workflows = await ArcGISPortalManager.Current.GetPortal(new Uri(portalPath)).SearchForContentAsync(queryParam);
      List<PortalWorkflowItem> items = new List<PortalWorkflowItem>();

      for (int i = 0; i < workflows.Results.Count; i++)
      {
        PortalWorkflowItem pwi = new PortalWorkflowItem();
        pwi.Title = workflows.Results[i]?.Title;
        pwi.ID = workflows.Results[i]?.ID;
        // Results that are null or lack a title or ID are dropped, since the null-conditional
        // reads above leave those properties empty.
        if (!string.IsNullOrEmpty(pwi.Title) && !string.IsNullOrEmpty(pwi.ID))
        {
          items.Add(pwi);
        }
      }

      return items;
    }

    public async Task<Uri> GetFeatureServiceUrl()
    {
      // Chains two item lookups: the module's workflow item data gives the ItemId of the workflow
      // locations item, and that item's info JSON holds the feature service url.
      string portalUrl = WorkflowClientModule.GetPortalUrl();
      WorkflowItemData workflowItemData = await GetWorkflowItemData(portalUrl, WorkflowClientModule.ItemId);
      JToken jToken = GetPortalItemInfo(portalUrl, workflowItemData.WorkflowLocations.ItemId).Result;
      return new Uri(jToken.SelectToken("url").ToString());
    }

    public Task<List<Tuple<string, string>>> GetUsersInGroup(string portalPath, string groupId)
    {
      return GetUsersInGroupInternal(portalPath, groupId);
    }

    /// <summary>
    /// Reads one page of up to 100 members from the given offset, then recurses on nextStart, so
    /// the returned list holds all pages in order. Any failure other than AGOLException is logged
    /// and replaced by a generic AGOLException, so callers see one exception type.
    /// </summary>
    private async Task<List<Tuple<string, string>>> GetUsersInGroupInternal(string portalPath, string groupId, int start = 0)
    {
      try
      {
        string url = MakeUsersInGroupRequestUrl(portalPath, groupId, start);
        JToken resJToken = JToken.Parse(await GetRequest(url));
        // Only error code 403 throws here; any other error body has no users token, fails in the
        // loop below and ends in the generic AGOLException.
        JsonResponseErrorHandling(resJToken, portalPath);

        List<Tuple<string, string>> users = new List<Tuple<string, string>>();
        foreach (JToken user in resJToken.SelectToken("users"))
        {
          string username = user.SelectToken("username").ToString();
          string fullName = user.SelectToken("fullName").ToString();
          users.Add(new Tuple<string, string>(username, fullName));
        }

        // Paging continues only for a positive nextStart; an absent, non-numeric or non-positive
        // value ends the recursion, and any conversion exception is swallowed.
        int nextStart = -1;
        try
        {
          nextStart = resJToken.Value<int>("nextStart");
        }
        catch { }
        if (nextStart > 0)
        {
          Logger.Log(() => $"Getting next page of results starting with {nextStart}", Framework.Contracts.LogMessageType.VERBOSE_DEBUG_MESSAGE, "GetUsersInGroupInternal");
          List<Tuple<string, string>> otherUsers = await GetUsersInGroupInternal(portalPath, groupId, nextStart);
          users.AddRange(otherUsers);
        }

        return users;
      }
      catch (Exception ex)
      {
        Logger.Log(() => $"Error while trying to get users in group from portal: {ex.Message}", LogMessageType.ERROR, "GetUsersInGroupInternal");
        if (ex is AGOLException)
        {
          throw;
        }

        throw new AGOLException(Resources.UnableToGetUsersInGroup);
      }
    }

    public Task<PortalUserInfo> GetPortalUserInfo(string portalPath)
    {
      return GetPortalUserInfoInternal(portalPath);
    }

    /// <summary>
    /// Collects privilege strings and the numeric level from the self endpoint; errors are mapped
    /// the same way as in GetUsersInGroupInternal.
    /// </summary>
    private async Task<PortalUserInfo> GetPortalUserInfoInternal(string portalPath)
    {
      try
      {
        string url = MakePortalUserInfoRequestUrl(portalPath);
        JToken resJToken = JToken.Parse(await GetRequest(url));
        JsonResponseErrorHandling(resJToken, portalPath);

        List<string> privileges = new List<string>();
        // A reply without privileges fails on enumeration and ends in the generic AGOLException.
        foreach (JToken privilege in resJToken.SelectToken("privileges"))
        {
          privileges.Add(privilege.ToString());
        }

        UserLevel userLevel = UserLevel.Unknown;
        try
        {
          int level = resJToken.Value<int>("level");
          // The IsDefined check keeps a level number with no matching member as Unknown instead of
          // casting it to an undefined enum value; a missing or non-integer level also stays
          // Unknown.
          if (Enum.IsDefined(typeof(UserLevel), level))
          {
            userLevel = (UserLevel)level;
          }
        }
        catch { }

        PortalUserInfo userInfo = new PortalUserInfo()
        {
          Level = userLevel,
          Privileges = privileges
        };
        return userInfo;
      }
      catch (Exception ex)
      {
        Logger.Log(() => $"Error while trying to get user info from portal: {ex.Message}", LogMessageType.ERROR, "GetPortalUserInfoInternal");
        if (ex is AGOLException)
        {
          throw;
        }

        throw new AGOLException(Resources.UnableToGetPortalUserInfo);
      }
    }

    /// <summary>
    /// Fetches the item's /data resource and deserializes it; a reply carrying any integer error
    /// code returns null instead of throwing, so callers must check for null.
    /// </summary>
    public async Task<WorkflowItemData> GetWorkflowItemData(string portalUrl, string itemId)
    {
      string url = MakePortalItemUrl(portalUrl, itemId) + "/data";
      JToken response = JToken.Parse(await GetRequest(url));
      if (response.SelectToken("$.error.code")?.Value<int>() != null)
      {
        return null;
      }

      return response.ToObject<WorkflowItemData>();
    }

    /// <summary>
    /// Same error rule as GetWorkflowItemData, but returns the raw item JSON, from which callers
    /// read fields such as url.
    /// </summary>
    public async Task<JToken> GetPortalItemInfo(string portalUrl, string itemId)
    {
      string url = MakePortalItemUrl(portalUrl, itemId);
      JToken response = JToken.Parse(await GetRequest(url));
      if (response.SelectToken("$.error.code")?.Value<int>() != null)
      {
        return null;
      }

      return response;
    }

    /// <summary>
    /// Picks the portal base URL from PortalType; a type not listed leaves it empty. Survey items
    /// are resolved through related items, first by the Survey2Data relationship and then by
    /// Survey2Service if that gives no feature service, taking the url of the first Feature Service
    /// item. Other items return their own url, or null when the item lookup reports an error.
    /// </summary>
    private async Task<string> GetFeatureLayerPortalItemUrl(FeatureServiceProperties fsp)
    {
      string ago = @"https://www.arcgis.com";
      string portalUrl = string.Empty;
      switch (fsp.PortalType)
      {
        case PortalType.Current:
          portalUrl = WorkflowClientModule.GetPortalUrl();
          break;
        case PortalType.ArcGISOnline:
          portalUrl = ago;
          break;
        case PortalType.Other:
          portalUrl = fsp.PortalUrl;
          break;
      }

      if (fsp.ItemType == PortalItemType.Survey)
      {
        JToken r = JToken.Parse(await GetRequest(MakeSurveyItemUrl("Survey2Data", portalUrl, fsp)));
        List<JToken> results = new List<JToken>();
        // relatedItems is read only when the reply has no error code; otherwise results stays
        // empty and the second relationship is tried.
        if (r.SelectToken("$.error.code")?.Value<int>() == null)
        {
          results = r.SelectToken("relatedItems").ToList();
          results = results.Where(fs => GetPortalItemType(fs.SelectToken("type").ToString()) == PortalItemType.FeatureService).ToList();
        }
        if (results.Count < 1)
        {
          r = JToken.Parse(await GetRequest(MakeSurveyItemUrl("Survey2Service", portalUrl, fsp)));
          if (r.SelectToken("$.error.code")?.Value<int>() == null)
          {
            results = r.SelectToken("relatedItems").ToList();
            results = results.Where(fs => GetPortalItemType(fs.SelectToken("type").ToString()) == PortalItemType.FeatureService).ToList();
          }
        }
        if (results.Count < 1)
        {
          // Reached only when neither relationship yields a related feature service.
          throw new UnavailableFeatureServiceException("Unable to retrieve feature service view for survey");
        }

        return results[0].SelectToken("url").ToString();
      }
      else
      {
        JToken j = await GetPortalItemInfo(portalUrl, fsp.ItemId);
        return j?.SelectToken("url")?.ToString();
      }
    }

    /// <summary>
    /// Returns field-based JobProperty values plus a flag for how the lookup went. With a unique ID
    /// value the first matching row supplies current values; with no value, no match or a failing
    /// query, the fields get defaults and the flag becomes IncorrectUniqueId, or
    /// IncorrectSurveyUniqueId when a survey query throws.
    /// </summary>
    public async Task<Tuple<List<JobProperty>, FeatureLayerPropertyQueryFlag>> GetFeatureLayerProperties(string fsUniqueIdValue, FeatureServiceProperties fsp)
    {
      var properties = new List<JobProperty>();
      FeatureLayerPropertyQueryFlag featureLayerQueryFlag = FeatureLayerPropertyQueryFlag.Success;
      try
      {
        string portalItemUrl = string.Empty;
        // URL resolution runs on the workflow background task; Unwrap makes the await wait for the
        // inner async lambda to finish rather than only for it to start.
        await WorkflowBackgroundTask.Run(async () =>
        {
          portalItemUrl = await GetFeatureLayerPortalItemUrl(fsp);
        }).Unwrap();

        // A null or empty URL, from an unlisted portal type or a failed item lookup, returns
        // Unavailable before any geodatabase work.
        if (string.IsNullOrEmpty(portalItemUrl))
        {
          return Tuple.Create(properties, FeatureLayerPropertyQueryFlag.Unavailable);
        }

        // Geodatabase, table and row access runs inside QueuedTask.Run, as the Pro data API
        // requires; the flag and properties assigned inside are read after the await.
        await QueuedTask.Run(() =>
        {
          try
          {
            var datastoreConnectionProp = new ServiceConnectionProperties(new Uri(portalItemUrl, UriKind.Absolute));
            using var datastore = new Geodatabase(datastoreConnectionProp);
            // The layer ID from the service properties names the dataset; the geodatabase and
            // table are disposed when the lambda ends.
            using var table = datastore.OpenDataset<Table>(fsp.LayerId);

            var tableDef = table.GetDefinition();

            if (!string.IsNullOrEmpty(fsUniqueIdValue))
            {
              var fields = tableDef.GetFields();
              // The unique ID field is matched by name ignoring case, and the where clause then
              // uses the field's own spelling.
              var field = fields.FirstOrDefault(f => f.Name.Equals(fsp.FeatureServiceUniqueId, StringComparison.InvariantCultureIgnoreCase));
              if (field == null || string.IsNullOrEmpty(field.Name))
              {
                throw new AGOLException($"Feature service uniqueId {fsp.FeatureServiceUniqueId} not found in feature service {table.GetPath()}");
              }
              // Numeric fields take the value bare only when it parses as a number; anything else
              // is trimmed and quoted with inner quotes doubled, e.g. it's becomes 'it''s', and
              // abc on an Integer field becomes 'abc'.
              string fields_Value = (field.FieldType == FieldType.Double || field.FieldType == FieldType.Integer || field.FieldType == FieldType.SmallInteger || field.FieldType == FieldType.Single || field.FieldType == FieldType.BigInteger) && decimal.TryParse(fsUniqueIdValue, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? fsUniqueIdValue : ("'" + fsUniqueIdValue.Trim().Replace("'", "''") + "'");

              var queryFilter = new SpatialQueryFilter
              {
                WhereClause = field.Name + "=" + fields_Value
              };
              bool correctResult = false;
              try
              {
                // The cursor is created without recycling; only the first row is used and the loop
                // breaks after it.
                using (var tableRow = table.Search(queryFilter, false))
                {
                  while (tableRow.MoveNext())
                  {
                    using (var feature = tableRow.Current)
                    {
                      correctResult = true;
                      properties = GetPropertiesFromFeatureFields(feature, feature.GetFields());
                      break;
                    }
                  }
                }
                // No matching row: properties fall back to defaults built from the table
                // definition.
                if (!correctResult)
                {
                  properties = GetPropertiesFromFeatureFields(null, tableDef.GetFields());
                  featureLayerQueryFlag = FeatureLayerPropertyQueryFlag.IncorrectUniqueId;
                }
              }
              catch (System.Exception)
              {
                // A failing search, such as a where clause the service rejects, is treated as a
                // wrong ID value rather than an unavailable layer.
                Logger.Log(() => "Survey123 Unique Id Value was not a valid entry. Displaying default values.", LogMessageType.VERBOSE_DEBUG_MESSAGE, "GetFeatureLayerProperties");
                properties = GetPropertiesFromFeatureFields(null, tableDef.GetFields());
                featureLayerQueryFlag = (fsp.ItemType == PortalItemType.Survey ? FeatureLayerPropertyQueryFlag.IncorrectSurveyUniqueId : FeatureLayerPropertyQueryFlag.IncorrectUniqueId);
              }
            }
            else
            {
              properties = GetPropertiesFromFeatureFields(null, tableDef.GetFields());
            }
          }
          catch (Exception ex)
          {
            // Catches everything inside the queued work, including the AGOLException for a missing
            // unique ID field, so those surface as Unavailable instead of propagating; properties
            // keeps whatever it held before the failure.
            Logger.Log(() => $"Error while trying to get properties in feature class: {ex.Message}", LogMessageType.ERROR, "GetFeatureLayerProperties");
            featureLayerQueryFlag = FeatureLayerPropertyQueryFlag.Unavailable;
          }
        });

        return Tuple.Create(properties, featureLayerQueryFlag);
      }
      catch (Exception ex)
      {
        // Only failures outside the queued lambda reach here, such as errors while resolving the
        // URL; they are logged and rethrown as AGOLException.
        Logger.Log(() => $"Error while trying to get features from portal: {ex.Message}", LogMessageType.ERROR, "GetFeatureLayerProperties");
        if (ex is AGOLException)
        {
          throw;
        }
        throw new AGOLException(Resources.UnableToConnectToPortal);
      }
    }

    /// <summary>
    /// Maps each field to a JobProperty: with a null row, integer and floating fields default to
    /// "0" and dates and others to empty; with a row, values are converted by field type. OID and
    /// geometry fields are skipped, and BigInteger falls to the default branch and is shown as a
    /// string. Dates are converted to local time and written with the current culture's short date
    /// pattern.
    /// </summary>
    private List<JobProperty> GetPropertiesFromFeatureFields(Row feature, IReadOnlyList<Field> fields)
    {
      List<JobProperty> properties = new List<JobProperty>();
      foreach (Field field in fields)
      {
        switch (field.FieldType)
        {
          case FieldType.SmallInteger:
          case FieldType.Integer:
            {
              string intVal = (feature != null) ? Convert.ToInt32(feature[field.Name]).ToString() : "0";
              properties.Add(new JobProperty(field.Name, field.AliasName, intVal, true, true, false, false, ""));
            }
            break;
          case FieldType.Single:
          case FieldType.Double:
            {
              string doubleVal = (feature != null) ? Convert.ToDouble(feature[field.Name]).ToString() : "0";
              properties.Add(new JobProperty(field.Name, field.AliasName, doubleVal, true, true, false, false, ""));
            }
            break;
          case FieldType.Date:
            {
              string dateVal = (feature != null) ? Convert.ToDateTime(feature[field.Name]).ToLocalTime().ToString("d") : string.Empty;
              properties.Add(new JobProperty(field.Name, field.AliasName, dateVal, true, true, false, false, ""));
            }
            break;
          case FieldType.OID:
          case FieldType.Geometry:
            break;
          default:
            {
              string val = (feature != null) ? Convert.ToString(feature[field.Name]) : string.Empty;
              properties.Add(new JobProperty(field.Name, field.AliasName, val, true, true, false, false, ""));
            }
            break;
        }
      }
      return properties;
    }

    private PortalItemType GetPortalItemType(string portalItemType)
    {
      // Comparison ignores case; any name not listed, such as a survey item type, gives Invalid.
      switch (portalItemType.ToUpperInvariant())
      {
        case "PRO MAP":
          return PortalItemType.Map;
        case "TASK FILE":
          return PortalItemType.Task;
        case "WEB MAP":
          return PortalItemType.WebMap;
        case "FEATURE SERVICE":
          return PortalItemType.FeatureService;
      }
      return PortalItemType.Invalid;
    }

    private string MakePortalItemUrl(string portal, string itemId)
    {
      // Adds the trailing slash when missing, so a base with or without it yields
      // base/sharing/rest/content/items/id.
      if (!portal.EndsWith("/"))
      {
        portal += "/";
      }

      return portal + "sharing/rest/content/items/" + itemId;
    }

    /// <summary>
    /// Filled together with RawJson by GetIsPortal; null means not fetched yet.
    /// </summary>
    internal bool? IsPortal { get; set; }
    internal string RawJson { get; set; }

    private async Task<PortalInfo> GetPortalInfo(string portalPath)
    {
      // Refetches only when nothing is cached or the path differs from the cached portal URI.
      if (portalInfo is null || IsDifferentPortal(portalPath))
      {
        portalInfo = await ArcGISPortalManager.Current.GetPortal(new Uri(portalPath)).GetPortalInfoAsync();
      }
      return portalInfo;
    }

    internal async Task<bool> GetIsPortal(string portalPath)
    {
      // One portal info fetch fills both IsPortal and RawJson, so a later GetRawJson for the same
      // path needs no request.
      if (IsPortal is null || IsDifferentPortal(portalPath))
      {
        var pI = await GetPortalInfo(portalPath);
        IsPortal = pI.IsPortal;
        RawJson = pI.RawJson;
      }

      return IsPortal.Value;
    }

    internal async Task<string> GetRawJson(string portalPath)
    {
      if (RawJson is null || IsDifferentPortal(portalPath))
      {
        RawJson = (await GetPortalInfo(portalPath)).RawJson;
      }

      return RawJson;
    }

    /// <summary>
    /// In test mode this always returns false, so cached values are never replaced. Otherwise the
    /// comparison is a case-insensitive string match against the cached URI, so paths that differ
    /// only textually, such as by a trailing slash, count as different and trigger a refetch; with
    /// nothing cached it returns true for any non-null path.
    /// </summary>
    internal bool IsDifferentPortal(string portalPath)
    {
      // fake portalInfo for unit test
      if (FrameworkApplication.TestMode)
      {
        return false;
      }

      return !string.Equals(portalPath, portalInfo?.Portal?.PortalUri?.ToString(), StringComparison.CurrentCultureIgnoreCase);
    }

    public async Task<string> GetWorkflowServerUrl(string portalPath)
    {
      try
      {
        // When portal info reports IsPortal false, the workflowManager helper service URL in the
        // portal JSON is used if present; otherwise the servers list below is searched.
        if (!await GetIsPortal(portalPath))
        {
          var servers = JToken.Parse(await GetRawJson(portalPath))
          .SelectToken("helperServices")
          ?.SelectToken("workflowManager")
          ?.SelectToken("url");
          if (servers != null)
          {
            return servers.Value<string>(); // workflowmanager
          }
        }

        string url = MakePortalServerUrl(portalPath);
        JToken resJToken = JToken.Parse(await GetRequest(url));
        JsonResponseErrorHandling(resJToken, portalPath);

        // A server qualifies when its comma-separated serverFunction list contains
        // WorkflowManager, ignoring case and surrounding spaces, e.g. "Raster, WorkflowManager".
        var workflowServers = resJToken.SelectToken("servers").Children().Where(server => server.SelectToken("serverFunction").Value<string>().Split(',').Where(sf => sf.Trim().Equals("WorkflowManager", StringComparison.InvariantCultureIgnoreCase)).Count() > 0);
        if (workflowServers.Count() > 0)
        {
          string serverUrl = workflowServers.First().SelectToken("url").Value<string>();
          string modifiedUrl = "";
          UriBuilder uriBuilder = new UriBuilder(serverUrl);
          if (uriBuilder.Port == 6443)
          {
            uriBuilder.Port = 13443;
            uriBuilder.Path = "/";
            modifiedUrl = uriBuilder.Uri.AbsoluteUri.TrimEnd('/');
          }
          else
          {
            modifiedUrl = serverUrl;
          }
          return modifiedUrl;
        }

        throw new AGOLException(Resources.ServerUrlError);
      }
      catch (Exception ex)
      {
        // AGOLExceptions pass through without logging; other failures are logged and replaced with
        // the server URL error.
        if (ex is AGOLException)
        {
          throw;
        }

        Logger.Log(() => $"Error while trying to get server url from portal: {ex.Message}", LogMessageType.ERROR, "GetWorkflowServerUrl");
        throw new AGOLException(Resources.ServerUrlError);
      }
    }

    private void JsonResponseErrorHandling(JToken response, string portalPath)
    {
      // Only 403 becomes a token error; other error codes return normally and are left to the
      // caller's parsing.
      int? code = response.SelectToken("$.error.code")?.Value<int>();
      if (code != null && code == 403)
      {
        throw new AGOLException(string.Format(Resources.ErrorGeneratingToken, portalPath));
      }
    }

    private string MakeUsersInGroupRequestUrl(string portal, string groupId, int start)
    {
      if (!portal.EndsWith("/"))
      {
        portal += "/";
      }

      // num=100 sets the page size that GetUsersInGroupInternal pages through via start.
      return $"{portal}sharing/rest/community/groups/{groupId}/userList?start={start}&num=100";
    }

    private string MakePortalUserInfoRequestUrl(string portal)
    {
      if (!portal.EndsWith("/"))
      {
        portal += "/";
      }

      return portal + "sharing/rest/community/self";
    }

    private string MakePortalServerUrl(string portal)
    {
      if (!portal.EndsWith("/"))
      {
        portal += "/";
      }

      return portal + "sharing/rest/portals/self/servers";
    }

    private string MakeSurveyItemUrl(string relationshipType, string portalUrl, FeatureServiceProperties fsp)
    {
      // Requests related items of the given relationship type in the forward direction.
      return MakePortalItemUrl(portalUrl, fsp.ItemId) + "/relatedItems?relationshipType=" + relationshipType + "&direction=forward";
    }

    private EsriHttpClient CreateHttpClient()
    {
      // A new client per request, asking for UTF-8 JSON; GetRequest disposes it after use.
      return new EsriHttpClient()
      {
        DefaultRequestHeaders =
        {
                    AcceptCharset = { new System.Net.Http.Headers.StringWithQualityHeaderValue("utf-8") },
                    Accept = { new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json") },
        }
      };
    }

    private async Task<string> GetRequest(string queryURL)
    {
      using var client = CreateHttpClient();
      queryURL += queryURL.Contains("?") ? "&" : "?"; // if not already present add "?" as first delimiter otherwise add "&" as next delimiter
      queryURL += "f=json";
      // The request is synchronous; a null response returns null, and any status of 400 or above
      // throws the server URL error whichever method made the call.
      using var response = client.Get(queryURL);
      if (response == null)
      {
        return null;
      }
      if (response.StatusCode >= HttpStatusCode.BadRequest)
      {
        throw new AGOLException(Resources.ServerUrlError);
      }
      return await response.Content.ReadAsStringAsync();
    }
  }
}
