using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
    /// <summary>
    /// Performs a shortest path trace that finds the shortest path between two junctions between the starting
    /// location and target location specified in the <see cref="TraceArgument"/>. The tracer runs against the
    /// <see cref="UtilityNetwork"/> and captures a list of features that it encountered along the way. Each feature
    /// in the list is enriched with a set of propagated values as it tracks down the network from each
    /// starting location to each target location. Also known as the "Trace Between" or "Locate Between" tool in Pro.
    /// </summary>
    /// <remarks>
    /// The results also contain statistics about each trace run (such as run-time duration, count of features
    /// returned, etc.) that can be captured and used for analysis and troubleshooting.
    /// <para>A valid trace is when a path has been found between the starting point and end point.</para>
    /// </remarks>
    [EsriProvided]
    [Obsolete("This class is deprecated at 3.7. Please use PathTracer to perform a shortest path trace.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ShortestPathTracer : Tracer
    {
        /// <summary>
        /// This value is returned by Name and is also passed to the export option checks below, so
        /// renaming it changes both the tracer's identity and what those checks receive.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const string NAME = "ShortestPathTracer";

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ShortestPathTracer(TraceManager traceManager, UtilityNetwork utilityNetwork)
            : base(traceManager, utilityNetwork)
        {
        }

        /// <summary>
        /// The <see cref="Name"/> of the tracer, which uniquely identifies it a trace.
        /// </summary>
        public override string Name => NAME;

        /// <summary>
        /// Performs a shortest path trace that computes a trace to find the shortest path through the network and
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
            // This overload only forwards with Synchronous, so every validation rule lives in the
            // two-argument overload and both entry points enforce the same checks.
            return Trace(traceArgument, ServiceSynchronizationType.Synchronous);
        }

        /// <summary>
        /// Asynchronously performs a shortest path trace that computes a trace to find the shortest path through the network and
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
            // The argument checks run before the result type check, and both run before
            // TraceManager is reached, so an invalid argument throws without starting a trace.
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
        /// <exception cref="InvalidOperationException">Invalid trace argument is used for shortest path trace. This could be
        /// because removed terminals, starting locations, barriers, or functions. Deleted barriers are not allowed as well.
        /// It could also be that ignore barriers or source logic is used. In addition, digitized direction, time-to-live parameter
        /// and subnetwork-based trace argument are not supported. Check <see cref="Tracer.Trace(TraceArgument)"/> for more
        /// information.</exception>
        /// <exception cref="NotSupportedException">Asynchronous flow direction is not supported for export. Valid options
        /// are Undefined, Upstream, and Downstream.</exception>
        /// <seealso cref="TraceArgument"/>
        public override void Export(Uri outputJsonPath, TraceArgument traceArgument, TraceExportOptions traceExportOptions)
        {
            // The null checks come first, so a null path or null options raises
            // ArgumentNullException naming that parameter before any path or argument validation
            // runs.
            GeodatabaseUtil.ThrowIfArgumentIsNull(outputJsonPath, nameof(outputJsonPath));
            GeodatabaseUtil.ThrowIfArgumentIsNull(traceExportOptions, nameof(traceExportOptions));

            // The output path is checked before the trace argument, so a call with both an
            // unusable path and an invalid argument fails on the path.
            UtilityNetworkUtil.ThrowIfInvalidExportPath(outputJsonPath);
            ThrowIfTraceArgumentIsInvalid(traceArgument);
            TraceUtil.ThrowIfResultTypeIsNotSupportedForExport(traceArgument);
            // This tracer refuses both flow directions and propagated values in the export
            // options. The other two tracers refuse fewer of these, so these two checks are
            // specific to shortest path exports.
            TraceUtil.ThrowIfIncludingFlowDirections(NAME, traceExportOptions);
            TraceUtil.ThrowIfIncludingPropagatedValues(NAME, traceExportOptions);

            // TraceManager.Export is reached only when every check above has passed.
            TraceManager.Export(this, outputJsonPath, traceArgument, traceExportOptions);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ThrowIfTraceArgumentIsInvalid(TraceArgument traceArgument)
        {
            // Trace and Export both call this, so a rule added here applies to both. Shortest path
            // uses its own argument validator rather than the general one, and it also rejects
            // digitized direction and circuit-based arguments.
            TraceUtil.ThrowIfShortestPathTraceArgumentIsInvalid(traceArgument, Name);
            TraceUtil.ThrowIfUsingDigitizedDirection(traceArgument);
            TraceUtil.ThrowIfUsingCircuitBasedTraceArgument(traceArgument, Name);
        }

        /// <summary>
        /// Paired with Name; each of the three tracers returns its own TraceType.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override TraceType TraceType => TraceType.ShortestPath;
    }
}
