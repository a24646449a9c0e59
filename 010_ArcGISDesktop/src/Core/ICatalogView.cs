/*
 * Lets code steer a catalog view: sorting by header name, showing or hiding category, date and
 * type columns, editing, selection and scrolling; GetCurrentColumns returns the column strings.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Core
{
	internal interface ICatalogView
	{
		void UpdateSortDirection(string headerName, bool isAsending);
		void Sort(string headerName);
		void Clear();
		void HideCategories();
		void ShowCategories();
		void ShowDate();
		void HideDate();
		void ShowType();
		void HideType();
		void UpdateColumns(ItemBaseVM vm);
		void MakeEditable();
		void CancelEditable(bool keepChanges);
		void ClearSelection();
		void ScrollToItem(ItemBaseVM vm);
		List<string> GetCurrentColumns();

		void Closing();
  }
}
