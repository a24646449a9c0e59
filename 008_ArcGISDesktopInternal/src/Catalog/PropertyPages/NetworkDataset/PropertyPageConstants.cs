namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Shared values of the network dataset pages.
	/// </summary>
	internal static class PropertyPageConstants
	{
		/// <summary>One empty array for the lists of names that the schema leaves unset.</summary>
		internal static readonly string[] EmptyStrings = System.Array.Empty<string>();
	}
}
