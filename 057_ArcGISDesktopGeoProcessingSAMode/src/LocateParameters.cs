/*
 * Runs the Locate Regions analysis as an online raster job on the service behind the suitability
 * map layer, and reports the outcome through bound status properties. The click handler first
 * checks the model layer, the suitability panel, the map layer, that the layer is an image
 * service, that the LocateRegions task is offered, and that a local map exists. It then builds a
 * unique output service name and item info and turns the Locate environments into a JSON context.
 * After creating the output service item, it packs the panel's parameter values twice, submits the
 * job on a background task and polls it. On success it adds the result to the map; the
 * ShowLocateOk, ShowLocateError, ShowLRStatus, LocateStatusMessage and LocateRunStatus fields are
 * changed only together with a NotifyPropertyChanged call so the view stays in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing.Utilities;
using ArcGIS.Desktop.Internal.Sharing.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    #region Models Reporting
    internal partial class LocateParameters : SuitabilityBase, IValueEdit, IDisposable
    {
        /// <summary>
        /// Async void handler that takes a command parameter it never reads. Each precondition
        /// check returns at once on failure, some silently (no model layer, no suitability panel,
        /// no local map) and some after an error box. Because the method is async void, callers
        /// can't await it, and exceptions other than COMException thrown inside the try block are
        /// not handled here.
        /// </summary>
        private async void ExecuteOnlineLocate_Click_OLD(object obj)
        {
            SAModelsUtil saModelsUtil = new SAModelsUtil();
            // A missing suitability model layer ends the run without any message.
            if (saModelsUtil.GetSuitabilityModelLayer() == null)
                return;

            // The suitability panel is looked up by name and cast; any other panel type gives null
            // and ends the run silently.
            SuitabilityParameters suitabilityParams = saModelsUtil.GetPanelParameters("Suitability") as SuitabilityParameters;
            if (suitabilityParams == null)
                return;

            if (suitabilityParams.SuitabilityMapLayer == null)
            {
                DialogManager.ShowMessageBox(SaModelsResources.MissingFinalSMAPSVC, SaModelsResources.ErrorTitle,
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }

            // The layer must resolve to an image service, since the job reads its input raster by
            // URL.
            if (!await saModelsUtil.IsImageService(suitabilityParams.SuitabilityMapLayer))
            {
                DialogManager.ShowMessageBox(SaModelsResources.SMAPNotService, SaModelsResources.ErrorTitle,
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }

            // The availability check runs on the QueuedTask thread, and its boolean is awaited
            // back here.
            if (!await QueuedTask.Run(() => GeoprocessingModule.SAService.CheckTaskAvailability("LocateRegions")))
            {
                DialogManager.ShowMessageBox(SaModelsResources.SLocServiceMissing, SaModelsResources.ErrorTitle,
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }

            // The local map is the map the finished result is added to after a successful run.
            var localMap = saModelsUtil.GetLocalMap();
            if (localMap == null)
                return;

            //unique output service name
            string baseName = _locate_params.FirstOrDefault(x => x.paramName == "out_raster").Value;
            // Only the file name without extension is kept, so "C:\out\sites.tif" gives "sites";
            // an empty or missing out_raster value falls back to "Locate_Regions".
            if (!string.IsNullOrEmpty(baseName))
                baseName = Path.GetFileNameWithoutExtension(baseName);
            if (string.IsNullOrEmpty(baseName))
                baseName = "Locate_Regions";
            // The suffix follows the pattern _yyyyMMddHHmmssf, an underscore, fourteen date and
            // time digits and one tenths-of-a-second digit, so names from runs a tenth of a second
            // or more apart differ.
            string serviceName = baseName + DateTime.Now.ToString("_yyyyMMddHHmmssf");
            // Besides the file and path characters the OS forbids, brackets, braces, parentheses
            // and punctuation such as '#', '@', ':', '-' and ',' also become '_'; an underscore is
            // not in the list, so "my-site" ends as "my_site".
            string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars()) + "[{(#@^&$~`:-,;)}]";
            for (int i = 0; i < invalidChars.Length; i++)
            {
                char invalidChar = invalidChars[i];
                serviceName = serviceName.Replace(invalidChar, '_');
            }

            // The web item info describes the output service item to create; it is unregistered,
            // its URI is the cleaned service name, and its tag list starts empty.
            dynamic outputItemInfo = new ObservableDynamicObject();
            dynamic outputWebItemInfo = new ObservableDynamicObject();
            outputWebItemInfo.IsRegistered = false;
            outputWebItemInfo.URI = serviceName;
            outputWebItemInfo.TagsText = "Add Tag(s)";
            outputWebItemInfo.Tags = new ObservableCollection<string>();
            outputWebItemInfo.Description = string.Empty;
            outputWebItemInfo.SharingInfoJSON = string.Empty;
            outputWebItemInfo.TilesOnly = false;
            outputItemInfo.OutputWebItemInfo = outputWebItemInfo;

            //analysis environments
            string settingsJSON = string.Empty;
            // Environment values come back as key/value pairs keyed by name, such as "cellSize",
            // "outputCoordinateSystem" and "extent".
            var environments = saModelsUtil.GetEnvironments("Locate");

            string cellSizeJSON = string.Empty;
            KeyValuePair<string, string> cellSize = environments.FirstOrDefault(x => x.Key == "cellSize");
            // FirstOrDefault returns a default pair with a null key when the key is absent, so
            // comparing against default(KeyValuePair) detects a missing entry.
            if (!cellSize.Equals(default(KeyValuePair<string, string>)))
            {
                bool isNumber = double.TryParse(cellSize.Value, out double cellSizeValue);
                // The comparisons are case-sensitive against lowercase "maxof" and "minof"; any
                // other text that parses as a double is written as a bare number, and any other
                // non-empty text is written as a raster URL object.
                if (cellSize.Value == "MAXOF".ToLower())
                    cellSizeJSON = "\n\"cellSIze\": \"MAXOF\"";
                else if (cellSize.Value == "MINOF".ToLower())
                    cellSizeJSON = "\n\"cellSIze\": \"MINOF\"";
                else if (isNumber)
                    cellSizeJSON = "\n\"cellSIze\": " + cellSize.Value;
                else if (!string.IsNullOrEmpty(cellSize.Value))
                    cellSizeJSON = "\n\"cellSIze\": {\n\"url\": \"" + cellSize.Value + "\"}";
            }
            settingsJSON += cellSizeJSON;

            // Stays -1 unless a valid spatial reference with a positive WKID is found; the extent
            // block below reuses it for its own spatialReference.
            int wkid = -1;
            string outSRJSON = string.Empty;
            KeyValuePair<string, string> outCoordSystem = environments.FirstOrDefault(x => x.Key == "outputCoordinateSystem");
            if (!outCoordSystem.Equals(default(KeyValuePair<string, string>)) && !string.IsNullOrEmpty(outCoordSystem.Value))
            {
                // The coordinate system text is turned into serialized spatial reference text,
                // then deserialized into a CIM SpatialReference to read its WKID.
                string spatialReferenceText = GeoprocessingModule.SAService.GetSpatialReferenceFromText(outCoordSystem.Value);
                if (!string.IsNullOrEmpty(spatialReferenceText))
                {
                    ArcGIS.Core.Internal.CIM.SpatialReference spatialReference =
                        await ArcGIS.Desktop.Internal.Models.Utilities.Util.DeserializeCIMObjectAsync<ArcGIS.Core.Internal.CIM.SpatialReference>(spatialReferenceText);
                    if (spatialReference != null)
                        wkid = spatialReference.WKID;
                    // A WKID of zero or less, or a failed deserialization, leaves outSR out of the
                    // context.
                    if (wkid > 0)
                        outSRJSON = "\n\"outSR\": {\"wkid\": " + Convert.ToString(wkid) + "}";
                }
            }
            settingsJSON += outSRJSON;

            string extentJSON = string.Empty;
            KeyValuePair<string, string> extent = environments.FirstOrDefault(x => x.Key == "extent");
            if (!extent.Equals(default(KeyValuePair<string, string>)))
            {
                if (extent.Value == "MAXOF".ToLower())
                    extentJSON = "\n\"extent\": \"MAXOF\"";
                else if (extent.Value == "MINOF".ToLower())
                    extentJSON = "\n\"extent\": \"MINOF\"";
                else
                {
                    // An extent other than maxof/minof must be four space-separated numbers in the
                    // order xmin ymin xmax ymax; any other count leaves extent out of the context.
                    // For "0 0 100 200" with WKID 3857 this gives an extent object with those four
                    // values and a spatialReference of {"wkid": 3857}.
                    string[] coords = extent.Value.Split(' ');
                    if (coords.Length == 4)
                    {
                        extentJSON = "\n\"extent\": {\n";
                        extentJSON = extentJSON + "\"xmin\": " + coords[0] + ",\n";
                        extentJSON = extentJSON + "\"ymin\": " + coords[1] + ",\n";
                        extentJSON = extentJSON + "\"xmax\": " + coords[2] + ",\n";
                        extentJSON = extentJSON + "\"ymax\": " + coords[3];
                        // The spatial reference is attached only when outSR was written, so the
                        // extent and output share one WKID.
                        if (wkid > 0)
                        {
                            extentJSON += ",\n\"spatialReference\": {";
                            extentJSON = extentJSON + "\"wkid\": " + Convert.ToString(wkid);
                            extentJSON += "}";
                        }
                        extentJSON += "\n}";
                    }
                }
            }
            settingsJSON += extentJSON;
            // The running concatenation only tells whether any setting exists; the final JSON is
            // rebuilt by joining the non-empty fragments with commas. A cell size of 30 alone
            // gives "{\n\"cellSIze\": 30\n}", and with no settings the context stays an empty
            // string.
            if (!string.IsNullOrEmpty(settingsJSON))
                settingsJSON = "{" + string.Join(",", new[] { cellSizeJSON, outSRJSON, extentJSON }.Where(s => s.Length > 0)) + "\n}";
            outputItemInfo.SettingsJSON = settingsJSON;

            // The status panel is hidden and the run status reset to 0 before anything is
            // submitted; it stays that way unless the run succeeds (1) or a COMException is caught
            // (2).
            _showLRStatus = false;
            NotifyPropertyChanged("ShowLRStatus");
            _locateRunStatus = 0;
            NotifyPropertyChanged("LocateRunStatus");
            // The existing evaluate and locate references are disconnected before the progress
            // dialog opens and the new job starts.
            await saModelsUtil.DisconnectEvaluateLocateReferences();

            using (ProgressDialog progDlg = new ProgressDialog(SaModelsResources.RunLocateOnPortal,
                SaModelsResources.ProgressCancelMsg, false))
            {

                // Status text is shown by assigning cancelableProgressor.Status, since the
                // background job itself runs with no progressor.
                var cancelableProgressor = new CancelableProgressorSource(progDlg);

                progDlg.Show();

                cancelableProgressor.Status = SaModelsResources.BuildSVCItem;

                // Captured once so the template category and the start time in the status message
                // share the same moment.
                DateTime currentTime = DateTime.Now;

                try
                {
                    // If the output item can't be created the run stops after an error box; Hide
                    // is called before each early return inside the try because the final Hide at
                    // the end of the using block is skipped on those paths.
                    if (!await saModelsUtil.CreateOutputServiceItemAsync(outputItemInfo.OutputWebItemInfo))
                    {
                        DialogManager.ShowMessageBox(SaModelsResources.CreateServiceFail, SaModelsResources.ErrorTitle,
                                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        progDlg.Hide();
                        return;
                    }

                    dynamic serviceItemInfo = new ExpandoObject();
                    serviceItemInfo.ProcessingTemplateName = suitabilityParams.SuitabilityMapLayerName;
                    string templateCategory = "Custom/Custom" + currentTime.ToString("_yyyyMMddHHmmssf");
                    serviceItemInfo.ProcessingTemplateCategory = templateCategory ?? "";
                    serviceItemInfo.SettingsJSON = outputItemInfo.SettingsJSON;
                    serviceItemInfo.OutputWebItemInfo = outputItemInfo.OutputWebItemInfo;
                    // The output name is a JSON object holding the new item's ItemID, read only
                    // after CreateOutputServiceItemAsync has returned true.
                    serviceItemInfo.OutputName = "{\"itemId\" : \"" + serviceItemInfo.OutputWebItemInfo.ItemID + "\"}";
                    string outputName = serviceItemInfo.OutputName;

                    //set up raster input url
                    string inputRaster = await saModelsUtil.GetDatasetPathFromLayer(suitabilityParams.SuitabilityMapLayer);

                    // Free-entry values are read straight from the parameter list and may be
                    // empty; choice values go through GetLocateChoiceParamValue, which is also
                    // given a fallback value such as "SQUARE_KILOMETERS".
                    string totalArea = _locate_params.FirstOrDefault(x => x.paramName == "total_area").Value;
                    string areaUnits = GetLocateChoiceParamValue("area_units", "SQUARE_KILOMETERS");
                    string numberOfRegions = _locate_params.FirstOrDefault(x => x.paramName == "number_of_regions").Value;
                    string regionShape = GetLocateChoiceParamValue("region_shape", "CIRCLE");
                    string regionOrientation = _locate_params.FirstOrDefault(x => x.paramName == "region_orientation").Value;
                    string shapeTradeoff = _locate_params.FirstOrDefault(x => x.paramName == "shape_tradeoff").Value;
                    string evaluationMethod = GetLocateChoiceParamValue("evaluation_method", "HIGHEST_AVERAGE_VALUE");
                    string minimumArea = _locate_params.FirstOrDefault(x => x.paramName == "minimum_area").Value;
                    string maximumArea = _locate_params.FirstOrDefault(x => x.paramName == "maximum_area").Value;
                    string minimumDistance = _locate_params.FirstOrDefault(x => x.paramName == "minimum_distance").Value;
                    string maximumDistance = _locate_params.FirstOrDefault(x => x.paramName == "maximum_distance").Value;
                    string distanceUnits = GetLocateChoiceParamValue("distance_units", "KILOMETERS");
                    string inExistingRegions = _locate_params.FirstOrDefault(x => x.paramName == "in_existing_regions").Value;
                    string numberOfNeighbors = GetLocateChoiceParamValue("number_of_neighbors", "EIGHT");
                    string noIslands = _locate_params.FirstOrDefault(x => x.paramName == "no_islands").Value;
                    string regionSeeds = GetLocateChoiceParamValue("region_seeds", "AUTO");
                    string regionResolution = GetLocateChoiceParamValue("region_resolution", "AUTO");
                    string selectionMethod = GetLocateChoiceParamValue("selection_method", "AUTO");

                    // The raster path is wrapped as {"url":"..."} so the service receives the
                    // input as a URL object.
                    inputRaster = @"{""url"":""" + inputRaster + @"""}";
                    // Display text becomes an upper-case keyword with underscores, so "Square
                    // Kilometers" becomes "SQUARE_KILOMETERS"; only these five values are
                    // normalized, while regionSeeds, regionResolution and selectionMethod pass
                    // through as returned.
                    areaUnits = areaUnits.Replace(' ', '_').ToUpper();
                    regionShape = regionShape.Replace(' ', '_').ToUpper();
                    evaluationMethod = evaluationMethod.Replace(' ', '_').ToUpper();
                    distanceUnits = distanceUnits.Replace(' ', '_').ToUpper();
                    numberOfNeighbors = numberOfNeighbors.Replace(' ', '_').ToUpper();


                    // An empty no_islands value counts as false; Convert.ToBoolean accepts "true"
                    // or "false" in any letter case and throws FormatException on other text, and
                    // the result is sent as "TRUE" or "FALSE".
                    if (string.IsNullOrEmpty(noIslands)) noIslands = "false";
                    noIslands = (Convert.ToBoolean(noIslands) == true) ? "TRUE" : "FALSE";

                    string context = serviceItemInfo.SettingsJSON;

                    // A null property set ends the run silently after hiding the dialog.
                    var toolParamsPS = GeoprocessingModule.SAService.CreateNativePropertySet();
                    if (toolParamsPS == null)
                    {
                        progDlg.Hide();
                        return;
                    }
                    // The property set carries typed values: numeric parameters are converted to
                    // double or int with the current culture and are left out entirely when empty,
                    // while text parameters are always added.
                    toolParamsPS.AddKeyValue("inputRaster", inputRaster);
                    toolParamsPS.AddKeyValue("outputName", outputName);
                    if (!string.IsNullOrEmpty(totalArea)) toolParamsPS.AddKeyValue("totalArea", Convert.ToDouble(totalArea));
                    toolParamsPS.AddKeyValue("AreaUnits", areaUnits);
                    if (!string.IsNullOrEmpty(numberOfRegions)) toolParamsPS.AddKeyValue("numberOfRegions", Convert.ToInt32(numberOfRegions));
                    toolParamsPS.AddKeyValue("regionShape", regionShape);
                    if (!string.IsNullOrEmpty(regionOrientation)) toolParamsPS.AddKeyValue("regionOrientation", Convert.ToDouble(regionOrientation));
                    if (!string.IsNullOrEmpty(shapeTradeoff)) toolParamsPS.AddKeyValue("shapeTradeoff", Convert.ToDouble(shapeTradeoff));
                    toolParamsPS.AddKeyValue("evaluationMethod", evaluationMethod);
                    if (!string.IsNullOrEmpty(minimumArea)) toolParamsPS.AddKeyValue("minimumArea", Convert.ToDouble(minimumArea));
                    if (!string.IsNullOrEmpty(maximumArea)) toolParamsPS.AddKeyValue("maximumArea", Convert.ToDouble(maximumArea));
                    if (!string.IsNullOrEmpty(minimumDistance)) toolParamsPS.AddKeyValue("minimumDistance", Convert.ToDouble(minimumDistance));
                    if (!string.IsNullOrEmpty(maximumDistance)) toolParamsPS.AddKeyValue("maximumDistance", Convert.ToDouble(maximumDistance));
                    toolParamsPS.AddKeyValue("distanceUnits", distanceUnits);
                    toolParamsPS.AddKeyValue("inExistingRegions", inExistingRegions);
                    toolParamsPS.AddKeyValue("numberOfNeighbors", numberOfNeighbors);
                    toolParamsPS.AddKeyValue("noIslands", noIslands);
                    toolParamsPS.AddKeyValue("regionSeeds", regionSeeds);
                    toolParamsPS.AddKeyValue("regionResolution", regionResolution);
                    toolParamsPS.AddKeyValue("selectionMethod", selectionMethod);
                    toolParamsPS.AddKeyValue("context", context);

                    // The dictionary holds the same keys as plain strings and, unlike the property
                    // set, includes every key even when its value is empty; Add would throw on a
                    // repeated key, so each key appears once.
                    Dictionary<string, string> toolParams = new Dictionary<string, string>();
                    toolParams.Add("inputRaster", inputRaster);
                    toolParams.Add("outputName", serviceItemInfo.OutputName);
                    toolParams.Add("totalArea", totalArea);
                    toolParams.Add("AreaUnits", areaUnits);
                    toolParams.Add("numberOfRegions", numberOfRegions);
                    toolParams.Add("regionShape", regionShape);
                    toolParams.Add("regionOrientation", regionOrientation);
                    toolParams.Add("shapeTradeoff", shapeTradeoff);
                    toolParams.Add("evaluationMethod", evaluationMethod);
                    toolParams.Add("minimumArea", minimumArea);
                    toolParams.Add("maximumArea", maximumArea);
                    toolParams.Add("minimumDistance", minimumDistance);
                    toolParams.Add("maximumDistance", maximumDistance);
                    toolParams.Add("distanceUnits", distanceUnits);
                    toolParams.Add("inExistingRegions", inExistingRegions);
                    toolParams.Add("numberOfNeighbors", numberOfNeighbors);
                    toolParams.Add("noIslands", noIslands);
                    toolParams.Add("regionSeeds", regionSeeds);
                    toolParams.Add("regionResolution", regionResolution);
                    toolParams.Add("selectionMethod", selectionMethod);

                    toolParams.Add("context", serviceItemInfo.SettingsJSON);

                    // The suitability map layer name becomes the processing template name, and the
                    // timestamped "Custom/Custom" string becomes its category.
                    string fxName = serviceItemInfo.ProcessingTemplateName;
                    string fxCategoryID = serviceItemInfo.ProcessingTemplateCategory;

                    cancelableProgressor.Status = _locateRegionsLayerName + SaModelsResources.ServiceSubmit;

                    // The submission runs on a high-priority background task with no progressor;
                    // its result is the job object used below for its ID, its status and adding
                    // its output.
                    var remapCalculate = BackgroundTask.Run(TaskPriority.high,
                        () => SubmitLocateRegionsJob(toolParamsPS, toolParams, fxName, fxCategoryID),
                        BackgroundProgressor.None);

                    // Awaiting the background submission lets it finish, so the job ID
                    // and the job object exist before polling starts.
                    string jobID = (await remapCalculate).ID;

                    cancelableProgressor.Status = SaModelsResources.WaitFor + _locateRegionsLayerName + SaModelsResources.ServiceToComp;

                    esriOnlineSAMJobStatus status = esriOnlineSAMJobStatus.esriOnlineSAMJobNew;
                    // Polls until the job is Succeeded, TimedOut, Failed, cancelled or deleted. Any
                    // other status, such as New or running, is polled again at once.
                    for (; ; )
                    {
                        // remapCalculate has already completed by the awaited ID read above, so
                        // reading Result here doesn't block.
                        status = await remapCalculate.Result.GetStatusAsync();
                        if (status == esriOnlineSAMJobStatus.esriOnlineSAMJobSucceeded ||
                                  status == esriOnlineSAMJobStatus.esriOnlineSAMJobTimedOut ||
                                  status == esriOnlineSAMJobStatus.esriOnlineSAMJobFailed ||
                                  status == esriOnlineSAMJobStatus.esriOnlineSAMJobCancelling ||
                                  status == esriOnlineSAMJobStatus.esriOnlineSAMJobCancelled ||
                                  status == esriOnlineSAMJobStatus.esriOnlineSAMJobDeleting ||
                                  status == esriOnlineSAMJobStatus.esriOnlineSAMJobDeleted)
                            break;
                    }

                    // Every final state but Succeeded ends here in the error message box, and the status
                    // panel is not updated.
                    if (status == esriOnlineSAMJobStatus.esriOnlineSAMJobSucceeded)
                    {
                        cancelableProgressor.Status = SaModelsResources.UpdService + _locateRegionsLayerName;

                        // The finished output is added to the local map together with the locate
                        // regions layer field.
                        await remapCalculate.Result.AddFinalResultToViewerAsync(localMap, _locateRegionsLayer, 2);

                        // A successful result marks the model as unsaved and updates the report
                        // generation state before the status panel is shown.
                        saModelsUtil.SetReportGenerationState();
                        SAModelsModule.Current.ModelSaved = false;
                        _showLocateOk = true;
                        NotifyPropertyChanged("ShowLocateOk");
                        _showLocateError = false;
                        NotifyPropertyChanged("ShowLocateError");
                        _showLRStatus = true;
                        NotifyPropertyChanged("ShowLRStatus");
                        // The status message lists the start time captured before submission and
                        // the current time at completion, each on its own line.
                        _locateStatusMessage = "\n" + SaModelsResources.LocateServStart + currentTime.ToLocalTime() +
                                "\n" + SaModelsResources.ServiceComplete + DateTime.Now.ToLocalTime() +
                                "\n";
                        NotifyPropertyChanged("LocateStatusMessage");
                        _locateRunStatus = 1;
                        NotifyPropertyChanged("LocateRunStatus");
                    }
                    else //on failed 
                    {
                        DialogManager.ShowMessageBox(
                        SaModelsResources.LocateWebFail, SaModelsResources.ErrorTitle,
                                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                }
                catch (System.Runtime.InteropServices.COMException)
                {

                    // A COMException from any step in the try block is reported in the status
                    // panel instead of a message box, with run status 2 and the failure time.
                    _showLocateOk = false;
                    NotifyPropertyChanged("ShowLocateOk");
                    _showLocateError = true;
                    NotifyPropertyChanged("ShowLocateError");
                    _showLRStatus = true;
                    NotifyPropertyChanged("ShowLRStatus");
                    _locateStatusMessage = "\n" + SaModelsResources.LocateServStart + currentTime.ToLocalTime() +
                                        "\n" + SaModelsResources.ServiceFail + DateTime.Now.ToLocalTime() +
                                        "\n";
                    NotifyPropertyChanged("LocateStatusMessage");
                    _locateRunStatus = 2;
                    NotifyPropertyChanged("LocateRunStatus");
                }

                // Reached after success, failure or a COMException; the using block then disposes
                // the dialog.
                progDlg.Hide();
            }
        }
    }
    #endregion
}
