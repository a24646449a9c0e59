using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Core.Geoprocessing;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using System.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using System.Runtime.InteropServices.ComTypes;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data;
using C1.WPF.Grid;
using ArcGIS.Core.Data.DDL;
namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>
    /// Represents the view model for the Ortho Mapping Orthorectify pane.
    /// </summary>
    internal partial class OrthoProdOrthorectifyViewModel : OrthoProdProviderBase
    {
        /// <summary>
        /// Analyze the selected DEM and generate the appropriate warning or comment. 
        /// <para/> Description: analyze if the DEM is a valid and compatible <see cref="esriDEMMode"/>, vertical coordinate system compatible with the image, 
        /// or the image service-request size restriction. 
        /// </summary>
        /// <param name="selDEM">The path of the DEM to be analyzed</param>
        private async Task AnalyzeSelectedDEMAsync(string selDEM)
        {
            // Reset before each analysis so a previous DEM's error state does not carry over to
            // the new selection.
            _isValidDEM = true;
            HideNotification();

            // The elevation-mode notice is shown even when the path check below is skipped, and a
            // later notification may replace it.
            if (Settings.DEMMode == esriDEMMode.RefDEM || Settings.DEMMode == esriDEMMode.InputDEM)
            {
                ShowNotification(MessageType.Information, OrthoMappingResources.DEMWarning, "", -1, true, "120001193");
            }

            // Blank paths, the workspace reference DEM and the product-DEM placeholder are not
            // sent for analysis and stay valid.
            if (!string.IsNullOrWhiteSpace(selDEM) && selDEM != _wksRefDEM && selDEM != c_USE_PROD_DEM)
            {
                selDEM = (selDEM ?? "").Trim();
                // Stays empty when there is no host or session, and the analysis request is still
                // sent with that empty path.
                string wksInfoFilePath = string.Empty;
                var host = Host;
                if (host != null)
                {
                    var session = host.GetProperty("Session") as IOrthoMapperSession;
                    if (session != null)
                        wksInfoFilePath = session.WorkspaceInfo?.GetFilePath();
                }

                var jsonObject = RFxEditorUtils.JsonToString(new Dictionary<string, object>
                {
                    {"demPath", selDEM},
                    {"wksInfoFilePath", wksInfoFilePath }
                });
                var vcsCompatibility = await ArcGIS.Desktop.DataSourcesRaster.DataSourcesRasterModule.OrthoMapper
                    .ExecuteAsync(esriOrthoWksCommand.AnalyzeDEMForOrthorectification, jsonObject);

                // The workspace result decides validity: only an int of -1 marks the DEM invalid;
                // any other value, including a non-int or null, leaves it valid.
                _isValidDEM = !((vcsCompatibility is int result) && (result == -1)); // is valid and compatible VCS and service-request size
                if (!_isValidDEM)
                    ShowNotification(MessageType.Error, OrthoMappingResources.IncompatibleVCSErrorMsg);
                else if ((vcsCompatibility is int result2) && (result2 == 2))
                    ShowNotification(MessageType.Information, OrthoMappingResources.ProceedWithAvailableValidVCSWarningMsg);
                else if ((vcsCompatibility is int result3) && (result3 == 1))
                    ShowNotification(MessageType.Information, OrthoMappingResources.ImageServiceRequestSizeRestrictionWarningMsg);
            }
        }
    }
}
