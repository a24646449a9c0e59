using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataEngineering
{
	/// <summary>A data engineering tool in the gallery: its tool id, name, icon and tooltip.</summary>
	internal class DEGalleryItem : GalleryItem
	{
		public string Id { get; }
		public string TooltipHeading { get; }

		public DEGalleryItem(string id, string text, string icon, string tooltipHeading, string group, string category, string tooltip, string keywords)
			: base(text, icon, tooltip, group)
		{
			Id = id;
			TooltipHeading = tooltipHeading;
		}
	}
}
