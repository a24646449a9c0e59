/*
 * A raster item explorer page has paired async steps to initialize and tear down and to activate
 * and deactivate. It receives its data through UpdateAsync and reports back its loading state, a
 * notification, option commands and the ints of its filtered set.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
    /// <summary>
    /// Interface for pages of raster Item Explorer view.
    /// </summary>
    internal interface IRasterItemExplorerPage
    {
        Task InitializeAsync();
        Task UninitializeAsync();

        Task ActivateAsync();
        Task DeactivateAsync();

        /// <summary>
        /// Receives the layer, the field names, the selected ints and the visibility in one call,
        /// with the lists passed as read-only.
        /// </summary>
        Task UpdateAsync(HybridLayerWrapper layer, IReadOnlyList<string> fields, IReadOnlyList<int> selectionSet, bool isVisible);

        bool IsLoading { get; }

        NotificationInfo NotificationInfo { get; }
        ReadOnlyCollection<object> OptionCommands { get; }

        IReadOnlyList<int> GetFilteredSet();

        void OnShow(bool isVisible);
        void OnHidden();
    }
}
