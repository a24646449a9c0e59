/*
 * Opens the properties dialog of the standalone table named by an analyzer result, on the page
 * that matches its message code. The constructor picks the display name and page ID, leaving the
 * page ID empty for unlisted codes, and RunSolution forwards it to ShowStandaloneTableProperty.
 * That method opens the result map, looks the table up by the URI in typeIDs[2] and returns the
 * dialog call's result.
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
	class ShowStandaloneTablePropertiesSolution : SolutionBase 
    {
        private string _defaultPageID = "";
		public ShowStandaloneTablePropertiesSolution(AnalyzeResultItems resultItem): base(resultItem)
		{
            // CheckLayerTimeProperties is not among these codes, although the layer solution maps
            // it to its time page, so here it falls to the default branch.
            if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckLayerTimeReferences || resultItem.CodeID == (int)AnalyzerMessageCodes.CheckLayerTimeRefCoverage
                || resultItem.CodeID == (int)AnalyzerMessageCodes.CheckWebLayerProperties_IncompleteTimeReference_Layer || resultItem.CodeID == (int)AnalyzerMessageCodes.CheckWebLayerProperties_IncompleteTimeReference_Table)
            {
                SolutionName = Properties.Resources.ShowStandaloneTableTimePage;
                _defaultPageID = "esri_mapping_standaloneTableTimePage";
            }
            else if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckDefinitionQuery)
            {
                SolutionName = Properties.Resources.ShowStandaloneTableDefinitionQueryPage;
                _defaultPageID = "esri_mapping_standaloneTableDefinitionQueryPropertyPage";
            }
            else if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckRelatesAndRelationshipClasses)
            {
                SolutionName = Properties.Resources.ShowStandaloneTableRelatesPage;
                _defaultPageID = "esri_mapping_standaloneTableRelatesPropertyPage";
            }
            else if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckSQLQuery)
            {
                // The SQL query code reuses the layer's query-layer display name but opens the
                // table's source page.
                SolutionName = Properties.Resources.ShowLayerQueryLayer;
                _defaultPageID = "esri_mapping_standaloneTableSourcePropertyPage";
            }
            else
            {
                SolutionName = Properties.Resources.ShowStandaloneTableProperties;
            }
        }
		
		public async override Task<bool> RunSolution()
		{
            return await ShowStandaloneTableProperty(_defaultPageID);
        }

        private async Task<bool> ShowStandaloneTableProperty(string defaultPageID = "")
        {
            // open the map
            bool result = await OpenResultMap();
            if (!result) return false;

            // The table URI is read from the third entry, not the first as in the layer solutions;
            // an empty URI ends with false.
            string tableURI = ResultItem.objectInfo.typeIDs[2];
            if (tableURI.Length <= 0)
                return false;

            // Any exception in the lookup or the dialog call, including one from a null mapping
            // module, returns the error dialog's result.
            try
            {
                IInternalMappingModule imm = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
                StandaloneTable resultTable = SharingModule.MappingInternal.GetStandaloneTable(tableURI);
                if (resultTable == null)
                    return AnalyzerSolutionErrorDialog.ShowErrorDialog();

                // No table of contents selection is made before this dialog opens.
                return await imm.ShowStandaloneTableProperties(new List<StandaloneTable>() { resultTable }, defaultPageID: defaultPageID);
            }
            catch (Exception)
            {
                return AnalyzerSolutionErrorDialog.ShowErrorDialog();
            }
        }
	}
}
