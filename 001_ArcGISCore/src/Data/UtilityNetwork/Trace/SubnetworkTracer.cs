using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
    /// <summary>
    /// Performs a subnetwork trace that computes a trace to find subnetworks and obtains a list of results, which
    /// are captured in <see cref="Result"/> objects. The tracer runs against the <see cref="UtilityNetwork"/> and returns
    /// a list of features that are observed along the way. This is useful for finding features that belong to the subnetwork.
    /// Also known as the "Trace Subnetwork" tool in Pro.
    /// </summary>
    /// <remarks>
    /// The results also contain statistics about each trace run (such as run-time duration, count of features
    /// returned, etc.) that can be captured and used for analysis and troubleshooting.
    /// <para>A valid trace is when one is able to traverse downstream to find the same subnetwork name
    /// assigned as it starts from the specific source or starting location passed in.</para>
    /// </remarks>
    [EsriProvided]
    public class SubnetworkTracer : Tracer
    {
        /// <summary>
        /// This value is returned by Name and is also passed to the argument validators, so
        /// renaming it changes what they receive.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const string NAME = "SubnetworkTracer";

        /// <summary>
        /// Holds the argument of the latest call on this instance that passed validation.
        /// AugmentTraceConfigurationIfNecessary reads it, and every call on the same instance
        /// overwrites it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private TraceArgument _traceArgument;

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SubnetworkTracer(TraceManager traceManager, UtilityNetwork utilityNetwork)
            : base(traceManager, utilityNetwork)
        {
        }

        /// <summary>
        /// The <see cref="Name"/> of the tracer, which uniquely identifies it a trace.
        /// </summary>
        public override string Name => NAME;

        /// <summary>
        /// Performs a subnetwork trace that computes a trace to find subnetworks and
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
            // This overload only forwards with Synchronous, so the null check, the validation and
            // the storing of the argument all happen in one place.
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
            // Null is rejected explicitly because the argument is stored below and later
            // dereferenced without a check in AugmentTraceConfigurationIfNecessary.
            GeodatabaseUtil.ThrowIfArgumentIsNull(traceArgument, nameof(traceArgument));

            ThrowIfTraceArgumentIsInvalid(traceArgument);
            TraceUtil.ThrowIfResultTypeIsNotSupportedForTrace(traceArgument);

            // The argument is assigned only after validation passes, so a call that throws leaves
            // the previous argument in place. It is set before TraceManager.Trace so anything
            // reading it during the trace sees this call's argument.
            _traceArgument = traceArgument;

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
        /// <exception cref="ArgumentNullException"><paramref name="outputJsonPath"/>, <paramref name="traceArgument"/>, 
        /// and <paramref name="traceExportOptions"/> should not be null.</exception>
        /// <exception cref="ArgumentException"><paramref name="outputJsonPath"/> should not be empty or can not be used
        /// for exporting.</exception>
        /// <seealso cref="TraceArgument"/>
        public override void Export(Uri outputJsonPath, TraceArgument traceArgument, TraceExportOptions traceExportOptions)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(outputJsonPath, nameof(outputJsonPath));
            // traceArgument is null-checked here as well, since Export stores it in the same field
            // that Trace uses.
            GeodatabaseUtil.ThrowIfArgumentIsNull(traceArgument, nameof(traceArgument));
            GeodatabaseUtil.ThrowIfArgumentIsNull(traceExportOptions, nameof(traceExportOptions));

            // The path is checked before the argument, so a bad path is reported first.
            UtilityNetworkUtil.ThrowIfInvalidExportPath(outputJsonPath);
            ThrowIfTraceArgumentIsInvalid(traceArgument);
            // No export option checks follow, so flow directions and propagated values are both
            // allowed for subnetwork exports.
            TraceUtil.ThrowIfResultTypeIsNotSupportedForExport(traceArgument);

            // As in Trace, the field is set only after every check passes and before TraceManager
            // is called.
            _traceArgument = traceArgument;
            TraceManager.Export(this, outputJsonPath, traceArgument, traceExportOptions);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ThrowIfTraceArgumentIsInvalid(TraceArgument traceArgument)
        {
            // Only the subnetwork-based validator runs here, not the general one the controller
            // tracer also uses. It receives the current schema version so its rules can depend on
            // the network's schema.
            TraceUtil.ThrowIfSubnetworkBasedTraceArgumentIsInvalid(traceArgument, Name, UtilityNetwork.CurrentSchemaVersion);
            TraceUtil.ThrowIfUsingDigitizedDirection(traceArgument);
            TraceUtil.ThrowIfUsingStoppingLocations(traceArgument);
            TraceUtil.ThrowIfUsingCircuitBasedTraceArgument(traceArgument, Name);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override TraceType TraceType => TraceType.Subnetwork;

        /// <summary>
        /// This relies on _traceArgument already being set by Trace or Export, since the field is
        /// dereferenced without a null check.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AugmentTraceConfigurationIfNecessary(TraceConfiguration configuration)
        {
            // When the stored argument names no subnetwork, the configuration's SubnetworkName is
            // left unchanged.
            if (_traceArgument.Subnetwork != null)
            {
                configuration.SubnetworkName = _traceArgument.Subnetwork.Name;
            }
        }
    }
}
