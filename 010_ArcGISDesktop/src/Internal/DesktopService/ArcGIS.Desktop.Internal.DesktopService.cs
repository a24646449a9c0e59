namespace ArcGIS.Desktop.Internal.DesktopService
{

	/// <summary>
	/// This interface is not supported; you should not create instances that expose this interface.
	/// Members on this type are used internally and are not intended for use in 3rd party client code.
	/// </summary>
	[System.Runtime.InteropServices.ComImport]
	[System.Runtime.InteropServices.GuidAttribute("04BEE04D-35B4-402B-AEEE-A75CCC2B37AD")]
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ISpatialReferenceService
	{

		/// <summary>
		///  Used with Coordinate System Utilities run time framework constructor to load an instance of a Spatial Reference.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		string QuerySpatialReference(int factoryCode, string wkt, int vcsFactoryCode, string vcsWkt);

		/// <summary>Queries linear unit names and codes.</summary>
		/// <returns>An array of CoordinateSystemLinearUnit property sets.</returns>
		INativePropertySet[] QueryCoordinateSystemLinearUnits();

		/// <summary>Queries angular unit names and codes.</summary>
		/// <returns>An array of CoordinateSystemAngularUnit property sets.</returns>
		INativePropertySet[] QueryCoordinateSystemAngularUnits();

		/// <summary>Queries prime meridian names, longitudes, and codes.</summary>
		/// <returns>An array of CoordinateSystemMeridians property sets.</returns>
		INativePropertySet[] QueryCoordinateSystemPrimeMeridians();

		/// <summary>Queries ellipsoid (spheroid) names, axes, inverse flattening, and codes.</summary>
		/// <returns>An array of CoordinateSystemSpheroids property sets.</returns>
		INativePropertySet[] QueryCoordinateSystemSpheroids();

		/// <summary>
		///  Queries datum names, spheroids, and codes.
		/// </summary>
		/// <returns> An array of CoordinateSystemDatums property sets.</returns>
		INativePropertySet[] QueryCoordinateSystemDatums();

		/// <summary>
		///  Queries vertical datum names and codes.
		/// </summary>
		/// <param name="limitTo3DGlobe"> Limit the vertical datums to ones that can be used with 3D Globe/Scene in ArcGIS Pro</param>
		/// <returns> An array of CoordinateSystemVerticalDatums property sets.</returns>
		INativePropertySet[] QueryCoordinateSystemVerticalDatums(bool limitTo3DGlobe);

		/// <summary>Queries projection names, flags, and codes.</summary>
		/// <returns>	An array of CoordinateSystemProjections property sets.</returns>
		INativePropertySet[] QueryProjections();

		/// <summary> 
		/// Queries all geographic coordinate systems.
		/// </summary>
		/// <returns>Array of geographic coordinate system objects.</returns>
		IGeographicCoordinateSystemInterop[] QueryGeographicCoordinateSystems();

		/// <summary>
		/// Returns array of horizontal coordinate systems as listed in Advanced (depending on viewingMode) of the Save As.
		/// </summary>
		/// <param name="type">The CoordinateSystemCategories type.</param>
		/// <param name="viewingMode">The MapViewingMode.</param>
		/// <returns>array of ICoordinateSystemInfoInterop</returns>
		ArcGIS.Desktop.Internal.Core.ICoordinateSystemInfoInterop[] QueryCoordinateSystemInfos(CoordinateSystemCategories type, ArcGIS.Core.CIM.MapViewingMode viewingMode);

		/// <summary>
		/// Returns array of horizontal and vertical coordinate systems extracted from xml encoded data source connection data.
		/// </summary>
		/// <param name="dataConnectionXML">Input data connection xml.</param>
		/// <returns>result as array of ICoordinateSystemInfoInterop</returns>
		ArcGIS.Desktop.Internal.Core.ICoordinateSystemInfoInterop[] QueryElevationSourceHorizontalAndVerticalCoordinateSystemInfo(string dataConnectionXML);

		/// <summary>
		/// Returns array of horizontal and vertical coordinate systems from the "All Elevation Sources" in the Advanced (depending on viewingMode) of the Save As ui.
		/// </summary>
		/// <param name="repositoryID">The repository id to get the map from.</param>
		/// <param name="mapPath">The map URI to get the data from.</param>
		/// <param name="showType">The CoordSystemShowType.</param>
		/// <param name="viewingMode">The MapViewingMode.</param>
		/// <returns>array of ICoordinateSystemInfoInterop</returns>
		ArcGIS.Desktop.Internal.Core.ICoordinateSystemInfoInterop[] QueryAllElevationSourceCoordinateSystemInfos(int repositoryID, string mapPath, CoordSystemShowType showType, ArcGIS.Core.CIM.MapViewingMode viewingMode);

		/// <summary>
		/// Xml version of QueryAllElevationSourceCoordinateSystemInfos.
		/// </summary>
		/// <param name="repositoryID">The repository id to get the map from.</param>
		/// <param name="mapPath">The map URI to get the data from.</param>
		/// <param name="showType">The CoordSystemShowType.</param>
		/// <param name="viewingMode">The MapViewingMode.</param>
		/// <returns>result as xml</returns>
		INativePropertySet QueryAllElevationSourceCoordinateSystemInfosWithNames(int repositoryID, string mapPath, CoordSystemShowType showType, ArcGIS.Core.CIM.MapViewingMode viewingMode);

		/// <summary> 
		/// Query the spatial reference.
		/// Currently used to support import/save as feature classes.
		/// </summary>
		/// <param name="factoryCode">factory code.</param>
		/// <returns>spatial reference wkt.</returns>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		string QuerySpatialReferenceFromFactoryCode(int factoryCode);

		/// <summary>
		/// Query the VCF legacy factory code based on input horizontal factory code.  Supports to old to new (7 to 8 digits).
		/// If returnOldCode, returns the old code otherwise it returns the new code.
		/// </summary>
		/// <param name="factoryCode">factory code.</param>
		/// <param name="returnOldCode">if returnOldCode, returns the old code otherwise it returns the new code.</param>
		/// <returns>VCS factory code.</returns>
		int QueryLegacyFactoryCode(int factoryCode, bool returnOldCode);

		/// <summary>
		/// Query the spatial reference references on wkt (Esri flavor).
		/// </summary>
		/// <param name="wkt">input wkt (Esri flavor).</param>
		/// <returns>spatial reference wkt (Esri flavor).</returns>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		string QuerySpatialReferenceFromWKT(string wkt);

		/// <summary>
		/// Query EPSG list display name for factory code.
		/// </summary>
		/// <param name="factoryCode">factory code.</param>
		/// <returns>display name for factory code.</returns>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		string QueryDisplayNameFromFactoryCode(int factoryCode);

		/// <summary>
		/// Query EPSG list name for factory code.
		/// </summary>
		/// <param name="factoryCode">factory code.</param>
		/// <returns>name for factory code.</returns>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		string QueryNameFromFactoryCode(int factoryCode);

		/// <summary>
		/// Query EPSG list name for  wkt.
		/// </summary>
		/// <param name="wkt">input wkt.</param>
		/// <returns>name for wkt (Empty if unknown).</returns>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		string QueryNameFromWkt(string wkt);

		/// <summary>
		/// Query Geographic Coordinate System.
		/// </summary>
		/// <param name="factoryCode">factory code.</param>
		/// <param name="wkt">well-known text for the Geographic Coordinate System.</param>
		/// <returns>Geographic Coordinate System.</returns>
		IGeographicCoordinateSystemInterop QueryGeographicCoordinateSystemInfo(int factoryCode, string wkt);

		/// <summary>
		/// Query Projected Coordinate System.
		/// </summary>
		/// <param name="factoryCode">factory code.</param>
		/// <param name="wkt">well-known text for the Projected Coordinate System.</param>
		/// <returns>Projected Coordinate System.</returns>
		IProjectedCoordinateSystemInterop QueryProjectedCoordinateSystemInfo(int factoryCode, string wkt);

		/// <summary>
		/// Query Vertical Coordinate System.
		/// </summary>
		/// <param name="factoryCode">factory code.</param>
		/// <param name="wkt">well-known text for the Vertical Coordinate System.</param>
		/// <returns>Vertical Coordinate System.</returns>
		IVerticalCoordinateSystemInterop QueryVerticalCoordinateSystemInfo(int factoryCode, string wkt);

		/// <summary>
		/// Query Image Coordinate System.
		/// </summary>
		/// <param name="wkt">well-known text for the Image Coordinate System.</param>
		/// <returns>Image Coordinate System.</returns>
		IImageCoordinateSystemInterop QueryImageCoordinateSystemInfo(string wkt);

		/// <summary>
		/// Query Vertical Coordinate System linear unit factory code.
		/// </summary>
		/// <param name="factoryCode">factory code for the Vertical Coordinate System.</param>
		/// <param name="wkt">well-known text for Vertical Coordinate System.</param>
		/// <returns>factory code for the Vertical Coordinate System linear unit.</returns>
		int QueryVerticalCoordinateSystemLinearUnitFactoryCode(int factoryCode, string wkt);

		/// <summary>
		/// Query the category of the coordinate system.
		/// </summary>
		/// <param name="factoryCode">factory code.</param>
		/// <param name="wkt">well-known text.</param>
		/// <returns>The CoordinateSystemCategories for the data.</returns>
		CoordinateSystemCategories QueryCoordinateSystemCategory(int factoryCode, string wkt);

		/// <summary>
		/// Get all the layer spatialRefence in a Data frame.
		/// </summary>
		/// <param name="repositoryID">The repository id to get the data from.</param>
		/// <param name="mapPath">The map URI to get the data from.</param>
		/// <param name="showType">The CoordSystemShowType.</param>
		/// <param name="viewingMode">The MapViewingMode.</param>
		/// <returns>A sequence of property sets for the layers in this data frame.</returns>
		INativePropertySet QueryAllLayerSpatialReference(int repositoryID, string mapPath, CoordSystemShowType showType, ArcGIS.Core.CIM.MapViewingMode viewingMode);

		/// <summary>
		/// Get qualified factory code and name for ICoordinateSystemInfo.
		/// </summary>
		/// <param name="repositoryID">The repository id to get the data from.</param>
		/// <param name="mapPath">The map URI to get the data from.</param>
		/// <param name="layerPath">The layer path URI to get the data from.</param>
		/// <param name="showType">The CoordSystemShowType.</param>
		/// <returns>single Coordinate System Info</returns>
		ArcGIS.Desktop.Internal.Core.ICoordinateSystemInfoInterop QueryLayerSpatialReference(int repositoryID, string mapPath, string layerPath, CoordSystemShowType showType);

		/// <summary>
		/// Get qualified factory code and name for Geographic Coordinate System for an internalLayer.
		/// </summary>
		/// <param name="repositoryID">The repository id to get the layer from.</param>
		/// <param name="layerPath">The layer path URI to get the data from.</param>
		/// <returns>Geographic Coordinate System</returns>
		IGeographicCoordinateSystemInterop QueryLayerGCS(int repositoryID, string layerPath);

		/// <summary>
		/// For use with SaveAs and Feature Data Collection.
		/// </summary>
		/// <param name="showType">The CoordSystemShowType.</param>
		/// <returns>The coordinate system info for the device location.</returns>
		ArcGIS.Desktop.Internal.Core.ICoordinateSystemInfoInterop QueryDeviceLocationSpatialReference(CoordSystemShowType showType);

		/// <summary>
		/// Query from the given files if a valid prj.
		/// </summary>
		/// <param name="factoryCode">The factory code to pair with the PRJ.</param>
		/// <param name="prjFilePaths">An array of file full paths.</param>
		/// <returns>The wkt from the prj file if found</returns>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		string QueryPrjFile(int factoryCode, string[] prjFilePaths);

		/// <summary>
		/// Query from the given files the factory code and name from prj.
		/// </summary>
		/// <param name="prjFilePaths">An array of file full paths.</param>
		/// <param name="showType">The CoordSystemShowType.</param>
		/// <param name="viewingMode">The MapViewingMode.</param>
		/// <returns>size 2 - first is factory code and second is name</returns>
		ArcGIS.Desktop.Internal.Core.ICoordinateSystemInfoInterop[] QueryFactoryCodesAndNamesFromPrjFiles(string[] prjFilePaths, CoordSystemShowType showType, ArcGIS.Core.CIM.MapViewingMode viewingMode);

		/// <summary>
		/// Extract from xml encoded data source connection data and return the factory code and name.
		/// </summary>
		/// <param name="dataConnectionXML">Input data connection xml</param>
		/// <param name="showType">used to determine how to format the info</param>
		/// <returns>result as ICoordinateSystemInfo</returns>
		ArcGIS.Desktop.Internal.Core.ICoordinateSystemInfoInterop QueryFactoryCodeAndNameFromDataConnection(string dataConnectionXML, CoordSystemShowType showType);

		/// <summary>
		/// Create the prj file using the shape name the next to data set.
		/// </summary>
		/// <param name="factoryCode">The factory code to pair with the PRJ.</param>
		/// <param name="wkt">Input well-known text for the Spatial Reference.</param>
		/// <param name="dirLocation">output the dir location of the data set.</param>
		/// <param name="saveAsLegacyWKT">saveAsLegacyWKT.</param>
		void SaveSpatialReferenceAsPrjFile(int factoryCode, string wkt, string dirLocation, bool saveAsLegacyWKT);

		/// <summary>
		/// Make a user-defined composite (horizontal + vertical) spatial reference from the horizontal and/or vertical ISpatialReferences.
		/// </summary>
		/// <param name="factoryCode">The factory code to pair with the PRJ.</param>
		/// <param name="horizontalWkt">Input well-known text for the horizontal (XY) Spatial Reference</param>
		/// <param name="vcsFactoryCode">The vertical coordinate system factory code.</param>
		/// <param name="vcsWkt">Input vertical well-known text for the vertical (Z) Spatial Reference.</param>
		/// <returns>Spatial reference wkt.</returns>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		string MakeSpatialReferenceWKT(int factoryCode, string horizontalWkt, int vcsFactoryCode, string vcsWkt);

		/// <summary>
		/// Split a user-defined composite (horizontal + vertical) spatial reference from the horizontal and/or vertical ISpatialReferences
		/// </summary>
		/// <param name="pSpatialReferenceWKT">Spatial Reference wkt</param>
		/// <param name="factoryCode">The factory code for the horizontal component</param>
		/// <param name="horizontalWkt">well-known text for the horizontal (XY) Spatial Reference</param>
		/// <param name="vcsFactoryCode">The factory code for the vertical coordinate system component</param>
		/// <param name="vcsWkt">well-known text for the vertical (Z) Spatial Reference</param>
		void SplitSpatialReferenceWKT(string pSpatialReferenceWKT, out int factoryCode, out string horizontalWkt, out int vcsFactoryCode, out string vcsWkt);

		/// <summary>
		/// Browse Dialog service.
		/// </summary>
		/// <param name="factoryCode">The factory code.</param>
		/// <param name="wkt">The wkt for the data.</param>
		/// <returns>Is Vcs useful in globals scene.</returns>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
		bool CanUseVcsInGlobalScene(int factoryCode, string wkt);

		/// <summary>
		/// Browse Dialog service.
		/// </summary>
		/// <param name="xyFactoryCode">The horizontal factory code.</param>
		/// <param name="xyWkt">The wkt for the for the horizontal data.</param>
		/// <param name="zFactoryCode">The vertical factory code.</param>
		/// <param name="zWkt">The wkt for the vertical data.</param>
		/// <returns>Is Vcs compatible with xy.</returns>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
		bool IsVerticalCsCompatibleWithHorizontalCs(int xyFactoryCode, string xyWkt, int zFactoryCode, string zWkt);

		/// <summary>
		/// Queries the default spatial reference properties.
		/// </summary>
		/// <param name="xyFactoryCode">The horizontal factory code.</param>
		/// <param name="wkt">The wkt for the for the horizontal data.</param>
		/// <param name="zFactoryCode">The vertical factory code.</param>
		/// <param name="vcsWkt">The wkt for the vertical data.</param>
		/// <param name="xyResolution">The horizontal resolution.</param>
		/// <param name="zResolution">The vertical resolution.</param>
		/// <param name="minZDomain">The min z value.</param>
		/// <param name="isMinZDomainDefined">Whether the min z value is defined.</param>
		/// <param name="mResolution">The m value.</param>
		/// <param name="minMDomain">The min m value</param>
		/// <param name="isMinMDomainDefined">Whether the min m value is defined.</param>
		/// <returns>Default Spatial Reference Properties.</returns>
		INativePropertySet QueryDefaultSpatialReferenceProperties(int xyFactoryCode, string wkt, int zFactoryCode, string vcsWkt,
			double xyResolution, double zResolution, double minZDomain, bool isMinZDomainDefined, double mResolution, double minMDomain, bool isMinMDomainDefined);

		/// <summary>
		/// Queries the factory coordinate system names.
		/// </summary>
		/// <param name="upperCase">decide to change it to uppercase.</param>
		/// <returns>3 element array: 0 = containing all Projected names, 1 = containing all Geographic names, and 2 = containing all Height names.  Array lengths match the factory count in the codefactory.</returns>
		string[] QueryFactoryCoordinateSystemNames(bool upperCase);

		/// <summary>
		/// Take an existing list of coordinate system factory codes from any application context (map, project, serivce) and filter the list using a number of filters.
		/// </summary>
		/// <param name="coordinateSystemFilterContext">The coordinate system filter context.</param>
		/// <param name="extentFilterSet">if extent filter is set use envelopeXML.</param>
		/// <param name="envelopeXML">input envelope xml.</param>
		/// <param name="projectionPropertyFilterSet">if projection property filter is set use projectionProperty enum.</param>
		/// <param name="projectionProperty">The projection property.</param>
		/// <param name="gcsWkidFilterSet">if WKID for GCS filter is set use wkid number.</param>
		/// <param name="gcsWkid">The WKID for GCS filter.</param>
		/// <returns>a list of the provided factory codes that satisfy the filters.</returns>
		int[] FilterCoordinateSystemsByExtentAndProperties(
			CoordinateSystemFilterContext coordinateSystemFilterContext,
			bool extentFilterSet,
			string envelopeXML,
			bool projectionPropertyFilterSet,
			ProjectionPropertyType projectionProperty,
			bool gcsWkidFilterSet,
			int gcsWkid
		);

		/// <summary>
		/// Determines which  projection properties that can be used to in custom projection based on the current context.
		/// </summary>
		/// <param name="envelopeXML">xml envelope of the data.</param>
		/// <param name="targetGcsXML">xml of the gcs.</param>
		/// <returns>An array of supported projection properties.</returns>
		ProjectionPropertyType[] QuerySupportedProjectionProperties(string envelopeXML, string targetGcsXML);

		/// <summary>
		/// Creates the custom projection.
		/// </summary>
		/// <param name="customProjectionName">Input name of the custom projection.</param>
		/// <param name="envelopeXML">Input as xml. Can be an empty envelope when not required such as ProjectionPropertyType.e10402DegTrueDir.</param>
		/// <param name="targetGcsXML">Input as xml.</param>
		/// <param name="projectionProperty">Input preferred projection property.</param>
		/// <returns>well-known text for the Projected Coordinate System else empty.</returns>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		string CreateCustomProjection(string customProjectionName, string envelopeXML, string targetGcsXML, ProjectionPropertyType projectionProperty);
	}
}
