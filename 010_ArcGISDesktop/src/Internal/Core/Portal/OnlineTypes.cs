/*
 * Keeps static tables that pair internal portal type IDs with portal type labels, and resolves an
 * item's internal type ID. It does so by passing the item's name, type and typeKeywords to the
 * item-info service. The static constructor creates both dictionaries and fills them once, before
 * the class is first used. The service itself is looked up lazily, on the first call that needs
 * it.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Core.Portal
{
	internal static class OnlineTypes
	{
		#region Private Variables

		/// <summary>
		/// Keys are internal sublayer type IDs; values are the service type name each belongs
		/// under, such as Feature Service.
		/// </summary>
		private static Dictionary<string, string> _searchSubLayerItemTypeDict;
		/// <summary>
		/// Keys are internal item type IDs; values are keyword labels, and several keys share one
		/// label.
		/// </summary>
		private static Dictionary<string, string> _searchItemTypeKeywordsDict;
		/// <summary>
		/// Held after the first non-null lookup and reused from then on.
		/// </summary>
		private static IItemInfoService _itemInfoService;

		#endregion Private Variables

		#region Constructor

		/// <summary>
		/// Runs once before the first use of the class, so both dictionaries are filled before
		/// anything can read them; an exception here would make every later use of the class throw
		/// TypeInitializationException.
		/// </summary>
		static OnlineTypes()
		{
			_searchSubLayerItemTypeDict = new Dictionary<string, string>();
			_searchItemTypeKeywordsDict = new Dictionary<string, string>();

			CreateInternalTypeToServerTypeDictionary();
		}

		/// <summary>
		/// Entries are set through the indexer, so a repeated key would overwrite the earlier value
		/// instead of throwing as Add would.
		/// </summary>
		private static void CreateInternalTypeToServerTypeDictionary()
		{
			// Hosted feature, map and image service variants, including tables, views and
			// tile-only images, all map to Hosted Service; elevation, KMZ and group-layer IDs get
			// their own labels.
			_searchItemTypeKeywordsDict["portal_url_featureservice_hosted"] = "Hosted Service";
			_searchItemTypeKeywordsDict["portal_url_featureservice_hosted_table"] = "Hosted Service";
			_searchItemTypeKeywordsDict["portal_url_featureservice_hosted_spatiotemporal"] = "Hosted Service";
			_searchItemTypeKeywordsDict["portal_url_featureservice_hosted_spatiotemporal_table"] = "Hosted Service";
			_searchItemTypeKeywordsDict["portal_url_featureservice_hosted_view"] = "Hosted Service";
			_searchItemTypeKeywordsDict["portal_url_mapservice_hosted"] = "Hosted Service";
			_searchItemTypeKeywordsDict["portal_url_elevationservice"] = "Elevation 3D Layer";
			_searchItemTypeKeywordsDict["portal_url_imageservice_hosted"] = "Hosted Service";
			_searchItemTypeKeywordsDict["portal_url_tilesonlyimageservice_hosted"] = "Hosted Service";
			_searchItemTypeKeywordsDict["portal_kmz"] = "kmz";
			// Scene service IDs end in a layer kind, and each maps to a label for that kind, for
			// example MultiPatch to 3DObject.
			_searchItemTypeKeywordsDict["portal_url_sceneservice_Line"] = "Line";
			_searchItemTypeKeywordsDict["portal_url_sceneservice_MultiPatch"] = "3DObject";
			_searchItemTypeKeywordsDict["portal_url_sceneservice_Point"] = "Point";
			_searchItemTypeKeywordsDict["portal_url_sceneservice_Polygon"] = "Polygon";
			_searchItemTypeKeywordsDict["portal_url_sceneservice_IntegratedMesh"] = "IntegratedMesh";
			_searchItemTypeKeywordsDict["portal_url_sceneservice_PointCloud"] = "PointCloud";
			_searchItemTypeKeywordsDict["portal_url_sceneservice_Building"] = "Building";
			_searchItemTypeKeywordsDict["portal_url_sceneservice_Voxel"] = "Voxel";
			_searchItemTypeKeywordsDict["portal_url_grouplayer_2d"] = "Group Layer";
			_searchItemTypeKeywordsDict["portal_url_grouplayer_3d"] = "Group Layer";

			// Utility network and parcel dataset sublayers, hosted or not and grouped or not, all
			// map to Feature Service.
			_searchSubLayerItemTypeDict["portal_sublayer_utilitynetwork"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_utilitynetwork_hosted"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_group_utilitynetwork"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_group_utilitynetwork_hosted"] = "Feature Service";

			_searchSubLayerItemTypeDict["portal_sublayer_parceldataset"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_parceldataset_hosted"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_group_parceldataset"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_group_parceldataset_hosted"] = "Feature Service";


			// Map and map image sublayers map to Map Service, every feature sublayer variant maps
			// to Feature Service, and scene and image sublayers map to their own service names.
			_searchSubLayerItemTypeDict["portal_sublayer_map"] = "Map Service";
			_searchSubLayerItemTypeDict["portal_sublayer_map_hosted"] = "Map Service";
			_searchSubLayerItemTypeDict["portal_sublayer_mapimage"] = "Map Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_anno"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_dimension"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_catalog_dataset"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_trace_network"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_point"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_line"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_polygon"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_multipatch"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_hosted"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_hosted_anno"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_hosted_dimension"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_hosted_catalog_dataset"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_hosted_trace_network"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_hosted_point"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_hosted_line"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_hosted_polygon"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_feature_hosted_multipatch"] = "Feature Service";
			_searchSubLayerItemTypeDict["portal_sublayer_scene"] = "Scene Service";
			_searchSubLayerItemTypeDict["portal_sublayer_image"] = "Image Service";
		}

		#endregion Constructor

		#region Internal Members

		internal static IItemInfoService ItemInfoService
		{
			get
			{
				// A null result from ServiceManager.Find is not kept, so the lookup is tried again
				// on the next access.
				if (_itemInfoService == null)
				{
					_itemInfoService = ServiceManager.Find<IItemInfoService>();
				}
				return _itemInfoService;
			}
		}

		/// <summary>
		/// The ItemInfoValue's name, type and typeKeywords must be filled before this call, since
		/// those are the only fields passed to the service.
		/// </summary>
		internal static string GetInternalTypeId(ItemInfoValue iiv)
		{
			return ItemInfoService.GetPortalItemTypeID(iiv.name, iiv.type, iiv.typeKeywords);
		}

		#endregion Internal Members
	}
}
