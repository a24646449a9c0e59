using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
	/// <summary>
	/// Represents a Legend Item Type gallery item
	/// </summary>
	internal class LegendItemTypeGalleryItem : RendererGalleryItem
	{
		private LegendItemType _legendItemType;

		/// <summary>
		/// Constructor for the Legend Item Type gallery item
		/// </summary>
		public LegendItemTypeGalleryItem(ImageSource imagePath, string group, string heading, string description, LegendItemType legendItemType) : base(description, imagePath, group, heading)
		{
			// The only assignment, so the type never changes after construction.
			_legendItemType = legendItemType;

			// Every item of this kind starts out visible.
			Visible = Visibility.Visible;
		}

		/// <summary>
		/// Specifies the Legend Item Type of the Gallery Item
		/// </summary>
		public LegendItemType LegendItemType
		{
			get { return _legendItemType;  }
		}
	}
}
