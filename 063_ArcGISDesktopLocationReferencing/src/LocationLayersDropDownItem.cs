/*
 * Holds the data behind one entry of a layer drop-down list: the text shown, the layer info it
 * stands for, and flags for title or separator rows, for whether the entry can be edited or
 * selected, and for whether a remove control is shown.
 */
using ArcGIS.Desktop.Internal.LocationReferencing;
using System.Windows;

namespace ArcGIS.Desktop.LocationReferencing
{
	internal sealed class LocationLayersDropDownItem
	{
		/// <summary>
		/// This constructor leaves IsSelectable false, while the other one defaults it to true;
		/// IsEditable starts true either way.
		/// </summary>
		public LocationLayersDropDownItem()
		{ }

		public LocationLayersDropDownItem(string name, LrsLayerInfo layerInfo, bool isTitle = false, bool isSelectable = true)
		{
			Name = name;
			LayerInfo = layerInfo;
			IsPointLayerTitle = isTitle;
			IsSelectable = isSelectable;
		}

		public string Name { get; set; }

		public LrsLayerInfo LayerInfo { get; set; }

		public bool IsPointLayerTitle { get; set; }

		public bool IsSeparator { get; set; }

		public EventType EventType { get; set; }

		public bool IsEditable { get; set; } = true;

		public bool IsSelectable { get; set; }

		public Visibility RemoveVisibility { get; set; }

		#region Object Override  

		/// <summary>  
		/// Overrides default ToString object behavior  
		/// </summary>  
		public override string ToString()
		{
			// A null Name gives an empty string instead of null.
			return Name ?? string.Empty;
		}

		#endregion
	}
}
