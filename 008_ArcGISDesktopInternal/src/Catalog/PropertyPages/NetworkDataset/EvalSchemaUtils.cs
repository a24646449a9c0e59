/*
 * Declares three enums for the evaluator assignment dialog. The first is a set of bit flags, and
 * the other two hold plain int values numbered upward from zero.
 */
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	#region Enums for evaluator assignment dialog

	/// <summary>
	/// Each named value takes one bit, so Directions | Traffic gives 3, and None (0) means no bit
	/// is set.
	/// </summary>
	[System.Flags]
	public enum AuxiliaryItemTypeEnumFlag : uint
	{
		None = 0,
		Directions = 0x01 << 0,
		Traffic = 0x01 << 1
	}

	public enum OrdinalDisplayType : int
	{
		Standard = 0,
		FullStop = 1,
		CircledDigit = 2,
		NegativeCircledDigit = 3
	}

	//Provides the name for each source directions fields mapping names
	public enum SourceDirectionsFieldMappingNamePartType : int
	{
		None = 0,
		PrefixDirection = 1,
		PrefixType = 2,
		BaseName = 3,
		SuffixType = 4,
		SuffixDirection = 5,
		HighwayDirection = 6,
		FullName = 7,
		Language = 8
	}

	#endregion Enums for evaluator assignment dialog
}
