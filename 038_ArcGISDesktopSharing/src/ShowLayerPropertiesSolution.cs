/*
 * Opens the layer properties dialog on the page that matches an analyzer message code. The
 * constructor maps groups of codes to a display name and a property page ID, with the general page
 * as the fallback. RunSolution passes that ID to ShowLayerProperty. That method opens the result
 * map, finds the layer from typeIDs[0], makes it the only selected layer in the table of contents
 * and returns the dialog call's result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Sharing
{
	class ShowLayerPropertiesSolution : SolutionBase 
    {
        private string _defaultPageID = "";
		public ShowLayerPropertiesSolution(AnalyzeResultItems resultItem): base(resultItem)
		{
            // The branches are tested in order and the first match wins; both Z codes lead to the
            // elevation page.
            if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckLegend_Desc)
            {
                SolutionName = Properties.Resources.ShowLayerDescription;
                _defaultPageID = "esri_mapping_descriptionPropertyPage";
            }
            else if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckLayerProperties_MissingZ || resultItem.CodeID == (int)AnalyzerMessageCodes.CheckLayerProperties_AdvisableZ)
            {
                SolutionName = Properties.Resources.ShowLayerElevation;
                _defaultPageID = "esri_mapping_layerElevationPropertyPage";
            }
            else if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckMapService_StaleCachedScales || resultItem.CodeID == (int)AnalyzerMessageCodes.CheckMapService_NotTiledServiceSpecifiedCacheScales ||
                resultItem.CodeID == (int)AnalyzerMessageCodes.CheckMapService_NoCachedScale || resultItem.CodeID == (int)AnalyzerMessageCodes.CheckWebLayerProperties_NoIMSScales)
            {
                SolutionName = Properties.Resources.ShowLayerDisplay;
                _defaultPageID = "esri_mapping_layerDisplayPropertyPage";
            }
            else if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckLayerTimeReferences || resultItem.CodeID == (int)AnalyzerMessageCodes.CheckLayerTimeProperties
                || resultItem.CodeID == (int)AnalyzerMessageCodes.CheckLayerTimeRefCoverage || resultItem.CodeID == (int)AnalyzerMessageCodes.CheckWebLayerProperties_IncompleteTimeReference_Layer
                || resultItem.CodeID == (int)AnalyzerMessageCodes.CheckWebLayerProperties_IncompleteTimeReference_Table)
            {
                SolutionName = Properties.Resources.ShowLayerTime;
                _defaultPageID = "esri_mapping_layerTimePage";
            }
            else if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckDefinitionQuery || resultItem.CodeID == (int)AnalyzerMessageCodes.CheckDefinitionQuery_TableInMap)
            {
                SolutionName = Properties.Resources.ShowLayerDefinitionQuery;
                _defaultPageID = "esri_mapping_layerDefintionQueryPage";
            }
            else if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckRelatesAndRelationshipClasses)
            {
                SolutionName = Properties.Resources.ShowLayerRelates;
                _defaultPageID = "esri_mapping_relatesPropertyPage";
            }
            else if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckSQLQuery)
            {
                SolutionName = Properties.Resources.ShowLayerQueryLayer;
                _defaultPageID = "esri_mapping_layerSourcePropertyPage";
            }
            else
            {
                // Every branch sets a non-empty page ID, so any unlisted code opens the general
                // page.
                SolutionName = Properties.Resources.ShowLayerProperties;
                _defaultPageID = "esri_mapping_generalLayerPropertyPage";
            }
		}
		
		public async override Task<bool> RunSolution()
		{
            return await ShowLayerProperty(_defaultPageID);
        }
		
		private async Task<bool> ShowLayerProperty(string defaultPageID = "")
		{
			// open the map
			bool result = await OpenResultMap();
			// If the map cannot be opened, the method returns false without showing the error
			// dialog.
			if(!result) return false;

            string layerURI = ResultItem.objectInfo.typeIDs[0];
            // typeIDs[0] holds the layer URI used for the lookup; an empty URI ends with false.
            if (layerURI.Length <= 0)
                return false;

            // The module lookup, the layer lookup and the dialog call share one try, so any
            // exception, including one from a null mapping module, returns the error dialog's
            // result.
            try
            {
                IInternalMappingModule imm = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
                Layer resultLayer = SharingModule.MappingInternal.GetLayer(layerURI);
                if (resultLayer == null)
                    return AnalyzerSolutionErrorDialog.ShowErrorDialog();
                var vm = SharingModule.MappingInternal.ActiveTOC;
                vm.ClearSelection();
                vm.SelectLayers(new[] { resultLayer });//select the target layer
                // The dialog call's result becomes the solution's result, whereas the earlier
                // exits above return false.
                return await imm.ShowLayerProperties(new List<Layer>() { resultLayer }, defaultPageID: defaultPageID);
            }
            catch (Exception)
            {
                return AnalyzerSolutionErrorDialog.ShowErrorDialog();
            }
        }
	}
}
