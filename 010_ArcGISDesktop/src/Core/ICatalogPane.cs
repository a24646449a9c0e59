/*
 * Lets code drive a catalog pane's scrolling, focus and sort or filter menus.
 */
namespace ArcGIS.Desktop.Core
{
	internal interface ICatalogPane
	{
		void ScrollIntoView(ItemBaseVM itemVM);
		void FocusSearch();
		void ShowSortMenu();
		void ShowFilterMenu();
		void FocusContent();
	}
}
