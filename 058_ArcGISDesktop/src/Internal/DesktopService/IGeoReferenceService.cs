namespace ArcGIS.Desktop.Internal.DesktopService
{
  using ESRI.ArcGIS.ItemIndex;
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region Automatically generated. Do NOT edit - refer to header.nref 
  [ComImport, Guid("0E364676-C945-4995-82C1-BC0ED9A1B53E"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IGeoReferenceService
  {
    [PreserveSig]
    void ImportControlPoints(LayerInfo layerInfo, string filePath);
    [PreserveSig]
    void MoveToDisplay(LayerInfo layerInfo, double x, double y, double z, WKSPointZ origin);
    [PreserveSig]
    void Move(LayerInfo layerInfo, double x, double y, double z, WKSPointZ origin);
    [PreserveSig]
    void Scale(LayerInfo layerInfo, double scale, WKSPointZ origin);
    [PreserveSig]
    void Rotate(LayerInfo layerInfo, double angle, WKSPointZ origin);
    [PreserveSig]
    void Apply(LayerInfo layerInfo, WKSPointZ from1, WKSPointZ from2, WKSPointZ to1, WKSPointZ to2);
    [PreserveSig]
    void Reset(LayerInfo layerInfo);
    [PreserveSig]
    void Transform(LayerInfo layerInfo, RSTProperties rstProperties);
    [PreserveSig]
    void Save(LayerInfo layerInfo);
    [PreserveSig]
    void SaveToWorkspace(LayerInfo layerInfo);
    [PreserveSig]
    void SaveAs(LayerInfo layerInfo, string filePath);
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.BStr)]
    string SessionInformation(LayerInfo layerInfo);
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool IsExtentInvalidPerSpatialReference(LayerInfo layerInfo);
    [PreserveSig]
    void EnsureValidSpatialReference(LayerInfo layerInfo);
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool IsDefaultBIMSpatialReference(LayerInfo layerInfo);
    [PreserveSig]
    double[] GetCurrentTransformationFromItemInfo(ItemInfoValue itemInfo);
    [PreserveSig]
    void UpdateTransformationOnItemInfo(ItemInfoValue itemInfo, GeoreferenceOutputFormat outputFormat, RSTProperties rstProperties);

    [PreserveSig]
    void RefreshLayer(LayerInfo layerInfo);
  }
  #endregion
}
