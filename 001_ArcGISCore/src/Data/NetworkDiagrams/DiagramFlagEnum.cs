/*
 * Wraps a native diagram flag enumerator handle and yields one DiagramFlag per call to Next, until
 * the native side returns a zero feature handle, after which Next returns null.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using static ArcGIS.Core.Internal.Interop;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// Don't provide a public API for this insert enum.
  /// </summary>
  internal class DiagramFlagEnum : CoreObjectsBase
  {
    #region Overrides
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID() { return System.Guid.Empty; }
    #endregion

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramFlagEnum(IntPtr datasetHandle)
    {
      // A zero handle is rejected before Attach, so an instance built through this constructor
      // always holds a native handle.
      if (datasetHandle == IntPtr.Zero)
      {
        throw new ArgumentNullException("datasetHandle");
      }

      Attach(datasetHandle);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramFlagEnum()
    { }

    internal DiagramFlag Next()
    {
      ValidateCall();

      try
      {
        int diagramObjectID;
        NetworkDiagramFlagType flagType;

        // The flag type and diagram object ID come from the same native call as the feature
        // handle, and they are used only when that handle is non-zero.
        IntPtr featureHandle = ArcGIS.Core.Internal.Interop.DiagramFlagEnum.DiagramFlagEnum_Next(Handle, out flagType, out diagramObjectID);
        if (featureHandle == IntPtr.Zero)
        {
          return null;
        }

        return new DiagramFlag(diagramObjectID, flagType, featureHandle);
      }
      catch (COMException comEx)
      {
        // A native COMException is rethrown as a geodatabase exception.
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
    }
  }
}
