namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
	public partial class MapItem
	{
		/// <summary>Sets the item's tip (the presentation's map galleries tell the kind of map and its time and range awareness).</summary>
		internal void SetTooltip(string tooltipHeader, string tooltip)
		{
			if (tooltipHeader != null)
				TooltipHeader = tooltipHeader;
			Tooltip = tooltip;
			NotifyPropertyChanged(nameof(Tooltip));
		}
	}
}
