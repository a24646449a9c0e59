namespace ArcGIS.Desktop.Catalog
{
	/// <summary>
	/// Represents a set of known filters that can be used with <see cref="T:ArcGIS.Desktop.Catalog.OpenItemDialog"/> or <see cref="T:ArcGIS.Desktop.Catalog.SaveItemDialog"/>. 
	/// </summary>
	public static class ItemFilters
	{
		/// <summary>
		/// Filters catalog items to show 3D BIM feature workspaces.
		/// </summary>
		public static string Bim
		{
			// The id string must match a registered browse filter exactly; renaming it changes
			// which filter is used.
			get { return "esri_browseDialogFilters_bimfile_workspace"; }
		}

		/// <summary>
		/// Filters catalog items to show 3D CAD feature workspaces.
		/// </summary>
		public static string Cad
		{
			get { return "esri_browseDialogFilters_cad"; }
		}

		/// <summary>
		/// Filters catalog items to only show <see cref="F:ArcGIS.Desktop.Catalog.ItemFilters.Default_AddToMap">Default_AddToMap</see> type items on OpenItemDialog.
		/// </summary>
		public static string Default_AddToMap
		{
			// Default_ ids select a preset item set for one task; the matching Composite_ and
			// Services_ ids are distinct filters.
			get { return "esri_browseDialogFilters_default_addToMap"; }
		}

		/// <summary>
		/// Filters catalog items to only show <see cref="F:ArcGIS.Desktop.Catalog.ItemFilters.Default_AddToStereoMap">Default_AddToStereoMap</see> type items on OpenItemDialog.
		/// </summary>
		public static string Default_AddToStereoMap
		{
			get { return "esri_browseDialogFilters_default_addToStereoMap"; }
		}

		/// <summary>
		/// Filters catalog items to show collected &#8220;Default_Import&#8221; item types.
		/// </summary>
		public static string Default_Import
		{
			get { return "esri_browseDialogFilters_default_import"; }
		}

		/// <summary>
		/// Filters catalog items to show all types of geodatabase feature classes.
		/// </summary>
		public static string FeatureClasses_All
		{
			get { return "esri_browseDialogFilters_featureClasses_all"; }
		}

		/// <summary>
		/// Filters catalog items to show all types of geodatabase feature datasets.
		/// </summary>
		public static string FeatureDatasets_All
		{
			get { return "esri_browseDialogFilters_featureDatasets_all"; }
		}

		/// <summary>
		/// Filters catalog items to show filters for folders.
		/// </summary>
		public static string Folders
		{
			// Restricts the browse to folders, for picking a location rather than an item.
			get { return "esri_browseDialogFilters_folders"; }
		}

		/// <summary>
		/// Filters catalog items to show geodatabase items which includes datasets, feature classes, raster catalogs, rasters, rasterdatasets, and tables.
		/// </summary>
		public static string GeodatabaseItems_All
		{
			// Covers datasets, feature classes, raster catalogs, rasters and tables together.
			get { return "esri_browseDialogFilters_geodatabaseItems_all"; }
		}

		/// <summary>
		/// Filters catalog items to show all types of geodatabases and databases. (Files, Enterprise databases, Databases in a connection file, and PC Geodatabases).
		/// </summary>
		public static string Databases
		{
			get { return "esri_browseDialogFilters_databases"; }
		}

		/// <summary>
		/// Filters catalog items to show all types of geodatabases. (File Geodatabases, Enterprise Geodatabases, and PC Geodatabases).
		/// </summary>
		public static string Geodatabases
		{
			get { return "esri_browseDialogFilters_geodatabases"; }
		}

		/// <summary>
		/// Filters catalog items to show all types of &#8220;ArcGIS 9 Layer&#8221; files.
		/// </summary>
		public static string Layers_AllFileTypes
		{
			get { return "esri_browseDialogFilters_layers_allFileTypes"; }
		}

		/// <summary>
		/// Filters catalog items to show all types of locators including a locator file (.loc), a geocoding service, or a composite address locator.
		/// </summary>
		public static string Locators_AllTypes
		{
			get { return "esri_browseDialogFilters_locators_allTypes"; }
		}

		/// <summary>
		/// Filters catalog items to show all types of map documents &#8220;MXD&#8221;, map packages &#8220;MPK&#8221;, and &#8220;MMPK&#8221;, and scene documents &#8220;SXD&#8221;.
		/// </summary>
		public static string Maps_All
		{
			get { return "esri_browseDialogFilters_maps_all"; }
		}

		/// <summary>
		/// Filters catalog items to show &#8220;APRX&#8221;, &#8220;MPK&#8221;, and &#8220;MMPK&#8221; package types.
		/// </summary>
		public static string Packages
		{
			// The property name differs from its id, which ends in "_allTypes".
			get { return "esri_browseDialogFilters_packages_allTypes"; }
		}

		/// <summary>
		/// Filters catalog items to show project &#8220;APRX&#8221; files.
		/// </summary>
		public static string Projects
		{
			get { return "esri_browseDialogFilters_projects"; }
		}

		/// <summary>
		/// Filters catalog items to show project templates &#8220;APTX&#8221; files.
		/// </summary>
		public static string Project_Templates
		{
			get { return "esri_browseDialogFilters_project_templates"; }
		}

		/// <summary>
		/// Filters catalog items to show raster items.  GRID files, Images, IMG's, Mosaic Datasets, Mosaic Layers, Raster Catalogs, Rasters, and Raster Datasets.
		/// </summary>
		public static string Rasters
		{
			get { return "esri_browseDialogFilters_rasters"; }
		}

		/// <summary>
		/// Filters catalog items to show ONLY Catalog Services of the type &#8220;Feature Layer&#8221;.
		/// </summary>
		public static string Services_Feature
		{
			get { return "esri_browseDialogFilters_services_feature"; }
		}

		/// <summary>
		/// Filters catalog items to show ONLY Catalog Services of the type &#8220;ImageServer&#8221;.
		/// </summary>
		public static string Services_Image
		{
			get { return "esri_browseDialogFilters_services_image"; }
		}

		/// <summary>
		/// Filters catalog items to show ONLY Catalog Services of the type &#8220;MapServer&#8221;.
		/// </summary>
		public static string Services_Map
		{
			get { return "esri_browseDialogFilters_services_map"; }
		}

		/// <summary>
		/// Filters catalog items to show ONLY Catalog Services of the type &#8220;addToMap&#8221; for geoprocessing.
		/// </summary>
		public static string Services_AddToMap
		{
			// Services_ ids limit the list to services, unlike the Default_ and Composite_
			// variants.
			get { return "esri_browseDialogFilters_services_addToMap"; }
		}

		/// <summary>
		/// Filters catalog items to show ONLY Catalog Services that can be added to a stereo map.
		/// </summary>
		public static string Services_AddToStereoMap
		{
			get { return "esri_browseDialogFilters_services_addToStereoMap"; }
		}

		/// <summary>
		/// Filters catalog items to show all Enterprise Server types which includes MapServer, ImageServer, and Feature Services.
		/// </summary>
		public static string Services_All
		{
			get { return "esri_browseDialogFilters_services_all"; }
		}

		/// <summary>
		/// Filters catalog items to show all types of shapefiles.
		/// </summary>
		public static string Shapefiles
		{
			get { return "esri_browseDialogFilters_shapefiles"; }
		}

		/// <summary>
		/// Filters catalog items to show all types of style files.
		/// </summary>
		public static string StyleFiles
		{
			get { return "esri_browseDialogFilters_styleFiles"; }
		}

		/// <summary>
		/// Filters catalog items to show all types of geodatabase stand alone tables.
		/// </summary>
		public static string Tables_All
		{
			get { return "esri_browseDialogFilters_tables_all"; }
		}

		/// <summary>
		/// Filters catalog items to show GP Task files.
		/// </summary>
		public static string TaskFiles
		{
			get { return "esri_browseDialogFilters_taskFiles"; }
		}

		/// <summary>
		/// Filters catalog items to show all types of &#8220;Envi&#8221;, &#8220;Generic&#8221;, and &#8220;Simple Text&#8221; files.
		/// </summary>
		public static string TextFiles
		{
			get { return "esri_browseDialogFilters_textFiles"; }
		}

		/// <summary>
		/// Filters catalog items to show geodatabase Tin Datasets
		/// </summary>
		public static string TinDatasets
		{
			get { return "esri_browseDialogFilters_tinDatasets"; }
		}

		/// <summary>
		/// Filters catalog items to show all types of toolboxes including classic toolboxes, enterprise toolboxes, and toolbox file (.tbx).
		/// </summary>
		public static string Toolboxes
		{
			get { return "esri_browseDialogFilters_toolboxes"; }
		}

		/// <summary>
		/// Filters catalog items to show all types of tools including both Python and Model tools.
		/// </summary>
		public static string Tools
		{
			get { return "esri_browseDialogFilters_tools"; }
		}

		/// <summary>
		/// Filters catalog items to show all types of databases. (File, PC Geodatabases, and database in a connection file).
		/// </summary>
		public static string Workspaces_All
		{
			get { return "esri_browseDialogFilters_workspaces_all"; }
		}
		/// <summary>
		/// Filters catalog items to show only items for AddToMap command.
		/// </summary>
		public static string Composite_AddToMap
		{
			// Composite_ ids select the item set used by the named command.
			get { return "esri_browseDialogFilters_composite_addToMap"; }
		}

		/// <summary>
		/// Filters catalog items to show only items for AddToStereoMap command.
		/// </summary>
		public static string Composite_AddToStereoMap
		{
			get { return "esri_browseDialogFilters_composite_addToStereoMap"; }
		}

		/// <summary>
		/// Filters catalog items to show only items for ElevationSource command.
		/// </summary>
		public static string Composite_ElevationSource
		{
			get { return "esri_browseDialogFilters_composite_elevationSource"; }
		}

		/// <summary>
		/// Filters catalog items to show only items for MapImport command.
		/// </summary>
		public static string Composite_Maps_Import
		{
			get { return "esri_browseDialogFilters_composite_maps_import"; }
		}

		/// <summary>
		/// Filters catalog items to show .kml files.
		/// </summary>
		public static string Kml
		{
			get { return "esri_browseDialogFilters_kml_files"; }
		}

		/// <summary>
		/// Filters catalog items to show Annotation.
		/// </summary>
		public static string Annotation
		{
			get { return "esri_browseDialogFilters_annotation"; }
		}

		/// <summary>
		/// Filters catalog items to show Dimensions.
		/// </summary>
		public static string Dimensions
		{
			get { return "esri_browseDialogFilters_dimensions"; }
		}

		/// <summary>
		/// Filters catalog items to show Videos.
		/// </summary>
		public static string Videos
		{
			// The property is named Videos but the id refers to full-motion video.
			get { return "esri_browseDialogFilters_video_fullMotion"; }
		}

		/// <summary>
		/// Filters catalog items to show all Files.
		/// </summary>
		public static string Files_All
		{
			// OpenItemDialog matches this id and builds a file-browsing filter in its place
			// instead of passing the id on; SaveItemDialog passes it on unchanged.
			get { return "esri_browseDialogFilters_files_all"; }
		}
	}
}
