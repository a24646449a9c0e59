/*
 * Options page that exports the shared clearing-grid options to a JSON file and imports them back.
 * Export first applies the property sheet, so pending edits on other pages reach the options
 * before Newtonsoft.Json serializes them. Import reads the chosen file and deserializes it with
 * System.Text.Json only when it contains a marker property name. It then replaces the whole
 * options object, notifies listeners with the previous options and reloads the sheet so every page
 * shows the new values. Errors on either path are logged and reported in a message box.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Defense.ClearingGrids.Helper;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using Newtonsoft.Json;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels.Options;

internal class ImportExportPageViewModel : Page
{
    public ImportExportPageViewModel()
    {
        ExportCommand = new RelayCommand(() => ExportClearingGridsOptions(), true);
        ImportCommand = new RelayCommand(() => ImportClearingGridsOptions(), true);
    }

    public RelayCommand ExportCommand { get; set; }
    public RelayCommand ImportCommand { get; set; }

    /// <summary>
    /// This page edits no option values itself, so commit only notifies listeners and marks the
    /// project dirty.
    /// </summary>
    protected override Task CommitAsync()
    {
        ClearingGridsOptionsModel OldOptions = DefenseModule.ClearingGridsOptions.Clone();
        MapToolMediator.Notify("OnClearingGridsOptionsChanged", OldOptions);

        //Set dirty flag
        Project.Current?.SetDirty(true);

        return Task.FromResult(0);
    }

    private void ExportClearingGridsOptions()
    {
        try
        {
            // Answering No cancels before anything is applied or written.
            if (MessageBox.Show(Resources.ExportSaveChangesMsg, Resources.ExportClearingGridOptionsLabel, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            // Commits every page of the sheet, so the export reflects unsaved edits; this is why
            // the user is asked first.
            PropertySheet.Apply();
            BrowseProjectFilter fileTypeFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
            fileTypeFilter.FileExtension = "json";
            fileTypeFilter.Name = "(*.json)";
            BrowseProjectFilter filter = new();
            filter.AddFilter(fileTypeFilter);
            SaveItemDialog saveDialog = new()
            {
                Title = Resources.ExportClearingGridOptionsLabel,
                OverwritePrompt = true,
                DefaultExt = "json",
                BrowseFilter = filter
            };

            if (saveDialog.ShowDialog() == true)
            {
                //Ready to save the file!
                string jsonString = JsonConvert.SerializeObject(DefenseModule.ClearingGridsOptions, Formatting.Indented);
                // Writes to the path the dialog returned; the dialog's overwrite prompt has
                // already confirmed replacing an existing file.
                File.WriteAllText(saveDialog.FilePath, jsonString);

                MessageBox.Show(Resources.CSVExportSuccessfulCaption, Resources.ExportClearingGridOptionsLabel, MessageBoxButton.OK, MessageBoxImage.Information);
            }

            // Reached whether or not the save dialog was accepted.
            IsModified = true;
        }
        catch (Exception ex)
        {
            // Any failure in applying, serializing or writing clears the modified flag and shows
            // the export error.
            IsModified = false;
            EventLog.Write(EventLog.EventType.Error, ex.Message);
            MessageBox.Show(Resources.ErrExportFailed, Resources.ExportClearingGridOptionsLabel, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private async void ImportClearingGridsOptions()
    {
        try
        {
            BrowseProjectFilter browseFilter = new("esri_browseDialogFilters_json_file");
            browseFilter.AddCanBeTypeId("JSON Files (*.json)|*.json");
            OpenItemDialog itemDlg = new()
            {
                Title = Resources.ImportClearingGridOptionsLabel,
                MultiSelect = false,
                BrowseFilter = browseFilter
            };
            if (itemDlg.ShowDialog() == true)
            {
                if (itemDlg.Items?.Count > 0)
                {
                    // Only the first item is read.
                    Item selectedItem = itemDlg.Items.First();
                    // A blank or missing path stops with a warning and leaves the options
                    // unchanged.
                    if (string.IsNullOrEmpty(selectedItem.Path) || !File.Exists(selectedItem.Path))
                    {
                        MessageBox.Show(Resources.MilSymDPMsgInvalidImportFile, Resources.ImportClearingGridOptionsLabel, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    string jsonContent = File.ReadAllText(selectedItem.Path);
                    ClearingGridsOptionsModel userOptions = null;
                    // Text without the NLOIsUseCustomFormat property name is not parsed and ends
                    // in the import error below. Malformed JSON that does contain it throws and is
                    // handled by the catch.
                    if (jsonContent.Contains("NLOIsUseCustomFormat"))
                    {
                        userOptions = System.Text.Json.JsonSerializer.Deserialize<ClearingGridsOptionsModel>(jsonContent);
                    }

                    if (userOptions != null)
                    {
                        // Captured before the replacement so listeners can compare the old and new
                        // options.
                        ClearingGridsOptionsModel OldOptions = DefenseModule.ClearingGridsOptions.Clone();

                        DefenseModule.ClearingGridsOptions = userOptions;
                        MapToolMediator.Notify("OnClearingGridsOptionsChanged", OldOptions);

                        //Set dirty flag
                        Project.Current?.SetDirty(true);

                        //Update Pages
                        await ReloadSheetAsync();

                        IsModified = true;
                        MessageBox.Show(Resources.ImportSuccessfulMsg, Resources.ImportClearingGridOptionsLabel, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        // A null result from deserialization also lands here with the import
                        // error.
                        IsModified = false;
                        MessageBox.Show(Resources.ErrImportFailed, Resources.ImportClearingGridOptionsLabel, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            IsModified = false;
            EventLog.Write(EventLog.EventType.Error, ex.Message);
            MessageBox.Show(Resources.ErrImportFailed, Resources.ImportClearingGridOptionsLabel, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
