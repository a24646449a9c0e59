using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// The filter for querying circuits by.
	/// </summary>
	public sealed class CircuitFilter
	{
		/// <summary>
		/// Creates a new instance of CircuitFilter.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.Circuits"/>
		/// <param name="circuitNames">An enumerable of circuit names to filter by. Case in-sensitive.</param>
		/// <exception cref="ArgumentNullException">
		/// If the <paramref name="circuitNames"/> is null.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// If the <paramref name="circuitNames"/> is empty.
		/// </exception>
		public CircuitFilter(IEnumerable<string> circuitNames)
		{
			// Each constructor fills exactly one criterion and sets the other lists to empty
			// read-only lists, never null. Consumers can therefore tell which kind of filter this
			// is by checking which list is non-empty.
			GeodatabaseUtil.ThrowIfArgumentIsNull(circuitNames, nameof(circuitNames));

			if (!circuitNames.Any())
			{
				throw new ArgumentException(@"The circuit names may not be empty.", nameof(circuitNames));
			}
			
			// The input is copied with ToList, so later changes to the caller's sequence do not
			// affect the filter. The sequence is enumerated twice, once by Any and once here.
			Names = circuitNames.ToList().AsReadOnly();
			GlobalIDs = new List<Guid>(0).AsReadOnly();
			Locations = new List<CircuitLocation>(0).AsReadOnly();
			// Filtering by name leaves no location type, so NotApplicable is stored.
			LocationType = CircuitLocationTypeFilter.NotApplicable;
			
			InitializeOptionalProperties();
		}
		
		/// <summary>
		/// Creates a new instance of CircuitFilter.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.Circuits"/>
		/// <param name="globalIDs">An enumerable of circuit global IDs to filter by.</param>
		/// <exception cref="ArgumentNullException">
		/// If the <paramref name="globalIDs"/> is null.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// If the <paramref name="globalIDs"/> is empty.
		/// </exception>
		public CircuitFilter(IEnumerable<Guid> globalIDs)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(globalIDs, nameof(globalIDs));

			if (!globalIDs.Any())
			{
				throw new ArgumentException(@"The circuit global IDs may not be empty.", nameof(globalIDs));
			}
			
			GlobalIDs = globalIDs.ToList().AsReadOnly();
			Names = new List<string>(0).AsReadOnly();
			Locations = new List<CircuitLocation>(0).AsReadOnly();
			LocationType = CircuitLocationTypeFilter.NotApplicable;
			
			InitializeOptionalProperties();
		}
		
		/// <summary>
		/// Creates a new instance of CircuitFilter.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.Circuits"/>
		/// <param name="locations">An enumerable of circuit locations to filter by.</param>
		/// <param name="locationType">The location type to use when querying circuits.</param>
		/// <exception cref="ArgumentNullException">
		/// If the <paramref name="locations"/> is null.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// If the <paramref name="locations"/> is empty.
		/// OR the <paramref name="locationType"/> is <see cref="CircuitLocationTypeFilter.NotApplicable"/>.
		/// </exception>
		/// <exception cref="InvalidEnumArgumentException">
		/// If the <paramref name="locationType"/> has an invalid value.
		/// </exception>
		public CircuitFilter(IEnumerable<CircuitLocation> locations, CircuitLocationTypeFilter locationType)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(locations, nameof(locations));

			if (!locations.Any())
			{
				throw new ArgumentException(@"The circuit locations may not be empty.", nameof(locations));
			}
			
			// Undefined enum values are rejected first. After that, NotApplicable is rejected
			// separately, because a location filter needs a real location type.
			GeodatabaseUtil.ThrowIfEnumIsInvalid(typeof(CircuitLocationTypeFilter), locationType);

			if (locationType == CircuitLocationTypeFilter.NotApplicable)
			{
				throw new ArgumentException(@"The location type filter may not be NotApplicable.");
			}
			
			GlobalIDs = new List<Guid>(0).AsReadOnly();
			Names = new List<string>(0).AsReadOnly();
			Locations = locations.ToList().AsReadOnly();
			LocationType = locationType;
			
			InitializeOptionalProperties();
		}

		/// <summary>
		/// Sets the optional properties based on default values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeOptionalProperties()
		{
			// These defaults, no hierarchy and all statuses, mean that nothing beyond the main
			// criterion restricts the results.
			Hierarchy = CircuitHierarchy.None;
			Status = CircuitStatusFilter.All;
		}
		
		/// <summary>
		/// Gets the names to filter by.
		/// </summary>
		/// <remarks>
		/// This can be empty and should be verified.
		/// </remarks>
		public IReadOnlyList<string> Names { get; }

		/// <summary>
		/// Gets the global IDs to filter by.
		/// </summary>
		/// <remarks>
		/// This can be empty and should be verified.
		/// </remarks>
		public IReadOnlyList<Guid> GlobalIDs { get; }

		/// <summary>
		/// Gets the locations to filter by.
		/// </summary>
		/// <remarks>
		/// This can be empty and should be verified.
		/// </remarks>
		public IReadOnlyList<CircuitLocation> Locations { get; }
		
		/// <summary>
		/// Gets the location type to use when querying the <see cref="Locations"/>.
		/// </summary>
		/// <remarks>
		/// This is automatically set to <see cref="CircuitLocationTypeFilter.NotApplicable"/> if
		/// <see cref="Locations"/> is empty.
		/// </remarks>
		public CircuitLocationTypeFilter LocationType { get; }
		
		/// <summary>
		/// Gets or sets the circuit hierarchy that matches circuits must have.
		/// </summary>
		public CircuitHierarchy Hierarchy { get; set; }
		
		/// <summary>
		/// Gets or sets the circuit status that matches circuits must have.
		/// </summary>
		public CircuitStatusFilter Status { get; set; }
	}
}
