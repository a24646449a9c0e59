/*
 * Opens the symbology-related UI for the layer that an analyzer result points at. RunSolution
 * opens the result map and makes the layer the only selection in the active table of contents. It
 * then branches on the message code: the labeling code shows display filters, the renderer codes
 * show the symbology pane, and any other code reads legend group and class indexes from typeIDs[2]
 * and [3] to open the symbol picker on that legend class. Every exit returns false except the
 * error paths, which return the error dialog's result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Sharing
{
	class OpenSymbologyPaneSoltuion : SolutionBase 
    {
		public OpenSymbologyPaneSoltuion(AnalyzeResultItems resultItem): base(resultItem)
		{
            SolutionName = Properties.Resources.OpenSymbologyPane;
        }
		
		public async override Task<bool> RunSolution()
		{
		    // open the map
            bool result = await OpenResultMap();
            if (!result) return false;
            // The table of contents view model is fetched before the layer checks and is used for
            // both selections below.
            var vm = SharingModule.MappingInternal.ActiveTOC;

            //change to current layer
            string layerURI = ResultItem.objectInfo.typeIDs[0];
            if (layerURI.Length <= 0)
                return false;

            // A missing mapping module ends with false and shows no dialog, whereas a missing
            // layer below shows the error dialog.
            IInternalMappingModule imm = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
            if (imm == null)
                return false;
            Layer currentLayer = SharingModule.MappingInternal.GetLayer(layerURI);
            if (currentLayer == null)
                return AnalyzerSolutionErrorDialog.ShowErrorDialog();
            // Clearing first makes the target layer the only selected layer.
            vm.ClearSelection();
            vm.SelectLayers(new Layer[] { currentLayer });//select the target layer

            //All tabs which do not need the legendGroupID and legendClassID
            if (ResultItem.nCodeID == (int)AnalyzerMessageCodes.CheckLabelingRenderer_LabelsNotDisplayed)
            {
                await imm.ShowDisplayFilters();
                return false;
            }
            else if ((ResultItem.nCodeID == (int)AnalyzerMessageCodes.CheckLayerRenderer_UnSupported)
                || (ResultItem.nCodeID == (int)AnalyzerMessageCodes.CheckLayerRenderer)
                || (ResultItem.nCodeID == (int)AnalyzerMessageCodes.CheckWebRenderer))
			{//open the symbology pane
                try
                {
                    await imm.ShowSymbologyPane();
                }
                catch (Exception)
                {
                    return AnalyzerSolutionErrorDialog.ShowErrorDialog();
                }
                
                
                return false;
            }

            // The legend branch needs at least four entries: [0] is the layer URI, [2] the legend
            // group index and [3] the legend class index. An optional fifth entry of "1" is
            // checked next.
            if (ResultItem.objectInfo.typeIDs.Count() < 4)
                return false;

            //get the target legendGroupID and legendClassID
            int legendGroupID = Convert.ToInt32(ResultItem.objectInfo.typeIDs[2]);
            int legendClassID = Convert.ToInt32(ResultItem.objectInfo.typeIDs[3]);
            // A negative index, such as a group of -1, ends with false before any pane opens.
            if (legendGroupID < 0 || legendClassID < 0)
                return false;

			// If there are "consolidated attributes", don't bother picking the legendclass
            if ((ResultItem.objectInfo.typeIDs.Count() == 5 && ResultItem.objectInfo.typeIDs[4] == "1"))
            {
                try
                {
                    await imm.ShowSymbologyPane();
                }
                catch (Exception)
                {
                    return AnalyzerSolutionErrorDialog.ShowErrorDialog();
                }
                return false;
            }

            try
            {
                // Legend groups are indexed only after the legend is loaded, and the load runs
                // through QueuedTask.Run rather than on the calling thread.
                if (currentLayer.LegendStatus == LegendStatus.Unloaded)
                {
                    await QueuedTask.Run(() => { currentLayer.LoadLegend(); });
                }

                // An index beyond the loaded groups or classes throws here and lands in the catch,
                // which shows the error dialog.
                LegendClass legendClass = currentLayer.LegendGroups[legendGroupID].LegendClasses[legendClassID];
                if (legendClass == null)
                    return AnalyzerSolutionErrorDialog.ShowErrorDialog();

                vm.SelectLegendClass(legendClass);
                await imm.ShowSymbolPickerInSymbologyPane(currentLayer as FeatureLayer, legendClass, RendererTarget.Default);
            }
            catch (Exception)
            {
                return AnalyzerSolutionErrorDialog.ShowErrorDialog();
            }
            return false;
        }
	}
}
