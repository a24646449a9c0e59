using System;
using System.ComponentModel;
using ArcGIS.Core.Data.UtilityNetwork.Trace;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// A location used by circuit filters and circuit location querying.
	/// </summary>
	public sealed class CircuitLocation
	{
		/// <summary>
		/// Instantiates a new instance of the circuit location.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.CircuitManager"/>
		/// <param name="element">Network element to use for defining the location.</param>
		/// <remarks>
		/// If the <paramref name="element"/> is a <see cref="TelecomElement"/> its first and last units are used;
		/// otherwise both units are null.
		/// </remarks>
		public CircuitLocation(Element element)
		{
			// The element is dereferenced with no null check, so a null element throws
			// NullReferenceException.
			NetworkSource = element.NetworkSource;
			GlobalID = element.GlobalID;
			
			switch (element)
			{
				// Only telecom elements carry unit ranges. Any other element gets null for both
				// units, which covers the whole element.
				case TelecomElement telecomElement:
					FirstUnit = telecomElement.FirstUnit;
					LastUnit = telecomElement.LastUnit;
					break;
				default:
					LastUnit = FirstUnit = null;
					break;
			}
		}

		/// <summary>
		/// Represents a location within the utility network circuit by location.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.CircuitManager"/>
		/// <param name="networkSource">Network source the element exists within.</param>
		/// <param name="globalID">The global ID that the is within the source and used to define the start location.</param>
		/// <param name="firstUnit">The first unit that is used to define the start location. May be null.</param>
		/// <param name="lastUnit">
		/// The last unit that is used to define the start location.
		/// This may be null if first unit is null or if the element is only one unit in length.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal CircuitLocation(
			NetworkSource networkSource, Guid globalID, short? firstUnit, short? lastUnit)
		{
			NetworkSource = networkSource;
			GlobalID = globalID;
			FirstUnit = firstUnit;
			LastUnit = lastUnit;
		}

		/// <summary>
		/// A network source within the utility network layer.
		/// </summary>
		public NetworkSource NetworkSource { get; }

		/// <summary>
		/// The global ID of the feature that represents the circuit location.
		/// </summary>
		public Guid GlobalID { get; }

		/// <summary>
		/// Describes where along the conductor segment the circuit path starts or the point at which the circuit starts.
		/// </summary>
		/// <remarks>
		/// Conductor Example: Units are represented by the physical conductors, not optical buffers, therefore
		/// downstream bundles residing within an upstream conductor must have this value related to the
		/// corresponding attached unit at that place within the conductor.
		/// </remarks>
		public short? FirstUnit { get; set; }
		
		/// <summary>
		/// The last unit within the feature that the corresponding is located on.
		/// </summary>
		/// <remarks>
		/// Describes where along <see cref="GlobalID"/> of network source the circuit path stops or the point at which
		/// the circuit stops.
		/// </remarks>
		public short? LastUnit { get; set; }
	}
}
