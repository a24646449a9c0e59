/*
 * Resolves once per feature class definition the positions of the attribute fields that
 * NALocationExploreFeature reads, so each feature is then read by index rather than by name.
 * FindField gives -1 for a field the class lacks, and that index is kept as it is.
 */
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
	internal sealed class NALocationExploreFeatureFields : NAFeatureFields
	{
		#region Constructors
		public NALocationExploreFeatureFields(FeatureClassDefinition definition)
		{
			NameIndex = definition.FindField("Name");
			SourceIDIndex = definition.FindField("SourceID");
			SourceOIDIndex = definition.FindField("SourceOID");
			StatusIndex = definition.FindField("Status");
			DistanceToNetworkInMetersIndex = definition.FindField(
				"DistanceToNetworkInMeters");
			SnapXIndex = definition.FindField("SnapX");
			SnapYIndex = definition.FindField("SnapY");
			SnapZIndex = definition.FindField("SnapZ");
		}
		#endregion Constructors

		#region Properties
		public int NameIndex { get; }
		public int SourceIDIndex { get; }
		public int SourceOIDIndex { get; }
		public int StatusIndex { get; }
		public int DistanceToNetworkInMetersIndex { get; }
		public int SnapXIndex { get; }
		public int SnapYIndex { get; }
		public int SnapZIndex { get; }
		#endregion Properties
	}
}
