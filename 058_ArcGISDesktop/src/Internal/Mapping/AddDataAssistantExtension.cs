/*
 * Lets the assistant add data to the active map in two ways: from a catalog item it found earlier,
 * or from a local path, network path or web service URL. ModelInstructions returns a fixed
 * instruction text that tells the model to get a map-information object before calling either add
 * function. Both functions check their inputs in the same order: the map object, then the item or
 * path, then whether that map is active. A failed check returns an error without changing the map.
 * The add itself runs inside a try block, and any exception becomes the same generic failure
 * message that an unsuccessful add returns.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Tiles3D;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
    // Framework.Threading below is the framework's, which ArcGIS.Desktop.Internal.Framework would hide here.
    using Framework = ArcGIS.Desktop.Framework;

    /// <summary>
    /// The class Description sums up every request this extension covers, and each function below
    /// carries its own Description on the method and on each parameter.
    /// </summary>
    [Description("Add data to the map. Add data to the map by specifying the name of the dataset. Add data to the map by specifying path to the data. Add layer to the map. Add standalone table to the map." +
        "Add url to the map. Search for data by name and add to the map.")]
    internal class AddDataAssistantExtension : AIAssistantExtension
    {
        /// <summary>
        /// Plain instruction text with no placeholders. Besides the two add functions defined
        /// below, it names other functions, and its rules require a map-information object to be
        /// resolved before AddDataByName or AddDataByPath is called.
        /// </summary>
        private static string addDataAssistantSystemInformation = @"DOMAIN ROLE
 You are an agent that adds data to the map in ArcGIS Pro. Adding data results in either a new layer or a new standalone table being added to the map.
 Data can be added to the active map or by creating a new map if the request specifies so.

DOMAIN KNOWLEDGE
 Data can be added by searching for the specified dataset name in all available items in the Catalog pane or by providing a URI which can be a local path or network path or a web service URL.
 Items in the catalog pane can be feature classes, tables, shapefiles, contents of a Geodatabase, data items to name a few.

AVAILABLE FUNCTIONS
  - SearchOrBrowseChildren: This function is used to search for the specified dataset name in the available items in the Catalog pane. It returns a list of items that matches the search criteria.
  - AddDataByName: This function is used when the request only mentions the name of the data without the full path. You must first search for the data using SearchOrBrowseChildren.
  - AddDataByPath: This function is used when the request for adding data to the active map provides full path to the data. The path can be a local path or network path or a web service URL.

RULES (Strict)
- When SearchOrBrowseChildren is called, you must first always search for all types of data by setting itemType to ""None"".
  - If SearchOrBrowseChildren returns more than one item, closely examine the Uri property of returned items and ignore those items whose Uri starts with CIMPATH.
- Before calling AddDataByName and AddDataByPath, examine the user request to determine the name of the map to which the data must be added.
  - If the request specifies creating a new map, create a new map using CreateNewMap and then find call FindMapByName to the corresponding AIMapInformation object and use that to add the data.
  - If the request specifies creating a new scene, create a new map using CreateNewScene and then call FindMapByName to find the corresponding AIMapInformation object and use that to add the data.
  - If the request specifies the name of a map, call FindMapByName to find the corresponding AIMapInformation object and use that to add the data.       
  - If the request does not specify a map, use the active map. Call GetActiveMapOrScene to find AIMapInformation object for the active map or scene.";

        /// <summary>
        /// Has no per-instance state; every instance returns the same static text.
        /// </summary>
        public override string ModelInstructions
        {
            get
            {
                return addDataAssistantSystemInformation;
            }
        }

        [AIAssistantFunction(NoCacheResult = true)]
        [Description("Add data to the map by first searching for the data using the dataset name. The data can represent a layer or a standalone table." +
            "You must first search for the data by using the SearchOrBrowseChildren function." +
            "NOTE: always pass the complete AIItemInfo object as returned by SearchOrBrowseChildren function.")]
        public static async Task<AIFunctionResult> AddDataByName([Description("Item representing the data to be added to the map.")] AIItemInfo itemInfo
            , [Description("Map information object that represents the map to which the data must be added.")] AIMapInformation mapInformation)
        {
            // Checks run before any map access, so a null map object or an item without a Uri
            // never reaches MapView.Active.
            if (mapInformation == null)
            {
                return new AIFunctionError(LocalResources.AIAssistantRes.AddDataSkill_NoMap);
            }
            if (itemInfo == null || string.IsNullOrEmpty(itemInfo.Uri))
            {
                return new AIFunctionError(LocalResources.AIAssistantRes.AddDataSkill_InvalidItem);
            }
            // From here on the code adds to MapView.Active.Map directly, so mapInformation is used
            // only for this check and for the map name in the error.
            if (!MapManagementAssistantExtension.IsActiveMap(mapInformation.URI))
            {
                //Can only add data to active map as there is no way to add data to a map that is not active (custom items are added to a specific map)
                return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.AddDataSkill_ActiveMapOnly, mapInformation.Name));
            }
            // The initial value is never what gets returned: the await either overwrites it, or
            // the catch sets it to false.
            bool success = true;
            try
            {
                // The item info is converted to the index value type and then to a cached project
                // item, and AddItems receives a single-element collection.
                ItemInfoValue itemInfoValue = itemInfo.ToItemInfoValue();
                ArcGIS.Desktop.Core.Item item = ItemCacheFactory.Current.CreateCachedProjectItem(itemInfoValue);
                // The item is added using the active map's own map type and default viewing mode,
                // so the result matches whatever kind of map is active.
                success = await MapView.Active.Map.AddItems([item], MapView.Active.Map.MapType, MapView.Active.Map.DefaultViewingMode);
            }
            catch
            {
                // All exceptions from conversion, item creation or AddItems are folded into the
                // same failure result, so the caller sees only the item name in the error.
                success = false;
            }
            if (success)
            {
                // Both result messages use the item's Name, while the lookup relied on its Uri.
                return new AIFunctionResult(string.Format(LocalResources.AIAssistantRes.AddDataSkill_AddSuccess, itemInfo.Name));
            }
            else
            {
                return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.AddDataSkill_AddFailed, itemInfo.Name));
            }
        }

        [AIAssistantFunction(NoCacheResult = true)]
        [Description("Add data to the map by specifying the path to the data. The data can represent a layer or a standalone table." +
            "This path could be a local file path, a network path, or a URL to a web service. ")]
        public static async Task<AIFunctionResult> AddDataByPath([Description("Path to the data to be added to the map. Path can be a local path, network path or web service URL")] string uri
            , [Description("Map information object that represents the map to which the data must be added.")] AIMapInformation mapInformation
            , [Description("3D tile layer type. Use null if the URI does not represent a 3D tile layer.")] Tiles3DLayerType? tiles3DLayerType = null
            , [Description("Service type. Use None if the URI does not represent a web service.")] AddDataServiceType addDataServiceType = AddDataServiceType.None)
        {
            if (mapInformation == null)
            {
                return new AIFunctionError(LocalResources.AIAssistantRes.AddDataSkill_NoMap);
            }
            if (string.IsNullOrEmpty(uri))
            {
                return new AIFunctionError(LocalResources.AIAssistantRes.AddDataSkill_InvalidPath);
            }
            if (!MapManagementAssistantExtension.IsActiveMap(mapInformation.URI))
            {
                //Can only add data to active map as there is no way to add data to a map that is not active (custom items are added to a specific map)
                return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.AddDataSkill_ActiveMapOnly, mapInformation.Name));
            }
            // Whitespace goes first, then quote characters, so a quoted path is unwrapped even
            // when it is padded. For example, "  'C:\data\roads.shp' " becomes
            // "'C:\data\roads.shp'" and then "C:\data\roads.shp". Spaces inside the quotes stay.
            uri = uri.Trim();
            uri = uri.Trim('\"', '\'');
            bool success = false;
            try
            {
                // Anything that does not start with http is treated as a file or network path.
                // URLs go to the service-parsing branch.
                if (Utilities.DoesPathStartWithHttp(uri) == false)
                {
                    // The 3D tiles check runs on the queued worker thread, and its bool is awaited
                    // before the branch is chosen.
                    bool is3DTilesLayer = await Framework.Threading.Tasks.QueuedTask.Run(() =>
                    {
                        return Tiles3DLayerUtilities.Is3DTilesDataSource(uri);
                    });
                    if (is3DTilesLayer)
                    {
                        // 3D tiles data is accepted only when the active map is a scene.
                        if (MapView.Active.Map.IsScene == false)
                        {
                            return new AIFunctionError(LocalResources.AIAssistantRes.AddDataSkill_3DTileLayersInvalid);
                        }
                        if (tiles3DLayerType == null)
                        {
                            // When the layer type is missing, the error names the two choices, so
                            // the caller can retry with tiles3DLayerType set.
                            return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.AddDataSkill_3DTileLayerType, "Integrated Mesh", "3D Object"));
                        }
                        // Always true at this point, because a null value has already returned
                        // above.
                        if (tiles3DLayerType != null)
                        {
                            success = await MappingModule.Current.AddDataFromPathEx(uri, null, AddDataServiceType.None, tiles3DLayerType.Value);
                        }
                    }
                    else
                    {
                        // Ordinary file and network data is added with no custom parameters and
                        // service type None.
                        success = await MappingModule.Current.AddDataFromPathEx(uri, null, AddDataServiceType.None);
                    }
                }
                else
                {
                    // The parse below writes to the addDataServiceType parameter through out, so
                    // any service type the caller passed is replaced in this branch.
                    INativePropertySet customParameters = null;
                    string baseURL = null;
                    //Parse the URI to extract custom parameters and service type
                    await QueuedTask.Run(() =>
                    {
                        MappingModule.Current.MapAuthoringService.ParseUrlForAddDataFromPath(uri, out baseURL, out customParameters, out addDataServiceType);
                    });
                    // A non-empty base URL replaces uri. It is used for the add call and also
                    // appears in the result messages.
                    if (!string.IsNullOrEmpty(baseURL))
                    {
                        uri = baseURL;
                    }
                    // A URL whose service type cannot be parsed is rejected before anything is
                    // added.
                    if (addDataServiceType == AddDataServiceType.None)
                    {
                        return new AIFunctionError(LocalResources.AIAssistantRes.AddDataSkill_UnknownServiceType);
                    }
                    if (Utilities.DoesServiceTypeSupportCustomParameters(addDataServiceType) == false)
                    {
                        // Parsed custom parameters are discarded for service types that do not
                        // accept them, so only the base URL and type are passed on.
                        customParameters = null;
                    }
                    success = await MappingModule.Current.AddDataFromPathEx(uri, customParameters, addDataServiceType);
                }
            }
            catch
            {
                // As in AddDataByName, any exception in either branch reports the generic add
                // failure.
                success = false;
            }
            if (!success)
            {
                // The message shows uri after trimming and, for URLs, after any base-URL
                // replacement, not the raw input.
                return new AIFunctionError(string.Format(LocalResources.AIAssistantRes.AddDataSkill_AddFailed, uri));
            }
            else
            {
                return new AIFunctionResult(string.Format(LocalResources.AIAssistantRes.AddDataSkill_AddSuccess, uri));
            }
        }

    }
}
