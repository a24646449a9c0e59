/*
 * Validates upstream trace requests against a utility network and hands each valid one to the
 * shared TraceManager, passing itself so the manager knows which tracer made the call. Both Trace
 * overloads and Export run the same argument checks in ThrowIfTraceArgumentIsInvalid before
 * anything is delegated. Trace and Export then each add their own result-type check.
 */
using ArcGIS.Core.Internal;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// The class to upstream trace and produce valid results from a utility network.
  /// </summary>
  [EsriProvided]
  public class UpstreamTracer : Tracer
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const string NAME = $"{nameof(UpstreamTracer)}";

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal UpstreamTracer(TraceManager traceManager, UtilityNetwork utilityNetwork) : base(traceManager, utilityNetwork)
    {

    }

    /// <inheritdoc/>
    public override string Name => NAME;

    /// <inheritdoc/>
    public override IReadOnlyList<Result> Trace(TraceArgument traceArgument)
    {
      // Defaults to synchronous service synchronization, so both overloads go through the same
      // checks.
      return Trace(traceArgument, ServiceSynchronizationType.Synchronous);
    }

    /// <inheritdoc/>
    public override IReadOnlyList<Result> Trace(TraceArgument traceArgument, ServiceSynchronizationType serviceSynchronizationType)
    {
      // Every check runs before the call to the manager, so an invalid argument throws before any
      // trace starts.
      ThrowIfTraceArgumentIsInvalid(traceArgument);
      TraceUtil.ThrowIfResultTypeIsNotSupportedForTrace(traceArgument);
      return TraceManager.Trace(this, traceArgument, serviceSynchronizationType);
    }

    /// <inheritdoc/>
    public override void Export(Uri outputJsonPath, TraceArgument traceArgument, TraceExportOptions traceExportOptions)
    {
      // Null checks on the path and options come before the path itself is validated.
      GeodatabaseUtil.ThrowIfArgumentIsNull(outputJsonPath, nameof(outputJsonPath));
      GeodatabaseUtil.ThrowIfArgumentIsNull(traceExportOptions, nameof(traceExportOptions));
      UtilityNetworkUtil.ThrowIfInvalidExportPath(outputJsonPath);
      ThrowIfTraceArgumentIsInvalid(traceArgument);
      // Export uses its own result-type check, separate from the one Trace uses.
      TraceUtil.ThrowIfResultTypeIsNotSupportedForExport(traceArgument);
      TraceManager.Export(this, outputJsonPath, traceArgument, traceExportOptions);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ThrowIfTraceArgumentIsInvalid(TraceArgument traceArgument)
    {
      TraceUtil.ThrowIfTraceArgumentIsInvalid(traceArgument, Name);
      // Subnetwork checks take the network's current schema version, so the same argument can pass
      // on one schema version and fail on another.
      TraceUtil.ThrowIfSubnetworkBasedTraceArgumentIsInvalid(traceArgument, Name, UtilityNetwork.CurrentSchemaVersion);
      // Stopping locations and circuit-based arguments are rejected for this trace.
      TraceUtil.ThrowIfUsingStoppingLocations(traceArgument);
      TraceUtil.ThrowIfUsingCircuitBasedTraceArgument(traceArgument, Name);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override TraceType TraceType => TraceType.Upstream;
  }
}
