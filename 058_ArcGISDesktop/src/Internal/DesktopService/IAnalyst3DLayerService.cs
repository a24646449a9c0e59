namespace ArcGIS.Desktop.Internal.DesktopService
{
  using System;
  using System.Collections.Concurrent;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region Automatically generated. Do NOT edit - refer to header.nref 
  [ComImport, Guid("1D321FEC-12C5-43E6-A1CC-49144D95C1E5"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IAnalyst3DLayerService
  {
    [PreserveSig]
    IntPtr GetTerrain([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string terrainLayerPath);
    [PreserveSig]
    IntPtr GetTinDataset([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string tinLayerPath);
    [PreserveSig]
    IntPtr GetLasDataset([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string lasDatasetLayerPath);
    [PreserveSig]
    void GetLasActiveSurfaceConstraints([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string lasDatasetLayerPath, [Out] out int surfaceConstraintCount, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), Out] out string[] arrayOfDataSourceNames, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), Out] out string[] arrayOfWorkspacePaths, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), Out] out string[] arrayOfHeightFields, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), Out] out string[] arrayOfTagFields, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4), Out] out int[] arrayOfSurfaceTypes);
    [PreserveSig]
    void GetLasSelectionProperties([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string lasDatasetLayerPath, [MarshalAs(UnmanagedType.VariantBool), Out] out bool pSelectVisiblePoints, [Out] out int[] ppClassCodes);
    [PreserveSig]
    void SetLasSelectionProperties([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string mapPath, [MarshalAs(UnmanagedType.BStr), In] string lasDatasetLayerPath, [MarshalAs(UnmanagedType.VariantBool), In] bool bSelectVisiblePoints, [In] int[] pClassCodes);
    [PreserveSig]
    void GetLASStatsAndClassCodesForSelection([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string lasDatasetLayerPath, [Out] out int[] ppStatsCodes, [Out] out int[] ppSelectionCodes, [Out] out int[] ppMiscInfo);
    [PreserveSig]
    void ApplyLasPointEdits([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string mapPath, [MarshalAs(UnmanagedType.BStr), In] string lasDatasetLayerPath, [In] IntPtr iidNodeHandle, [In] int withheldFlag, [In] int keyPointFlag, [In] int syntheticFlag, [In] int overlapFlag, [In] int newClassCode, [Out] out long pErrorCode, [MarshalAs(UnmanagedType.BStr), Out] out string pErrorString);
    [PreserveSig]
    void GetLineOfSight([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In]  string mapPath, [MarshalAs(UnmanagedType.BStr), In] string surfaceLayerPath, [MarshalAs(UnmanagedType.BStr), In] string inputLinesLayerPath,
                        [MarshalAs(UnmanagedType.BStr), In] string observerPointXml, [MarshalAs(UnmanagedType.BStr), In] string targetPointXml, [MarshalAs(UnmanagedType.R8), In] double observerHeightOffset, [MarshalAs(UnmanagedType.R8), In] double targetHeightOffset, 
                        [MarshalAs(UnmanagedType.VariantBool), In] bool applyCurvature, [MarshalAs(UnmanagedType.VariantBool), In] bool applyRefraction, [MarshalAs(UnmanagedType.R8), In] double refractionFactor,
                        [MarshalAs(UnmanagedType.R8), In] double pyramidLevelResolution, [MarshalAs(UnmanagedType.BStr), In] string outputSpatialReferenceXml, [In] IntPtr obstructionsHandle, [MarshalAs(UnmanagedType.VariantBool), Out] out bool outIsVisible,
                        [MarshalAs(UnmanagedType.BStr), Out] out string visibleLineXml, [MarshalAs(UnmanagedType.BStr), Out] out string invisibleLineXml, [MarshalAs(UnmanagedType.BStr), Out] out string obstructionPointXml,
                        [MarshalAs(UnmanagedType.VariantBool), Out] out bool TargetIsVisibleFromVisibleLine, [MarshalAs(UnmanagedType.VariantBool), Out] out bool TargetIsVisibleFromInvisibleLine, out long sourceOID);

    [PreserveSig]
    IntPtr InterpolateShape([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string mapPath, [MarshalAs(UnmanagedType.BStr), In] string surfaceLayerPath, [In] IntPtr geometry, [In] int interpolationType, [MarshalAs(UnmanagedType.R8), In] double stepSize, [MarshalAs(UnmanagedType.R8), In] double profileWeedTolerance);
    [PreserveSig]
    IntPtr InterpolateShapeVertices([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string mapPath, [MarshalAs(UnmanagedType.BStr), In] string surfaceLayerPath, [In] IntPtr geometry, [In] int interpolationType);
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.R8)]
    double QuerySurfaceLength([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string mapPath, [MarshalAs(UnmanagedType.BStr), In] string surfaceLayerPath, [In] IntPtr geometry, [In] int interpolationType, [MarshalAs(UnmanagedType.R8), In] double stepSize, [MarshalAs(UnmanagedType.R8), In] double profileWeedTolerance);
    [PreserveSig]
    void GetSurfaceElevationSlopeAspect([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string mapPath, [MarshalAs(UnmanagedType.BStr), In] string surfaceLayerPath, [In] IntPtr geometry, [Out] [MarshalAs(UnmanagedType.R8)] out double elevation, [Out] [MarshalAs(UnmanagedType.R8)] out double slopeRadians, [Out] [MarshalAs(UnmanagedType.R8)] out double slopePercent, [Out] [MarshalAs(UnmanagedType.R8)] out double aspectRadians);
    [PreserveSig]
    void QueryGroundElevation([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string mapPath, [In] IntPtr point, [MarshalAs(UnmanagedType.BStr), In] string groundID, [MarshalAs(UnmanagedType.VariantBool), In] bool applyExaggeration, [MarshalAs(UnmanagedType.R8), Out] out double heightInMeters);

    [PreserveSig]
    void SetSelectVisiblePoints([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string mapPath, [MarshalAs(UnmanagedType.BStr), In] string lasDatasetLayerPath, [MarshalAs(UnmanagedType.VariantBool), In] bool visiblePoints);
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool GetSelectVisiblePoints([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string mapPath, [MarshalAs(UnmanagedType.BStr), In] string lasDatasetLayerPath);
    [PreserveSig]
    void SetSelectableClassCodes([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string mapPath, [MarshalAs(UnmanagedType.BStr), In] string lasDatasetLayerPath, [In] int[] classCodes);
    [PreserveSig]
    int[] GetSelectableClassCodes([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string mapPath, [MarshalAs(UnmanagedType.BStr), In] string lasDatasetLayerPath);
  }
  #endregion
}
