using ArcGIS.Core.Internal;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// Finds the loops (closed circuits of connectivity) in the network that can be reached from the starting points.
  /// </summary>
  [EsriProvided]
  public class LoopsTracer : Tracer
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const string NAME = $"{nameof(LoopsTracer)}";

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal LoopsTracer(TraceManager traceManager, UtilityNetwork utilityNetwork) : base(traceManager, utilityNetwork)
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
      TraceUtil.ThrowIfTraceArgumentIsInvalid(traceArgument, Name);
      // Like a connected trace, a loops trace follows connectivity from its starting points: it
      // takes no digitized direction, no stopping locations and no circuit.
      TraceUtil.ThrowIfUsingDigitizedDirection(traceArgument);
      TraceUtil.ThrowIfUsingStoppingLocations(traceArgument);
      TraceUtil.ThrowIfUsingCircuitBasedTraceArgument(traceArgument, Name);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override TraceType TraceType => TraceType.Loops;
  }
}
