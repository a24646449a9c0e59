/*
 * Content kinds as single-bit values; no member uses 0x0008, so Computer is 0x0020.
 */
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core
{
	internal enum DockPaneViewContentType
	{
		ProjectTreeView = 0x0001,
		OnlineListBox = 0x0002,
		SearchResultListBox = 0x0004,
		FavoritesTreeView = 0x0010,
		Computer = 0x0020,
	}
}
