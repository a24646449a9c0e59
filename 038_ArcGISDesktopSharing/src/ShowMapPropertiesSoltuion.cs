/*
 * Opens the map properties dialog for the active map on the page that fits an analyzer message
 * code. The constructor sets the display name and page ID: the general page for the map frame and
 * web map privilege codes, and the coordinate system page for the long list of map setting codes.
 * One code opens the illumination page, and every other code uses the description page from the
 * field initializer. RunSolution forwards the page to ShowMapProperty, which opens the result map
 * and returns the dialog call's result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Sharing
{
	class ShowMapPropertiesSoltuion : SolutionBase 
    {
		/// <summary>
		/// This initializer value is the page used whenever no constructor branch replaces it.
		/// </summary>
		private string _defaultPageID = "esri_mapping_descriptionPropertyPage";
		public ShowMapPropertiesSoltuion(AnalyzeResultItems resultItem): base(resultItem)
		{
            if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckMapFrame || resultItem.CodeID == (int)AnalyzerMessageCodes.CheckWebMap_GeneralPrivilege
                || resultItem.CodeID == (int)AnalyzerMessageCodes.CheckWebMap_AnonymousPrivilege)
            {
                // All three codes open the general page; only the anonymous privilege code gets
                // its own display name.
                SolutionName = resultItem.CodeID == (int)AnalyzerMessageCodes.CheckWebMap_AnonymousPrivilege ? Properties.Resources.ShowMapPropertiesAllowAssignment : Properties.Resources.ShowMapProperties;
                _defaultPageID = "esri_mapping_generalMapPropertyPage";
            }
            else if (resultItem.CodeID == (int)AnalyzerMessageCodes.CheckMap_PolyghonUseMaptopscene ||
                    resultItem.CodeID == (int)AnalyzerMessageCodes.CheckMap_ReferenceScale ||
                    resultItem.CodeID == (int)AnalyzerMessageCodes.CheckMap_TerrainTilingScheme ||
                    resultItem.CodeID == (int)AnalyzerMessageCodes.CheckMap_ViewingMode ||
                    resultItem.CodeID == (int)AnalyzerMessageCodes.CheckMap_VerticalExaggeration ||
                    resultItem.CodeID == (int)AnalyzerMessageCodes.CheckLayerProperties_NeedReprojection ||
                    resultItem.CodeID == (int)AnalyzerMessageCodes.CheckMapProperties_SceneViewingModeUseLocal ||
                    resultItem.CodeID == (int)AnalyzerMessageCodes.Map_ProjectionNotMatch_Warning ||
                    resultItem.CodeID == (int)AnalyzerMessageCodes.CheckMapService_DynamicExtent_Expanded ||
                    resultItem.CodeID == (int)AnalyzerMessageCodes.CheckWebMap_ReferenceSetting)
            {
                SolutionName = Properties.Resources.ChangeCoordinateSystem;
                _defaultPageID = "esri_mapping_coordinateSystemPropertyPage";
            }
            else if (resultItem.CodeID == (int)AnalyzerMessageCodes.MapProject_KeepOriginal_Note)
            {
                SolutionName = Properties.Resources.OpenMapIlluminationProperties;
                _defaultPageID = "esri_mapping_illuminationPropertyPage";
            }
            else
            {
                SolutionName = Properties.Resources.ShowMapDescription;
            }
        }
		
		public async override Task<bool> RunSolution()
		{
			return await ShowMapProperty(_defaultPageID);
		}
		
		private async Task<bool> ShowMapProperty(string defaultPageID = "")
		{
			// open the map
			bool result = await OpenResultMap();
			// A failed map open returns false without the error dialog.
			if(!result) return false;

            // An exception from a null mapping module, a null active map view or the dialog call
            // returns the error dialog's result.
            try
            {
                IInternalMappingModule imm = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
                var curMap = SharingModule.MappingInternal.ActiveMapView.Map;
                if (curMap == null)
                    return AnalyzerSolutionErrorDialog.ShowErrorDialog();
                return await imm.ShowMapProperties(new List<Map>() { curMap }, defaultPageID: defaultPageID);
            }
            catch (Exception)
            {
                return AnalyzerSolutionErrorDialog.ShowErrorDialog();
            }
        }
	}
}
