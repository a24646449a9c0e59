/*
 * Immutable description of a saved trace configuration: its identity, metadata, result types, tags
 * and the underlying TraceConfiguration. Only library code constructs it. The configuration is
 * reachable only through the internal GetTraceConfiguration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	public class NamedTraceConfiguration
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly TraceConfiguration _traceConfiguration;

		public Guid GlobalID { get; }

		public string Creator { get; }

		public string Description { get; }

		public MinimumStartingLocations MinimumStartingLocations { get; }

		public string Name { get; }

		public IReadOnlyList<ResultType> ResultTypes { get; }

		public IReadOnlyList<string> Tags { get; }

		public string TraceType { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal NamedTraceConfiguration(string name, Guid globalID, string creator, string description, MinimumStartingLocations minimumStartingLocations, List<ResultType> resultTypes, List<string> tags, string traceType, TraceConfiguration traceConfiguration)
		{
			GlobalID = globalID;
			Creator = creator;
			Description = description;
			MinimumStartingLocations = minimumStartingLocations;
			Name = name;
			// AsReadOnly wraps the caller's list rather than copying it, so later changes to that
			// list show through. A null resultTypes or tags fails here with a
			// NullReferenceException.
			ResultTypes = resultTypes.AsReadOnly();
			Tags = tags.AsReadOnly();
			TraceType = traceType;
			_traceConfiguration = traceConfiguration;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TraceConfiguration GetTraceConfiguration()
		{
			// Returns the stored instance itself, not a copy.
			return _traceConfiguration;
		}
	}
}
