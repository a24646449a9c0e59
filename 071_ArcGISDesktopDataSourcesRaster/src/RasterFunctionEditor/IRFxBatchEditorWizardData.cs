/*
 * Holds the choices of the batch raster function editing wizard. The mosaic layer and the selected
 * OIDs are read-only. The edit and search methods, the chosen search result, the chain or template
 * to apply, the tags and the registry can all be set.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.Mapping;

using OMI = ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    internal interface IRFxBatchEditorWizardData
    {
        HybridLayerWrapper MosaicLayer { get; }
        IReadOnlyList<int> SelectedOIDs { get; }

        OMI.esriRFxBatchEditMethod EditMethod { get; set; }
        OMI.esriRFxBatchSearchMethod SearchMethod { get; set; }

        SearchResult SelectedSearchResult { get; set; }

        bool InsertAboveTopMostRFx { get; set; }
        string RFxChainToInsert { get; set; }
        string RFTForBatchUpdate { get; set; }
        string[] PropsAndArgsForBatchUpdate { get; set; }

        string[] InputDatasetTags { get; set; }
        string TagOfDatasetToRetain { get; set; }

        OMI.INativePropertySet RFxRegistry { get; set; }
    }
}
