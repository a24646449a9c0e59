using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.UtilityNetwork.Telecom;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// Represents an object used to find circuits in a telecommunication network.
  /// </summary>
  /// <remarks>
  /// <para>Instances of this class are obtained by calling the <see cref="UtilityNetwork.GetTracer{T}()"/>
  /// method with a type of <see cref="CircuitTracer"/> .</para>
  /// </remarks>
  /// <since>Core 3.0</since>
  [EsriProvided]
  public sealed class CircuitTracer : Tracer
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const string NAME = "CircuitTracer";

    [EditorBrowsable(EditorBrowsableState.Never)]
    private TraceArgument _traceArgument;

    /// <summary>
    /// Intended for internal use only. Object should only be obtained by calling the
    /// <see cref="UtilityNetwork.GetTracer{T}"/> method on a <see cref="UtilityNetwork"/> object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal CircuitTracer(TraceManager traceManager, UtilityNetwork utilityNetwork)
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
      // An undefined synchronization value is rejected before _traceArgument is overwritten, so a
      // failed call leaves the stored argument unchanged.
      GeodatabaseUtil.ThrowIfEnumIsInvalid(typeof(ServiceSynchronizationType), serviceSynchronizationType);

      // set this so we have it available in augment
      _traceArgument = traceArgument;

      return this.TraceManager.Trace(this, traceArgument, serviceSynchronizationType);
    }

    /// <inheritdoc/>
    public override void Export(
      Uri outputJsonPath, TraceArgument traceArgument, TraceExportOptions traceExportOptions)
    {
      // sanity checks
      GeodatabaseUtil.ThrowIfArgumentIsNull(outputJsonPath, nameof(outputJsonPath));
      GeodatabaseUtil.ThrowIfArgumentIsNull(traceExportOptions, nameof(traceExportOptions));
      ThrowIfTraceArgumentIsInvalid(traceArgument);
      // A circuit export cannot include flow directions or propagated values. Both are rejected
      // before anything is stored or written.
      TraceUtil.ThrowIfIncludingFlowDirections(NAME, traceExportOptions);
      TraceUtil.ThrowIfIncludingPropagatedValues(NAME, traceExportOptions);

      // set this so we have it available in augment
      _traceArgument = traceArgument;

      this.TraceManager.Export(this, outputJsonPath, traceArgument, traceExportOptions);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ThrowIfTraceArgumentIsInvalid(TraceArgument traceArgument)
    {
      // sanity checks
      TraceUtil.ThrowIfTraceArgumentIsInvalid(traceArgument, Name);
      TraceUtil.ThrowIfUsingDigitizedDirection(traceArgument);

      // circuit based operations require a few items
      if (traceArgument.Circuit == null)
      {
        // A circuit alone is enough. Without one, a null or empty StartingLocations list is
        // rejected. An argument with both a circuit and starting locations passes this check.
        if (traceArgument.StartingLocations == null || traceArgument.StartingLocations.Count == 0)
        {
          throw new ArgumentException("The TraceArgument must be constructed using a circuit or starting locations.");
        }
      }

      // circuit requires telecommunications
      if (traceArgument.Configuration == null ||
        !(traceArgument.Configuration.DomainNetwork is TelecomDomainNetwork))
      {
        // A null Configuration gets the same message as a configuration whose domain network is
        // not telecom.
        throw new ArgumentException("The TraceArgument must have a TraceConfiguration using a TelecomDomainNetwork.");
      }
    }

    #region internal only stuff

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override TraceType TraceType
    {
      get
      {
        return TraceType.Circuit;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void AugmentTraceConfigurationIfNecessary(TraceConfiguration configuration)
    {
      // This reads the argument stored by the most recent Trace or Export call on this instance,
      // so it must run after one of them.
      if (_traceArgument.Circuit != null)
      {
        // The circuit is validated before its name is copied into the configuration. Without a
        // circuit, CircuitName is left as it was and the starting locations drive the trace.
        _traceArgument.Circuit.ValidateCall();
        configuration.CircuitName = _traceArgument.Circuit.GetName();
      }
    }

    #endregion
  }
}
