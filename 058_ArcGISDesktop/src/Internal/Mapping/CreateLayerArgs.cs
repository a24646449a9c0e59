/*
 * Struct of layer creation arguments: repository ID, map and parent layer URIs, insertion index,
 * name, type enforcement, two native property sets and option fields. Its strings cross as BSTRs
 * and its three bools as VARIANT_BOOLs.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal struct CreateLayerArgs
  {
    public int repositoryID;

    [MarshalAs(UnmanagedType.BStr)]
    public string mapURI;

    [MarshalAs(UnmanagedType.BStr)]
    public string parentLayerURI;

    public int insertIndex;

    [MarshalAs(UnmanagedType.BStr)]
    public string layerName;

    public AddDataTypeEnforcement typeEnforcement;

    public DesktopService.INativePropertySet LayerCreationParameters;

    [MarshalAs(UnmanagedType.VariantBool)]
    public bool includeAssociatedLayers;

    [MarshalAs(UnmanagedType.BStr)]
    public string layerCreateHint;

    [MarshalAs(UnmanagedType.VariantBool)]
    public bool autoGroup;

    /// <summary>
    /// autoZoomOnLayerAdded is an int, unlike the bool fields around it.
    /// </summary>
    public int autoZoomOnLayerAdded;

    public AddDataServiceType serviceConnectionTypeToCreate;

    public DesktopService.INativePropertySet customParameters;

    [MarshalAs(UnmanagedType.VariantBool)]
    public bool keepInstanceId;
  }
}
