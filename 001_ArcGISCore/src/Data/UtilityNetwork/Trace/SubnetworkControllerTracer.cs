using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
    /// <summary>
    /// Performs a subnetwork controller trace to retrieve all the upstream controller features from features
    /// given initial starting points. Trace type for the subnetwork controller is up until the point where
    /// you would normally perform a subnetwork update (in subnetwork-aware model). It will stop beyond a
    /// source if the source is marked with a subnetwork attribute and if there is a controller present in the
    /// same upstream direction. Subnetwork controller tracer runs against the <see cref="UtilityNetwork"/>
    /// and returns a list of features that a subnetwork update would be run from. Also known as the
    /// "Trace Upstream Subnetwork Controllers" tool in Pro.
    /// </summary>
    /// <remarks>
    /// The results also contain statistics about each trace run (such as run-time duration, count of features
    /// returned, etc.) that can be captured and used for analysis and troubleshooting.
    /// <para>A valid trace is when a subnetwork can be found or are at the top of the upstream direction
    /// (where the source is the only device that has a subnetwork attribute marked).</para>
    /// </remarks>
    [EsriProvided]
    public class SubnetworkControllerTracer : Tracer
    {
        /// <summary>
        /// This value is returned by Name and is also passed to the argument and export checks, so
        /// renaming it changes what those checks receive.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const string NAME = "SubnetworkControllerTracer";

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SubnetworkControllerTracer(TraceManager traceManager, UtilityNetwork utilityNetwork)
            : base(traceManager, utilityNetwork)
        {
        }

        /// <summary>
        /// The <see cref="Name"/> of the tracer, which uniquely identifies it a trace.
        /// </summary>
        public override string Name => NAME;

        /// <summary>
        /// Performs an upstream subnetwork trace that computes a trace to find subnetworks and
        /// obtains a list of results, which are captured in <see cref="Result"/> objects.
        /// </summary>
        /// <param name="traceArgument">A <see cref="TraceArgument"/> object containing trace parameters.</param>
        /// <returns>A list of trace <see cref="Result"/> objects.</returns>
        /// <remarks>See the summary in <see cref="Tracer"/> for more information on the parameters as well as the order of
        /// execution in which a trace is computed.
        /// </remarks>
        /// <seealso cref="TraceArgument"/>
        public override IReadOnlyList<Result> Trace(TraceArgument traceArgument)
        {
            // This overload only forwards with Synchronous, so all validation stays in the
            // two-argument overload.
            return Trace(traceArgument, ServiceSynchronizationType.Synchronous);
        }

        /// <summary>
        /// Asynchronously performs a subnetwork trace that computes a trace to find subnetworks and
        /// obtains a list of results, which are captured in <see cref="Result"/> objects.
        /// </summary>
        /// <param name="traceArgument">A <see cref="TraceArgument"/> object containing trace parameters.</param>
        /// <param name="serviceSynchronizationType">A <see cref="ServiceSynchronizationType"/> object containing flag
        /// to be filled with a value indicating what service synchronization approach is going to be used.</param>
        /// <returns>A list of trace <see cref="Result"/> objects.</returns>
        /// <remarks>See the summary in <see cref="Tracer"/> for more information on the parameters as well as the order of
        /// execution in which a trace is computed.
        /// </remarks>
        /// <seealso cref="TraceArgument"/>
        public override IReadOnlyList<Result> Trace(TraceArgument traceArgument, ServiceSynchronizationType serviceSynchronizationType)
        {
            // Validation runs before TraceManager.Trace, so an invalid argument or unsupported
            // result type throws before any trace is started.
            ThrowIfTraceArgumentIsInvalid(traceArgument);
            TraceUtil.ThrowIfResultTypeIsNotSupportedForTrace(traceArgument);

            return TraceManager.Trace(this, traceArgument, serviceSynchronizationType);
        }

        /// <summary>
        /// Exports the trace results out to a JSON file on disk.
        /// </summary>
        /// <param name="outputJsonPath">The file path of the output JSON file.</param>
        /// <param name="traceArgument">A <see cref="TraceArgument"/> object containing trace parameters.</param>
        /// <param name="traceExportOptions">A <see cref="TraceExportOptions"/> that can be set to control the types
        /// of information exported. This can include visitation flow direction, propagated value information, and
        /// arcade expressions.</param>
        /// <exception cref="ArgumentNullException"><paramref name="outputJsonPath"/> and <paramref name="traceExportOptions"/>
        /// should not be null.</exception>
        /// <exception cref="ArgumentException"><paramref name="outputJsonPath"/> should not be empty or can not be used
        /// for exporting.</exception>
        /// <seealso cref="TraceArgument"/>
        public override void Export(Uri outputJsonPath, TraceArgument traceArgument, TraceExportOptions traceExportOptions)
        {
            // The null checks come first, so a null path or null options raises
            // ArgumentNullException for that parameter before path or argument validation runs.
            GeodatabaseUtil.ThrowIfArgumentIsNull(outputJsonPath, nameof(outputJsonPath));
            GeodatabaseUtil.ThrowIfArgumentIsNull(traceExportOptions, nameof(traceExportOptions));

            // The path is checked before the trace argument, so a bad path is reported even when
            // the argument is also invalid.
            UtilityNetworkUtil.ThrowIfInvalidExportPath(outputJsonPath);
            ThrowIfTraceArgumentIsInvalid(traceArgument);
            TraceUtil.ThrowIfResultTypeIsNotSupportedForExport(traceArgument);
            // Only flow directions are refused for this tracer's exports. Propagated values are
            // allowed here, unlike in the shortest path tracer.
            TraceUtil.ThrowIfIncludingFlowDirections(NAME, traceExportOptions);

            TraceManager.Export(this, outputJsonPath, traceArgument, traceExportOptions);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ThrowIfTraceArgumentIsInvalid(TraceArgument traceArgument)
        {
            // The general argument validator runs first. The subnetwork-based one then receives
            // the network's current schema version, so its rules can depend on the schema of the
            // network being traced. Stopping locations and circuit-based arguments are rejected as
            // well.
            TraceUtil.ThrowIfTraceArgumentIsInvalid(traceArgument, Name);
            TraceUtil.ThrowIfUsingDigitizedDirection(traceArgument);
            TraceUtil.ThrowIfSubnetworkBasedTraceArgumentIsInvalid(traceArgument, Name, UtilityNetwork.CurrentSchemaVersion);
            TraceUtil.ThrowIfUsingStoppingLocations(traceArgument);
            TraceUtil.ThrowIfUsingCircuitBasedTraceArgument(traceArgument, Name);
        }

        /// <summary>
        /// Paired with Name; each of the three tracers returns its own TraceType.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override TraceType TraceType => TraceType.SubnetworkController;
    }
}
