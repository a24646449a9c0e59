using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  /// <summary>
  /// The engine's table name and catalog path checks (the COM contract as 041's copy of the contracts
  /// declares it: its GUID and member order fix the native layout).
  /// </summary>
  [ComImport, Guid("03D57731-005E-40ED-A680-A28C7D0A05B8"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDatabaseSupportService
  {
    void ValidateTableName(string tablePath, [MarshalAs(UnmanagedType.BStr)] out string fixedTableName, [MarshalAs(UnmanagedType.I4)] out int errorCode);

    void ParseCatalogPath(string catalogPath, [MarshalAs(UnmanagedType.BStr)] out string databasePath, [MarshalAs(UnmanagedType.BStr)] out string featureDatasetName, [MarshalAs(UnmanagedType.BStr)] out string tableName);
  }
}
