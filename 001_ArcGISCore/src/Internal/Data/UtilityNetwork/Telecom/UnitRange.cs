using System.ComponentModel;
using ArcGIS.Core.Data.UtilityNetwork;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// A continuous range of units for a given distribution pair or equipment.
	/// </summary>
	public sealed class UnitRange
	{
		#region Internal methods (not CLS-compliant)

		/// <summary>
		/// No check that firstUnit is not greater than lastUnit; the values are stored exactly as
		/// supplied.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal UnitRange(UnitIdentifier content, bool isGap, short firstUnit, short lastUnit)
		{
			// Content and the unit bounds are kept even when isGap is true, so a gap also carries
			// its own unit span.
			Content = content;
			IsGap = isGap;
			FirstUnit = firstUnit;
			LastUnit = lastUnit;
		}

		#endregion

		/// <summary>
		/// The content on which the units exist.
		/// </summary>
		public UnitIdentifier Content { get; }

		/// <summary>
		/// True if this represents a gap.
		/// </summary>
		public bool IsGap { get; }

		/// <summary>
		/// The first unit in the continuous range.
		/// </summary>
		public short FirstUnit { get; }

		/// <summary>
		/// The last unit in the continuous range.
		/// </summary>
		public short LastUnit { get; }
	}
}
