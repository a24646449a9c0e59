/*
 * Builds a browsable container item whose children are one sub-category item per category reported
 * by the raster functions registry. The container's own item info is fixed: a container type with
 * a localized display name. Children are built lazily in Fetch, and rebuilt only while the item is
 * stale, which it is at first and after any refresh request. Errors raised while building are
 * written to trace output instead of being thrown.
 */
using System;
using System.Diagnostics;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using ESRI.ArcGIS.ItemIndex;
using LocalResources = ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing
{
    internal sealed class RFxSystemCategory : Item
    {
        /// <summary>
        /// Starts true so the first fetch populates the children.
        /// </summary>
        private bool _isStale = true;

        #region Constructors

        public RFxSystemCategory(ItemInfoValue iiv) : base(PrepareItemInfoValue()) { }
        public RFxSystemCategory() : base(PrepareItemInfoValue()) { }

        #endregion

        #region Private Methods

        private static ItemInfoValue PrepareItemInfoValue()
        {
            ItemInfoValue iiv = new ItemInfoValue
            {
                typeID = "rfx_system_cat",
                isContainer = true.ToString(),
                name = LocalResources.RasterResources.System
            };
            return iiv;
        }

        #endregion

        #region Item Overrides

        protected internal override void Fetch(BrowseConcerns concerns)
        {
            if (concerns.IsRefresh)
                _isStale = true;

            if (!_isStale)
                return;

            // Cleared before loading, so a null registry, a null category list or an exception
            // leaves whatever children were added so far until the next refresh request.
            _isStale = false;

            try
            {
                // Clearing first keeps repeated fetches from duplicating sub-categories.
                ClearChildren();
                System.Windows.Application.Current.Dispatcher.CheckAccess();
                var manager = RasterFunctionsManager.GetRasterFunctionsRegistry();
                if (manager == null)
                    return;
                var cats = manager.GetAllCategories();
                if (cats == null)
                    return;
                foreach (var item in cats)
                {
                    ItemInfoValue iiv = CreateRFxSubCatItemInfo(item);
                    ((IItemInternal)this).AddChild(new RFxSystemSubCategory(iiv));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("---------- Begin: RFxSystemCategory.Fetch() ---------------");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("---------- End: RFxSystemCategory.Fetch() ---------------");
            }
        }

        #endregion

        #region Private methods

        private ItemInfoValue CreateRFxSubCatItemInfo(RasterFunctionEditor.ItemCategory itemCategory)
        {
            // Each child is keyed by the category ID and is itself a container, marked to appear
            // only in browse dialogs.
            return new ItemInfoValue
            {
                typeID = "rfx_system_subcat",
                guid = itemCategory.ID,
                name = itemCategory.DisplayName,
                isContainer = true.ToString(),
                browseDialogOnly = true.ToString()
            };
        }

        #endregion

    }
}
