/*
 * Declares the COM interface and the enums that managed code uses to drive a native 3D analysis
 * service for LAS, TIN and terrain datasets. Some enums are bit flags that can be combined with
 * bitwise OR. Others give column positions for reading rows of statistics. Service methods
 * identify their target in one of three ways: an ILasDatasetInterop handle, an ItemInfoValue, or a
 * repository ID paired with a layer URI. Most results come back as INativePropertySet objects, and
 * the TIN edit calls also take a viewer ID.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ESRI.ArcGIS.ItemIndex;
using System.Windows;
using System.Windows.Interop;

using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Analyst3DDataset
{
  #region enums

  /// <summary>
  /// Members are powers of two so they can be combined as flags. None takes the bit value 1 rather
  /// than 0, so testing for None checks that bit instead of the absence of flags, and a value of 0
  /// matches no member.
  /// </summary>
  public enum LasClassFlag
  {
    None = (int)1,
    Synthetic = (int)2,
    Key = (int)4,
    Withheld = (int)8,
    Overlap = (int)16
  }

  /// <summary>
  /// Column positions within a row of per-file LAS statistics. For example, column 4 holds the
  /// point count and columns 6 and 7 hold the Z range.
  /// </summary>
  public enum LasFileStatsIndex
  {
    FileIndex = 0,
    Name = 1,
    FullPath = 2,
    Version = 3,
    PointCount = 4,
    PointSpacing = 5,
    ZMin = 6,
    ZMax = 7
  }

  /// <summary>
  /// Column positions within a row describing one surface constraint. ID at column 3 is the kind of
  /// value RemoveSurfaceConstraintsFromLasDataset takes as a string.
  /// </summary>
  public enum LasConstraintStatsIndex
  {
    Name = 0,
    FullPath = 1,
    GeometryType = 2,
    ID = 3,
    HeightSource = 4,
    SurfaceType = 5
  }

  #endregion

  #region enums

  /// <summary>
  /// Column positions within a row of per-return statistics, from the return value at 0 through the
  /// Z range at 3 and 4.
  /// </summary>
  public enum LasReturnStatsIndex
  {
    Return = 0,
    PointCount = 1,
    Percentage = 2,
    ZMin = 3,
    ZMax = 4
  }

  public enum LasClassFlagStatsIndex
  {
    Name = 0,
    PointCount = 1,
    Percentage = 2
  }

  /// <summary>
  /// Column positions 0 through 7 within a row of classification-code statistics, so a full row has
  /// eight entries.
  /// </summary>
  public enum LasClassCodeStatsIndex
  {
    Classification = 0,
    PointCount = 1,
    Percentage = 2,
    ZMin = 3,
    ZMax = 4,
    MinIntensity = 5,
    MaxIntensity = 6,
    SyntheticPointCount = 7
  }

  public enum LasAttributeStatsIndex
  {
    Name = 0,
    Min = 1,
    Max = 2
  }

  /// <summary>
  /// Apart from None, each member is a distinct power of two from 1 up to 131072, so a set of
  /// attributes fits in one int. For example, Intensity | ClassCode is 1 + 32 = 33.
  /// </summary>
  public enum LasAttributeTypeInternal
  {
    None = 0,
    Intensity = 1,
    ReturnNumber = 2,
    NumberOfReturns = 4,
    ScanDirectionFlag = 8,
    EdgeOfFlightLine = 16,
    ClassCode = 32,
    ScanAngleRank = 64,
    UserData = 128,
    PointSourceID = 256,
    GpsTime = 512,
    ColorRed = 1024,
    ColorGreen = 2048,
    ColorBlue = 4096,
    ColorRGB = 8192,
    Z = 16384,
    ScannerChannel = 32768,
    ScanAngleDegree = 65536,
    ColorNIR = 131072
  };

  /// <summary>
  /// Return2 through Return15 take 2 through 15 by implicit increment from Return1. The special
  /// selectors start at 256, so they cannot collide with numbered returns. ReturnAll is the largest
  /// uint, which is why the base type is uint: that value would not fit in int.
  /// </summary>
  public enum TerrainLasReturnType : uint
  {
    Return1 = 1,
    Return2,
    Return3,
    Return4,
    Return5,
    Return6,
    Return7,
    Return8,
    Return9,
    Return10,
    Return11,
    Return12,
    Return13,
    Return14,
    Return15,
    ReturnLast = 256,
    ReturnSingle = 257,
    ReturnFirstOfMany = 258,
    ReturnLastOfMany = 259,
    ReturnAll = 0xFFFFFFFF
  };

  /// <summary>
  /// Selects how terrain pyramid levels are defined, either by Z tolerance (0) or by window size
  /// (1).
  /// </summary>
  public enum esriTerrainPyramidType
  {
    esriTerrainPyramidZTolerance = 0,
    esriTerrainPyramidWindowSize = 1
  };

  public enum esriTerrainZThresholdStrategy
  {
    esriTerrainZThresholdMildThinning = 0,
    esriTerrainZThresholdModerateThinning = 1,
    esriTerrainZThresholdStrongThinning = 2
  };

  /// <summary>
  /// Selects which Z statistic a window-size pyramid keeps per window, with ZminZmax (2) naming
  /// both extremes.
  /// </summary>
  public enum esriTerrainWindowSizeMethod
  {
    esriTerrainWindowSizeZmin = 0,
    esriTerrainWindowSizeZmax = 1,
    esriTerrainWindowSizeZminZmax = 2,
    esriTerrainWindowSizeZaverage = 3
  };

  #endregion

  #region enums

  /// <summary>
  /// Values run contiguously from 0 to 18. This is the surface type passed to
  /// AddSurfaceConstraintToLasDataset.
  /// </summary>
  public enum esriTinSurfaceType
  {
    esriTinContour = 0,
    esriTinHardLine = 1,
    esriTinHardClip = 2,
    esriTinHardErase = 3,
    esriTinHardReplace = 4,
    esriTinHardValueFill = 5,
    esriTinZLessHardLine = 6,
    esriTinZLessHardClip = 7,
    esriTinZLessHardErase = 8,
    esriTinSoftLine = 9,
    esriTinSoftClip = 10,
    esriTinSoftErase = 11,
    esriTinSoftReplace = 12,
    esriTinSoftValueFill = 13,
    esriTinZLessSoftLine = 14,
    esriTinZLessContour = 15,
    esriTinZLessSoftClip = 16,
    esriTinZLessSoftErase = 17,
    esriTinMassPoint = 18
  };

  public enum TinPointHeightSource
  {
    AsSpecified = 0,
    FromSurface = 1
  };

  /// <summary>
  /// Constant is an alias of AsSpecified, so both names equal 0. Enum.ToString on that value may
  /// produce either name, so compare by value rather than by name.
  /// </summary>
  public enum TinLineHeightSource
  {
    AsSpecified = 0,
    FromSurface = 1,
    MaxZFromSurface = 2,
    MinZFromSurface = 3,
    Constant = AsSpecified
  };

  public enum TinLineType
  {
    Hard = 0,
    Soft = 1
  };

  /// <summary>
  /// Passed to TinDatasetModifyDataArea together with TinDataAreaMask to decide which triangles a
  /// polygon affects.
  /// </summary>
  public enum TinDataAreaSelectionMethod
  {
    PointWithin = 0,
    WithinPolygon = 1,
    CompletelyWithinPolygon = 2
  };

  public enum TinDataAreaMask
  {
    SetOutside = 0,
    SetInside = 1,
    ToggleCurrentState = 2
  };

  /// <summary>
  /// Passed to TinDatasetAddPolygon. It works alongside the replaceOffset and snapping arguments of
  /// that call.
  /// </summary>
  public enum TinAddPolygonMode
  {
    Clip = 0,
    Replace = 1,
    Erase = 2
  };

  public enum esriTinElementType
  {
    esriTinNode = 0,
    esriTinEdge = 1,
    esriTinTriangle = 2
  };

  #endregion

  #region ILASDatasetInterop

  /// <summary>
  /// Virtualized layer schema service
  /// Used to convert between ILasLayer and persisted IArcObject forms.
  /// </summary>
  [ComImport(), Guid("BAE501A4-1B57-4FDA-892C-6B1B9AF0D85F"),
  InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
  EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface ILasDatasetInterop
  {
    /// <summary>
    /// Being an IUnknown-based ComImport interface, its members map to native vtable slots in
    /// declaration order, so Dispose is the first slot after IUnknown. Adding or reordering members
    /// would misroute calls.
    /// </summary>
    void Dispose();
  };

  #endregion

  #region IAnalyst3DDatasetService

  //==================================================================================================================//
  //|===================================     IAnalyst3DDatasetService    ============================================|//
  //==================================================================================================================//
  /// <summary>
  /// Virtualized service definition for creating in-memory Analyst3DDataset domain types, serializing from those types
  /// to/from xml, and updating renderers.
  /// </summary>
  [ComImport(), Guid("6F674E98-8170-4EBE-8C5D-5948CCEAAC18"),
  InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
  EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface IAnalyst3DDatasetService
  {
    // Conversion back from IIV and serialization into Renderer IIV.
    void UpdateLayers(ItemInfoValue itemInfoValue, int projectID, string mapPath);

    // Conversion from ILasLayer into ILasDatasetInterop and serialization into Dataset IIV.
    void SaveLasDataset(ILasDatasetInterop lasInterop);

    /// <summary>
    /// Members of this ComImport interface bind to native vtable slots in declaration order, and a
    /// failing HRESULT from any of them surfaces as a COMException. This bool return has no
    /// MarshalAs attribute, so it uses the default COM marshaling (VARIANT_BOOL), unlike the
    /// parameters marked I1.
    /// </summary>
    bool QueryDatasetDirty(ILasDatasetInterop lasInterop);

    /// <summary>
    /// Produces the ILasDatasetInterop handle that the LAS methods below take as their first
    /// argument.
    /// </summary>
    ILasDatasetInterop QueryLasDatasetInterop(ItemInfoValue itemInfoValue);

    INativePropertySet GetLasDatasetDisplayProperties(ILasDatasetInterop lasInterop);

    /// <summary>
    /// Because sizeString is ref, the caller must assign it before the call, and the native side
    /// may replace it. sizeInBytes is always written, being out.
    /// </summary>
    void CalculateLasDatasetUncompressedSize(ILasDatasetInterop lasInterop,
                   out double sizeInBytes, ref string sizeString);

    /// <summary>
    /// The I1 attribute sends the flag as a single byte rather than as the default COM boolean.
    /// </summary>
    void UpdateLasDatasetUseRelativePath(ILasDatasetInterop lasInterop,
                                       [MarshalAs(UnmanagedType.I1)] bool bRelativePath);

    INativePropertySet GetLasDatasetStats(ILasDatasetInterop lasInterop);

    /// <summary>
    /// bForce is sent as one byte via I1 and asks for statistics to be computed even when they
    /// already exist.
    /// </summary>
    INativePropertySet CalculateLasStatistics(ILasDatasetInterop lasInterop,
                                             [MarshalAs(UnmanagedType.I1)] bool bForce);

    INativePropertySet GetLasFilesStats(ILasDatasetInterop lasInterop,
                                       [MarshalAs(UnmanagedType.I1)] bool bShowFullPath);

    INativePropertySet GetLasFileDetailsStats(ILasDatasetInterop lasInterop,
        long fileIndex);

    /// <summary>
    /// Here bForce has no I1 attribute, so it marshals with the default COM boolean layout, unlike
    /// CalculateLasStatistics. The file indices are 64-bit values.
    /// </summary>
    INativePropertySet CalculateLasFilesDetailsStatistics(ILasDatasetInterop lasInterop,
		long[] fileIndices, bool bForce);

    INativePropertySet AddFilesToLasDataset(ILasDatasetInterop lasInterop,
      string[] fileNames);

    INativePropertySet AddFoldersToLasDataset(ILasDatasetInterop lasInterop,
      string[] folderNames);

    /// <summary>
    /// Takes file or folder paths in one array and returns a property set describing the result.
    /// </summary>
    INativePropertySet RemoveFilesFromLasDataset(ILasDatasetInterop lasInterop,
      string[] fileFolders);

    INativePropertySet GetLasDatasetSurfaceConstraints(ILasDatasetInterop lasInterop);

    INativePropertySet RemoveSurfaceConstraintsFromLasDataset(ILasDatasetInterop lasInterop,
      string[] constraintIDs);

    /// <summary>
    /// Returns the candidate field names, the position of the default choice within that array, and
    /// the geometry type. ItemInfoValue is passed by ref.
    /// </summary>
    void QueryLasDatasetSurfaceConstraintFeatureClassInfo(ref ItemInfoValue itemInfoValue,
        out string[] fieldNames,
        out int defaultSelIndex, out long geometryType);

    /// <summary>
    /// fieldName should be one of the names reported by
    /// QueryLasDatasetSurfaceConstraintFeatureClassInfo.
    /// </summary>
    INativePropertySet AddSurfaceConstraintToLasDataset(ILasDatasetInterop lasInterop,
        ref ItemInfoValue constraintIIV, string fieldName, esriTinSurfaceType surfaceType);

    /// <summary>
    /// Explicitly returned as a BSTR, which the interop layer frees after converting it to a
    /// managed string.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetLasDatasetSpatialReference(ILasDatasetInterop lasInterop);

    void UpdateLasDatasetSpatialReference(ILasDatasetInterop lasInterop, string spatialRefXml);

    String CreateEmptyLasDataset(string parentPath);

    void UpdateLasPyramid(ILasDatasetInterop lasInterop);

    void DeleteLasPyramid(ILasDatasetInterop lasInterop);

    /// <summary>
    /// Query a TIN given repositoryID and layerURI
    /// </summary>
    /// <param name="repositoryID"> Database ID for dataset (connection file)</param>
    /// <param name="layerURI"> Location of the layer</param>
    ITinDatasetInterop QueryTinLayerDataset(int repositoryID, string layerURI);

    /// <summary>
    /// Query a TIN given a TIN item
    /// </summary>
    /// <param name="pIIV"> A TIN ItemInfoValue </param>
    /// <returns>A TIN info wrapper</returns>
    ITinDatasetInterop QueryTinDataset(ItemInfoValue pIIV);

    INativePropertySet GetTinDatasetProperties(ref ItemInfoValue itemInfoValue);

    INativePropertySet GetTinDatasetExtent(ref ItemInfoValue itemInfoValue);

    /// <summary>
    /// Without an attribute, a string return in COM interop still defaults to BSTR, the same as
    /// GetLasDatasetSpatialReference.
    /// </summary>
    string GetTinDatasetSpatialReference(ref ItemInfoValue itemInfoValue);

    void UpdateTinDataset(ref ItemInfoValue itemInfoValue, string spatialRefXml);

    bool GetTinIsConstrainedDelaunay(int repositoryID, string layerURI);

    bool GetTinIsEditable(int repositoryID, string layerURI);

    INativePropertySet GetTerrainDatasetProperties(ref ItemInfoValue itemInfoValue);

    INativePropertySet GetTerrainDataSources(ref ItemInfoValue itemInfoValue);

    INativePropertySet GetTerrainPyramidLevels(ref ItemInfoValue itemInfoValue);

    INativePropertySet GetTerrainDatasetExtent(ref ItemInfoValue itemInfoValue);

    string GetTerrainDatasetSpatialReference(ref ItemInfoValue itemInfoValue);

    /// <summary>
    /// The bool result reports whether editing could begin. The other methods that take a
    /// repository ID and a layer URI address the same TIN layer.
    /// </summary>
    bool TinDatasetStartEditing(int repositoryID, string layerURI);

    /// <summary>
    /// viewerId is long here and in TinDatasetDiscardEdits, but int in the node and line edit
    /// methods.
    /// </summary>
    void TinDatasetStopEditing(int repositoryID, string layerURI, long viewerId, bool bSave);

    void TinDatasetSave(int repositoryID, string layerURI);

    bool TinDatasetSaveAs(int repositoryID, string layerURI, string outputPath);

    void UpdateTinLayerDataset(int repositoryID, string mapURI, string layerURI, string outputPath, string layerName, bool bContinueEditing);

    void TinDatasetDiscardEdits(int repositoryID, string layerURI, long viewerId);

    /// <summary>
    /// The point geometry travels as an XML string. height accompanies heightSource and is chosen
    /// as the Z value when AsSpecified is selected.
    /// </summary>
    void TinDatasetAddNode(int repositoryID, string layerURI, int viewerId, string pntxml, TinPointHeightSource heightSource, double height);

    void TinDatasetAddBreakline(
      int repositoryID,
      string layerURI,
      int viewerId,
      string linexml,
      TinLineType lineType,
      TinLineHeightSource heightSource,
      double height
      );

    /// <summary>
    /// seedEdgeIndex has the same type as the value HighlightTinBreakline writes out, which links a
    /// highlighted breakline to its deletion.
    /// </summary>
    void TinDatasetDeleteBreakline(int repositoryID, string layerURI, int viewerId, long seedEdgeIndex);

    /// <summary>
    /// Adds the polygon in the chosen mode. replaceOffset, snapping and snapDistance shape how it
    /// is merged with the existing TIN.
    /// </summary>
    void TinDatasetAddPolygon(
      int repositoryID,
      string layerURI,
      int viewerId,
      string polygonxml,
      TinLineType lineType,
      TinLineHeightSource heightSource,
      double height,
      TinAddPolygonMode polygonMode,
      double replaceOffset,
      bool useVertexSnapping,
      double snapDistance
      );

    void TinDatasetChangeNodeZ(int repositoryID, string layerURI, int viewerId, string pntxml, double height);

    void TinDatasetConnectNodes(int repositoryID, string layerURI, int viewerId, string linexml, TinLineType lineType);

    void TinDatasetSwapEdge(int repositoryID, string layerURI, int viewerId, string pntxml);

    void TinDatasetModifyDataArea(
      int repositoryID,
      string layerURI,
      int viewerId,
      string polygonxml,
      TinDataAreaMask mask,
      TinDataAreaSelectionMethod selectionMethod
      );

    void TinDatasetDeleteNode(int repositoryID, string layerURI, int viewerId, string pntxml);

    void SetTinAsConstrainedDelaunay(int repositoryID, string layerURI);

    /// <summary>
    /// overlayId is ref, so the caller supplies a current overlay ID and may receive a different
    /// one back.
    /// </summary>
    void HighlightTinElement(
      int repositoryID,
      string layerURI,
      int viewerId,
      esriTinElementType elemType,
      string colorXML,
      double x,
      double y,
      ref long overlayId
      );

    /// <summary>
    /// Along with updating the overlay ID, this reports the seed edge of the breakline at x, y for
    /// later use with TinDatasetDeleteBreakline.
    /// </summary>
    void HighlightTinBreakline(
      int repositoryID,
      string layerURI,
      int viewerId,
      string colorXML,
      double x,
      double y,
      ref long overlayId,
      out long seedEdgeIndex
      );

    /// <summary>
    /// x and y go in as a query position, and all three coordinates come back describing the
    /// closest node.
    /// </summary>
    void QueryClosestTinNodePosition(int repositoryID, string layerURI, ref double x, ref double y, ref double z);

    /// <summary>
    /// Returns the surface Z interpolated at the given x, y position of the TIN layer.
    /// </summary>
    double InterpolateZOnTinSurface(int repositoryID, string layerURI, double x, double y);
  };

  #endregion
}
