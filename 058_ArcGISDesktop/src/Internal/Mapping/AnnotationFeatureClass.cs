/*
 * Declares a four-value sync hint and a COM-visible argument record for updating a map member's
 * data source. The record is thirteen strings, and each is marshaled as a BSTR.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum SyncHint
  {
    CreateNew = 0,
    OpenExisting = 1,
    UpdateExisting = 2,
    SyncNone = 3
  }

  /// <summary>
  /// Sequential keeps the fields in declaration order and Pack = 1 removes padding, so each field
  /// is one BSTR pointer directly after the last. Reordering the fields changes what unmanaged
  /// readers get.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), ComVisible(true)]
  public struct UpdateDatasourceArgs
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string mapPath;
    [MarshalAs(UnmanagedType.BStr)]
    public string cimPath;
    [MarshalAs(UnmanagedType.BStr)]
    public string newDataConnectionXML;
    [MarshalAs(UnmanagedType.BStr)]
    public string currentWorkspaceConnection;
    [MarshalAs(UnmanagedType.BStr)]
    public string currentDatasetName;
    [MarshalAs(UnmanagedType.BStr)]
    public string currentParentDatasetName;
    [MarshalAs(UnmanagedType.BStr)]
    public string updatedWorkspaceConnection;
    [MarshalAs(UnmanagedType.BStr)]
    public string updatedDatasetName;
    [MarshalAs(UnmanagedType.BStr)]
    public string updatedParentDatasetName;
    [MarshalAs(UnmanagedType.BStr)]
    public string currentDataConnectionXML;
    [MarshalAs(UnmanagedType.BStr)]
    public string sourceUri;
    [MarshalAs(UnmanagedType.BStr)]
    public string sourcePortalUrl;
    [MarshalAs(UnmanagedType.BStr)]
    public string mapMemberXML;
  }
}
