/*
 * Plug-in cursor contract: advance with MoveNext, and read each row through GetCurrentRow as a
 * value array and a native geometry handle.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal.Data.PluginDatastore
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface IPluginCursorAdapter
  {
    bool MoveNext();
    void GetCurrentRow(out object[] arrayOfValues,out HandleRef geometryHandle);
  }
}
