using ArcGIS.Core.Data.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// Represents an object used to traverse the downstream topology in a utility network.
  /// </summary>
  /// <remarks>
  /// <para>Instances of this class are obtained by calling the <see cref="UtilityNetwork.GetTracer{T}()"/>
  /// method with a type of <see cref="DownstreamTracer"/> .</para>
  /// </remarks>
  /// <since>Core 3.0</since>
  [EsriProvided]
  public class DownstreamTracer : Tracer
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const string NAME = "DownstreamTracer";

    /// <summary>
    /// Intended for internal use only. Object should only be obtained by calling the
    /// <see cref="UtilityNetwork.GetTracer{T}"/> method on a <see cref="UtilityNetwork"/> object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DownstreamTracer(TraceManager traceManager, UtilityNetwork utilityNetwork)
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
      UtilityNetworkUtil.ThrowIfInvalidExportPath(outputJsonPath);
      ThrowIfTraceArgumentIsInvalid(traceArgument);
      // Export has its own set of allowed result types. The export options themselves are not
      // restricted, so flow directions and propagated values may be included.
      TraceUtil.ThrowIfResultTypeIsNotSupportedForExport(traceArgument);

      this.TraceManager.Export(this, outputJsonPath, traceArgument, traceExportOptions);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ThrowIfTraceArgumentIsInvalid(TraceArgument traceArgument)
    {
      // sanity checks
      TraceUtil.ThrowIfTraceArgumentIsInvalid(traceArgument, Name);
      // Subnetwork rules are checked against the network's current schema version. The same
      // argument can pass on one schema version and fail on another.
      TraceUtil.ThrowIfSubnetworkBasedTraceArgumentIsInvalid(
        traceArgument, Name, this.UtilityNetwork.CurrentSchemaVersion);
      // A downstream trace accepts neither stopping locations nor a circuit. Both are rejected
      // before the trace manager is called.
      TraceUtil.ThrowIfUsingStoppingLocations(traceArgument);
      TraceUtil.ThrowIfUsingCircuitBasedTraceArgument(traceArgument, Name);
    }

    #region internal only stuff

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override TraceType TraceType
    {
      get
      {
        return TraceType.Downstream;
      }
    }

    #endregion
  }
}
