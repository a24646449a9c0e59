/*
 * Reads diagram edge elements from a native enumerator handle, one per Next call, and wraps each
 * as a DiagramEdgeElement. Each element carries the edge's from and to element IDs alongside the
 * common element fields. Next returns null at the end, and COM errors become geodatabase
 * exceptions.
 */
using ArcGIS.Core.Data.Exceptions;
using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using Diag = System.Diagnostics;
using System.ComponentModel;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// Container object for diagram edge elements. Use the Next method to iterate over the elements in the container.
  /// </summary>
  /// <remarks>
  ///<para>New in version 3.7</para>
  /// </remarks>
  internal class DiagramEdgeElementEnum : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramEdgeElementEnum(IntPtr datasetHandle)
    {
      // A zero handle is refused here so this constructor never attaches an empty native object.
      if (datasetHandle == IntPtr.Zero)
        throw new ArgumentNullException("datasetHandle");

      Attach(datasetHandle);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramEdgeElementEnum() { }

    internal DiagramEdgeElement Next()
    {
      ValidateCall();

      try
      {
        long objectID;
        Guid globalID;
        int ID;
        int containerID;
        int associatedClassID;
        Guid associatedGlobalID;
        int fromID;
        int toID;

        IntPtr geomHandle = ArcGIS.Core.Internal.Interop.DiagramEdgeElementEnum.DiagramEdgeElementEnum_Next(
          Handle,
          out ID,
          out containerID,
          out objectID,
          out globalID,
          out associatedClassID,
          out associatedGlobalID,
          out fromID,
          out toID);

        // The end of the enumeration is signalled only by a zero geometry handle, not by the IDs.
        // When that happens, the from and to IDs read in the same call are discarded.
        if (geomHandle == IntPtr.Zero)
          return null;

        return new DiagramEdgeElement(ID, containerID, objectID, globalID,
          associatedClassID, associatedGlobalID, geomHandle, fromID, toID);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }
  }
}
