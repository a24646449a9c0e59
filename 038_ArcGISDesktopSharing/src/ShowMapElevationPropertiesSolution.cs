/*
 * Opens the map properties dialog for the active map. It uses the elevation surface page by
 * default, or an empty page ID for the no-import-basemap scene code. The constructor picks the
 * name and the page, and RunSolution passes the page to ShowMapProperty, which opens the result
 * map and returns the dialog call's result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// When check local scene, open the 'General\Set Elevation Sources... ' dialog
    /// </summary>
    class ShowMapElevationPropertiesSolution : SolutionBase
    {
        private string _defaultPageID = "esri_mapping_elevationSurfacePropertyPage";
        public ShowMapElevationPropertiesSolution(AnalyzeResultItems resultItem): base(resultItem)
		{
            if (resultItem.CodeID == (int)AnalyzerMessageCodes.PublishCheckScene_NoImportBasemapLayer)
            {
                SolutionName = Properties.Resources.ShowMapProperties;
                _defaultPageID = "";//empty will open the 'General' page and focus on Elevation Surface->Set Elevation Sources...
            }
            else
            {
                // Every other code keeps the elevation surface page set by the field initializer.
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
            if (!result) return false;

            // A null active map view or mapping module throws inside this try and, like a null
            // map, ends in the error dialog.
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
