using System;
using System.Collections.Generic;

using ESRI.ArcGIS.ItemIndex;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing
{
    // - Category
    //   - this class represents the sub-categories in Raster functions
    //     - sub-categories group raster functions into sub-categories
    internal sealed class RFxSystemSubCategory : Item
    {
		private bool _isStale = true;

		public RFxSystemSubCategory(ItemInfoValue iiv)
			: base(iiv)
		{
		}

		protected internal override void Fetch(BrowseConcerns concerns)
		{
			// A refresh forces the children to be rebuilt; otherwise they are built only once.
			if (concerns.IsRefresh)
				_isStale = true;

			if (!_isStale)
				return;

			// don't keep doing it in the loop
			_isStale = false;
            
            try
            {
                // remove previously existing children
                ClearChildren();

                RasterFunctionsRegistry rfxReg = RasterFunctionsManager.GetRasterFunctionsRegistry();
                if (rfxReg == null)
                    return;

                // functions for this subcategory
                IReadOnlyCollection<RFxDefinition> rfxFunctions = rfxReg.GetFunctionsInCategory(Guid);
                if (rfxFunctions == null)
                    return;

                foreach (RFxDefinition rfxDef in rfxFunctions)
                {
                    ItemInfoValue iiv = CreateRFxItemInfo(rfxDef);
                    ((IItemInternal)this).AddChild(new ArcGIS.Desktop.Internal.Catalog.ItemInfo(iiv));
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("---------- Begin: RFxSubCategory.Fetch() ---------------");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine("---------- End: RFxSubCategory.Fetch() ---------------");
            }
        }

        /// <summary>
        /// creates an ItemInfo for a raster function
        /// - this ItemInfo will be added as a child of this subcategory
        /// </summary>
        /// <param name="rfxDef"></param>
        /// <returns></returns>
        private ItemInfoValue CreateRFxItemInfo(RFxDefinition rfxDef)
        {
            string iconName = rfxDef.Image;
            string packUriResource = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/";
            var packUriResourceLen = packUriResource.Length;
            // Images stored under the shared resource pack path are cut down to their relative
            // name; other paths are kept whole.
            if (iconName.StartsWith(packUriResource))
                iconName = iconName.Substring(packUriResourceLen);

            // strip off the last six characters, ending with .png
            iconName = iconName.Substring(0, iconName.Length - 6);

            ItemInfoValue iiv = new ItemInfoValue();
            iiv.typeID = "rfx_definition"; // custom typeID for raster function definitions
            // The function URI is used as the item guid, so each function is identified by its
            // URI.
            iiv.guid = rfxDef.URI;
            iiv.name = rfxDef.Name;
            iiv.description = rfxDef.Description;
            iiv.isContainer = false.ToString();
            iiv.browseDialogOnly = true.ToString();
   
            // The trimmed icon name is stored in tags for lookup, not as descriptive tags.
            iiv.tags = iconName;

            // Well-known template functions get their own type ID and a catalog path that points
            // to their template file.
            if(rfxDef.IsWellknownRFTDef)
			{
                iiv.typeID = "rfx_definition_otb";
                iiv.catalogPath = rfxDef.GetAbsPathForWellKnownRFxTemplate();
            }
            return iiv;
        }

    }
}
