using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// Base of the data engineering pane's pages (General, Queue, Code and Report), shown one at a
    /// time as the pane's CurrentPage.
    /// </summary>
    internal abstract class DEPanelViewModelBase : PropertyChangedBase
    {
        /// <summary>
        /// Returns name of this panel
        /// </summary>
        public abstract string DisplayName { get; }
    }
}
