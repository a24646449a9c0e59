/*
 * Describes one network data source connection for COM: its type, connection XML, location path,
 * portal and account names, credit-use values, and layer IDs. Strings go as BSTRs and the
 * associated layer IDs as a SAFEARRAY of 32-bit ints.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct NDDataSourceConnectionData
  {
    #region members for esriNetworkAnalysis.INDDataSourceConnectionData
    [MarshalAs(UnmanagedType.I4)]
    public int DataSourceType;
    [MarshalAs(UnmanagedType.BStr)]
    public string DataConnectionXml;
    [MarshalAs(UnmanagedType.BStr)]
    public string LocationPath;
    [MarshalAs(UnmanagedType.BStr)]
    public string PortalUrl;
    [MarshalAs(UnmanagedType.BStr)]
    public string UserName;
    [MarshalAs(UnmanagedType.BStr)]
    public string OrganizationName;
    /// <summary>
    /// A short rather than a bool, so this flag crosses as a two-byte integer.
    /// </summary>
    [MarshalAs(UnmanagedType.I2)]
    public short AnyAnalysisTypeConsumesCreditsFlag;
    [MarshalAs(UnmanagedType.U8)]
    public ulong SubsetOfCreditConsumingAnalysisTypesEncodedValue;
    public int SourceLayerID;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
    public int[] AssociatedLayerIDs;
    #endregion
  }
}
