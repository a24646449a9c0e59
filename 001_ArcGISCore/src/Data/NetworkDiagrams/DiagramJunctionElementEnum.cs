/*
 * Wraps a native junction element enumerator handle and turns each result of the native Next call
 * into a DiagramJunctionElement. Next returns null once the native call returns a zero geometry
 * handle, which marks the end of the sequence. To read every junction, call Next until it returns
 * null.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using static ArcGIS.Core.Internal.Interop;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// Don't provide a public API for this insert enum.
  /// </summary>
  internal class DiagramJunctionElementEnum : CoreObjectsBase
  {
    #region Overrides
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID() { return System.Guid.Empty; }
    #endregion

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramJunctionElementEnum(IntPtr datasetHandle)
    {
      if (datasetHandle == IntPtr.Zero)
      {
        throw new ArgumentNullException("datasetHandle");
      }

      Attach(datasetHandle);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramJunctionElementEnum()
    { }

    internal DiagramJunctionElement Next()
    {
      ValidateCall();

      try
      {
        long objectID;
        Guid globalID, assGlobalID;
        int ID, containerID, assClassID;
        double rotation;

        // One native call fills the identifiers, the association fields and the rotation through
        // out parameters, and returns the geometry handle separately.
        IntPtr geometryHandle = ArcGIS.Core.Internal.Interop.DiagramJunctionElementEnum.DiagramJunctionElementEnum_Next(
          Handle, out ID, out containerID, out objectID, out globalID,
          out assClassID, out assGlobalID, out rotation);
        if (geometryHandle == IntPtr.Zero)
        {
          return null;
        }

        // The geometry handle and identifiers go to the DiagramElement base through the junction
        // constructor, and the rotation is stored on the junction itself.
        return  new DiagramJunctionElement(ID, containerID, objectID, globalID, assClassID, assGlobalID,
          geometryHandle, rotation);
      }
      catch (COMException comEx)
      {
        // A native COMException is translated, so this method never lets a raw COMException
        // escape.
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
    }
  }
}
