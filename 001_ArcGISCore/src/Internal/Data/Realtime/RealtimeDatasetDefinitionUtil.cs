/*
 * Reads realtime and stream service dataset properties from a table definition's native handle.
 * Each getter runs its interop call through ServiceCall, which first validates the table
 * definition and then turns COM exceptions into geodatabase exceptions. The stream service
 * subclass uses the same handle and wrapper. It converts raw results into Uri and TimeSpan values,
 * with empty strings giving null.
 */
using ArcGIS.Core.Data;
using Error = ArcGIS.Core.Data.Exceptions.GeodatabaseExceptionUtil;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Core.Internal.Data.Realtime
{
  internal class RealtimeDatasetDefinitionUtil : IInternalRealtimeDatasetDefinition
  {
    protected TableDefinition _tableDef;

    internal RealtimeDatasetDefinitionUtil(TableDefinition tableDef)
    {
      if (tableDef == null)
        throw new InvalidOperationException("The table is in an invalid state.");

      var tabDefHandle = tableDef.Handle;
      _tableDef = tableDef;
    }

    IReadOnlyList<string> IInternalRealtimeDatasetDefinition.GetSupportedFilterFields()
    {
      // The interop result is copied into a List so that the read-only wrapper does not depend on
      // the returned sequence.
      return ServiceCall(() => Interop.RealtimeDatasetDefinition.RealtimeDatasetDefinition_GetSupportedFilterFields(_tableDef.Handle)).ToList().AsReadOnly();
    }

    String IInternalRealtimeDatasetDefinition.GetTrackIDField()
    {
      return ServiceCall(() => Interop.RealtimeDatasetDefinition.RealtimeDatasetDefinition_GetTrackIDField(_tableDef.Handle));
    }

    Boolean IInternalRealtimeDatasetDefinition.HasTrackIDField()
    {
      // Goes through the interface getter, so the same validation and exception translation apply;
      // a null or empty field name means no track ID field.
      return !String.IsNullOrEmpty(((IInternalRealtimeDatasetDefinition)this).GetTrackIDField());
    }

    TrackType IInternalRealtimeDatasetDefinition.GetTrackType()
    {
      return ServiceCall(() => Interop.RealtimeDatasetDefinition.RealtimeDatasetDefinition_GetTrackType(_tableDef.Handle));
    }

    protected T ServiceCall<T>(Func<T> f)
    {
      // Validation runs outside the try block, so any exception it raises is not translated.
      _tableDef.ValidateCall();

      try
      {
        return f();
      }
      catch (System.Runtime.InteropServices.COMException comEx)
      {
        // Only COM exceptions are translated; any other exception propagates unchanged.
        throw Error.TranslateException(comEx);
      }
    }

    protected void ServiceCall(Action f)
    {
      _tableDef.ValidateCall();

      try
      {
        f();
      }
      catch (System.Runtime.InteropServices.COMException comEx)
      {
        throw Error.TranslateException(comEx);
      }
    }
  }

  internal class StreamServiceDatasetDefinitionUtil : RealtimeDatasetDefinitionUtil, IInternalStreamServiceDatasetDefinition
  {
    internal StreamServiceDatasetDefinitionUtil(TableDefinition tableDef)
      : base(tableDef)
    { }

    Uri IInternalStreamServiceDatasetDefinition.GetArchiveFeatureServiceLayerURL()
    {
      var res = ServiceCall(() => Interop.StreamServiceDatasetDefinition.StreamServiceDatasetDefinition_GetArchiveFeatureServiceLayerURL(_tableDef.Handle));

      // A null or empty result gives null; a non-empty string that is not a valid absolute URI
      // makes the Uri constructor throw.
      if (!String.IsNullOrEmpty(res))
      {
        return new Uri(res);
      }

      return null;
    }

    TimeSpan IInternalStreamServiceDatasetDefinition.GetArchiveMaximumFeatureAge()
    {
      var res = ServiceCall(() => Interop.StreamServiceDatasetDefinition.StreamServiceDatasetDefinition_GetArchiveMaxmimumFeatureAge(_tableDef.Handle));

      // The raw value counts minutes, so 90 becomes 1 hour 30 minutes.
      return TimeSpan.FromMinutes((long)res);
    }

    TimeSpan IInternalStreamServiceDatasetDefinition.GetArchiveUpdateInterval()
    {
      var res = ServiceCall(() => Interop.StreamServiceDatasetDefinition.StreamServiceDatasetDefinition_GetArchiveUpdateInterval(_tableDef.Handle));

      // Here the raw value counts seconds, so 90 becomes 1 minute 30 seconds.
      return TimeSpan.FromSeconds((long)res);
    }

    Uri IInternalStreamServiceDatasetDefinition.GetRelatedFeatureServiceLayerURL()
    {
      var res = ServiceCall(() => Interop.StreamServiceDatasetDefinition.StreamServiceDatasetDefinition_GetRelatedFeatureServiceLayerURL(_tableDef.Handle));

      if (!String.IsNullOrEmpty(res))
      {
        return new Uri(res);
      }

      return null;
    }

    String IInternalStreamServiceDatasetDefinition.GetRelatedJoinField()
    {
      return ServiceCall(() => Interop.StreamServiceDatasetDefinition.StreamServiceDatasetDefinition_GetRelatedJoinField(_tableDef.Handle));
    }
  }
}
