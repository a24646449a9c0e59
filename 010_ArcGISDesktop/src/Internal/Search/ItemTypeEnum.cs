/*
 * Defines a flat list of item kinds, each a plain int counted up from zero in declaration order.
 * Most members carry a DescriptionAttribute text that can be read by reflection. In those texts a
 * broad category comes first and the narrower kinds it covers follow it, such as Map then Scene
 * through MapPackage. That grouping lives only in the texts: there is no [Flags] attribute and no
 * shared bits, so one value names exactly one kind and a category cannot be combined with its
 * members.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Search
{
	/// <summary>
	/// This text is attached to the enum type itself, separate from the per-member texts below.
	/// </summary>
	[Description("Description of the item type.")]
	internal enum ItemTypeEnum : int
	{
		/// <summary>
		/// None is 0, so it is what default(ItemTypeEnum) and any uninitialised field of this type
		/// hold.
		/// </summary>
		[Description("None is the default when no item type is specified.")]
		None,
		/// <summary>
		/// Map is 1. Every value is implicit, so inserting or reordering a member renumbers
		/// everything after it and changes any int that was stored or compared earlier.
		/// </summary>
		[Description("a map item, which can be a map, a global or local scene, a basemap, a stereo map, a link chart, or a map file, or a map package")]
		Map,
		[Description("a scene item, which can be a global scene or a local scene, and which is also considered a type of maps.")]
		Scene,
		[Description("a stereo Map item, which is also considered a type of maps.")]
		StereoMap,
		[Description("a basemap item, which is also considered a type of maps.")]
		Basemap,
		[Description("a link chart item, which is also considered a type of maps.")]
		LinkChart,
		[Description("a map file item, with file name extension '.mapx', '.mxd', '.3dd', or '.xsd'.")]
		MapFile,
		[Description("a map package item, with the file name extension '.mpkx','.mpx', '.mmpk', '.mspk', or '.bpk'.")]
		MapPackage,
		/// <summary>
		/// Layer is 8. It is a category for the layer kinds described after it, though not every
		/// entry before the next category (such as StandaloneTable, 9) is a layer.
		/// </summary>
		[Description("a map layer or scene layer item, or a map or scene layer file item, or a map or scene layer package item.")]
		Layer,
		[Description("a standalone table item, which is containered in a map.")]
		StandaloneTable,
		[Description("a layer file item, with the file name extension '.lyrx', or '.lyr'.")]
		LayerFile,
		[Description("a layer package item, with the file name extension '.lpkx', '.lpk', '.slpk', '.spk', or '.vtpk'.")]
		LayerPackage,
		[Description("a style file item, with the file name extention '.stylx', '.style'.")]
		Style,
		[Description("a layout item or a layout file item.")]
		Layout,
		[Description("a layout file item, with the file name extension '.pagx'.")]
		LayoutFile,
		[Description("a report item or a report file item.")]
		Report,
		[Description("a report file item with the file name extension '.rptx'.")]
		ReportFile,
		[Description("a presentation item.")]
		Presentation,
		[Description("a investigation item.")]
		Investigation,
		/// <summary>
		/// Data is 19 and is the widest category here. Its text spans feature, table, raster,
		/// dataset, connection and folder kinds declared later, not only the entries right after
		/// it.
		/// </summary>
		[Description("a feature data item, a table item, a raster and imagery data item, a dataset, a connection and database items, and folder items.")]
		Data,
		[Description("a feature class item, or a geodatabase feature class item, or a database feature class item.")]
		FeatureClass,
		[Description("a table item, or a geodatabase table item, or a database table item.")]
		Table,
		/// <summary>
		/// VectorDataset is 22. The specific dataset kinds from FeatureDataset (23) through
		/// Topology (32) follow it.
		/// </summary>
		[Description("a vector dataset item, such as a geodatabase feature dataset item, a geodatabase catalog dataset item, a geodatabase network dataset item, a geodatabase parcel fabric item, a geodatabase parcel fabric item that is not an cybeRix item, a geodatabase trajectory dataset item, a geodatabase trace network dataset item, a geodatabase terrain dataset item, a geodatabase geometric network item, a geodatabase geometric network item.")]
		VectorDataset,
		[Description("a geodatabase feature dataset item.")]
		FeatureDataset,
		[Description("a geodatabase catalog dataset item.")]
		CatalogDataset,
		[Description("a geodatabase network dataset item.")]
		NetworkDataset,
		[Description("a geodatabase parcel fabric item, it can also be CybeRix item or not.")]
		ParcelDataset,
		[Description("a geodatabase utility network item.")]
		UtilityNetwork,
		[Description("a geodatabase trajectory dataset item.")]
		TrajectoryDataset,
		[Description("a geodatabase trace network item.")]
		TraceNetwork,
		[Description("a geodatabase terrain item.")]
		Terrain,
		[Description("a geodatabase geometric network item.")]
		GeometricNetwork,
		[Description("a geodatabase topology item.")]
		Topology,
		/// <summary>
		/// RasterAndImageryData is 33, followed by its three kinds RasterDataset (34),
		/// MosaicDataset (35) and OrientedImageryDataset (36).
		/// </summary>
		[Description("a raster dataset item, a mosaic dataset item, or an oriented imagery dataset item.")]
		RasterAndImageryData,
		[Description("a raster dataset item or raster dataset item, which resides in a geodatabase, or a database, or a folder. The raster datasets in a folder can have various file name extensions.")]
		RasterDataset,
		[Description("a geodatabase mosaic dataset item.")]
		MosaicDataset,
		[Description("a geodatabase oriented imagery dataset item.")]
		OrientedImageryDataset,
		/// <summary>
		/// Database is 37 and covers the geodatabase and database file kinds 38 to 42. Geodatabase
		/// (38) is itself a narrower category over FileGeodatabase and MobileGeodatabase.
		/// </summary>
		[Description("a geodatabase item or a database item.")]
		Database,
		[Description("a geodatabase item.")]
		Geodatabase,
		[Description("a file geodatabase item.")]
		FileGeodatabase,
		[Description("a mobile geodatabase item, with the file name extension '.geodatabase'.")]
		MobileGeodatabase,
		[Description("a SQLite database item, with the file name extension '.sqlite'.")]
		SQLiteDatabase,
		[Description("a geopackage item, with the file name extension '.gpkg'.")]
		GeoPackage,
		/// <summary>
		/// DatabaseConnection is 43, followed by its three connection kinds, 44 to 46.
		/// </summary>
		[Description("a database connection item that can be an enterprise connection or a database connection or an OLE DB connection.")]
		DatabaseConnection,
		[Description("a enterprise connection item, with the file name extension '.sde'.")]
		EnterpriseConnection,
		[Description("a database connection item, with the file name extension '.dbconn'.")]
		DocumentDatabaseConnection,
		[Description("an OLE DB connection item, with the file name extension 'odc'.")]
		OLEDBConnection,
		[Description("a shapefile item, which is also a feature class, composed of a set of files in a folder, but represented as single item in the project with the file name extension '.shp'.")]
		Shapefile,
		[Description("a full motion video file item, which can have various file name extensions.")]
		FullMotionVideo,
		/// <summary>
		/// Analysis is 49. Tool (50) is a nested category over Model (51) and Script (52), and the
		/// remaining analysis kinds run through DeepLearning (59).
		/// </summary>
		[Description("an analysis item, which can be a toolbox, items inside a toolbox such as a tool, a model, a script or a toolset. It can also be task item, a locator item, a notebook item, a spatial analyst model item, or a deep learning item.")]
		Analysis,
		[Description("a tool item, such as a model or a script within a toolbox.")]
		Tool,
		[Description("a model item within a toolbox.")]
		Model,
		[Description("a script item within a toolbox.")]
		Script,
		[Description("a toolbox item, with the file name extension '.atbx' or '.tbx'.")]
		Toolbox,
		[Description("a Python toolbox item, with the file name extension '.pyt'.")]
		PythonToolbox,
		[Description("a task item in the project, or a task file with the file name extension '.esriTasks.'.")]
		Task,
		[Description("a locator item in the project, or a locator file with the file name extension '.loc', or a locator package with the file name extension '.gcpk'.")]
		Locator,
		[Description("a python notebook item, with the file name extension 'ipynb'.")]
		Notebook,
		[Description("Spatial Analyst models, such as suitability models, which has the file name extension '.sam'.")]
		SpatialAnalyst,
		[Description("a deep learning item, with the file name extension '.dlpk'.")]
		DeepLearning,
		[Description("a folder item, which can be referenced with the folder name, or the folder's path.")]
		Folder,
		[Description("a server connection item that can be an AGS server connection or one of the OGC server connections. The server connection file can have these file name extensions: '.ags' for AGS connctions, '.wms' for WMS connections, '.wcs' for WCS connections, '.wfs' for WFS connections, '.wmts' for WMTS connections, and '.ogc' for OGCAPI connections.")]
		ServerConnection,
		[Description("a BIM file item, with the file name extension '.rvt' or '.ifc' or '.ifczip'.")]
		BIMFile,
		[Description("a big data item, with the file name extension '.bdc' or '.mfc'.")]
		MultifileFeatureConnection,
		[Description("a cloud storage item, with the file name extension '.acs'.")]
		CloudStorage,
		/// <summary>
		/// BusinessAnalyst is 65, and its five file kinds follow it as 66 to 70. The member names
		/// are used exactly as spelled, so code that matches them as text by name must use the same
		/// spelling.
		/// </summary>
		[Description("a business analyst file item, of different type as follows. ")]
		BusinessAnalyst,
		[Description("an ArcGIS Huff Model item, which is a kind of business analyst file item, with the file name extension '.huffmodel'.")]
		BAHuffModel,
		[Description("an ArcGIS Spatial Data Collecction item, which is a kind of business analyst file item, with the file name extension '.sdcx'.")]
		BASpatialDataCollection,
		[Description("an ArcGIS Segmentation Target Group item, which is a kind of business analyst file item, with the file name extension '.sgtargetgroup'.")]
		BASegmetationTargetGroup,
		[Description("an ArcGIS Segmentation Profile item, which is a kind of business analyst file item, with the file name extension '.sgprofile'.")]
		BASegmentationProfile,
		[Description("an ArcGIS Business Analyst Variable List item, which is a kind of business analyst file item, with the file name extension '.variablelist'.")]
		BAVariableList,
		/// <summary>
		/// STACs is 71 and is the last member with a Description.
		/// </summary>
		[Description("a STAC connection item, with the file name extension '.astac'.")]
		STACs,
		/// <summary>
		/// MapService is 72, and the members from here to KMZ carry no DescriptionAttribute, so a
		/// reflection lookup such as GetCustomAttribute&lt;DescriptionAttribute&gt; returns null
		/// for them.
		/// </summary>
		MapService,
		FeatureService,
		ImageService,
		SceneService,
		TDTilesService,
		VideoService,
		KnowledgeGraph,
		/// <summary>
		/// KMZ is 79, the highest value. The trailing comma after it is allowed in C# and adds no
		/// member.
		/// </summary>
		KMZ,
	}
}
