using ArcGIS.Core.Data.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// Represents an object used to find connectivity in a utility network.
  /// </summary>
  /// <remarks>
  /// <para>Instances of this class are obtained by calling the <see cref="UtilityNetwork.GetTracer{T}()"/>
  /// method with a type of <see cref="ConnectedTracer"/> . </para>
  /// </remarks>
  /// <since>Core 3.0</since>
  [EsriProvided]
  public class ConnectedTracer : Tracer
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const string NAME = "ConnectedTracer";

    /// <summary>
    /// Intended for internal use only. Object should only be obtained by calling the
    /// <see cref="UtilityNetwork.GetTracer{T}"/> method on a <see cref="UtilityNetwork"/> object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal ConnectedTracer(TraceManager traceManager, UtilityNetwork utilityNetwork)
      : base(traceManager, utilityNetwork)
    {
    }

    /// <inheritdoc/>
    public override string Name
    {
      get
      {
        return NAME;
      }
    }

    /// <inheritdoc/>
    public override IReadOnlyList<Result> Trace(TraceArgument traceArgument)
    {
      return Trace(traceArgument, ServiceSynchronizationType.Synchronous);
    }

    /// <inheritdoc/>
    public override IReadOnlyList<Result> Trace(
      TraceArgument traceArgument, ServiceSynchronizationType serviceSynchronizationType)
    {
      // sanity checks
      ThrowIfTraceArgumentIsInvalid(traceArgument);
      // This runs after the argument checks, so argument errors are reported before an unsupported
      // result type is.
      TraceUtil.ThrowIfResultTypeIsNotSupportedForTrace(traceArgument);

      return this.TraceManager.Trace(this, traceArgument, serviceSynchronizationType);
    }

    /// <inheritdoc/>
    public override void Export(
      Uri outputJsonPath, TraceArgument traceArgument, TraceExportOptions traceExportOptions)
    {
      // sanity checks
      GeodatabaseUtil.ThrowIfArgumentIsNull(outputJsonPath, nameof(outputJsonPath));
      GeodatabaseUtil.ThrowIfArgumentIsNull(traceExportOptions, nameof(traceExportOptions));
      // The output path is checked before the trace argument, so a bad path is reported first.
      UtilityNetworkUtil.ThrowIfInvalidExportPath(outputJsonPath);
      ThrowIfTraceArgumentIsInvalid(traceArgument);
      // Export has its own set of allowed result types, checked separately from the set allowed
      // for Trace.
      TraceUtil.ThrowIfResultTypeIsNotSupportedForExport(traceArgument);
      // A connected trace cannot export flow directions or propagated values. Either option throws
      // before the export starts.
      TraceUtil.ThrowIfIncludingFlowDirections(NAME, traceExportOptions);
      TraceUtil.ThrowIfIncludingPropagatedValues(NAME, traceExportOptions);

      this.TraceManager.Export(this, outputJsonPath, traceArgument, traceExportOptions);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ThrowIfTraceArgumentIsInvalid(TraceArgument traceArgument)
    {
      // sanity checks
      TraceUtil.ThrowIfTraceArgumentIsInvalid(traceArgument, Name);
      TraceUtil.ThrowIfUsingDigitizedDirection(traceArgument);
      // A connected trace takes no stopping locations, no digitized direction and no circuit. Each
      // is rejected up front rather than passed to the trace manager.
      TraceUtil.ThrowIfUsingStoppingLocations(traceArgument);
      TraceUtil.ThrowIfUsingCircuitBasedTraceArgument(traceArgument, Name);
    }

    #region internal only stuff

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override TraceType TraceType
    {
      get
      {
        return TraceType.Connected;
      }
    }

    #endregion
  }
}
