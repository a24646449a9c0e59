namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Name uniquifier for general parameter names.
	/// </summary>
	public sealed class GeneralParameterNameUniquifier : NameUniquifierBase
	{
		/// <summary>
		/// General parameter names accept internal spaces and all characters.
		/// </summary>
		public GeneralParameterNameUniquifier()
			: base(
				supportsInternalWhiteSpace: true, /*supportsAllCharacters*/ true, /*systemRequiredName*/ null)
		{
			DefaultBaseName = Res.TravelAttributesPropertyPageViewRes.NewGeneralParameterBaseName;
		}
	}
}
