using System;
using System.Collections.Generic;
using System.Linq;

using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core.History
{
    public interface IHistoryItem
    {
        /// <summary>
        /// an ID unique to this item in this project only
        /// </summary>
        string ID { get; }

        /// <summary>
        /// an ID of the Parent item in this project only. May be null if this is the root item
        /// </summary>
        string ParentID { get; }

        /// <summary>
        /// display name of this item. Uses HTML formatting
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Reflects the status of the GPOperation.
        /// </summary>
        esriHistoryItemStatus Status { get; }

        /// <summary>
        /// the date that the item was added to the project in local time i.e. use item.StartTime.ToLocalTime() to display in local
        /// </summary>
        DateTime StartTime { get; }

        /// <summary>
        /// display a progress bar if this is true
        /// </summary>
        bool ShowProgress { get; }

        /// <summary>
        /// if ShowProgress is true, this is the progress value from 0-100
        /// </summary>
        int ProgressVal { get; }

        /// <summary>
        /// if ShowProgress is true, this is the message to display along with the progress value
        /// </summary>
        string ProgressMessage { get; }

        /// <summary>
        /// Opaque payload whose type depends on the item's source.
        /// </summary>
        object Data { get; }

        /// <summary>
        /// A flag which denotes a history item as a favorite.
        /// </summary>
        bool IsFavorite { get; set; }
    }

    /// <summary>
    /// The interface implemented by the ProjectHistoryControl for middleware access
    /// </summary>
	public interface IProjectHistoryControl
	{
		/// <summary>
		/// Identifies this control instance.
		/// </summary>
		string ID { get; }

		IEnumerable<IHistoryItem> GetSelectedItems();
		System.Threading.Tasks.Task DoubleClickAsync(IHistoryItem item);
		/// <summary>
		/// params accepts one item or many.
		/// </summary>
		System.Threading.Tasks.Task RemoveItemsAsync(params IHistoryItem[] items);
	}
}
