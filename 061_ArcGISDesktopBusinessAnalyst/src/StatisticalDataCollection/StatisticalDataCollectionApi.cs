/*
 * Opens the statistical data collection dialogs and adds existing collection files to the project.
 * Each entry point first reads the current data source settings and checks them with
 * ValidateDataSource, which shows its own error box on failure. A NoDataset source passes with an
 * empty dataset ID, a Default source is always rejected, and any other source passes only if
 * GetSelectedLocalDatasetID yields a non-empty ID. After that check, the creator opens without
 * blocking, the editor opens as a modal window that saves on OK, and the add path browses for a
 * file and registers it on the CIM thread.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ElraVo;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.AnalysisRibbon;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.StatisticalDataCollection;
using ArcGIS.Desktop.BusinessAnalyst.ServiceContracts;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Models;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels.Creator;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Views;
using ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor;
using ArcGIS.Desktop.BusinessAnalyst.Views.VariablesEditor;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Item = ArcGIS.Desktop.Core.Item;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using ILocalDatasets = ServiceContracts.ILocalDatasets;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection
{
    internal class StatisticalDataCollectionApi
    {
        /// <summary>
        /// Opens the creation dialog without blocking, so the method returns as soon as the window
        /// is shown. It passes the validated dataset ID, which is empty for a NoDataset source, to
        /// the dialog's view model.
        /// </summary>
        public static async Task CreateSDCXByFeatureClassAsync()
        {
            // check data source
            IDataSourceSettings datasourceSettings = await DataSourceSettingsTools.GetDatasourceSettings();

            // Any message about an invalid source has already been shown by the validator, so a
            // failed check just returns silently.
            var dataValidationResult = await ValidateDataSource(datasourceSettings);
            if (!dataValidationResult.IsValid)
            {
                return;
            }

            var createSDCDialog = new CreateStatisticalDataCollectionDialog();
            var createSDCVM = new CreateSDCXViewModel(
                createSDCDialog,
                dataValidationResult.DatasetID,
                datasourceSettings,
                new CreateSDCXModel());
            // The view model receives the dialog itself and is then set as its DataContext, so
            // bindings resolve against this instance.
            createSDCDialog.DataContext = createSDCVM;
            WindowTools.SetOwnerByDefault(createSDCDialog);
            createSDCDialog.Show();
        }

        /// <summary>
        /// Carries both the pass/fail flag and the dataset ID, so callers that need the ID do not
        /// have to query the settings a second time.
        /// </summary>
        private struct DataSourceValidationResult
        {
            public bool IsValid;
            public string DatasetID;
        }
        /// <summary>
        /// Checks sources in a fixed order: NoDataset passes, Default fails with a message, and
        /// everything else depends on the selected local dataset ID. Every failure returns an empty
        /// ID.
        /// </summary>
        private static async Task<DataSourceValidationResult> ValidateDataSource(IDataSourceSettings datasourceSettings)
        {
            if (datasourceSettings.SourceType == DataSourceType.NoDataset)
            {
                return new DataSourceValidationResult()
                {
                    IsValid = true,
                    DatasetID = ""
                };
            }
            // The Default source type is turned away here, before any dataset lookup, with an
            // error box explaining why the collection is unavailable.
            if (datasourceSettings.SourceType == DataSourceType.Default)
            {
                DialogManager.ShowMessageBox(
                    PagesRes.UnAvailableCollectionTooltip,
                    AnalysisRibbonRes.NewStatisticalDataCollection,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error
                );
                return new DataSourceValidationResult()
                {
                    IsValid = false,
                    DatasetID = ""
                };
            }
            var selectedLocalDatasetId = await GetSelectedLocalDatasetID(datasourceSettings);
            // Both null, which unknown source types return, and an empty ID count as no dataset
            // selected.
            if (string.IsNullOrEmpty(selectedLocalDatasetId))
            {
                DialogManager.ShowMessageBox(
                    CommonRes.SelectLocalDataset, CommonRes.CustomDataCaption,
                    MessageBoxButton.OK, MessageBoxImage.Error
                );
                return new DataSourceValidationResult()
                {
                    IsValid = false,
                    DatasetID = ""
                };
            }
            return new DataSourceValidationResult()
            {
                IsValid = true,
                DatasetID = selectedLocalDatasetId
            };
        }

        /// <summary>
        /// Reads the settings itself and keeps only the flag, for callers that need no dataset ID.
        /// </summary>
        private static async Task<bool> ValidateDataSource()
        {
            IDataSourceSettings datasourceSettings = await DataSourceSettingsTools.GetDatasourceSettings();
            var result = await ValidateDataSource(datasourceSettings);
            return result.IsValid;
        }

        /// <summary>
        /// For Default, it asks the data source service on a background task for its local datasets
        /// and builds a sequence from the response's count and its GetLocalDataset accessor. It
        /// returns the first dataset's id, or null when there are none. For Local, it returns the
        /// dataset item's ID. For any other type, it returns null.
        /// </summary>
        private static async Task<string> GetSelectedLocalDatasetID(IDataSourceSettings datasourceSettings)
        {
            switch (datasourceSettings.SourceType)
            {
                case DataSourceType.Default:
                    return (await BackgroundTask.Run(() =>
                    {
                        ILocalDatasets serverResponse = BAServicesManager.Instance.DataSourceService.GetLocalDatasets();
                        return EnumerableTools.MakeSequence(
                            serverResponse.Count,
                            serverResponse.GetLocalDataset,
                            null
                        ).Select(dataset => dataset.id).ToArray();
                    }, BackgroundProgressor.None, TaskContinuationOptions.None)).FirstOrDefault();
                case DataSourceType.Local:
                    return datasourceSettings.DatasetItem.DatasetID;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Blocks on a modal window and writes the collection back only when the user accepts.
        /// Exceptions raised inside the outer try block are swallowed, so a failure there ends the
        /// call with no result.
        /// </summary>
        public static async Task SDCEditor_ShowDialog(string sdxFilePath, bool showVariablesPage = true)
        {
            if (!await ValidateDataSource())
            {
                return;
            }

            try
            {
                var dataCollectionWindow = new StatisticalDataCollectionWindow();
                WindowTools.SetOwnerByDefault(dataCollectionWindow);
                // The browse lambda is passed unevaluated, so the feature class picker opens only
                // when the view model invokes it.
                var rootVM = new StatisticalDataCollectionViewModel(dataCollectionWindow, new StatisticalDataCollectionModel(), new DialogService(),
                    () => DialogTools.BrowseDialog_SelectFeatureClass());
                if (showVariablesPage)
                {
                    // Switches to the variables page before the DataContext is set, so the window
                    // first binds with that page already selected.
                    rootVM.ShowVariablesPage();
                }

                dataCollectionWindow.DataContext = rootVM;

                try
                {
                    // The file is loaded before ShowDialog, so a load failure goes to the catches
                    // below and the window is closed without ever being shown.
                    await rootVM.LoadSDCAsync(sdxFilePath);
                    // ShowDialog returns a nullable bool, and only an explicit true saves;
                    // cancelling or closing the window discards the edits.
                    if (dataCollectionWindow.ShowDialog() == true)
                    {
                        rootVM.SaveSDCX();
                    }
                }
                catch (UnauthorizedAccessException )
                {
                    // Access denied gets its own message, built from the access and
                    // unlicensed-data texts joined with periods.
                    MessageBox.Show(
                        StatisticalDataCollectionRes.Access_Feature_Class_Error + ". "
                        + StatisticalDataCollectionRes.Unlicensed_Data_Tip + ".",
                        CommonRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    dataCollectionWindow.Close();
                }
                catch (Exception e)
                {
                    // Any other failure shows the exception's own message.
                    DialogManager.ShowMessageBox(e.Message, CommonRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    dataCollectionWindow.Close();
                }
            }
            catch (Exception)
            {
                // swallow
            }
        }

        /// <summary>
        /// Runs synchronously and returns true only when the user accepts the dialog and
        /// SaveChanges completes. Cancelling returns false, and so does any exception, because it
        /// is swallowed.
        /// </summary>
        public static bool SDCEFieldsEditor_ShowDialog(string sdcxPath, CIMStatisticalDataCollectionFeatureLayerCalculator calculator,
            CIMStatisticalDataCollectionField[] fields, CIMStatisticalDataCollectionField[] selectedFieldNames)
        {
            try
            {
                var variablesDialog = new VariablesEditorDialog();
                WindowTools.SetOwnerByDefault(variablesDialog);
                // The apportionment method choices are computed from the same path and calculator
                // that are handed to the editor.
                var rootVm = new VariablesEditorViewModel(
                    sdcxPath, calculator, fields, selectedFieldNames,
                    ApportionmentMethodFactory.GetSDCXApportionmentMethods(
                        sdcxPath, calculator
                        ).ToArray(), false);
                variablesDialog.DataContext = rootVm;
                if (variablesDialog.ShowDialog() == true)
                {
                    rootVm.SaveChanges();
                    return true;
                }
            }
            catch (Exception)
            {
                // swallow
            }

            return false;
        }

        /// <summary>
        /// Returns true only when a collection file was chosen, registered with the project and
        /// still exists on disk afterwards. Every early exit returns false.
        /// </summary>
        internal static async Task<bool> AddSDCXByFeatureClassAsync()
        {
            if (!await ValidateDataSource())
            {
                return false;
            }

            // The browse filter limits the dialog to statistical data collection files.
            var browseEnvironment = new BrowseEnvironment("esri_browseDialogFilters_composite_sdcx")
            {
                Title = CommonRes.AddStatisticalDataCollection
            };
            // Anything but an explicit true, whether false for cancel or null, stops here.
            var result = BrowseDialog.ShowDialog(browseEnvironment);
            if (result != true)
            {
                return false;
            }
            string sdcxPath = string.Empty;
            string sdcxName = string.Empty;
            // Only the first selected item is used. A missing item leaves the path and name empty,
            // and the check below catches that.
            var selectedItem = browseEnvironment.SelectedItems.FirstOrDefault();
            if (selectedItem != null)
            {
                sdcxPath = selectedItem.Path;
                sdcxName = selectedItem.Name;
            }
            if (string.IsNullOrEmpty(sdcxPath) 
                || string.IsNullOrEmpty(sdcxName))
            {
                return false;
            }

            // Creating the SDCX object and adding it to the project happen on the CIM thread. Any
            // exception there becomes a null result instead of reaching the caller.
            var task = await ThreadTools.RunInCIMThreadAsync(() =>
            {
                try
                {
                    var sdcx = new SDCX(sdcxPath);
                    sdcx.AddToProject();
                    return sdcx;
                }
                catch
                {
                    return null;
                }
            });
            // A null result gives File.Exists a null path, which it reports as false, so a failed
            // add returns false.
            return File.Exists(task?.SDCXPath);
        }

    }
}
