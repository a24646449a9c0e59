/*
 * Pulls diagram container elements one at a time from a native enumerator handle and wraps each as
 * a DiagramContainerElement, whose shape is built from the returned geometry handle. Callers call
 * Next until it returns null, and COM errors are translated into geodatabase exceptions.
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
  /// Container object for diagram container elements. Use the Next method to iterate over the elements in the container.
  /// </summary>
  /// <remarks>
  ///<para>New in version 3.7</para>
  /// </remarks>
  internal class DiagramContainerElementEnum : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramContainerElementEnum(IntPtr datasetHandle)
    {
      // A zero handle is refused here so this constructor never attaches an empty native object.
      if (datasetHandle == IntPtr.Zero)
        throw new ArgumentNullException("datasetHandle");

      Attach(datasetHandle);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramContainerElementEnum() { }

    internal DiagramContainerElement Next()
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

        IntPtr geomHandle = ArcGIS.Core.Internal.Interop.DiagramContainerElementEnum.DiagramContainerElementEnum_Next(
        Handle,
        out ID,
        out containerID,
        out objectID,
        out globalID,
        out associatedClassID,
        out associatedGlobalID);

        // A zero geometry handle is the only end marker: the other out values are ignored and null
        // is returned. Every element this method yields is therefore built with a non-zero
        // geometry handle.
        if (geomHandle == IntPtr.Zero)
          return null;

        return new DiagramContainerElement(ID, containerID, objectID, globalID, associatedClassID, associatedGlobalID,
           geomHandle);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }
  }
}
