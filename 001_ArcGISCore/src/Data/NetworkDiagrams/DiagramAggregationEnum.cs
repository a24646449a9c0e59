/*
 * Wraps a native enumerator handle and turns each native record into a DiagramAggregation. The
 * handle is attached in the constructor, and callers then call Next repeatedly until it returns
 * null.
 */
using ArcGIS.Core.Data.Exceptions;
using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using Diag = System.Diagnostics;
using System.ComponentModel;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  internal class DiagramAggregationEnum : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramAggregationEnum(IntPtr datasetHandle)
    {
      // A zero handle is refused here so this constructor never attaches an empty native object.
      if (datasetHandle == IntPtr.Zero)
        throw new ArgumentNullException("datasetHandle");

      Attach(datasetHandle);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramAggregationEnum() { }

    #region Methods

    internal DiagramAggregation Next()
    {
      ValidateCall();

      try
      {
        Guid associatedGlobalID;
        int aggregatedID;
        int associatedSourceID;
        NetworkDiagramAggregationType aggregationType;

        ArcGIS.Core.Internal.Interop.DiagramAggregationEnum.DiagramAggregationEnum_Next(
        Handle,
        out aggregatedID,
        out aggregationType,
        out associatedSourceID,
        out associatedGlobalID
        );

        // An element ID of zero together with a source ID of zero marks the end of the
        // enumeration. For example, (0, type, 0, any GUID) yields null, while (0, type, 5, ...)
        // still produces an aggregation.
        if (aggregatedID == 0 && associatedSourceID == 0)
          return null;

        var result = new DiagramAggregation(aggregatedID, aggregationType, associatedSourceID, associatedGlobalID);

        return result;
      }
      catch (COMException ex)
      {
        // COM failures from the native call are rethrown as geodatabase exceptions rather than as
        // a raw COMException.
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    #endregion
  }
}
