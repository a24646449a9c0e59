using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping.Events;

using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Internal.Arcade;

namespace ArcGIS.Desktop.Mapping
{	
	public sealed partial class Map 
		: PropertyChangedBase
		, ILayerContainerInternal
		  , IInternalMap 
		  , ILayerContainerEdit
		, IStandaloneTableContainerInternal
		, IStandaloneTableContainerEdit
		, IElementContainer //Map inherits IElementContainer from ILayerContainerInternal, adding the methods here to make them visibible
		  , IElementContainerInternal
		  , ISuspendableObservableCollection
		, IMetadataInfo
		, IArcadeEvaluatorObject
	{
		#region Shared helpers

		#region Statics

		/// <summary>
		/// Decides whether an item can be added to a map of the given type and viewing mode. The
		/// checks run in a fixed order and the first one that matches decides the result. A null
		/// mapType fails every scene-only or map-only check, but items that pass the first check,
		/// or that are listed in the final switch, are accepted whatever the map type.
		/// </summary>
		internal static bool CanAdd(string typeID, MapType? mapType, MapViewingMode? mapViewingMode, string type)
		{
			// This check comes first, so when it accepts an item no map-type or viewing-mode limit
			// below applies.
			if (CanAddGDBItem(typeID))
			{
				return true;
			}

			// This must run before the broader "portal_url_sceneservice" substring test below.
			// That test would also match this id and accept it in any scene, including local
			// scenes. Equals is an ordinal, case-sensitive comparison, so a different casing of
			// this id falls through to the later checks.
			if (!String.IsNullOrEmpty(typeID) && typeID.Equals("portal_url_sceneservice_Voxel"))	//voxel layer
			{
				// Both conditions are needed: a 2D map, a local scene or a null viewing mode all
				// give false.
				return (mapType == MapType.Scene && mapViewingMode == MapViewingMode.SceneGlobal);
			}

			if (!String.IsNullOrEmpty(typeID))
			{
				// The scene service test is a substring match, so every
				// "portal_url_sceneservice_*" kind (Point, Polygon, Building, ...) is limited to
				// scenes. Because this runs before the switch, ids that are also listed there,
				// such as file_spk and portal_sublayer_scene, are still limited to scenes.
				if (typeID.Contains("portal_url_sceneservice") || typeID.Equals("portal_sublayer_scene")
				|| typeID.Equals("portal_spk") || typeID.Equals("portal_url_3dtilesservice_3dobject")
				|| typeID.Equals("portal_url_3dtilesservice_integratedmesh") || typeID.Equals("portal_url_3dtilesservice_gaussianSplat")
				|| typeID.Equals("portal_3dtilepackage") || typeID.Equals("file_spk") || typeID.Equals("file_3tz") 
				|| typeID.Equals("file_3dz"))
				{
					// The viewing mode is not checked, so both local and global scenes accept
					// these items.
					return mapType == MapType.Scene;
				}

			}

			// A substring match, so any id containing this text is accepted for both maps and
			// scenes and refused when mapType is null.
			if (!String.IsNullOrEmpty(typeID) && typeID.Contains("portal_knowledge_graph_layer")) //This is the service URL layer - valid for Map and Scene.
				return mapType == MapType.Map || mapType == MapType.Scene; // Allow Arc2D and Arc3D scenes/maps

			//no type or typeID
			if (type == "Map Service" || type == "Image Service" || type == "WCS" || type == "Feature Service"
				|| type == "Scene Service" || type == "Stream Service" || type == "Video Layer" || type == "Vector Tile Service" || type == "Vector Tile Package"
				|| type == "Tile Package" || type == "Feature Collection" || type == "WMS" || type == "WMS Group Layer" || type == "WMTS"
				|| type == "Layer Package" || type == "Layer" || type == "Scene Package" || type == "KML" || type == "S-57 Cell" || type == "S-101 Cell"
				|| type == "CAD Drawing" || (!String.IsNullOrEmpty(typeID) && typeID.Contains("portal_url_grouplayer"))
			)
				return true;

			// A null typeID reaches default and returns false. Matching is exact and
			// case-sensitive, so "FILE_KML" does not match "file_kml".
			switch (typeID)
			{
				//layer files
				case (@"layer_general"): // lyrx or lyr
				case (@"file_lyrx"): // xml
				case (@"layer_raster"): // xml
				case (@"layer_feature"): // xml
					{
						// Layer files are accepted for any map type and viewing mode.
						return true;
					}

				//locator files (.loc)
				case (@"locator_file"):

				//package file
				case (@"file_lpk"):
				// The schema-only package variants are accepted the same way as full packages.
				case (@"file_lpkx"):
				case (@"file_lpk_schema"):
				case (@"file_lpkx_schema"):

				//vector tile package file (.vtpk)
				case (@"file_vtpk"):

				//ScenePackage/Color & Shade Package file (.spk)
				case (@"file_spk"):

				//tile package files
				case (@"file_tpk"):
				case (@"file_tpkx"):

				//tiles-only raster service
				case ("portal_url_tilesonlyimageservice"):
				case ("portal_url_tilesonlyimageservice_hosted"):

				//Web Content Service
				case ("portal_url_wcs"):

				//cad datasets
				case (@"cad_dataset_dwg"):
				case (@"cad_dataset_dgn"):
				case (@"cad_dataset_dxf"):

				//cad feature classes
				case (@"cad_fc_point"):
				case (@"cad_fc_polyline"):
				case (@"cad_fc_polygon"):
				case (@"cad_fc_multipatch"):
				case (@"cad_fc_annotation"):
				case (@"cad_fc_multipoint"):

				//kml/kmz
				case (@"file_kml"): 
				case (@"file_kmz"):

				// Compact .LAS
				case (@"file_lasd"):

				//raster files
				case (@"file_tiles"): // tiles of jp2,png
				case (@"raster_product"):
				case (@"raster_afr"): // Erdas Imagine Annotation (AFR)
				// Single bands are listed separately from whole rasters for file, file geodatabase
				// and enterprise geodatabase sources, and each of the three ids must be present to
				// be accepted.
				case (@"raster_band_file"): // one band of a multiband raster dataset
				case (@"raster_band_fgdb"): // one band of a multiband raster dataset
				case (@"raster_band_egdb"): // one band of a multiband raster dataset
				case (@"sqlite_raster"): // raster in a sqlite database connection
				case (@"raster_file_general"): // ANY other raster data file (tif, img, jp2, etc...)

				//tin datasets
				case (@"tin_dataset"):

				//vpf 
				case (@"vpf_featureclass_annotation"):
				case (@"vpf_featureclass_line"):
				case (@"vpf_featureclass_point"):
				case (@"vpf_featureclass_polygon"):

				//table files
				case (@"shapefile_general"):
				case (@"shapefile_point"):
				case (@"shapefile_line"):
				case (@"shapefile_polygon"):
				case (@"shapefile_multipoint"):
				case (@"shapefile_multipatch"):
				case (@"shapefile_network"):
				case (@"text_csv"):
				case (@"text_tsv"):
				case (@"text_psv"):
				case (@"text_txt"):
				case (@"text_tab"):
				case (@"text_asc"):
				case (@"table_dbase"):

				//portal types for maps
				case (@"portal_url_mapimage"):
				case (@"portal_url_mapimage_hosted"):
				case (@"portal_url_mapservice"):
				case (@"portal_url_mapservice_hosted"):

				//portal types for raster services
				case (@"portal_url_imageservice"):
				case (@"portal_url_imageservice_hosted"):

				//portal types for feature services
				case (@"portal_url_featureservice"):
				case (@"portal_url_featureservice_cdw"):
				case (@"portal_url_featureservice_docdb"):
				case (@"portal_url_featureservice_table"):
				case (@"portal_url_featureservice_spatiotemporal"):
				case (@"portal_url_featureservice_spatiotemporal_table"):
				case (@"portal_url_featureservice_hosted"):
				case (@"portal_url_featureservice_hosted_table"):
				case (@"portal_url_featureservice_hosted_spatiotemporal"):
				case (@"portal_url_featureservice_hosted_spatiotemporal_table"):
				case (@"portal_url_featureservice_hosted_view"):
				case (@"portal_url_featurecollection"):

				//portal types for geocoding services
				case (@"portal_url_geocodingservice"):

				//portal types for scene services
				case (@"portal_url_sceneservice"):
				case (@"portal_url_sceneservice_Line"):
				case (@"portal_url_sceneservice_MultiPatch"):
				case (@"portal_url_sceneservice_Point"):
				case (@"portal_url_sceneservice_Polygon"):
				case (@"portal_url_sceneservice_IntegratedMesh"):
				case (@"portal_url_sceneservice_PointCloud"):
				case (@"portal_url_sceneservice_Building"):
				case (@"portal_url_sceneservice_Voxel"):

				//indoor visibility services
				case (@"portal_url_indoorpositioningservice"):

				//web tools
				case (@"portal_url_webtoolbox"):

				//ogc web feature services
				case (@"portal_url_ogcwfs"):

				//ogc api
				case (@"portal_url_ogcapi"):

				//portal route layer
				case (@"portal_url_na_route_layer"): //This is the service URL

				//portal tpkx
				case ("portal_tpkx"):

				//portal feed
				case (@"portal_feed"):
				case (@"portal_ipynb"):

				//portal types for map service sub-layers
				case ("portal_sublayer_map"):
				case ("portal_sublayer_map_hosted"):

				//portal types for map image sub-layer
				case ("portal_sublayer_mapimage"):

				//portal types for feature service sub-layers
				case ("portal_sublayer_feature"):
				case ("portal_sublayer_feature_anno"):
				case ("portal_sublayer_feature_dimension"):
				case ("portal_sublayer_feature_catalog_dataset"):
				case ("portal_sublayer_feature_point"):
				case ("portal_sublayer_feature_line"):
				case ("portal_sublayer_feature_polygon"):
				case ("portal_sublayer_feature_multipatch"):
				case ("portal_sublayer_feature_hosted"):
				case ("portal_sublayer_feature_hosted_anno"):
				case ("portal_sublayer_feature_hosted_dimension"):
				case ("portal_sublayer_feature_hosted_catalog_dataset"):
				case ("portal_sublayer_feature_hosted_point"):
				case ("portal_sublayer_feature_hosted_line"):
				case ("portal_sublayer_feature_hosted_polygon"):
				case ("portal_sublayer_feature_hosted_multipatch"):

				//portal types for scene service sub-layers
				case ("portal_sublayer_scene"):

				//portal types for raster service sub-layer
				case ("portal_sublayer_image"):

				//portal types for utility network layer sub-layers
				case (@"portal_sublayer_utilitynetwork"):
				case (@"portal_sublayer_utilitynetwork_hosted"):
				case (@"portal_sublayer_feature_trace_network"):

				//portal types for parcel fabric layer sub-layers
				case (@"portal_sublayer_parceldataset"):
				case (@"portal_sublayer_parceldataset_hosted"):

				//portal types for topology layer sub-layers
				case (@"portal_sublayer_topology"):
				case (@"portal_sublayer_topology_hosted"):

				//portal types for table sub-layers
				case ("portal_sub_table"):

				//portal types for utility network group layer sub-layers
				case (@"portal_sublayer_group_utilitynetwork"):
				case (@"portal_sublayer_group_utilitynetwork_hosted"):

				//portal types for parcel fabric group layer sub-layers
				case (@"portal_sublayer_group_parceldataset"):
				case (@"portal_sublayer_group_parceldataset_hosted"):

				//portal types for topology group layer sub-layers
				case (@"portal_sublayer_group_topology"):
				case (@"portal_sublayer_group_topology_hosted"):

				//trajectory fc
				case (@"trajectory_dataset_fgdb"):
				// The .traj packaged file and the file geodatabase trajectory dataset are separate
				// ids, and both are needed.
				case (@"trajectory_dataset_general"): // General trajectory dataset (.traj packaged file)

				//knowledge graphs
				case ("portal_knowledge_graph"):
				case ("portal_knowledge_graph_folder"):
				case ("portal_knowledge_graph_entity_type"):
				case ("portal_knowledge_graph_relationship_type"):

				//mosaic dataset
				case (@"mosaic_dataset_fgdb"):
				case (@"mosaic_dataset_general"):

				//NITF files
				case (@"raster_nitf"):
				case (@"raster_nitf_profile"):
				case (@"raster_nitf_image_layer"):
				case (@"raster_nitf_feature_layer"):
				case (@"raster_nitf_group_layer"):
				case (@"raster_nitf_table"):

				//S-57
				case (@"file_000"):
				// The S-57 and S-101 cell files use their own ids, separate from the "S-57 Cell"
				// and "S-101 Cell" type names accepted above.
				case (@"file_S101"):

				// Available Resources services
				case (@"service_map"):
				case (@"service_geocoding"):
				case (@"service_geodata"):
				case (@"service_feature"):
				case (@"service_image"):
				case (@"service_na"):
				case (@"service_geometry"):
				case (@"service_workflow"):
				case (@"service_wms"):
				case (@"service_wfs"):
				case (@"service_scene"):
				case (@"service_stream"):
				case (@"service_catalog_dataset"):
				case (@"service_oriented_imagery_dataset"):
				case (@"service_wms_layer"):
				case (@"service_wfs_layer"):
				case (@"service_wmts_layer"):
				case (@"service_wcs_coverage"):
				case (@"service_sublayer_group_map"):
				case (@"service_sublayer_utilitynetwork"):
				case (@"service_sublayer_parceldataset"):
				case (@"service_sublayer_map"):
				case (@"service_sublayer_feature"):
				case (@"service_sublayer_feature_point"):
				case (@"service_sublayer_feature_line"):
				case (@"service_sublayer_feature_polygon"):
				case (@"service_sublayer_feature_multipatch"):
				case (@"service_sublayer_feature_annotation"):
				case (@"service_sublayer_feature_dimension"):
				case (@"service_sublayer_feature_catalog_dataset"):
				case (@"service_sublayer_image"):
				case (@"service_sublayer_scene"):
				// These ids come from available-resources browsing rather than portal items, so
				// they are kept apart from the portal_* ids even when the content kind is the
				// same.
				case (@"service_sub_table"):

				// Available Resources OGC API
				case (@"service_ogcapi"):
				case (@"service_ogcapi_feature"):
				case (@"service_ogcapi_tilemaps"):
				case (@"service_ogcapi_vectors"):

				//bimCloud
				case (@"bimCloud_dwg"):
				case (@"bimCloud_dgn"):
				case (@"bimCloud_dxf"):
				case (@"bimCloud_rvt"):
				case (@"bimCloud_ifc"):

				//video files
				case (@"file_m2ts"):
				case (@"file_mpg"):
				case (@"file_mpeg"):
				case (@"file_mp2"):
				case (@"file_mpg2"):
				case (@"file_mpeg2"):
				case (@"file_mp4"):
				case (@"file_mpg4"):
				case (@"file_mpeg4"):
				case (@"file_mkv"):
				case (@"file_avi"):
				case (@"file_mov"):
				case (@"file_vob"):
				case (@"file_wmv"):
				case (@"file_ts"):
				case (@"file_ps"):

				//BIM
				case ("bimfile_featureclass_point"):
				case ("bimfile_featureclass_polygon"):
				case ("bimfile_featureclass_multipatch"):
				case ("bimfile_featureclass_polyline"):
				case ("bimfile_featureclass_multipoint"):

				//Misc
				case ("file_pdf"):

					{
						// Every id that falls through to here is accepted for any map type and
						// viewing mode, including a null mapType. To limit an id to scenes or to
						// one viewing mode, it must be handled before the switch, as the voxel and
						// scene-only ids are.
						return true;
					}
				// Unlisted ids are refused, so a new catalog item type stays unaddable until it is
				// added to one of the checks above.
				default:
					return false;
			}
		}

		/// <summary>
		/// Whether the item is data of a file, enterprise, mobile or SQLite geodatabase that a map
		/// shows as a layer or a table: a feature class, a table, a network dataset, a utility or
		/// trace network, a topology, a parcel dataset or a terrain.
		/// </summary>
		private static bool CanAddGDBItem(string typeID)
		{
			string prefix = String.IsNullOrEmpty(typeID) ? null : new[] { "fgdb_", "egdb_", "mgdb_", "sqlite_" }.FirstOrDefault(typeID.StartsWith);
			if (prefix == null)
				return false;
			string kind = typeID.Substring(prefix.Length);
			return kind.StartsWith("fc") || kind.EndsWith("table") || kind == "network" || kind == "utility_network"
				|| kind == "trace_network" || kind == "topology" || kind == "parcel_dataset" || kind == "terrain";
		}
		#endregion
		#endregion
	}
}
