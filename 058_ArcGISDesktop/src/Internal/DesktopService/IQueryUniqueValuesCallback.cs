/*
 * Declares progress notifications for a unique values query: a total count, and a generated count
 * with a flag telling whether the operation was cancelled.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  //
  // Zusammenfassung:
  //     Defines a message handler for query unique values
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("084FC34B-5679-4F0D-BDFA-46EC972CE4C9")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IQueryUniqueValuesCallback
  {
    void SetTotalCount(long count);

    void SetGeneratedValuesCount(long count, bool operationCancelled);
  }
}
