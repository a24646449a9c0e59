using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// Represents a specialized trace and is the base class for running utility network traces.
  /// </summary>
  /// <remarks>
  /// Tracers expose a <see cref="Trace(TraceArgument)"/> method to run the trace.
  /// </remarks>
  public abstract class Tracer
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Tracer"/> class.
    /// </summary>
    /// <param name="traceManager">The trace manager.</param>
    /// <param name="utilityNetwork">The utility network.</param>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="traceManager"/> or <paramref name="utilityNetwork"/> is null.</exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Tracer(TraceManager traceManager, UtilityNetwork utilityNetwork)
    {
      // Both arguments are checked before either field is set, so a failed construction never
      // leaves a half-initialized tracer.
      if (traceManager == null)
      {
        throw new ArgumentNullException(nameof(traceManager));
      }
      if (utilityNetwork == null)
      {
        throw new ArgumentNullException(nameof(utilityNetwork));
      }

      _traceManager = traceManager;
      _utilityNetwork = utilityNetwork;
    }

    /// <summary>
    /// Unlike the internal constructor, this one sets no trace manager, so TraceManager stays null
    /// for tracers built this way and derived code must not rely on it.
    /// </summary>
    protected Tracer(UtilityNetwork utilityNetwork)
    {
      if (utilityNetwork == null)
      {
        throw new ArgumentNullException(nameof(utilityNetwork));
      }

      _utilityNetwork = utilityNetwork;
    }

    /// <summary>
    /// Not readonly but assigned only in the internal constructor; it is null when the protected
    /// constructor was used.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private TraceManager _traceManager;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal TraceManager TraceManager { get => _traceManager; }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private UtilityNetwork _utilityNetwork;
    /// <summary>
    /// Never null after construction, since both constructors reject a null network.
    /// </summary>
    public UtilityNetwork UtilityNetwork { get => _utilityNetwork; }

    /// <summary>
    /// Gets the name of the tracer.
    /// </summary>
    public abstract string Name { get; }

    /// <summary>
    /// Returns the <see cref="TraceType"/> of the tracer. The default is <c>Unknown</c>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual TraceType TraceType
    {
      // Derived tracers override this to report their own kind; Unknown is what a tracer reports
      // unless it overrides.
      get => TraceType.Unknown;
    }

    /// <summary>
    /// Runs a utility network trace.
    /// </summary>
    /// <param name="traceArgument">The trace configuration, starting locations, and barrier elements.</param>
    /// <returns>
    /// A collection of objects representing the results of the trace.
    /// </returns>
    public abstract IReadOnlyList<Result> Trace(TraceArgument traceArgument);

    /// <summary>
    /// Derived tracers must implement this overload as well, taking the same argument plus how the
    /// service is synchronized.
    /// </summary>
    public abstract IReadOnlyList<Result> Trace(TraceArgument traceArgument, ServiceSynchronizationType serviceSynchronizationType);

    /// <summary>
    /// Runs a network trace and writes the result as JSON to the path specified.
    /// </summary>
    /// <param name="outputJsonPath">The path to write the Json output to.</param>
    /// <param name="traceArgument">The starting locations, barrier elements, and configuration for the trace.</param>
    /// <param name="traceExportOptions">Options regarding how the result is to be written.</param>
    public abstract void Export(Uri outputJsonPath, TraceArgument traceArgument, TraceExportOptions traceExportOptions);

    /// <summary>
    /// Lets a tracer augment the trace configuration it needs to run.
    /// </summary>
    /// <param name="configuration">The configuration of the <see cref="TraceArgument"/> given by the user.</param>
    /// <remarks>
    /// The default implementation does not change the configuration.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void AugmentTraceConfigurationIfNecessary(TraceConfiguration configuration)
    {

    }
  }
}
