/*
 * Holds the search extent chosen in a business listings menu and the layer extents offered for
 * that choice. SearchExtentItem pairs a SearchExtent value with its display title, and two static
 * instances represent the current display and an unlimited extent. LayerExtentItem adds the layer
 * whose extent is used and is built from a layer by FromLayer.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.BusinessListings;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.BusinessAnalyst.BusinessListings.ViewModels
{
    internal class SearchExtentMenuViewModel : DefaultViewModelBase
    {
        /// <summary>
        /// The selection starts as the shared current-display item.
        /// </summary>
        private SearchExtentItem _selectedExtent = SearchExtentItem.CurrentDisplayExtent;

        public SearchExtentItem SelectedExtent
        {
            get => _selectedExtent;
            set
            {
                // Null is ignored, so the previous choice stays when a bound control clears its
                // selection.
                if (value != null)
                    SetProperty(ref _selectedExtent, value, () => SelectedExtent);
            }
        }

        private List<LayerExtentItem> _layerExtents;
        public List<LayerExtentItem> LayerExtents
        {
            get => _layerExtents;
            set => SetProperty(ref _layerExtents, value, () => LayerExtents);
        }
    }

    public class SearchExtentItem
    {
        public SearchExtent SearchExtent { get; private set; }
        public string Title { get; private set; }

        public static SearchExtentItem CurrentDisplayExtent = new SearchExtentItem(ViewModels.SearchExtent.CurrentDisplay, 
            BusinessListingsRes.Extent_CurrentExtent);
        public static SearchExtentItem NotLimitedExtent = new SearchExtentItem(ViewModels.SearchExtent.NotLimited,
            BusinessListingsRes.Extent_NotLimited);

        public SearchExtentItem(SearchExtent searchExtent, string title)
        {
            SearchExtent = searchExtent;
            Title = title;
        }

    }

    public class LayerExtentItem: SearchExtentItem
    {
        public Layer Layer { get; private set; }
        public LayerExtentItem(SearchExtent searchExtent, string title) : base(searchExtent, title)
        {

        }

        /// <summary>
        /// The title comes from the layer's name and the kind is SameAsLayer. Layer is set in the
        /// initializer because its setter is private, so items made with the public constructor
        /// have a null Layer.
        /// </summary>
        public static LayerExtentItem FromLayer(Layer layer) => new LayerExtentItem(ViewModels.SearchExtent.SameAsLayer, layer.Name)
        {
            Layer = layer,
        };
    }
}
