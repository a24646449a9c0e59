namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Separators the turn category penalty page joins its texts and file filters with.
	/// </summary>
	internal static class AppConstants
	{
		public const string SPACE_CHARACTER = " ";
		public const string PIPE = "|";
	}
}
