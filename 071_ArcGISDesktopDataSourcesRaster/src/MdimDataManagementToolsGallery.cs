/*
 * Gallery of multidimensional raster data management tools. Passing false to the base constructor
 * skips the fill at construction, so the list is built from scratch each time the drop-down opens.
 * Two tools are always listed. Transpose and manage are added only when the layer selected at open
 * time qualifies.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster
{
    internal class MdimDataManagementToolsGallery : GPToolsGallery
    {
        public MdimDataManagementToolsGallery() 
            : base(false)
        {
        }

        protected override void PopulateToolsGallery()
        {
            Clear();

            Add(CreateGalleryItem(
                "md.MakeMultidimensionalRasterLayer",
                MdimRasterResources.MakeMdimRasterLayer,
                MdimRasterResources.MakeMdimRasterLayerDesc,
                "MultiDRasterMakeLayer32"
            ));
            Add(CreateGalleryItem(
                "md.SubsetMultidimensionalRaster",
                MdimRasterResources.Subset,
                MdimRasterResources.SubsetDesc,
                "RasterFunctionSubset32"
            ));

            var mRasterLayer = Internal.Mapping.Raster.DataSourceRasterHelper.GetMultidimensionalRasterLayer(DataSourcesRasterModule.MapTOC_MostRecentlySelectedLayer);
            // The extra tools appear only when the selected layer resolves to a multidimensional
            // internal raster layer that is not a function raster layer. A null result fails the
            // type pattern, which leaves only the first two items.
            if (mRasterLayer is IInternalRasterLayer mdmIRL && mRasterLayer.IsMultidimensional && !mdmIRL.IsFunctionRasterLayer)
            {
                Add(CreateGalleryItem(
                    "md.BuildMultidimensionalTranspose",
                    MdimRasterResources.Transpose,
                    MdimRasterResources.TransposeDesc,
                    "MultiDRasterTranspose32"
                ));

                Add(CreateGalleryItem(
                    "md.ManageMultidimensionalRaster",
                    MdimRasterResources.ManageMdimRaster,
                    MdimRasterResources.ManageMdimRasterDesc,
                    "MultiDRasterManage32"
                ));
            }
        }

        protected override void OnDropDownOpened()
        {
            base.OnDropDownOpened();
            // Rebuilding on every open makes the conditional items match the current selection.
            PopulateToolsGallery();
        }
    }
}
