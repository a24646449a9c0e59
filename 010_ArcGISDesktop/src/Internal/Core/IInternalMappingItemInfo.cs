using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core
{
	/// <summary>
	/// Adds items and layers to maps and opens map-related documents.
	/// </summary>
	public interface IInternalMappingItemInfo
	{
		bool CanAddItemInfo(ItemInfoValue itemInfoValue);

		bool HasActiveMap { get; }

		string ActiveMapURI { get; }
		/// <summary>
		/// Overloads without a mapID or map URI add to the active map; check HasActiveMap first.
		/// </summary>
		Task<string> AddItemInfoAsync(int mapID, ItemInfoValue itemInfoValue, int insertIndex);
		Task<string> AddItemInfosAsync(string mapUri, ItemInfoValue[] itemInfoValues, int insertIndex);
		Task<string> AddItemInfoAsync(ItemInfoValue itemInfoValue, int insertIndex);
		Task<string> AddItemInfosAsync(ItemInfoValue[] itemInfoValues, int insertIndex);
		Task AddLayerAsync(int mapID, CIMBaseLayer layer, int insertIndex);
		Task AddLayerAsync(CIMBaseLayer layer, int insertIndex);


		IEnumerable<MapInfo> AvailableMaps();

		/// <summary>
		/// Returns three parallel results per import, as string arrays plus one array of arrays.
		/// </summary>
		Task<Tuple<string[], string[], string[][]>> OpenImportMapDocumentAsync(string[] documentPaths, ImportParameters parameters);
		Task<string[]> OpenMapPackageAsync(ItemInfoValue itemInfoValue);
		Task<string[]> OpenMapPackageAsync(ItemInfoValue itemInfoValue, ImportParameters parameters);
		/// <summary>
		/// Each OpenMapPackage has a blocking and an async form, with and without import
		/// parameters.
		/// </summary>
		string[] OpenMapPackage(ItemInfoValue itemInfoValue);
		string[] OpenMapPackage(ItemInfoValue itemInfoValue, ImportParameters parameters);
		Task OpenWebMapAsync(ItemInfoValue itemInfoValue);

		string OpenWebMap(ItemInfoValue itemInfoValue);
		void OnOpenWebMap(ItemInfoValue itemInfoValue, string mapPath);
		Task<bool> SyncPortalSourceMap(string uri);
		Task<MapInfo> OpenCreateNewMapAsync(MapType mapType, MapViewingMode mapViewingMode);
		Task<MapInfo> CreateNewMapAsync(MapType mapType, MapViewingMode mapViewingMode);

		string LocalizedStyleName(string styleKey);

		Task<List<Item>> AddFileStyles(IEnumerable<Item> styles);

		Task<Item> NewFileStyle(string stylePath, bool reference);

		IInternalMapPreview CreatePreview(Item item);

		Task<SpatialReference> GetCurrentMapSpatialReferenceAsync();

		/// <summary>
		/// Opens the wizard that creates a scene layer package.
		/// </summary>
		void CreateSceneLayerWizard();
	}
}
