/*
 * Supplies a travel mode name uniquifier that allows spaces inside names but not all characters,
 * using the localized new travel mode base name.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Name uniquifier for travel mode names.
	/// </summary>
	public sealed class TravelModeNameUniquifier : NameUniquifierBase
	{
		public TravelModeNameUniquifier()
			: base(
				supportsInternalWhiteSpace: true, supportsAllCharacters: false, systemRequiredName: null)
		{
			DefaultBaseName = Res.TravelAttributesPropertyPageViewRes.NewTravelModeBaseName;
		}
	}
}
