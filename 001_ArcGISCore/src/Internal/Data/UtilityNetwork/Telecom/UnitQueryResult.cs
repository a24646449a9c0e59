using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// A Telecom Domain Network-specific result used for unit queries.
	/// </summary>
	public sealed class UnitQueryResult
	{
		#region Internal methods (not CLS-compliant)

		/// <summary>
		/// Stores the list as given without copying or checking it, so callers should not mutate it
		/// after construction.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal UnitQueryResult(UnitIdentifier container, IReadOnlyList<UnitRange> unitRanges)
		{
			// Container may be null; no argument check is made here.
			Container = container;
			UnitRanges = unitRanges;
		}

		#endregion

		/// <summary>
		/// The container on which the results exist.
		/// </summary>
		public UnitIdentifier Container { get; }

		/// <summary>
		/// The continuous ranges of units.
		/// </summary>
		public IReadOnlyList<UnitRange> UnitRanges { get; }
	}
}
