using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
	/// <summary>
	/// Creates and drives attribute table controls, each handled as a FrameworkElement.
	/// </summary>
	public interface IInternalTableControlAccess
	{
		FrameworkElement CreateTableControl();

		/// <summary>
		/// An asynchronous method to update table item source
		/// </summary>
		/// <param name="tableControl">The table control to update</param>
		/// <param name="item">Item assigned to the data grid item source</param>
		Task UpdateTableControlAsync(FrameworkElement tableControl, Item item);

		/// <summary>
		/// An asynchronous method to update table item source using the mapMemberURI
		/// </summary>
		/// <param name="tableControl">The table control to update</param>
		/// <param name="mapMemberURI">The map member uri used assigned to the data grid item source</param>
		Task UpdateTableControlAsync(FrameworkElement tableControl, string mapMemberURI);

		bool IsTableItemSupported(Item item);

		/// <summary>
		/// Wraps the item in table content; check IsTableItemSupported first.
		/// </summary>
		IInternalTableControlContent Create(Item item);

		IInternalTableControlContent GetTableControlContent(FrameworkElement tableControl);

		/// <summary>
		/// Applies a where clause with an extent and a scale; forceRefresh forces a refresh.
		/// </summary>
		Task SetQueryFilterAsync(FrameworkElement tableControl, string whereClause, Envelope extent, double scale, bool forceRefresh);
		Task<IReadOnlyList<long>> GetAllObjectIdsAsync(FrameworkElement tableControl);
		void Refresh(FrameworkElement tableControl);
		/// <summary>
		/// Call when discarding a control so its table content is released.
		/// </summary>
		Task UninitializeTableControlAsync(FrameworkElement tableControl);

		/// <summary>
		/// Each Can* method is the guard for the action after it; callers are expected to check it
		/// first.
		/// </summary>
		bool CanDeleteSelectedRows(FrameworkElement tableControl);
		void DeleteSelectedRows(FrameworkElement tableControl);

		bool CanClearSelection(FrameworkElement tableControl);
		void ClearSelection(FrameworkElement tableControl);

		bool CanSwitchSelection(FrameworkElement tableControl);
		void SwitchSelection(FrameworkElement tableControl);

		bool CanSelectByAttributes(FrameworkElement tableControl);
		void SelectByAttributes(FrameworkElement tableControl);

		bool CanFindAndReplace(FrameworkElement tableControl);
		void FindAndReplace(FrameworkElement tableControl);

		void Find(FrameworkElement tableControl);
		bool GetIsFindActive(FrameworkElement tableControl);

		bool CanZoomToSelected(FrameworkElement tableControl);
		void ZoomToSelected(FrameworkElement tableControl);

		/// <summary>
		/// delta is the horizontal wheel amount, passed as a short.
		/// </summary>
		void OnHWheel(FrameworkElement tableControl, short delta);
	}

	/// <summary>
	/// View state of one table control, with fields, order, query and editing kept as settable
	/// properties.
	/// </summary>
	public interface IInternalTableControlContent
	{
		Item Item { get; }

		string VisibleFields { get; set; }

		string FieldOrder { get; set; }

		string SqlQuery { get; set; }

		bool SelectionViewMode { get; set; }

		bool AllowEditing { get; set; }

		// For Name and Graphics columns only because their contents are not editable strings
		Dictionary<string, (ResourceKey CellTemplate, TableCellBindingTarget CellTemplateBindingTarget)> CustomCellTemplates { get; set; }
	}
}
