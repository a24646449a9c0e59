using ArcGIS.Core.Internal;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// Finds the features that isolate the starting points from the rest of the network: the barriers that must close to cut them off.
  /// </summary>
  [EsriProvided]
  public class IsolationTracer : Tracer
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const string NAME = $"{nameof(IsolationTracer)}";

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IsolationTracer(TraceManager traceManager, UtilityNetwork utilityNetwork) : base(traceManager, utilityNetwork)
    {

    }

    /// <inheritdoc/>
    public override string Name => NAME;

    /// <inheritdoc/>
    public override IReadOnlyList<Result> Trace(TraceArgument traceArgument)
    {
      // This overload always runs synchronously.
      return Trace(traceArgument, ServiceSynchronizationType.Synchronous);
    }

    /// <inheritdoc/>
    public override IReadOnlyList<Result> Trace(TraceArgument traceArgument, ServiceSynchronizationType serviceSynchronizationType)
    {
      ThrowIfTraceArgumentIsInvalid(traceArgument);
      TraceUtil.ThrowIfResultTypeIsNotSupportedForTrace(traceArgument);
      return TraceManager.Trace(this, traceArgument, serviceSynchronizationType);
    }

    /// <inheritdoc/>
    public override void Export(Uri outputJsonPath, TraceArgument traceArgument, TraceExportOptions traceExportOptions)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(outputJsonPath, nameof(outputJsonPath));
      GeodatabaseUtil.ThrowIfArgumentIsNull(traceExportOptions, nameof(traceExportOptions));
      UtilityNetworkUtil.ThrowIfInvalidExportPath(outputJsonPath);
      // Runs after the path and options checks, so a null path or options is reported before any
      // argument error.
      ThrowIfTraceArgumentIsInvalid(traceArgument);
      // Export has its own result-type check, separate from the one Trace uses, so the two entry
      // points may accept different result types.
      TraceUtil.ThrowIfResultTypeIsNotSupportedForExport(traceArgument);
      TraceManager.Export(this, outputJsonPath, traceArgument, traceExportOptions);
    }

    /// <summary>
    /// Shared by Trace and Export so both apply the same argument rules.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ThrowIfTraceArgumentIsInvalid(TraceArgument traceArgument)
    {
      // An isolation trace is subnetwork based and needs a filter barrier (the isolating devices).
      TraceUtil.ThrowIfIsolationTraceArgumentIsInvalid(traceArgument, Name, UtilityNetwork.CurrentSchemaVersion);
      TraceUtil.ThrowIfUsingStoppingLocations(traceArgument);
      TraceUtil.ThrowIfUsingCircuitBasedTraceArgument(traceArgument, Name);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override TraceType TraceType => TraceType.Isolation;
  }
}
