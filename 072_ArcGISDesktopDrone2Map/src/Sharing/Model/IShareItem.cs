using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// Defines shareable content in relation to the Drone2Map workload.
    /// </summary>
    internal interface IShareItem
    {
        /// <summary>
        /// Reloads the item's state before it is shared or displayed.
        /// </summary>
        Task RefreshAsync();

        string Id { get; }

        string Label { get; }

        string DisplayType { get; }

        /// <summary>
        /// Changing this is expected to raise IsSelectedChanged.
        /// </summary>
        bool IsSelectedForShare { get; set; }

        event EventHandler<EventArgs> IsEnabledChanged;

        event EventHandler<EventArgs> IsSelectedChanged;

        /// <summary>
        /// Checks that the item's data can be shared before upload starts.
        /// </summary>
        Task<bool> IsShareDataValidAsync();
    }
}
