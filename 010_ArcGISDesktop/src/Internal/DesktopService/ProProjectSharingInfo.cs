using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// How a project is shared on the portal when the engine's project service creates or
  /// establishes it there (IProjectService.CreateProProject, EstablishProProject): its name,
  /// summary and tags, the folder (by ID or name), the local file, and whom it is shared with.
  /// A record of the engine's interface: declarations only.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct ProProjectSharingInfo
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string name;
    [MarshalAs(UnmanagedType.BStr)]
    public string summary;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] tags;
    [MarshalAs(UnmanagedType.BStr)]
    public string folderID;
    [MarshalAs(UnmanagedType.BStr)]
    public string folderName;
    [MarshalAs(UnmanagedType.BStr)]
    public string filePath;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool shareToEveryone;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool shareToOrganization;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] groupIDs;
  }
}
