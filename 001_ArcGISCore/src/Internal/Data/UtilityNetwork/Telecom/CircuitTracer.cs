using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Data.UtilityNetwork.Trace;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// A specialized trace for discovering circuit paths.
	/// </summary>
	[EsriProvided]
	public sealed class CircuitTracer : Tracer
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const string NAME = "CircuitTracer";

		/// <summary>
		/// Set by Trace and Export before the call into TraceManager, and read later by
		/// AugmentTraceConfigurationIfNecessary. It holds the last argument used, so concurrent
		/// calls on one tracer would overwrite each other.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private TraceArgument _traceArgument;

		#region Internal methods (not CLS-compliant)

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal CircuitTracer(TraceManager traceManager, ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork utilityNetwork)
			: base(traceManager, utilityNetwork)
		{
		}

		#endregion

		/// <summary>
		/// The trace type name.
		/// </summary>
		public override string Name => NAME;

		/// <summary>
		/// Runs the trace synchronously.
		/// </summary>
		/// <param name="traceArgument">Defines the trace parameters to be used.</param>
		/// <returns>The trace results.</returns>
		/// <remarks>
		/// <para>The results should be checked for the method to determine whether it was successful or not, even if an
		/// exception is not thrown. For example, to determine whether <paramref name="traceArgument"/> is valid or not.
		/// The results can also contain a list of other (warnings) for non-critical issues. Look at the <see cref="Result.Messages"/> property.</para>
		/// 
		/// <para>The trace can output results to a layer, a .gdb, and/or a .json file, if desired, via the various options
		/// affecting these operations in the <see cref="TraceArgument"/> and <see cref="TraceConfiguration"/>.</para>
		/// </remarks>
		/// <exception cref="ArgumentException"><paramref name="traceArgument"/> is not valid. </exception>
		public override IReadOnlyList<Result> Trace(TraceArgument traceArgument)
		{
			// The single-argument overload always runs synchronously.
			return Trace(traceArgument, ServiceSynchronizationType.Synchronous);
		}

		/// <summary>
		/// Runs the trace.
		/// </summary>
		/// <param name="traceArgument">Defines the trace parameters to be used.</param>
		/// <param name="serviceSynchronizationType">
		/// Set to <see cref="ServiceSynchronizationType.Synchronous"/> to run the trace synchronously on the MCT/Add-In thread or
		/// <see cref="ServiceSynchronizationType.Asynchronous"/> to run it asynchronously.
		/// </param>
		/// <returns>The trace results.</returns>
		/// <remarks>
		/// <para>The results should be checked for the method to determine whether it was successful or not, even if an
		/// exception is not thrown. For example, to determine whether <paramref name="traceArgument"/> is valid or not.
		/// The results can also contain a list of other (warnings) for non-critical issues. Look at the <see cref="Result.Messages"/> property.</para>
		/// 
		/// <para>The trace can output results to a layer, a .gdb, and/or a .json file, if desired, via the various options
		/// affecting these operations in the <see cref="TraceArgument"/> and <see cref="TraceConfiguration"/>.</para>
		/// </remarks>
		/// <exception cref="ArgumentException"><paramref name="traceArgument"/> is not valid.</exception>
		public override IReadOnlyList<Result> Trace(TraceArgument traceArgument, ServiceSynchronizationType serviceSynchronizationType)
		{
			// Validation runs before anything is stored, so an invalid argument leaves the
			// previously stored argument untouched.
			ThrowIfTraceArgumentIsInvalid(traceArgument);

			GeodatabaseUtil.ThrowIfEnumIsInvalid(typeof(ServiceSynchronizationType), serviceSynchronizationType);

			// Must be assigned before TraceManager.Trace, because the configuration augmentation
			// reads the circuit from this field during the trace.
			_traceArgument = traceArgument;

			return TraceManager.Trace(this, traceArgument, serviceSynchronizationType);
		}

		/// <summary>
		/// Converts a trace result to the RDBMS-JSON exchange format.
		/// </summary>
		/// <param name="outputJsonPath">The full path for the .json file that will be created where the content of the result will be written.</param>
		/// <param name="traceArgument">Defines the trace parameters to be used.</param>
		/// <param name="traceExportOptions">Allows control of ChangeFeedId.</param>
		/// <exception cref="ArgumentNullException"><paramref name="outputJsonPath"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="traceExportOptions"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException"><paramref name="traceArgument"/> is not valid.</exception>
		public override void Export(Uri outputJsonPath, TraceArgument traceArgument, TraceExportOptions traceExportOptions)
		{
			// Null checks run first, so a null path or options object throws ArgumentNullException
			// before the trace argument is examined.
			GeodatabaseUtil.ThrowIfArgumentIsNull(outputJsonPath, nameof(outputJsonPath));
			GeodatabaseUtil.ThrowIfArgumentIsNull(traceExportOptions, nameof(traceExportOptions));

			ThrowIfTraceArgumentIsInvalid(traceArgument);

			// Export needs the same stored argument as Trace so the circuit name can be added to
			// the configuration.
			_traceArgument = traceArgument;

			TraceManager.Export(this, outputJsonPath, traceArgument, traceExportOptions);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ThrowIfTraceArgumentIsInvalid(TraceArgument traceArgument)
		{
			// Shared checks are applied first, then the checks specific to this tracer.
			TraceUtil.ThrowIfTraceArgumentIsInvalid(traceArgument, Name);
			TraceUtil.ThrowIfUsingDigitizedDirection(traceArgument);

			// A circuit alone is enough. Without one, at least one starting location is required;
			// a null list counts as empty.
			if (traceArgument.Circuit == null)
			{
				if ((traceArgument.StartingLocations?.Count ?? 0) == 0)
					throw new ArgumentException("The TraceArgument must be constructed using a circuit or starting locations.");
			}

			// Reached with or without a circuit. A missing configuration, or one whose domain
			// network is not telecom, is rejected.
			if (traceArgument.Configuration == null || !(traceArgument.Configuration.DomainNetwork is TelecomDomainNetwork))
				throw new ArgumentException("The TraceArgument must have a TraceConfiguration using a TelecomDomainNetwork.");
		}

		#region Add-Ins not supported

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override TraceType TraceType => TraceType.Circuit;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AugmentTraceConfigurationIfNecessary(TraceConfiguration configuration)
		{
			// Copies the circuit name into the configuration only when a circuit was given. Runs
			// after _traceArgument is set, otherwise the field would be null here.
			if (_traceArgument.Circuit != null)
				configuration.CircuitName = _traceArgument.Circuit.Name;
		}

		#endregion
	}
}
