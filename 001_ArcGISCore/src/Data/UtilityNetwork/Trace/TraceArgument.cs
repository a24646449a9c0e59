using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.Data.UtilityNetwork.Telecom;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// Defines the set of arguments for a utility network trace.
	/// </summary>
	public class TraceArgument
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly IReadOnlyList<Element> _startingLocations;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<Element> _stoppingLocations;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly Subnetwork _subnetwork;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<Element> _barriers;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<Element> _filterBarriers;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private TraceConfiguration _traceConfiguration;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<ResultType> _resultTypes;

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="TraceArgument"/> class for a trace that starts at the specified locations.
		/// </summary>
		/// <param name="startingLocations">Specifies where the flow begins. Each starting location corresponds to one path in the results.</param>
		/// <remarks>
		/// Examples of where to start traces:
		/// <ul>
		/// <li><b>Trace downstream</b> - Start at the substation; terminal equipment typically at customer meters.</li>
		/// <li><b>Trace upstream</b> - Start from the meter and trace toward the substation.</li>
		/// <li><b>Trace connected</b> - Start anywhere; discovers all equipment sharing an electrical connection.</li>
		/// <li><b>Trace shortest path</b> - Specify distinct origin and terminal locations; may produce multiple paths.</li>
		/// <li><b>Trace subnetwork</b> - Omit both locations; returns all equipment in the subnetwork using a minimum spanning tree.</li>
		/// </ul>
		/// Use <see cref="Element.FromUniqueFeatureGlobalID(Guid, int)"/> to create <see cref="Element"/> objects.
		/// </remarks>
		public TraceArgument(IEnumerable<Element> startingLocations)
		{
			// A null sequence is rejected before Any() is called on it, since Any() on null would
			// throw a less specific exception.
			GeodatabaseUtil.ThrowIfArgumentIsNull(startingLocations, nameof(startingLocations));
			// Any() enumerates the source once and ToList() below enumerates it again, so a lazy
			// sequence is evaluated twice.
			if (!startingLocations.Any())
			{
				// An empty list is rejected here because a trace built from starting locations has
				// no other place to begin.
				throw new ArgumentException("The startingLocations argument must have at least one element.");
			}

			// Null entries are checked element by element after the empty check, so an empty list
			// never reaches this step.
			TraceUtil.ThrowIfElementIsNull(startingLocations, "startingLocationElement");
			// The list is copied before it is wrapped, so later changes to the caller's collection
			// do not change the starting locations.
			_startingLocations = startingLocations.ToList().AsReadOnly();

			// The subnetwork constructor leaves this null, so without this call a new argument
			// would request no result types.
			SetDefaultResultTypes();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TraceArgument"/> class for a subnetwork trace.
		/// </summary>
		/// <param name="subnetwork">The subnetwork to trace.</param>
		public TraceArgument(Subnetwork subnetwork)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(subnetwork, nameof(subnetwork));

			// No starting locations are stored in this case, so StartingLocations stays null for a
			// subnetwork trace.
			_subnetwork = subnetwork;

			SetDefaultResultTypes();
		}
		
		/// <summary>Initializes a new instance of the <see cref="TraceArgument"/> class from a named trace configuration.</summary>
		/// <param name="namedTraceConfiguration">The named trace configuration to use.</param>
		/// <param name="startingLocations">The starting locations (sources) for the trace.</param>
		public TraceArgument(NamedTraceConfiguration namedTraceConfiguration,
			IEnumerable<Element> startingLocations)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(namedTraceConfiguration, nameof(namedTraceConfiguration));
			GeodatabaseUtil.ThrowIfArgumentIsNull(startingLocations, nameof(startingLocations));
			if (!startingLocations.Any())
			{
				throw new ArgumentException("The '" + nameof(startingLocations) + "' argument must have at least one element.");
			}

			TraceUtil.ThrowIfElementIsNull(startingLocations, "startingLocationElement");
			// The configuration comes from the named configuration and replaces the defaults, so
			// the default result types are not set here.
			_traceConfiguration = namedTraceConfiguration.GetTraceConfiguration();
			_startingLocations = startingLocations.ToList().AsReadOnly();
			// Result types are taken as given and do not go through the check in the ResultTypes
			// setter.
			_resultTypes = namedTraceConfiguration.ResultTypes;
		}

		/// <summary>Initializes a new instance of the <see cref="TraceArgument"/> class from a named trace configuration for a subnetwork trace.</summary>
		/// <param name="namedTraceConfiguration">The named trace configuration to use.</param>
		/// <param name="subnetwork">The subnetwork to trace.</param>
		public TraceArgument(NamedTraceConfiguration namedTraceConfiguration, Subnetwork subnetwork)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(namedTraceConfiguration, nameof(namedTraceConfiguration));
			GeodatabaseUtil.ThrowIfArgumentIsNull(subnetwork, nameof(subnetwork));

			// Starting locations stay null, and subnetwork and result types come from the named
			// configuration.
			_traceConfiguration = namedTraceConfiguration.GetTraceConfiguration();
			_subnetwork = subnetwork;
			_resultTypes = namedTraceConfiguration.ResultTypes;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TraceArgument"/> class for a circuit trace.
		/// </summary>
		/// <param name="circuit">The circuit to trace.</param>
		public TraceArgument(Circuit circuit)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(circuit, nameof(circuit));

			// Circuit is get-only and set only here, so StartingLocations, Subnetwork and
			// Configuration stay null unless they are set later.
			Circuit = circuit;
			
			SetDefaultResultTypes();
		}

		#endregion

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetDefaultResultTypes()
		{
			// The default is element results plus function values, in that order.
			var resultTypes = new List<ResultType> {ResultType.Element, ResultType.FunctionValue};
			// A fresh list is wrapped on each call, so no two arguments share the same list
			// instance.
			_resultTypes = resultTypes.AsReadOnly();
		}

		/// <summary>
		/// Where the flow begins. Each starting location corresponds to one path in the results.
		/// </summary>
		/// <remarks>
		/// Examples of where to start traces:
		/// <ul>
		/// <li><b>Trace downstream</b> - Start at the substation; terminal equipment typically at customer meters.</li>
		/// <li><b>Trace upstream</b> - Start from the meter and trace back to substation.</li>
		/// <li><b>Trace connected</b> - Start anywhere; discovers all equipment that shares an electrical connection.</li>
		/// <li><b>Trace shortest path</b> - Specify distinct origin and terminal locations; may produce multiple paths.</li>
		/// <li><b>Trace subnetwork</b> - Omit both locations; returns all equipment in the subnetwork using minimum spanning tree.</li>
		/// </ul>
		/// Use <see cref="Element.FromUniqueFeatureGlobalID(Guid, int)"/> to create <see cref="Element"/> objects.
		/// </remarks>
		public IReadOnlyList<Element> StartingLocations => _startingLocations;

		/// <summary>Locations where the flow ends during the trace   Also known as terminal locations.</summary>
		/// <remarks>Starting and stopping locations must belong to the same subnetwork.</remarks>
		public IReadOnlyList<Element> StoppingLocations
		{
			get { return _stoppingLocations; }
			// The setter applies no null or content check, unlike the starting locations given to
			// the constructor.
			set { _stoppingLocations = value; }
		}

		/// <summary>The subnetwork instance.</summary>
		public Subnetwork Subnetwork => _subnetwork;
		
		/// <summary>A list of barrier elements to consider for the trace.</summary>
		/// <remarks>Barriers can intentionally be points that are not connected to the utility network.</remarks>
		public IReadOnlyList<Element> Barriers
		{
			get { return _barriers; }
			set { _barriers = value; }
		}

		/// <summary>A list of barriers that are only considered at junctions that will be traversed during the trace   Also known as filter barriers.</summary>
		public IReadOnlyList<Element> FilterBarriers
		{
			get { return _filterBarriers; }
			set { _filterBarriers = value; }
		}

		/// <summary>The trace configuration properties.</summary>
		public TraceConfiguration Configuration
		{
			get { return _traceConfiguration; }
			set { _traceConfiguration = value; }
		}

		/// <summary>Specifies the type of results to be returned by a trace.</summary>
		public IReadOnlyList<ResultType> ResultTypes
		{
			get { return _resultTypes; }
			set
			{
				// Values are checked before they are stored, so a rejected list leaves the
				// previous result types in place.
				TraceUtil.ThrowIfResultTypeSetterIsInvalid(value);
				_resultTypes = value;
			}
		}

		/// <summary>Indicates what issues will be returned by the trace.</summary>
		public ResultOptions ResultOptions { get; set; }

		/// <summary>The circuit to be traced.</summary>
		public Circuit Circuit { get; }
	}

	/// <summary>
	/// Shortest-path traces always start from locations, so only the starting-locations base
	/// constructor is chained.
	/// </summary>
	internal class ShortestPathTraceArgument : TraceArgument
	{
		public ShortestPathTraceArgument(IReadOnlyList<Element> startingLocations) : base(startingLocations) { }

		public IReadOnlyList<Element> ShortestPathDestinations { get; set; }

		public IReadOnlyList<string> ShortestPathCategories { get; set; }
	}
}
