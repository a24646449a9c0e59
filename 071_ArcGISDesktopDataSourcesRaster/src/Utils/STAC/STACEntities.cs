/*
 * Models STAC items parsed from feature dictionaries. STACItem takes a feature, looks up its
 * collection info by the "collection" member, derives SourceHref and builds a STACItemAssets.
 * STACItemAssets turns each "assets" entry into a STACItemAsset struct, keeps all of them plus the
 * subset whose role is Data, records a thumbnail path, and can rewrite paths using collection
 * asset hrefs. It also picks a data source: a platform-specific metadata file when one is found,
 * otherwise the item's source href, cached after the first call. STACLink reads members of one
 * link dictionary on demand.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    /// <summary>
    /// A value type: copies taken from a dictionary or into a local variable are independent, so a
    /// changed Path must be stored back to be seen elsewhere.
    /// </summary>
    struct STACItemAsset
    {
        public string Name { readonly get => _name; set => _name = value; }
        public string Path { readonly get => _path; set => _path = value; }
        public AssetRole Role { readonly get => _role; set => _role = value; }
        public List<string> AlternatePaths { readonly get => _alternatePaths; set => _alternatePaths = value; }
        public INativePropertySet BandMetadata { readonly get => bandMetadata; set => bandMetadata = value; }

        private string _name = string.Empty;
        private string _path = string.Empty;
        private AssetRole _role = AssetRole.Unknown;
        private List<string>? _alternatePaths = null;
        private INativePropertySet? bandMetadata = null;

        /// <summary>
        /// Takes the asset name from the key; when the value is not a dictionary, Path stays empty
        /// and Role stays Unknown.
        /// </summary>
        public STACItemAsset(Uri baseUri, KeyValuePair<string, object> kvp)
        {
            Name = kvp.Key;
            Role = AssetRole.Unknown;

            var vals = kvp.Value as Dictionary<string, object>;

            if (vals != null)
            {
                Path = vals.GetAbsoluteHref(baseUri);
                AlternatePaths = vals.GetAlternatePaths(baseUri);
                // Assets named "rendered_preview" or "thumbnail", in any letter case, become
                // thumbnails whatever roles they declare.
                if (string.Compare(Name, "rendered_preview", ignoreCase: true) == 0 || string.Compare(Name, "thumbnail", ignoreCase: true) == 0)
                {
                    Role = AssetRole.Thumbnail;
                }
                else
                {
                    Role = vals.GetAssetRole();
                }

                // Entries under "eo:bands" become one property set per band, keyed by the band's
                // "name" or, failing that, "common_name"; bands with neither are skipped.
                vals.TryGetMemberArray<Dictionary<string, object>>("eo:bands", out var bands);

                if (bands != null)
                {
                    BandMetadata = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
                    foreach (var band in bands)
                    {
                        var metadata = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
                        band.TryGetValue("name", out var key);
                        if (key == null)
                            band.TryGetValue("common_name", out key);
                        if (key != null)
                        {
                            // Each band set holds BandName plus every member of the band
                            // dictionary, so the name appears both as BandName and under its
                            // original key.
                            metadata.TryAddKeyValue("BandName", key);
                            foreach (var bandKvp in band)
                            {
                                metadata.TryAddKeyValue(bandKvp.Key, bandKvp.Value);
                            }
                            BandMetadata.TryAddKeyValue(key as string, metadata);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// When alternate paths exist, the raster service picks one valid cloud storage path from
        /// the main path followed by the alternates. The result replaces Path and the alternates
        /// are cleared, so later calls on the same value just return Path.
        /// </summary>
        public async Task<string> GetVerifiedPathAsync()
        {
            if (AlternatePaths?.Count > 0)
            {
                List<string>? locationPaths = new List<string>() { Path };
                locationPaths.AddRange(AlternatePaths);
                //tryfind which one works
                var p1 = await QueuedTask.Run(() => DataSourcesRasterModule.RasterService.GetValidCloudStoragePathFromList(locationPaths.ToArray()));
                //either way, set the path:
                Path = p1;
                AlternatePaths = null;
            }
            return Path;
        }
    }
    /// <summary>
    /// Holds the assets of one STAC item; all dictionaries are filled once, in the constructor.
    /// </summary>
    class STACItemAssets
    {
        /// <summary>
        /// All assets by name, with key case ignored.
        /// </summary>
        private Dictionary<string, STACItemAsset> _assetsDict;

        /// <summary>
        /// The subset of assets whose role is Data; it is created empty even when the feature has
        /// no assets, so GetDataAssetCount gives zero.
        /// </summary>
        private Dictionary<string, STACItemAsset>? _dataAssetsDict;
        private List<object> _links;
        private Dictionary<string, object>? _properties;

        /// <summary>
        /// Platform-specific metadata lookup chosen in the constructor from the collection link;
        /// while it is null, no metadata file is looked for.
        /// </summary>
        private GetMetadataFile GetMetadataFileFunc = null;

        public Dictionary<string, object>? Properties;


        /// <summary>
        /// Cached result of GetDataSource.
        /// </summary>
        private Tuple<string, enumSTACItemType>? _datasource;

        public string ThumbnailHref { get; private set; }

        public async Task<string> GetAssetPathAsync(string name)
        {
            string path = string.Empty;
            // asset is a copy of the dictionary value, so a path chosen by GetVerifiedPathAsync is
            // returned but not written back into _assetsDict.
            if (_assetsDict != null && _assetsDict.TryGetValue(name, out var asset))
            {
                path = await asset.GetVerifiedPathAsync();
            }
            return path;
        }

        /// <summary>
        /// Needs a string "platform" member in the item properties and a lookup function; without
        /// either, the result is an empty string.
        /// </summary>
        private string GetMetadataFile()
        {
            string metadataFile = string.Empty;
            object? platformObj = null;
            _properties?.TryGetValue("platform", out platformObj);
            if (platformObj == null)
                return string.Empty;

            if (!(platformObj is string platformStr))
                return string.Empty;

            if (GetMetadataFileFunc != null)
                return GetMetadataFileFunc(platformStr, _assetsDict, _links);

            return metadataFile;
        }


        /// <summary>
        /// The first call decides: a metadata file makes the source a Product, otherwise the item's
        /// source href is used as a StacItem; later calls return the same tuple.
        /// </summary>
        public Tuple<string, enumSTACItemType> GetDataSource()
        {
            if (_datasource != null)
                return _datasource;

            var metadata = this.GetMetadataFile();
            if (!string.IsNullOrEmpty(metadata))
            {
                _datasource = new Tuple<string, enumSTACItemType>(metadata, enumSTACItemType.Product);
            }
            else
                _datasource = new Tuple<string, enumSTACItemType>(_sourceHref, enumSTACItemType.StacItem);

            return _datasource;
        }
        private INativePropertySet? _assetsMetadata = null;
        /// <summary>
        /// Returns null when there are no data assets; otherwise it returns one property set per
        /// data asset, keyed by asset name, holding its Path, its Role name and its band metadata
        /// when present.
        /// </summary>
        public INativePropertySet GetAssetsMetadata()
        {
            if (_assetsMetadata != null)
                return _assetsMetadata;

            if (_dataAssetsDict == null || _dataAssetsDict.Count() == 0)
                return null;

            INativePropertySet assetMD = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();

            foreach (var data in _dataAssetsDict)
            {
                INativePropertySet dataInfo = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
                dataInfo.TryAddKeyValue("Path", data.Value.Path);
                dataInfo.TryAddKeyValue("Role", data.Value.Role.ToString());
                var bandMD = data.Value.BandMetadata;
                if(bandMD != null)
                    dataInfo.TryAddKeyValue("BandMetadata", bandMD);
                assetMD.TryAddKeyValue(data.Key, dataInfo);
            }

            return assetMD;
        }

        public int GetDataAssetCount()
        {
            if (_dataAssetsDict == null)
                return 0;
            return _dataAssetsDict.Count();
        }

        private string _sourceHref = string.Empty;
        /// <summary>
        /// _assetsDict is created only when the feature has "assets". Without it, the asset lookups
        /// find nothing and the NASA remap is skipped.
        /// </summary>
        public STACItemAssets(string sourceHref, Dictionary<string, object> feature, STACCollectionInfo? collectionInfo, Uri baseUri, bool isMapNasaED)
        {
            // A "links" value that is not a list leaves _links null.
            feature.TryGetValue("links", out var orgLinks);
            _links = orgLinks as List<object>;

            feature.TryGetValue("properties", out var propertiesObj);
            if (propertiesObj != null)
                _properties = new Dictionary<string, object>(propertiesObj as Dictionary<string, object>, StringComparer.OrdinalIgnoreCase);

            feature.TryGetValue("assets", out var assetsObj);
            _dataAssetsDict = new Dictionary<string, STACItemAsset>(StringComparer.OrdinalIgnoreCase);
            if (assetsObj != null)
            {
                var orgAssets = new Dictionary<string, object>(assetsObj as Dictionary<string, object>, StringComparer.OrdinalIgnoreCase);
                _assetsDict = new Dictionary<string, STACItemAsset>(StringComparer.OrdinalIgnoreCase);
                foreach (var orgAsset in orgAssets)
                {
                    var asset = new STACItemAsset(baseUri, orgAsset);
                    
                    _assetsDict.Add(asset.Name, asset);
                    if (asset.Role == AssetRole.Data)
                        _dataAssetsDict.Add(asset.Name, asset);

                    // When several assets are thumbnails, the last one enumerated sets
                    // ThumbnailHref.
                    if (asset.Role == AssetRole.Thumbnail)
                        ThumbnailHref = asset.Path;
                }
            }

            // The collection link is read before the remap, and it decides which metadata lookup
            // is set below.
            var collectionLink = STACUtilities.GetHrefOfRel("collection", _links);
            _sourceHref = sourceHref;
            // Remapping runs only after both dictionaries are filled, because it rewrites entries
            // in both.
            if (isMapNasaED && _assetsDict != null)
                RemapAssetsForNasaEarthData(collectionInfo);

            // A collection link containing this host selects the platform-specific metadata
            // lookup; any other link leaves GetMetadataFileFunc null.
            if (collectionLink.Contains("planetarycomputer", StringComparison.OrdinalIgnoreCase))
            {
                GetMetadataFileFunc = GetMetadataFile_Planetary;
            }
        }

        private Tuple<string, string>? MatchedPathFromCollection(STACCollectionInfo collectionInfo, string path)
        {
            if (collectionInfo?.CollectionAssets == null)
                return null;
            foreach (STACItemAssetInfo assetInfo in collectionInfo.CollectionAssets)
            {
                int schemeIndex = assetInfo.Href.IndexOf("://");
                if (schemeIndex != -1)
                {
                    string hrefWithoutScheme = assetInfo.Href.Substring(schemeIndex + 3);
                    if (path.Contains(hrefWithoutScheme))
                        return new Tuple<string, string>(hrefWithoutScheme, assetInfo.Href);
                }
            }
            return null;
        }

        private void RemapAssetsForNasaEarthData(STACCollectionInfo? collectionInfo)
        {
            List<Tuple<string, string>> foundReplace = new List<Tuple<string, string>>();

            // Keys are copied to a list because entries are replaced inside the loop.
            foreach (string key in _assetsDict.Keys.ToList())
            {
                if (_assetsDict.TryGetValue(key, out var asset))
                {
                    Tuple<string, string>? remap = null;
                    // Pairs found for earlier assets are tried first, so the collection scan runs
                    // only for paths that no known prefix matches.
                    foreach (var tup in foundReplace)
                    {
                        if (asset.Path.Contains(tup.Item1))
                        {
                            remap = tup;
                            break;
                        }
                    }
                    if (remap == null)
                    {

                        remap = MatchedPathFromCollection(collectionInfo, asset.Path);
                        if (remap != null)
                            foundReplace.Add(remap);
                    }
                    if (remap != null)
                    {
                        var index = asset.Path.IndexOf(remap.Item1);
                        if (index >= 0)
                        {
                            var strPath = remap.Item2 + asset.Path.Substring(index + remap.Item1.Length);
                            asset.Path = strPath;
                            // STACItemAsset is a struct, so the changed copy must be stored back
                            // into the dictionary. _dataAssetsDict holds its own copies, so those
                            // are updated too.
                            _assetsDict[key] = asset;
                            if (_dataAssetsDict != null && _dataAssetsDict.ContainsKey(key))
                                _dataAssetsDict[key] = asset;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the "safe-manifest" asset path only when the platform name contains both checked
        /// substrings and that asset exists; every other case gives an empty string.
        /// </summary>
        private static string GetMetadataFile_Planetary(string platformStr, Dictionary<string, STACItemAsset> assets, List<object> links)
        {
            if (platformStr.Contains("sentinel", StringComparison.OrdinalIgnoreCase) && assets != null && platformStr.Contains("Sentinel-3", StringComparison.OrdinalIgnoreCase))
            {
                if (assets.TryGetValue("safe-manifest", out var asset))
                    return asset.Path;
                else
                    return string.Empty;
            }
            return string.Empty;
        }

    }

    /// <summary>
    /// Wraps one STAC feature dictionary; Id, BBox and Geometry read it on demand.
    /// </summary>
    class STACItem
    {
        private Dictionary<string, object>? _stacItemDict = null;
        private Dictionary<string, object>? _properties = null;
        private STACItemAssets? _assets = null;
        List<object> _links;
        public string OnDiskPath { get; set; } = string.Empty;
        public string Collection { get; private set; } = string.Empty;
        public string SourceHref { get; private set; } = string.Empty;

        public STACItem(Dictionary<string, object> feature, Dictionary<string,STACCollectionInfo> collectionInfoMap, string baseUri, bool isMapAssets)
        {
            if (feature == null)
                return;

            // Collection stays empty when the member is missing, and that empty name is still used
            // for the collection info lookup.
            if (feature.TryGetValueAsString("collection", out string collection))
                Collection = collection;

            STACCollectionInfo? collectionInfo = null;
            // A null map or an unknown collection leaves collectionInfo null, so the asset remap
            // finds no matches.
            collectionInfoMap?.TryGetValue(Collection, out collectionInfo);

            _stacItemDict = feature;

            feature.TryGetValue("properties", out var propertiesObj);
            if (propertiesObj != null)
                _properties = new Dictionary<string, object>(propertiesObj as Dictionary<string, object>, StringComparer.OrdinalIgnoreCase);

            feature.TryGetValue("links", out var orgLinks);
            _links = orgLinks as List<object>;

            // A base URI containing ".json" is a file source: SourceHref becomes "StacItemHref/"
            // plus that value, e.g. "StacItemHref/C:/data/items.json". Otherwise SourceHref is the
            // item href taken from the links with baseUri, without its query parameters.
            if (baseUri != null && baseUri.Contains(".json"))
                SourceHref = $"StacItemHref/{baseUri}";
            else
                SourceHref = STACUtilities.GetUrlWithoutParams(STACUtilities.GetStacItemHref(_links, new Uri(baseUri)));

            // The assets receive SourceHref, which GetDataSource falls back to when no metadata
            // file is found.
            _assets = new STACItemAssets(SourceHref, feature, collectionInfo, new Uri(baseUri), isMapAssets);

        }
        public string Id
        {
            get
            {
                // Gives an empty string when there is no item dictionary or no readable "id".
                if (_stacItemDict == null || !_stacItemDict.TryGetValueAsString("id", out var result))
                    return string.Empty;
                return result;
            }
        }
        public double[]? BBox
        {
            get
            {
                // Gives null when there is no item dictionary or "bbox" cannot be read as an array
                // of doubles.
                if (_stacItemDict == null || !_stacItemDict.TryGetMemberArray<double>("bbox", out var result))
                    return null;
                return result;
            }
        }
        public object? Geometry
        {
            get
            {
                if (_stacItemDict == null || !_stacItemDict.TryGetValue("geometry", out var result))
                    return null;
                return result;

            }
        }
        public STACItemAssets? Assets { get => _assets; }
        public List<STACLink> Links { get; private set; } = null;
        public Dictionary<string, object>? Properties { get => _properties; }
    }
    /// <summary>
    /// Each string accessor returns an empty string when its member is absent; Body returns null
    /// instead.
    /// </summary>
    struct STACLink
    {
        private Dictionary<string, object>? link = null;
        public STACLink(Dictionary<string, object> dictionary)
        {
            link = dictionary;
        }
        public string Rel
        {
            get
            {
                if (!link.TryGetValueAsString("rel", out var result))
                    return string.Empty;
                return result;
            }
        }

        public string Href
        {
            get
            {
                if (!link.TryGetValueAsString("href", out var href))
                    return string.Empty;
                return href;
            }
        }

        public string Title
        {
            get
            {
                if (!link.TryGetValueAsString("title", out var strTitle))
                    return string.Empty;
                return strTitle;
            }
        }
        public string Type
        {
            get
            {
                if (!link.TryGetValueAsString("type", out var strType))
                    return string.Empty;
                return strType;
            }
        }
        public string Method
        {
            get
            {
                if (!link.TryGetValueAsString("method", out var strMethod))
                    return string.Empty;
                return strMethod;
            }
        }
        public object Body
        {
            get
            {
                if (!link.TryGetValue("body", out var body))
                    return null;
                return body;
            }
        }
        public object Headers
        {
            get
            {
                // Headers are read only as a string, so the result is either that string or an
                // empty string.
                if (!link.TryGetValueAsString("headers", out var headers))
                    return string.Empty;
                return headers;
            }
        }
    }
}
