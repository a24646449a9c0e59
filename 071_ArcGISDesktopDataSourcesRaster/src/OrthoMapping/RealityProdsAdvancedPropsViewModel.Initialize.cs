/*
 * Fills the advanced product-generation settings for a reality-mapping workspace, taking
 * processing parameters from the active ortho-mapping session when it belongs to the same
 * workspace and from the workspace otherwise. The general and advanced parameter sets are wrapped
 * as observable objects, and the option dictionaries, feature pickers, info popups and a
 * processing-folder browser are built on them. Change handlers are attached only after the
 * defaults are written, and then the cell-size factor is checked and a notice is shown. All work
 * runs synchronously, and every path returns an already completed task.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class RealityProdsAdvancedPropsViewModel : ViewModelBase
    {
        public Task InitializeAsync()
        {
            // A null workspace info or a workspace that is not reality mapping returns here,
            // leaving every property unset.
            if (_wksInfo?.GetIsRealityMapping() != true)
                return Task.CompletedTask;

            _activeSession = DataSourcesRasterModule.OrthoMapper.ActiveSession;
            // The session's live parameters are used only when its workspace ID matches. Otherwise
            // the session reference is cleared so it does not point at another workspace's
            // session, and the stored product parameters are read instead.
            if (_activeSession?.WorkspaceInfo?.GetID() == _wksInfo.GetID())
                _productProcessingParams = _activeSession?.GetProductProcessingParameters();
            else
            {
                _activeSession = null;
                _productProcessingParams = _wksInfo.GetProcessingParameters(esriOrthoWksProcessingParamsType.ProductProcessingParams);
            }

            // When neither source yields parameters, nothing else is built. _activeSession has
            // already been assigned by this point.
            if (_productProcessingParams == null)
                return Task.CompletedTask;

            Properties.WksType = _wksInfo.GetType();

            Properties.IsRPM = _wksInfo.GetIsRemoteProcessing();
            Properties.IsSATWks = Properties.WksType == esriOrthoWksType.Satellite;

            // Wraps the parameter set named "SharedGeneralProductGenerationParameters" so the
            // bindings below read and write it through one observable object.
            Properties.SharedGeneralParameters = OrthoUtils.MakeValuePsObservable(_productProcessingParams, "SharedGeneralProductGenerationParameters", ONPSWSyncMode.Explicit);

            // Keys are the values stored in the parameters, and the values are localized display
            // text. The same pattern is used for the cell-size and waterbody dictionaries.
            Dictionary<string, string> qualityOpts = new()
            {
                { "ULTRA", OrthoMappingResources.Ultra},
                { "HIGH", OrthoMappingResources.High}
            };
            Properties.QualityOpts = qualityOpts;
            Properties.ShowMetaProps = CanShowMetaProps();
            Properties.ScenarioTypes = OrthoUtils.GetSupportedScenarioTypes(Properties.WksType);

            Properties.ShowOverlapParams = CanShowOverlapParams();

            // A cell size that is not a double, or is NaN, is replaced by the source resolution.
            // For example, NaN with a source resolution of 0.05 becomes 0.05.
            if (Properties.SharedGeneralParameters.Cellsize is not double || double.IsNaN(Properties.SharedGeneralParameters.Cellsize))
                Properties.SharedGeneralParameters.Cellsize = OrthoUtils.GetSourceResolution(_wksInfo);

            // The FACTOR label embeds the source resolution in the localized format string, while
            // the VALUE label shows only its unit.
            Dictionary<string, string> cellsizeOpts = new()
            {
                { "VALUE", OrthoUtils.GetSourceResolutionUnit(_wksInfo) },
                { "FACTOR", string.Format(OrthoMappingResources.CellsizeAsFactor, OrthoUtils.GetSourceResolution(_wksInfo)) }
            };
            Properties.CellsizeOpts = cellsizeOpts;
            // Only a UseCellsizeFactor of true selects FACTOR, so false or null both select VALUE.
            Properties.SharedGeneralParameters.CellsizeOpt = Properties.SharedGeneralParameters.UseCellsizeFactor == true ? "FACTOR" : "VALUE";

            Properties.SharedAdvancedParameters = OrthoUtils.MakeValuePsObservable(_productProcessingParams, "SharedAdvancedProductGenerationParameters", ONPSWSyncMode.Explicit);

            AddNamedFeaturePicker(Properties.SharedAdvancedParameters, "ProductBoundary", OrthoMappingResources.ProductBoundary);
            AddNamedFeaturePicker(Properties.SharedAdvancedParameters, "CorrectionFeatures", OrthoMappingResources.CorrectionFeatures);
            AddNamedFeaturePicker(Properties.SharedAdvancedParameters, "WaterbodyFeatures", OrthoMappingResources.WaterbodyFeatures);

            Dictionary<string, string> opts = new()
            {
                {"PRECISE", OrthoMappingResources.Precise },
                {"COARSE", OrthoMappingResources.Coarse }
            };
            Properties.WaterbodyAccuracyOpts = opts;
            Properties.WaterbodyInfoPopup = new { Title = OrthoMappingResources.WaterbodyFeatures, Message = OrthoMappingResources.WaterbodyAccuracyTooltip, Image = (string)null };

            // The processing-folder setting and its browser are built only when processing is not
            // remote.
            if (!Properties.IsRPM)
            {
                Properties.ProcessingFolderInfoPopup = new { Title = OrthoMappingResources.ProcessingFolder, Message = OrthoMappingResources.ProcessingFolderInfoTooltip, Image = (string)null };

                var curPath = Properties.SharedAdvancedParameters.ProcessingFolder;
                // A missing folder path starts the browsable field as empty text instead of null.
                if (curPath == null)
                    curPath = string.Empty;
                CommandInfo procFldrBrowseCmd = new CommandInfo(new RelayCommand(() =>
                {
                    var browsedItems = RFxEditorUtils.ShowContentBrowser("esri_browseDialogFilters_folders", OrthoMappingResources.ProcessingFolder, false);
                    // A cancelled dialog returns null and changes nothing. An empty selection
                    // writes a null path through FirstOrDefault.
                    if (browsedItems != null)
                        Properties.ProcessingFolderInfo.PropertyValue = browsedItems.FirstOrDefault()?.Path;
                }), true, RasterResources.Folder, RasterResources.Folder, System.Windows.Application.Current.Resources["FolderOpenState16"] as System.Windows.Media.ImageSource, "_brwsProcFldr");

                // Binds the browsable field to the "ProcessingFolder" entry of the advanced
                // wrapper, so a browsed path is written into that parameter set.
                Properties.ProcessingFolderInfo = OrthoUtils.CreateBrowsablePropertyInfo(curPath,
                                                                                        procFldrBrowseCmd,
                                                                                        "_setProcFldr",
                                                                                        false, // show popup notification
                                                                                        string.Empty, // popupIcon
                                                                                        Properties.SharedAdvancedParameters, // psWrapper
                                                                                        "ProcessingFolder");
            }

            string scenarioFile = OrthoUtils.GetLidarDataRefsInfoFile(_wksInfo);
            // The LiDAR option is enabled only if the LiDAR data-references info file for this
            // workspace exists on disk.
            Properties.CanUseLidarData = Path.Exists(scenarioFile);
            Properties.UseLidarDataInfoPopup = new { Title = OrthoMappingResources.UseLiDAR, Message = OrthoMappingResources.UseLiDARInfoTooltip, Image = (string)null };

            ((INotifyPropertyChanged)Properties.SharedGeneralParameters).PropertyChanged += OnPropertiesChanged;
            ((INotifyPropertyChanged)Properties.SharedAdvancedParameters).PropertyChanged += OnPropertiesChanged;

            // All the defaults above are written before the handlers are subscribed, so those
            // writes do not reach OnPropertiesChanged. This check runs with the handlers already
            // attached.
            CheckUpdateCellsizeFactor();

            // The returned notification replaces the previous NotificationInfo, so the settings
            // notice is reissued on each successful initialization.
            NotificationInfo = DataSourcesRasterUtils.ShowNotification(NotificationInfo, MessageType.Notice, OrthoMappingResources.ProductAdvancedSettingsInfoMsg, string.Empty);

            return Task.CompletedTask;
        }
    }
}
