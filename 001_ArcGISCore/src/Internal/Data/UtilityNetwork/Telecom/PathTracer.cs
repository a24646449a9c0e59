using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Data.UtilityNetwork.Trace;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// A specialized trace for discovering ordered paths between locations.
	/// </summary>
	[EsriProvided]
	public sealed class PathTracer : Tracer
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const string NAME = "PathTracer";

		#region Internal methods (not CLS-compliant)

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PathTracer(TraceManager traceManager, ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork utilityNetwork)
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
			// Unlike the circuit tracer, no argument state is stored, so no configuration
			// augmentation depends on it.
			ThrowIfTraceArgumentIsInvalid(traceArgument);

			GeodatabaseUtil.ThrowIfEnumIsInvalid(typeof(ServiceSynchronizationType), serviceSynchronizationType);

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
			// Null checks run before the trace argument is validated.
			GeodatabaseUtil.ThrowIfArgumentIsNull(outputJsonPath, nameof(outputJsonPath));
			GeodatabaseUtil.ThrowIfArgumentIsNull(traceExportOptions, nameof(traceExportOptions));

			ThrowIfTraceArgumentIsInvalid(traceArgument);

			TraceManager.Export(this, outputJsonPath, traceArgument, traceExportOptions);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ThrowIfTraceArgumentIsInvalid(TraceArgument traceArgument)
		{
			TraceUtil.ThrowIfTraceArgumentIsInvalid(traceArgument, Name);
			TraceUtil.ThrowIfUsingDigitizedDirection(traceArgument);
			// Arguments built from a circuit are rejected here, because this trace works only
			// between locations.
			TraceUtil.ThrowIfUsingCircuitBasedTraceArgument(traceArgument, Name);

			// Both lists need at least one entry; a null list counts as empty. Example: 2 starts
			// and 0 stops still throws.
			if ((traceArgument.StartingLocations?.Count ?? 0) == 0 || (traceArgument.StoppingLocations?.Count ?? 0) == 0)
				throw new ArgumentException("There must be at least one starting and stopping location.");
		}

		#region Add-Ins not supported

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override TraceType TraceType => TraceType.Path;

		#endregion
	}
}
