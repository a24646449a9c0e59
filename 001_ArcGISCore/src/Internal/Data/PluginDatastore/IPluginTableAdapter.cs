/*
 * Plug-in table contract: name, fields, geometry type as an int, extent and last-modified time; a
 * native row count where supported; Search filters by extent, where clause and object IDs, and
 * returns a cursor adapter.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal.Data.PluginDatastore
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface IPluginTableAdapter
  {
    string GetName();
    FieldInfo[] GetFields();
    int GetGeometryType();
    HandleRef GetExtent();
    IPluginCursorAdapter Search(System.IntPtr extentHandle, int[] selectedSubFields, string whereClause, long[] objectIDs);
    bool IsNativeRowCountSupported();
    long GetNativeRowCount();
    long GetLastModifiedTime();
  }
}
