namespace ArcGIS.Desktop.Mapping
{
	public partial class StyleItem
	{
		/// <summary>The item's key within its style.</summary>
		public string Key { get; set; }

		/// <summary>The path of the style that holds the item.</summary>
		public string StylePath { get; set; }
	}
}
