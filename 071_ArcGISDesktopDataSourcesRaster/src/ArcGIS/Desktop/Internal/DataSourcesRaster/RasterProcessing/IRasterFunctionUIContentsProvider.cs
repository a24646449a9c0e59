using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing
{
    /// <summary>
    /// Surfaces the behavior expected of a UI class that contains child UIs through a dockable arrangement/
    /// </summary>
    public interface IRasterFunctionUIContentsProviderHost
    {
        /// <summary>
        /// Gets the <see cref="IRasterFunctionUIContentsProvider"/> that is currently active on screen.
        /// </summary>
        IRasterFunctionUIContentsProvider ActiveContentsProvider { get; }

        /// <summary>
        /// Responds to a 'back' action and returns to the parent container.
        /// </summary>
        void OnBack();

        /// <summary>
        /// Shows <paramref name="contentsProvider"/> (i.e. makes it visible on screen).
        /// </summary>
        void Show(IRasterFunctionUIContentsProvider contentsProvider);

        /// <summary>
        /// isPortalItem tells the editor that the item comes from a portal rather than a local
        /// source.
        /// </summary>
        Task ShowRFxPropertiesEditor(DataSourcesRaster.Controls.RasterFunctionItemViewModel fxItemVM, esriRasterFunctionGalleryViewMode viewMode, bool isPortalItem = false);

        /// <summary>
        /// Progress view model shared by child UIs for online raster analysis.
        /// </summary>
        OnlineRasterAnalysisProgressViewModel OnlineRasterAnalysisProgress { get; }

        /// <summary>
        /// Kept on the host so scroll position survives switching between child UIs.
        /// </summary>
        double ScrollBarPosition { get; set; }
    }

    /// <summary>
    /// Surfaces the behavior expected for UIs contained within a dockable arrangement/
    /// </summary>
    public interface IRasterFunctionUIContentsProvider
    {
        /// <summary>
        /// Disposes resources; disconnect life-time services, and remove bindings.
        /// </summary>
        void Close();

        /// <summary>
        /// Gets a help KeyId for wiring UIs to a global appliaction help system.
        /// </summary>
        string HelpContextID { get; }

        /// <summary>
        /// Gets or sets the <see cref="IRasterFunctionUIContentsProviderHost"/> hosting this contents provider.
        /// </summary>
        IRasterFunctionUIContentsProviderHost ContentsProviderParent { get; set; }

        /// <summary>
        /// Gets the contents shown on screen (made the first time they are asked for).
        /// </summary>
        Task<object> GetUIContentsAsync();
    }
}
