/*
 * Declares internal COM interfaces that managed wrappers use to call native geodatabase, geometry
 * and utility-network code. Each interface is imported through its Guid as an IUnknown-based
 * vtable. Nearly every method takes an IntPtr handle to a native object and either reads values
 * back, through return values and out parameters, or writes values into it. Many calls return
 * further handles that later calls take as input, such as a workspace, then a feature class, then
 * a feature buffer. Because HRESULT signatures are not preserved, a failing native call reaches
 * managed code as an exception, and the declared return type is the native out-retval.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
namespace ArcGIS.Core.Internal;

/// <summary>
/// Exposes getter and setter pairs on a native dimension feature handle; the shape travels as an
/// XML string and the display options as enums. GetLength has no setter, whereas the custom length
/// has its own getter and setter plus a flag that selects it. As with every interface here, slot
/// order follows declaration order, so inserting, removing or reordering methods shifts every later
/// call onto the wrong native function.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("6CF10A13-D116-45A9-9B4E-BD89E3E54858")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
internal interface IDimensionFeatureIOP
{
  string DimensionFeature_GetDimensionShape(System.IntPtr dimensionFeatureHandle);
  /// <summary>
  /// Strings in COM interface methods marshal as BSTR by default, so the XML is copied across in
  /// both directions.
  /// </summary>
  void DimensionFeature_SetDimensionShape(System.IntPtr dimensionFeatureHandle, string dimensionShapeXml);
  int DimensionFeature_GetStyleID(System.IntPtr dimensionFeatureHandle);
  void DimensionFeature_SetStyleID(System.IntPtr dimensionFeatureHandle, int styleID);
  double DimensionFeature_GetLength(System.IntPtr dimensionFeatureHandle);
  double DimensionFeature_GetCustomLength(System.IntPtr dimensionFeatureHandle);
  void DimensionFeature_SetCustomLength(System.IntPtr dimensionFeatureHandle, double length);
  /// <summary>
  /// Without a MarshalAs attribute, bool in a COM interface marshals as VARIANT_BOOL, not as a
  /// 4-byte BOOL.
  /// </summary>
  bool DimensionFeature_GetUseCustomLength(System.IntPtr dimensionFeatureHandle);
  void DimensionFeature_SetUseCustomLength(System.IntPtr dimensionFeatureHandle, bool useCustomLength);
  /// <summary>
  /// Enums cross as their underlying integer, so managed and native numbering must stay in step.
  /// </summary>
  ArcGIS.Core.CIM.DimensionPartOptions DimensionFeature_GetDimensionLineOption(System.IntPtr dimensionFeatureHandle);
  void DimensionFeature_SetDimensionLineOption(System.IntPtr dimensionFeatureHandle, ArcGIS.Core.CIM.DimensionPartOptions option);
  ArcGIS.Core.CIM.DimensionPartOptions DimensionFeature_GetDimensionExtensionOption(System.IntPtr dimensionFeatureHandle);
  void DimensionFeature_SetDimensionExtensionOption(System.IntPtr dimensionFeatureHandle, ArcGIS.Core.CIM.DimensionPartOptions option);
  ArcGIS.Core.CIM.DimensionPartOptions DimensionFeature_GetMarkerOption(System.IntPtr dimensionFeatureHandle);
  void DimensionFeature_SetMarkerOption(System.IntPtr dimensionFeatureHandle, ArcGIS.Core.CIM.DimensionPartOptions option);
  ArcGIS.Core.CIM.DimensionType DimensionFeature_GetDimensionType(System.IntPtr dimensionFeatureHandle);
  void DimensionFeature_SetDimensionType(System.IntPtr dimensionFeatureHandle, ArcGIS.Core.CIM.DimensionType type);
}

/// <summary>
/// Read-only view of a native domain handle: name, description, field type and the merge and split
/// policies.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("A3190008-BAB2-426D-98AF-5778BAFB3919")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
internal interface IDomainIOP
{
  string Domain_GetName(System.IntPtr domainHandle);
  string Domain_GetDescription(System.IntPtr domainHandle);
  /// <summary>
  /// The field type comes back as a raw int rather than an enum, so the caller has to convert it.
  /// </summary>
  int Domain_GetFieldType(System.IntPtr domainHandle);
  ArcGIS.Core.Data.MergePolicy Domain_GetMergePolicy(System.IntPtr domainHandle);
  ArcGIS.Core.Data.SplitPolicy Domain_GetSplitPolicy(System.IntPtr domainHandle);
}

/// <summary>
/// Reads a native domain network handle in one wide call, plus per-tier and per-tier-group detail
/// calls that take the handles the first call returns.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("D96DBE10-8B56-489C-BC82-A4AEDDBA93A3")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
internal interface IDomainNetworkIOP
{
  /// <summary>
  /// Returns all descriptive values at once through out parameters. The IntPtr arrays of tiers,
  /// network sources and tier groups are handles that later calls consume, for example a tier
  /// handle passed to DomainNetwork_GetTierInfo. The divide and combine policies each arrive as
  /// three separate arrays, and nothing in the signature ties their lengths together.
  /// </summary>
  void DomainNetwork_GetDomainNetworkInfo(System.IntPtr domainNetworkHandle, 
      out bool isStructureNetwork, out string name, out string aliasName,
      out int ID, out string subnetworkControllerType, out string subnetworkFieldName, 
      out ArcGIS.Core.Data.UtilityNetwork.TierDefinition tierDefinition, 
      out IntPtr[] arrayOfTiers, out IntPtr[] arrayOfNetworkSources, out IntPtr[] arrayOfTierGroups,
      out IntPtr traceConfigurationHandle, out string[] diagramTemplates, 
      out bool shareCircuitLocations, out bool importCircuitAsClean, 
      out int[] dividePolicySourceIDs, out string[] dividePolicyFieldNames, out int[] dividePolicyTypes, 
      out int[] combinePolicySourceIDs, out string[] combinePolicyFieldNames, out int[] combinePolicyTypes,
      out bool isTelecomDomainNetwork);                                   

  

  /// <summary>
  /// Asset group codes and asset type codes come back as separate int arrays, one pair per class
  /// kind. The signature does not guarantee that the two arrays of a pair have equal length, so
  /// callers that pair them by index should check.
  /// </summary>
  void DomainNetwork_GetTierInfo(System.IntPtr tierHandle, out string tierName, out int tierRank,
                                          out ArcGIS.Core.Data.UtilityNetwork.TierTopologyType tierTopologyType,
                                          out bool isDisjointSubnetworkSupported, out string tierGroupName,
                                          out string subnetworkFieldName,
                                          out ArcGIS.Core.Data.UtilityNetwork.EditMode editModeForDefaultVersion, 
                                          out ArcGIS.Core.Data.UtilityNetwork.EditMode editModeForNamedVersion, 
                                          out bool isUpdateSubnetworkOnStructures,
                                          out bool isUpdateSubnetworkOnContainers,
                                          //Device Classes
                                          out int[] validDeviceAssetGroupCodes, out int[] validDeviceAssetTypeCodes,
                                          //Line classes
                                          out int[] validLineAssetGroupCodes, out int[] validLineAssetTypeCodes,
                                          out int[] validSubnetworkControllerAssetGroupCodes, out int[] validSubnetworkControllerAssetTypeCodes,
                                          out int[] validSubnetworkLineAssetGroupCodes, out int[] validSubnetworkLineAssetTypeCodes,
                                          //Junction classes
                                          out int[] validJunctionAssetGroupCodes, out int[] validJunctionAssetTypeCodes,
                                          //Junction Object classes
                                          out int[] validJunctionObjectAssetGroupCodes, out int[] validJunctionObjectAssetTypeCodes,
                                          out int[] validJOSubnetworkControllerAssetGroupCodes, out int[] validJOSubnetworkControllerAssetTypeCodes,
                                          //Edge Object classes
                                          out int[] validEdgeObjectAssetGroupCodes, out int[] validEdgeObjectAssetTypeCodes,
                                          //Misc.
                                          out System.IntPtr traceConfigurationHandle, out string[] diagramTemplateNames);
                                          

  /// <summary>
  /// Only the name is available for a tier group handle.
  /// </summary>
  void DomainNetwork_GetTierGroupInfo(IntPtr tierGroupHandle, out string tierGroupName);

}
 

/// <summary>
/// Builds and edits native circular and elliptic arcs. The Construct methods return void and write
/// the result into the handle they are given, so the caller must supply a valid handle first. The
/// FromHandle methods read that handle back, and the Set methods change it in place. Segment inputs
/// other than handles travel as a start coordinate, an end coordinate and a byte buffer.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("68F250C8-015C-4826-8C3B-1F353E7034DC")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
internal interface IEllipticArcIOP
{
  /// <summary>
  /// Takes no handle and computes the length purely from the buffer and the two endpoints; byte[]
  /// in a COM interface marshals as a SAFEARRAY by default.
  /// </summary>
  double ArcLengthFromBuffer(System.Byte[] buffer, Geometry.Coordinate startPt, Geometry.Coordinate endPt);
  /// <summary>
  /// Every construction method takes an xyTolerance, which the native side receives with the
  /// geometry inputs.
  /// </summary>
  void ConstructCircle(IntPtr handle, Geometry.Coordinate centerPt, double radius, bool isCounterClockwise, double xyTolerance);
  void ConstructCircularArc(IntPtr handle, Geometry.Coordinate startPt, Geometry.Coordinate endPt, Geometry.Coordinate thirdPoint, bool isInterior, bool isCounterClockwise, double xyTolerance);
  void ConstructBearingRadiusChord(IntPtr handle, Geometry.Coordinate startPt, double chordLength, double chordBearing, double radius, bool isCounterClockwise, bool isMinor, double xyTolerance);
  void ConstructBearingChordArc(IntPtr handle, Geometry.Coordinate startPt, double chordLength, double chordBearing, double arcLength, bool isCounterClockwise, double xyTolerance);
  /// <summary>
  /// atStart, isCCW, radius and arcLength are passed with the tangent segment, given as its two
  /// coordinates and its buffer.
  /// </summary>
  void ConstructTangentRadiusArc(IntPtr handle, Geometry.Coordinate tangentStartPt, Geometry.Coordinate tangentEndPt, System.Byte[] tangentBuffer, bool atStart, bool isCCW, double radius, double arcLength, double xyTolerance);
  void ConstructCircularArcByAngle(IntPtr handle, Geometry.Coordinate centerPt, double fromAngle, double centralAngle, double radius, double xyTolerance);
  /// <summary>
  /// Loads an existing circular arc from its buffer into the handle; EllipticArcBufferToHandle
  /// below does the same for elliptic arcs, with the same arguments.
  /// </summary>
  void CircularArcBufferToHandle(IntPtr handle, Geometry.Coordinate startPt, Geometry.Coordinate endPt, Byte[] buffer, double xyTolerance);
  void ConstructEllipse(IntPtr handle, Geometry.Coordinate centerPt, double rotationAngle, double semiMajorAxis, double minorMajorRatio,
                               bool isCounterClockwise, double xyTolerance);
  void EllipticArcBufferToHandle(IntPtr handle, Geometry.Coordinate startPt, Geometry.Coordinate endPt, System.Byte[] buffer, double xyTolerance);
  void ConstructEllipticArcByAngle(IntPtr handle, Geometry.Coordinate centerPt, double startAngle, double centralAngle, double rotationAngle, double semiMajorAxis, double minorMajorRatio, double xyTolerance);
  /// <summary>
  /// Takes two segments, each as start, end and buffer, with a radius and a hint point, and writes
  /// the fillet into the handle.
  /// </summary>
  void ConstructFilletRadius(IntPtr handle,
                                    Geometry.Coordinate startCoord1, Geometry.Coordinate endCoord1,
                                    System.Byte[] buffer1,
                                    Geometry.Coordinate startCoord2, Geometry.Coordinate endCoord2,
                                    System.Byte[] buffer2,
                                    double radius, Geometry.Coordinate hintPoint,
                                    double xyTolerance);
  /// <summary>
  /// Takes the same segment and hint inputs as ConstructFilletRadius except the radius, needs no
  /// handle, and returns only the minimum and maximum radius through out parameters.
  /// </summary>
  void QueryFilletRadiusRange(Geometry.Coordinate startCoord1, Geometry.Coordinate endCoord1,
                                    System.Byte[] buffer1,
                                    Geometry.Coordinate startCoord2, Geometry.Coordinate endCoord2,
                                    System.Byte[] buffer2,
                                    Geometry.Coordinate hintPoint,
                                    out double minRadius, out double maxRadius);
  void GetAxesFromHandle(IntPtr handle, out double semiMajorAxis, out double semiMinorAxis);
  Geometry.Coordinate GetStartPointFromHandle(IntPtr handle);
  Geometry.Coordinate GetEndPointFromHandle(IntPtr handle);
  Geometry.Coordinate GetCenterPointFromHandle(IntPtr handle);
  double GetCentralAngleFromHandle(IntPtr handle);
  double GetEndAngleFromHandle(IntPtr handle);
  double GetRotationAngleFromHandle(IntPtr handle);
  double GetStartAngleFromHandle(IntPtr handle);
  bool IsCircular(IntPtr handle);
  bool IsCounterClockwiseFromHandle(IntPtr handle);
  bool IsMinorFromHandle(IntPtr handle);
  /// <summary>
  /// Yields a minor-to-major ratio, whereas SetCoords takes a semi-minor axis, so values read here
  /// cannot go straight back into SetCoords without conversion.
  /// </summary>
  void QueryCoordsFromHandle(IntPtr handle, out Geometry.Coordinate centerPt, out double startAngle, out double centralAngle, out double rotationAngle,
                                    out double semiMajorAxis, out double minorMajorRatios);
  void SetCentralAngle(IntPtr handle, double angle);

  void SetEndAngle(IntPtr handle, double angle);

  void SetRotationAngle(IntPtr handle, double angle);

  void SetStartAngle(IntPtr handle, double angle);

  /// <summary>
  /// Takes both axis lengths, matching the pair that GetAxesFromHandle returns.
  /// </summary>
  void SetAxes(IntPtr handle, double semiMajorAxis, double semiMinorAxis);

  void SetStartPoint(IntPtr handle, Geometry.Coordinate centerPt);

  void SetEndPoint(IntPtr handle, Geometry.Coordinate centerPt);

  void SetCenterPoint(IntPtr handle, Geometry.Coordinate centerPt);

  /// <summary>
  /// Sets center, angles and both axes in one call, rather than through the separate Set methods
  /// above.
  /// </summary>
  void SetCoords(IntPtr handle, Geometry.Coordinate centerPt, double startAngle, double centralAngle, double rotationAngle, 
                        double semiMajorAxis, double semiMinorAxis);
}

/// <summary>
/// Envelope helpers: one writes min and max coordinates into a handle, and one expands coordinates
/// without any handle.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("5751AC7D-3E22-455F-A1DF-D132C4D53E03")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
internal interface IEnvelopeIOP
{
  void PutCoordsAndAttributes(IntPtr handle, Geometry.Coordinate minCoord, Geometry.Coordinate maxCoord);
  /// <summary>
  /// minCoord and maxCoord are passed by ref, so the native side reads them and the expanded values
  /// replace the caller's variables. The asRatio and hasZ flags are passed with the three deltas.
  /// </summary>
  void Expand(double dx, double dy, double dz, bool asRatio, bool hasZ, ref Geometry.Coordinate minCoord, ref Geometry.Coordinate maxCoord);
}

/// <summary>
/// Controls a native feature cache manager handle: a state query plus open, close, suspend and
/// resume commands.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("2C5F2DD0-0B4F-49DF-857D-537D35C0B16C")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
internal interface IFeatureCacheManagerIOP
{
  /// <summary>
  /// Returns a handle and also three status flags through out parameters in the same call.
  /// </summary>
  IntPtr FeatureCacheManager_GetState(IntPtr featureCacheManagerHandle, out bool isOpen, out bool isSuspended, out bool isEmpty);
  void FeatureCacheManager_Resume(IntPtr featureCacheManagerHandle);
  void FeatureCacheManager_Suspend(IntPtr featureCacheManagerHandle);
  void FeatureCacheManager_Open(IntPtr featureCacheManagerHandle);
  void FeatureCacheManager_Close(IntPtr featureCacheManagerHandle);
}

/// <summary>
/// Read-only queries on a native feature class definition handle.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("76720008-BAB2-426D-98AF-5778BAFB3919")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
internal interface IFeatureClassDefinitionIOP
{
  IntPtr FeatureClassDefinition_GetExtent(IntPtr featureClassDefinitionHandle);
  /// <summary>
  /// Unlike the other members, this one also needs the feature class handle alongside the
  /// definition handle.
  /// </summary>
  IntPtr FeatureClassDefinition_GetSpatialReference(IntPtr featureClassDefinitionHandle, IntPtr featureClassHandle);
  /// <summary>
  /// The shape type is returned as a raw int, not an enum.
  /// </summary>
  int FeatureClassDefinition_GetShapeType(IntPtr featureClassDefinitionHandle);
  string FeatureClassDefinition_GetShapeField(IntPtr featureClassDefinitionHandle);
  bool FeatureClassDefinition_HasZ(IntPtr featureClassDefinitionHandle);
  bool FeatureClassDefinition_HasM(IntPtr featureClassDefinitionHandle);
  string FeatureClassDefinition_GetAreaField(IntPtr featureClassDefinitionHandle);
  string FeatureClassDefinition_GetLengthField(IntPtr featureClassDefinitionHandle);
  bool FeatureClassDefinition_IsCOGOEnabled(IntPtr featureClassDefinitionHandle);
  System.Guid FeatureClassDefinition_GetFeatureType(IntPtr featureClassDefinitionHandle);
  ArcGIS.Core.Data.SplitModel FeatureClassDefinition_GetSplitModel(IntPtr featureClassDefinitionHandle);
  bool FeatureClassDefinition_HasSpatialIndex(IntPtr featureClassDefinitionHandle);
}

/// <summary>
/// Feature creation goes in two steps: FeatureClass_CreateFeatureBuffer returns a buffer handle,
/// optionally for a subtype handle, and FeatureClass_CreateFeature then takes that buffer handle.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("7672BC08-BAB2-426D-98AF-5778BAFB3919")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
internal interface IFeatureClassIOP
{
  IntPtr FeatureClass_CreateFeatureBuffer(IntPtr featureClassHandle, IntPtr subtypeHandle);
  IntPtr FeatureClass_CreateFeature(IntPtr featureClassHandle, IntPtr featureBufferHandle);
  /// <summary>
  /// Returns the feature type Guid, and also reports through an out flag whether the class is a
  /// route event source.
  /// </summary>
  System.Guid FeatureClass_GetFeatureType(IntPtr featureClassHandle, out bool isRouteEventSource);
  bool FeatureClass_IsFeatureCacheSupported(IntPtr featureClassHandle);
  /// <summary>
  /// FeatureClass_IsFeatureCacheSupported is exposed just above as a separate capability query on
  /// the same handle.
  /// </summary>
  IntPtr FeatureClass_GetFeatureCacheManager(IntPtr featureClassHandle);
  IntPtr FeatureClass_GetFeatureDataset(IntPtr featureClassHandle);
}

/// <summary>
/// Extent and spatial reference, each returned as a handle, for a feature dataset definition.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("76730008-BAB2-426D-98AF-5778BAFB3919")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
internal interface IFeatureDatasetDefinitionIOP
{
  IntPtr FeatureDatasetDefinition_GetExtent(IntPtr featureDatasetDefinitionHandle);
  IntPtr FeatureDatasetDefinition_GetSpatialReference(IntPtr featureDatasetDefinitionHandle);
}

/// <summary>
/// Opens named datasets inside a native feature dataset handle, each returned as a new handle.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("7632BC08-BAB2-426D-98AF-5778BAFB3919")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
internal interface IFeatureDatasetIOP
{
  string FeatureDataset_GetName(IntPtr featureDatasetHandle);
  /// <summary>
  /// Like Geodatabase_GetFeatureClass, this also returns the class extension Guid through an out
  /// parameter.
  /// </summary>
  IntPtr FeatureDataset_GetFeatureClass(IntPtr featureDatasetHandle, string name, out Guid extensionCLSID);
  IntPtr FeatureDataset_GetRelationshipClass(IntPtr featureDatasetHandle, string name);
  IntPtr FeatureDataset_GetUtilityNetwork(IntPtr featureDatasetHandle, string name);
  IntPtr FeatureDataset_GetTopology(IntPtr featureDatasetHandle, string name);
  IntPtr FeatureDataset_GetParcelFabric(IntPtr featureDatasetHandle, string name);
  IntPtr FeatureDataset_GetTerrain(IntPtr featureDatasetHandle, string name);
  IntPtr FeatureDataset_GetDefinition(IntPtr featureDatasetHandle, ArcGIS.Core.Data.DatasetType datasetType, string name);
  /// <summary>
  /// Returns the handles of all definitions of the given dataset type as one array.
  /// </summary>
  IntPtr[] FeatureDataset_GetDefinitions(IntPtr featureDatasetHandle, ArcGIS.Core.Data.DatasetType datasetType);
}

/// <summary>
/// Shape access and splitting on a native feature handle.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("2222BC08-BAB2-426D-98AF-5778BAFB3919")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
internal interface IFeatureIOP
{
  System.Guid Feature_GetExtensionCLSID(IntPtr featureHandle);
  IntPtr Feature_GetShape(IntPtr featureHandle);
  void Feature_PutShape(IntPtr featureHandle, IntPtr geometryHandle);
  /// <summary>
  /// The split returns an array of 64-bit values rather than handles.
  /// </summary>
  long[] Feature_Split(IntPtr featureHandle, IntPtr splitGeometryHandle);
}

/// <summary>
/// Opens and inspects feature service workspaces; the workspace handle returned by
/// FeatureService_Open is what the other members take.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("EA423EE1-7B7F-4E14-9B44-DBC593AFD86D")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
internal interface IFeatureServiceIOP
{
  IntPtr FeatureService_Open(string serviceURL, string user, string password, string tokenProviderType, string version);
  /// <summary>
  /// Returns the URL, user, token provider type and version, but no password, even though
  /// FeatureService_Open takes one.
  /// </summary>
  void FeatureService_GetConnectionProperties(IntPtr workspaceHandle, out string serviceURL, out string user, out string tokenProviderType, out string version);
  bool FeatureService_IsFeatureServiceDBWorkspace(IntPtr workspaceHandle);
  /// <summary>
  /// Layer names, alias names and layer IDs come back as three separate arrays.
  /// </summary>
  void FeatureService_GetFeatureLayerNamesAndIDs(IntPtr sqlWorkspaceHandle, out string[] arrayOfFeatureLayerNames, out string[] arrayOfFeatureLayerAliasNames, out int[] arrayOfFeatureLayerIDs);
  IntPtr FeatureService_GetTopologyControllerDataset(IntPtr workspaceHandle, string participatingFeatureClassName);
  IntPtr FeatureService_GetParcelFabricControllerDataset(IntPtr workspaceHandle, string participatingFeatureClassName);
}

/// <summary>
/// Domain and default value lookups on a native field handle.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("76740008-BAB2-426D-98AF-5778BAFB3919")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
internal interface IFieldIOP
{
  /// <summary>
  /// The handle alone does not say which kind of domain it is, so the out flag comes back with it.
  /// </summary>
  IntPtr Field_GetDomain(IntPtr fieldHandle, out bool isRangeDomain);
  /// <summary>
  /// object in a COM interface marshals as a VARIANT, so the default value arrives as whatever
  /// managed type the VARIANT converts to.
  /// </summary>
  object Field_GetDefaultValue(IntPtr fieldHandle);
}

/// <summary>
/// The main workspace interface. The Open methods produce a workspace handle, and nearly all the
/// other members take it to open datasets, read definitions and domains, query workspace kind and
/// edit state, run SQL, and manage attribute rule errors.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("7872BC08-BAB2-426D-98AF-5778BAFB3919")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
internal interface IGeodatabaseIOP
{
  /// <summary>
  /// Each Open method takes a path or a name and returns a workspace handle for that kind of store.
  /// </summary>
  IntPtr Geodatabase_OpenFromFileGeodatabase(string path);
  IntPtr Geodatabase_OpenFromEnterpriseGeodatabase(string path);
  /// <summary>
  /// ConnectionInfo is passed by ref, so the native side can also write into the caller's copy.
  /// </summary>
  IntPtr Geodatabase_OpenEnterprise(ref ConnectionInfo connectionInfo);
  IntPtr Geodatabase_OpenFromSQLiteDatabase(string path);
  IntPtr Geodatabase_OpenFromShapefile(string path);
  IntPtr Geodatabase_OpenRasterWorkspace(string path);
  IntPtr Geodatabase_OpenCadWorkspace(string path);
  IntPtr Geodatabase_OpenTinWorkspace(string path);
  IntPtr Geodatabase_OpenLasDatasetWorkspace(string path);
  IntPtr Geodatabase_OpenFromMobileGeodatabase(string path);
  IntPtr Geodatabase_OpenFromMemoryGeodatabase(string name);
  IntPtr Geodatabase_GetFeatureClass(IntPtr workspaceHandle, string name, out System.Guid extensionCLSID);
  IntPtr Geodatabase_GetFeatureDataset(IntPtr workspaceHandle, string name);
  IntPtr Geodatabase_GetCadDrawingDataset(IntPtr workspaceHandle, string name);
  IntPtr Geodatabase_GetCadFeatureDataset(IntPtr workspaceHandle, string name);
  IntPtr Geodatabase_GetTinDataset(IntPtr workspaceHandle, string name);
  IntPtr Geodatabase_GetTerrain(IntPtr workspaceHandle, string name);
  IntPtr Geodatabase_GetLasDataset(IntPtr workspaceHandle, string name);
  IntPtr Geodatabase_GetRasterDataset(IntPtr workspaceHandle, string name);
  IntPtr Geodatabase_GetRasterBand(IntPtr workspaceHandle, string name);
  /// <summary>
  /// Besides the handle, returns whether the table is a feature class and its extension Guid.
  /// </summary>
  IntPtr Geodatabase_GetTable(IntPtr workspaceHandle, string name, out bool isFeatureClass, out System.Guid extensionCLSID);
  IntPtr Geodatabase_GetRelationshipClass(IntPtr workspaceHandle, string name);
  IntPtr Geodatabase_GetAttributedRelationshipClass(IntPtr workspaceHandle, string name);
  /// <summary>
  /// Takes no workspace handle; the relationship is built from the two table handles and the key
  /// field names.
  /// </summary>
  IntPtr Geodatabase_CreateVirtualRelationshipClass(string name, IntPtr originTableHandle, string primaryKeyInOriginTable, IntPtr destinationTableHandle, string foreignKeyInDestinationTable, string forwardPathLabel, string backwardPathLabel, ArcGIS.Core.Data.RelationshipCardinality cardinality);
  IntPtr Geodatabase_GetUtilityNetwork(IntPtr workspaceHandle, string name);
  IntPtr Geodatabase_GetTopology(IntPtr workspaceHandle, string name);
  IntPtr Geodatabase_GetParcelFabric(IntPtr workspaceHandle, string name);
  IntPtr Geodatabase_GetDefinition(IntPtr workspaceHandle, ArcGIS.Core.Data.DatasetType type, string name);
  IntPtr Geodatabase_GetFullDefinition(IntPtr workspaceHandle, IntPtr definitionHandle);
  /// <summary>
  /// Takes the dataset type as a raw int, whereas Geodatabase_GetDefinition takes the DatasetType
  /// enum.
  /// </summary>
  IntPtr[] Geodatabase_GetDefinitions(IntPtr workspaceHandle, int type);
  IntPtr[] Geodatabase_GetRelatedDefinitions(IntPtr workspaceHandle, IntPtr definitionHandle, int relationshipType);
  /// <summary>
  /// Returns the domain handles, plus a separate bool array of range flags.
  /// </summary>
  IntPtr[] Geodatabase_GetDomains(IntPtr workspaceHandle, out bool[] arrayOfIsRangeDomain);
  IntPtr Geodatabase_GetDomainByName(IntPtr workspaceHandle, string domainName, out bool isRangeDomain);
  int Geodatabase_GetGeodatabaseType(IntPtr workspaceHandle);
  bool Geodatabase_IsEnterpriseGeodatabase(IntPtr workspaceHandle);
  bool Geodatabase_IsFileGeodatabase(IntPtr workspaceHandle);
  bool Geodatabase_IsShapefile(IntPtr workspaceHandle);
  bool Geodatabase_IsFileSystemRasterWorkspace(IntPtr workspaceHandle);
  bool Geodatabase_IsFileSystemCadWorkspace(IntPtr workspaceHandle);
  bool Geodatabase_IsFileSystemTinWorkspace(IntPtr workspaceHandle);
  bool Geodatabase_IsFileSystemLasDatasetWorkspace(IntPtr workspaceHandle);
  bool Geodatabase_IsPluginDatastore(IntPtr workspaceHandle);
  bool Geodatabase_IsMobileGeodatabase(IntPtr workspaceHandle);
  bool Geodatabase_IsMemoryGeodatabase(IntPtr workspaceHandle);
  string Geodatabase_GetPath(IntPtr workspaceHandle);
  ArcGIS.Core.Data.EnterpriseDatabaseType Geodatabase_GetDatabaseType(IntPtr workspaceHandle);
  bool Geodatabase_IsVersioningSupported(IntPtr workspaceHandle);
  bool Geodatabase_IsBranchVersioningModelSupported(IntPtr workspaceHandle);
  IntPtr Geodatabase_GetVersionedWorkspace(IntPtr workspaceOrVersionHandle);
  bool Geodatabase_IsEditOperationInProgress(IntPtr workspaceHandle);
  bool Geodatabase_IsEditSessionInProgress(IntPtr workspaceHandle);
  void Geodatabase_ExecuteSQL(IntPtr workspaceHandle, string sqlStatement);
  ConnectionInfo Geodatabase_GetConnectionProperties(IntPtr workspaceHandle);
  /// <summary>
  /// Reads connection properties straight from a connection file path, with no open workspace
  /// needed.
  /// </summary>
  ConnectionInfo Geodatabase_GetConnectionPropertiesFromConnectionFile(string path);
  string Geodatabase_GetConnectionString(IntPtr workspaceHandle);
  string Geodatabase_QualifyTableNameUsingConnectionCredentialsIfNecessary(IntPtr workspaceHandle, string tableName);
  /// <summary>
  /// The callback object is marshaled to native code as a COM interface pointer for the duration of
  /// the call.
  /// </summary>
  void Geodatabase_ApplyEdits(IntPtr workspaceHandle, IDataCallBack dataCallBack, bool isVersionedEditSession);
  bool Geodatabase_HasEdits(IntPtr workspaceHandle);
  /// <summary>
  /// Takes no handle, so what it reports is not tied to any workspace argument.
  /// </summary>
  string Geodatabase_GetDetailedError();
  /// <summary>
  /// The query is passed as separate prefix, subfields, tables, where and postfix clauses rather
  /// than as one SQL string.
  /// </summary>
  IntPtr Geodatabase_CreateAndEvaluateQueryDef(IntPtr workspaceHandle, string prefixClause, string subFields, string tables, string whereClause, string postfixClause, bool useRecyclingCursor);
  IntPtr Geodatabase_OpenQueryTable(IntPtr workspaceHandle, string prefixClause, string subFields, string tables, string whereClause, string postfixClause, string name, string primaryKeys, bool makeCopy, out bool isFeatureClass, out System.Guid extensionCLSID);
  /// <summary>
  /// Returns an SQL syntax handle; the methods from Geodatabase_ParseTableName through
  /// Geodatabase_GetBooleanProperty take it, not the workspace handle.
  /// </summary>
  IntPtr Geodatabase_GetSQLSyntax(IntPtr workspaceHandle);
  void Geodatabase_ParseTableName(IntPtr sqlSyntaxHandle, string tableFullName, out string databaseName, out string ownerName, out string tableName);
  void Geodatabase_ParseColumnName(IntPtr sqlSyntaxHandle, string columnFullName, out string databaseName, out string ownerName, out string tableName, out string columnName);
  string Geodatabase_QualifyTableName(IntPtr sqlSyntaxHandle, string databaseName, string ownerName, string tableName);
  string Geodatabase_QualifyColumnName(IntPtr sqlSyntaxHandle, string tableName, string columnName);
  /// <summary>
  /// The date and time value crosses as a VARIANT.
  /// </summary>
  string Geodatabase_FormatDateTime(IntPtr sqlSyntaxHandle, object dateTime, ArcGIS.Core.Data.SQLDateTimeType dateTimeType);
  string Geodatabase_GetFunctionName(IntPtr sqlSyntaxHandle, ArcGIS.Core.Data.SQLFunction sqlFunction);
  string Geodatabase_GetSpecialCharacter(IntPtr sqlSyntaxHandle, ArcGIS.Core.Data.SQLSpecialCharacter sqlSpecialCharacter);
  /// <summary>
  /// Supported clauses and predicates both come back as plain ints.
  /// </summary>
  int Geodatabase_GetSupportedClauses(IntPtr sqlSyntaxHandle);
  int Geodatabase_GetSupportedPredicates(IntPtr sqlSyntaxHandle);
  string Geodatabase_GetInvalidCharacters(IntPtr sqlSyntaxHandle);
  string Geodatabase_GetInvalidStartingCharacters(IntPtr sqlSyntaxHandle);
  string[] Geodatabase_GetKeywords(IntPtr sqlSyntaxHandle);
  string Geodatabase_GetNationalStringPrefix(IntPtr sqlSyntaxHandle);
  bool Geodatabase_GetBooleanProperty(IntPtr sqlSyntaxHandle, int sqlProperty);
  void Geodatabase_SetCurrentThreadLocalStorageValue(string valueName, int value);
  bool Geodatabase_IsAttributeRuleSupported(IntPtr workspaceHandle);
  /// <summary>
  /// Returns the handle that the following attribute rule methods take as
  /// workspaceAttributeRulesHandle.
  /// </summary>
  IntPtr Geodatabase_GetAttributeRuleManager(IntPtr workspaceHandle);
  bool Geodatabase_IsAttributeRulesEvaluationServiceSupported(IntPtr workspaceAttributeRulesHandle);
  /// <summary>
  /// Rule types and selections go in as arrays, with an extent handle, and the error count comes
  /// back through an out parameter.
  /// </summary>
  void Geodatabase_EvaluateAttributeRules(IntPtr workspaceAttributeRulesHandle, int[] attributeRuleTypes, IntPtr extentHandle, IntPtr[] selectionHandles, bool changesInVersion, bool useAsynchronousService, out int numberOfErrors);
  IntPtr Geodatabase_GetErrorTable(IntPtr workspaceAttributeRulesHandle, ArcGIS.Core.Data.ValidationErrorType validationErrorType);
  /// <summary>
  /// Error updates build up in order: Geodatabase_CreateArray returns the outer array.
  /// Geodatabase_AddErrorTypeAsPropertySet adds an entry to it and returns a handle for that error
  /// type. Geodatabase_AddErrorFeature adds features to that handle.
  /// Geodatabase_UpdateAttributeRuleErrors then receives the outer array.
  /// </summary>
  IntPtr Geodatabase_CreateArray();
  IntPtr Geodatabase_AddErrorTypeAsPropertySet(IntPtr allErrorFeaturesArrayHandle, ArcGIS.Core.Data.ValidationErrorType errorType);
  /// <summary>
  /// fieldsToUpdate and valuesToUpdate are separate arrays, and the values cross as VARIANTs.
  /// </summary>
  void Geodatabase_AddErrorFeature(IntPtr errorFeaturesArrayHandle, string globalID, string[] fieldsToUpdate, object[] valuesToUpdate);
  void Geodatabase_UpdateAttributeRuleErrors(IntPtr workspaceAttributeRulesHandle, IntPtr allErrorFeaturesArrayHandle);

  bool Geodatabase_AreDatastorePropertiesSupported(IntPtr workspaceHandle);
  /// <summary>
  /// Geodatabase_AreDatastorePropertiesSupported is declared just above as a separate check on the
  /// same workspace handle; the properties come back as an object array marshaled from VARIANTs.
  /// </summary>
  object[] Geodatabase_GetDatastoreProperties(IntPtr workspaceHandle);
  IntPtr Geodatabase_GetMosaicDataset(IntPtr workspaceHandle, string name);
}
