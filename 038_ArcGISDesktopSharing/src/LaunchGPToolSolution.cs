/*
 * Maps an analyzer message code to a geoprocessing tool and opens that tool's dialog prefilled
 * with the flagged data. The constructor picks the display name and tool path from the code.
 * RunSolution hands that path to LaunchGPTool, which passes the tool either the layer found in the
 * opened map or, when the map cannot be opened, a path built from the result's type IDs.
 * LaunchGPTool returns false once a tool dialog has been opened; only its error paths return the
 * error dialog's result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Sharing
{
	class LaunchGPToolSolution : SolutionBase 
    {
        private string _defaultToolPath = "";
        public LaunchGPToolSolution(AnalyzeResultItems resultItem): base(resultItem)
		{
            // Both Z-related codes share one tool. A code that matches no branch gets an empty
            // name, and the tool path stays empty.
            if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckLayerProperties_MissingZ
                || resultItem.CodeID == (int)AnalyzerMessageCodes.CheckLayerProperties_AdvisableZ)
            {
                SolutionName = Properties.Resources.OpeLayer3DToFeatureClassTool;
                _defaultToolPath = "3D.Layer3DToFeatureClass";
            }
            else if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckGeodatabase_Info)
            {
                SolutionName = Properties.Resources.OpeDisableEditorTrackingTool;
                _defaultToolPath = "management.DisableEditorTracking";
            }
            else if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckCache_MultipathFeatureClass)
            {
                SolutionName = Properties.Resources.OpenAdd3DFormatsToMultipatchTool;
                _defaultToolPath = "management.Add3DFormats";
            }
            else
            {
                SolutionName = "";
            }
        }
		
		public async override Task<bool> RunSolution()
		{
            return await LaunchGPTool(_defaultToolPath);
        }
		
		private async Task<bool> LaunchGPTool(string defaultToolPath = "")
		{
			// open the map
			bool result = await OpenResultMap();
            // This placeholder argument list is replaced on both paths before any dialog opens.
            IReadOnlyList<string> argsArr = Geoprocessing.MakeValueArray(new[] { "" });
            if (!result)
            {
                try
                {
                    // When no map opened, typeIDs[1] is the parent and typeIDs[0] the child, so {
                    // "Roads", @"D:\data\city.gdb" } yields D:\data\city.gdb\Roads.
                    string fgdbPath = Path.Combine(ResultItem.objectInfo.typeIDs[1], ResultItem.objectInfo.typeIDs[0]);
                    argsArr = Geoprocessing.MakeValueArray(new[] { fgdbPath });
                    Geoprocessing.OpenToolDialog(defaultToolPath, argsArr);
                }
                catch (Exception)
				{
					return AnalyzerSolutionErrorDialog.ShowErrorDialog();
				}
                return false;
            }

			//change to target layer
            string layerURI = ResultItem.objectInfo.typeIDs[0];
            // An empty layer URI ends with false and shows no error dialog.
            if (layerURI.Length <= 0)
                return false;

            Layer resultLayer = SharingModule.MappingInternal.GetLayer(layerURI);
            if (resultLayer == null)
				return AnalyzerSolutionErrorDialog.ShowErrorDialog();

            try
            {
                argsArr = Geoprocessing.MakeValueArray(new[] { resultLayer });
                Geoprocessing.OpenToolDialog(defaultToolPath, argsArr);
            }
            catch (Exception)
            {
                return AnalyzerSolutionErrorDialog.ShowErrorDialog();
            }

            return false;
		}
	}
}
