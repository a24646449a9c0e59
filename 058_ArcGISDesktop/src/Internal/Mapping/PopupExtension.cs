/*
 * Callbacks a popup extension receives when the popup closes and when a popup content is selected,
 * the latter passing that content.
 */
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping;

public interface PopupExtension
{
	void HandleClose();

	void HandlePopupSelected(PopupContent popupContent);
}
