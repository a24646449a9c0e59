/*
 * Builds a name uniquifier for travel attributes whose rules depend on the attribute kind, with
 * cost attributes getting stricter character and whitespace rules than the others. The constructor
 * picks a localized base name for each kind, normalizes it against those rules and stores it as
 * DefaultBaseName.
 */
using System.Text.RegularExpressions;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Name uniquifier for attribute names.
	/// </summary>
	public sealed class AttributeNameUniquifier : NameUniquifierBase
	{
		public AttributeNameUniquifier(TravelAttributeItemType itemType)
			: base(supportsInternalWhiteSpace: QuerySupportsInternalWhiteSpace(itemType),
				   supportsAllCharacters:      QuerySupportsAllCharacters     (itemType),
				   systemRequiredName:         null)
		{
			string defaultBaseName = string.Empty;
			// A kind without a case here leaves the name empty, so it ends up as
			// FallbackNonLocalizedBaseName.
			switch (itemType)
			{
				case TravelAttributeItemType.Cost:
					defaultBaseName = Res.TravelAttributesPropertyPageViewRes.NewCostAttributeBaseName;
					break;
				case TravelAttributeItemType.Restriction:
					defaultBaseName = Res.TravelAttributesPropertyPageViewRes.NewRestrictionAttributeBaseName;
					break;
				case TravelAttributeItemType.Descriptor:
					defaultBaseName = Res.TravelAttributesPropertyPageViewRes.NewDescriptorAttributeBaseName;
					break;
				case TravelAttributeItemType.Hierarchy:
					defaultBaseName = Res.TravelAttributesPropertyPageViewRes.NewHierarchyAttributeBaseName;
					break;
				case TravelAttributeItemType.TimeZone:
					defaultBaseName = Res.TravelAttributesPropertyPageViewRes.NewTimeZoneAttributeBaseName;
					break;
			}
			// Trimming comes before the whitespace replacement so the edges don't become
			// underscores: "  New Cost " becomes "New_Cost" for a cost attribute, not
			// "_New_Cost_".
			defaultBaseName = defaultBaseName.Trim();
			if (!SupportsInternalWhiteSpace)
			{
				defaultBaseName = Regex.Replace(defaultBaseName, @"\s+", "_");
			}
			if (string.IsNullOrEmpty(defaultBaseName))
			{
				defaultBaseName = FallbackNonLocalizedBaseName;
			}

			DefaultBaseName = defaultBaseName;
		}

		#region Private Methods

		/// <summary>
		/// Only Cost returns false; every other kind allows spaces inside names.
		/// </summary>
		private static bool QuerySupportsInternalWhiteSpace(TravelAttributeItemType itemType)
		{
			switch (itemType)
			{
				case TravelAttributeItemType.Cost:
					return false;
				default:
					return true;
			}
		}

		private static bool QuerySupportsAllCharacters(TravelAttributeItemType itemType)
		{
			switch (itemType)
			{
				case TravelAttributeItemType.Cost:
					return false;
				default:
					return true;
			}
		}

		#endregion
	}
}
