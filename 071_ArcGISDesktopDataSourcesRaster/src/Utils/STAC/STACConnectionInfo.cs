/*
 * Reads a STAC connection file through the raster service, unwraps the nested "astac" JSON it
 * holds, and turns it into a root URL, an optional collection URL, query parameters and request
 * headers. The constructor does all parsing. It returns early, leaving the defaults, when the
 * JSON, the "astac" member or the "url" member is missing. Later calls build on that state:
 * GetUpdatedCustomHeaderValuesAsync adds a bearer token to the shared header dictionary, and
 * HasMultiLevelCatalogAsync uses those headers to fetch the root catalog once and caches the
 * answer. Equality compares the connection file path and that file's last write time.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    class STACConnectionInfo
    {
        public DateTime TimeStamp { get; private set; }
        public string Name { get; private set; } = string.Empty;
        public string RootURL { get; private set; } = string.Empty;
        public string CollectionUrl { get; private set; } = string.Empty;
        /// <summary>
        /// Trimmed connection file path; together with TimeStamp it is the identity that Equals
        /// compares.
        /// </summary>
        public string ASTACFile { get; private set; } = string.Empty;
        public Dictionary<string, string> CustomParameters { get; private set; } = new Dictionary<string, string>();
        /// <summary>
        /// Headers sent with catalog requests; filled from "customheaders" in the constructor and
        /// handed out as the same instance by GetUpdatedCustomHeaderValuesAsync, which may add an
        /// Authorization entry.
        /// </summary>
        private Dictionary<string, string> _customHeaderValues { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// Holds the value of a string "authentication" member; when it is non-empty,
        /// GetUpdatedCustomHeaderValuesAsync requests a bearer token.
        /// </summary>
        private string _oAuthUID = string.Empty;
        private string _url = string.Empty;
        private bool _isMapNasaEarthDataPathsRequired = false;
        public bool IsMapNasaEarthDataPathsRequired { get => _isMapNasaEarthDataPathsRequired; }
        /// <summary>
        /// Keys of the "acsfiles" object, read only for URLs containing the host checked in the
        /// constructor; only the first key is used by TestMapNasaEarthDataPathsRequiredAsync.
        /// </summary>
        private List<string> _acsFiles = new List<string>();
        /// <summary>
        /// Null until HasMultiLevelCatalogAsync has queried the root catalog; after that it holds
        /// the cached answer.
        /// </summary>
        private bool? _isMultilevelCatalog = null;

        public STACConnectionInfo(string stacConnPath)
        {
            ASTACFile = stacConnPath.Trim();
            RootURL = string.Empty;
            // The connection file content comes back as JSON whose real settings are a string in
            // its "astac" member, which is parsed a second time below.
            var connInfoJSONStr = DataSourcesRasterModule.RasterService.ExecuteSTACCommand(esriSTACCommand.LoadFromConnectionFile, ASTACFile);
            var connInfo = JsonConvert.DeserializeObject<Dictionary<string, object>>(connInfoJSONStr);

            if (connInfo == null)
                return;

            if (!connInfo.TryGetValueAsString("astac", out var aStac))
                return;

            connInfo = JsonConvert.DeserializeObject<Dictionary<string, object>>(aStac);
            if (connInfo == null)
                return;

            if (connInfo.TryGetValueAsString("name", out var name) && !string.IsNullOrEmpty(name))
                Name = name;

            if (!connInfo.TryGetValueAsString("url", out var urlFromFile) || string.IsNullOrEmpty(urlFromFile))
                return;

            _url = urlFromFile;
            var sasToken = string.Empty;

            // A query string is split off the URL and later turned into CustomParameters; with
            // more than one '?', only the text between the first and second is kept.
            var parts = _url.Split('?');
            if (parts.Length > 1)
            {
                _url = parts[0];
                sasToken = parts[1];
            }

            _url = _url.Trim();

            if (_url.EndsWith("/"))
                _url = _url.Substring(0, _url.Length - 1);

            RootURL = _url;
            CustomParameters = ExtractCustomParameters(sasToken, connInfo);

            // A root ending in ".json" is treated as a static catalog file, and the "/collections"
            // split below is skipped for it.
            IsStaticCatalog = RootURL.EndsWith(".json", StringComparison.OrdinalIgnoreCase);

            if (!IsStaticCatalog)
            {
                const string collectionsUrl = "/collections";
                var index = _url.IndexOf(collectionsUrl, StringComparison.OrdinalIgnoreCase);
                if (index >= 0)
                {
                    RootURL = _url.Substring(0, index);
                    // CollectionUrl is set only when at least two characters follow
                    // "/collections": "/collections/a" qualifies, while a bare "/collections"
                    // leaves it empty and only shortens RootURL.
                    if (_url.Length > index + collectionsUrl.Length + 1)
                    {
                        CollectionUrl = _url;
                    }
                }
            }

            connInfo.TryGetValue("customheaders", out var customHeadersSection);
            connInfo.TryGetValue("authentication", out var authSection);
            // Only a string "authentication" value is kept; any other JSON shape leaves _oAuthUID
            // empty.
            string authUID = authSection as string;
            if (authUID != null)
                _oAuthUID = authUID;
            //if there are custom headers in the json, add them to the headers
            JObject customHeaders = customHeadersSection as JObject;
            if ((customHeaders != null) && customHeaders.Count > 0)
            {
                foreach (var kvp in customHeaders)
                {
                    // Each header value is stored as the string form of its JToken.
                    _customHeaderValues.Add(kvp.Key, kvp.Value.ToString());
                }
            }

            // TryAdd keeps a value for this header if "customheaders" already supplied one, and
            // adds the default only when none was given.
            _customHeaderValues.TryAdd("x-ms-version", "2019-02-02");

            // Read from the file system after parsing, so a rewritten connection file makes Equals
            // return false against an instance built earlier.
            TimeStamp = File.GetLastWriteTime(ASTACFile);

            // The ACS file list and the path-mapping test apply only to URLs containing this host;
            // for any other URL IsMapNasaEarthDataPathsRequired stays false.
            if (_url.Contains("https://cmr.earthdata.nasa.gov", StringComparison.OrdinalIgnoreCase))
            {
                connInfo.TryGetValue("acsfiles", out var acsFilesSection);
                JObject acsFiles = acsFilesSection as JObject;
                if ((acsFiles != null) && acsFiles.Count > 0)
                {
                    foreach (var kvp in acsFiles)
                    {
                        _acsFiles.Add(kvp.Key);
                    }
                }

                // Waiting on Result makes the constructor block until the ACS property lookup
                // finishes.
                _isMapNasaEarthDataPathsRequired = TestMapNasaEarthDataPathsRequiredAsync().Result;
            }
        }

        public override bool Equals(object obj) => Equals(obj as STACConnectionInfo);
        public bool IsStaticCatalog { get; private set; }
        public bool Equals(STACConnectionInfo stacConnInfo)
        {
            // An argument with an empty ASTACFile is never equal, not even to the same instance.
            if (stacConnInfo == null || string.IsNullOrEmpty(stacConnInfo.ASTACFile))
                return false;
            if (this == stacConnInfo)
                return true;
            // The same path and the same last write time count as equal; Name, URLs and headers
            // are not compared.
            return this.ASTACFile == stacConnInfo.ASTACFile && this.TimeStamp == stacConnInfo.TimeStamp;
        }

        public async Task<Dictionary<string, string>> GetUpdatedCustomHeaderValuesAsync()
        {
            // Without an OAuth id, the headers are returned unchanged and no request is made.
            if (!string.IsNullOrEmpty(_oAuthUID))
            {
                Dictionary<string, object> kvp = new Dictionary<string, object>();
                kvp.Add("oauth", _oAuthUID);
                kvp.Add("url", RootURL);
                // The token request goes through the raster service on the QueuedTask and passes
                // the OAuth id and RootURL as JSON.
                var tokenResponse = await QueuedTask.Run(() => DataSourcesRasterModule.RasterService.ExecuteSTACCommand(esriSTACCommand.GetBearerToken, PortalUtils.ToJSONString(kvp)));
                if (tokenResponse != null)
                {
                    var dicToken = PortalUtils.ToJSONObject(tokenResponse);
                    if (dicToken != null)
                    {
                        dicToken.TryGetValue("token", out var tokenStringObj);
                        string s = tokenStringObj as string;
                        // An existing Authorization entry is overwritten on each successful token;
                        // when no token comes back, the previous entry, if any, stays.
                        if (s != null && !string.IsNullOrEmpty(s))
                            _customHeaderValues["Authorization"] = "Bearer " + s;
                    }
                }
            }
            // The same dictionary instance is returned on every call, so all callers share any
            // change made to it.
            return _customHeaderValues;
        }

        public bool IsResultsJson()
        {
            // For a static catalog RootURL is used as a local file path; a web URL or a missing
            // file gives false.
            if (!IsStaticCatalog || !File.Exists(RootURL))
                return false;
            var content = File.ReadAllText(RootURL);
            if (string.IsNullOrEmpty(content))
                return false;
            var json = JsonConvert.DeserializeObject<Dictionary<string, object>>(content);
            if (json == null)
                return false;
            json.TryGetValueAsString("type", out var typeObj);
            // A missing or non-string "type" member gives false.
            return string.Equals(typeObj, "FeatureCollection", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Checks if the Root URL where we're getting collections from contains collections as within the same catalog, or if
        /// collections are outside the root catalog., sort of like "level 1" catalogs
        /// </summary>
        /// <returns></returns>
        public async Task<bool> HasMultiLevelCatalogAsync()
        {
            //root is a items file, so it is a multilevel catalog
            if (IsStaticCatalog)
                return true;

            //if a catalog was passed in as the connection file, then it's not a multilevel catalog
            if (IsStaticCatalog == false && !string.IsNullOrEmpty(CollectionUrl))
                return false;

            if (_isMultilevelCatalog.HasValue)
                return _isMultilevelCatalog.Value;

            // This is set to false before the request, so a failed fetch or parse is cached as
            // false and later calls do not retry.
            _isMultilevelCatalog = false;

            var headers = await GetUpdatedCustomHeaderValuesAsync();

            (ResponseStatus respons, string data) = await STACRequestHelper.Instance.GetRequestAsync(RootURL, headers);
            if (!respons.Success)
                return false;
            var catalogJson = PortalUtils.ToJSONObject(data);
            if (catalogJson == null)
                return false;
            var catalogDict = new Dictionary<string, object>(catalogJson, StringComparer.OrdinalIgnoreCase);
            if (catalogDict == null)
                return false;

            // Child links are resolved against RootURL; the catalog counts as multilevel as soon
            // as one child is not recognised as a collection URL, and otherwise the cached false
            // stands.
            var links = STACUtilities.GetLinksFromCatalogJSON(catalogDict, "child", new Uri(RootURL));
            if (links == null)
                return false;

            foreach (var link in links)
            {
                // Links without a URL are skipped.
                if (link.Item1 == null)
                    continue;
                if (!STACUtilities.TryGetCollectionNameIfCollectionUrl(link.Item1, out var collection) || string.IsNullOrEmpty(collection))
                {
                    //child is not a collection, so it's a multilevel catalog
                    _isMultilevelCatalog = true;
                    return true;
                }
            }

            return false;
        }
        private static Dictionary<string, string> ExtractCustomParameters(string sasToken, Dictionary<string, object> keyValuePairs)
        {
            Dictionary<string, string> queryParameters = new Dictionary<string, string>();

            // Example: "sv=1&sig=ab" yields sv=1 and sig=ab. A pair such as "a=b=c" splits into
            // three parts and is dropped, and an empty token gives one empty pair that is dropped
            // too. A repeated key keeps its last value.
            string[] pairs = sasToken.Split('&');
            foreach (string pair in pairs)
            {
                string[] keyValue = pair.Split('=');
                if (keyValue.Length == 2)
                {
                    queryParameters[keyValue[0]] = keyValue[1];
                }
            }

            // Entries from a "customparameters" object are added after the query-string pairs,
            // using Add.
            keyValuePairs.TryGetValue("customparameters", out var customParamsObj);
            JObject customParameters = customParamsObj as JObject;
            if ((customParameters != null) && customParameters.Count > 0)
            {
                foreach (var kvp in customParameters)
                {
                    queryParameters.Add(kvp.Key, kvp.Value.ToString());
                }
            }

            return queryParameters;
        }

        public async Task<bool> TestMapNasaEarthDataPathsRequiredAsync()
        {
            // Only the first ACS file is inspected; an empty list means no path mapping is needed.
            if (_acsFiles.Count == 0)
                return false;

            var jp = await QueuedTask.Run(() => PortalUtils.ToJSONObject(DataSourcesRasterModule.RasterService.ExecuteACSCommand(esriACSCommand.GetProps, _acsFiles[0])));
            jp.TryGetMemberValue<string>("provider", out var providerString);
            // True only when the "provider" property equals the compared literal, ignoring case.
            return string.Equals(providerString, "Amazon", StringComparison.OrdinalIgnoreCase);
        }
    }
}
