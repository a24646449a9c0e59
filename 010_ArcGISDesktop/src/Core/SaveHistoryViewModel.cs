/*
 * Shows the save history of the current portal project and can export it as CSV. After
 * construction, InitAsync must be awaited: it fetches the project's remote manifest, reads its
 * "history" array in reverse order into SaveInfoCollection, then resolves each distinct user ID to
 * a full name. ExportCommand is enabled only while the collection has entries; it asks for a save
 * location, writes CSV text from a utility method and reports any failure in a message box.
 * CloseCommand sets DialogResult to true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System.Windows;
using System.Text.Json;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Core
{
  internal class SaveHistoryViewModel : ViewModelBase
  {
    private bool? _dialogResult;
    private RelayCommand _closeCommand;
    private RelayCommand _exportCommand;
    private string _currentSaveID;
    ObservableCollection<PortalProjectSaveInfoViewModel> _saveInfoCollection = new ObservableCollection<PortalProjectSaveInfoViewModel>();

    public SaveHistoryViewModel(string currentSaveID)
    {
      _closeCommand = new RelayCommand(() => this.CloseCommandExecute(), () => this.CloseCommandCanExecute());
      _exportCommand = new RelayCommand(() => this.ExportCommandExecute(), () => this.ExportCommandCanExecute());
      this.CurrentSaveID = currentSaveID;
    }

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    public RelayCommand CloseCommand
    {
      get { return _closeCommand; }
    }

    public RelayCommand ExportCommand
    {
      get { return _exportCommand; }
    }

    public string CurrentSaveID
    {
      get { return _currentSaveID; }
      set { SetProperty(ref _currentSaveID, value, () => CurrentSaveID); }
    }

    public ObservableCollection<PortalProjectSaveInfoViewModel> SaveInfoCollection
    {
      get { return this._saveInfoCollection; }
    }

    public async Task InitAsync()
    {
      // Failures in these two awaits are outside the try below and propagate to the caller of
      // InitAsync.
      var proProjectItemUrl = await Project.Current.GetProProjectUrlAsync();
      var manifestJSONStr = await CoreModule.Current.GetRemoteManifestJSONAsync(proProjectItemUrl);

      // Get save_history
      try
      {
        // The using declaration keeps the document alive for the loop, since its JsonElement
        // values depend on it.
        using var manifestJSON = JsonDocument.Parse(manifestJSONStr);
        var historyObj = manifestJSON.RootElement.GetProperty("history");
        var saveList = historyObj.EnumerateArray().Reverse();
        foreach (var saveObj in saveList)
        {
          var saveInfoVM = new PortalProjectSaveInfoViewModel()
          {
            IsEnabled = true
          };

          saveInfoVM.SaveID = saveObj.GetProperty("id").GetInt64().ToString();
          saveInfoVM.UserID = saveObj.GetProperty("modifiedBy").GetString();
          saveInfoVM.MachineName = saveObj.GetProperty("from").GetString();
          // The stored value is in seconds and is scaled to milliseconds before conversion, e.g. 5
          // becomes 5000; "G" formats with the current culture.
          var modified = saveObj.GetProperty("modified").GetInt64() * 1000;
          saveInfoVM.SaveTime = Util.UnixTimeToDateTime(modified).ToString("G");

          _saveInfoCollection.Add(saveInfoVM);
        }
      }
      catch
      {
        // Any parse error or missing property discards the whole list, so one malformed entry
        // shows no history rather than a partial one.
        _saveInfoCollection.Clear();
      }
      // Distinct ensures each user is looked up once; the lookups run one after another, and every
      // ID collected here is then present when UserName is filled in.
      var listOfUserIDs = _saveInfoCollection.Select(si => si.UserID).Distinct().ToList();
      Dictionary<string, string> dictUserIDToFullName = new Dictionary<string, string>();
      foreach (var userID in listOfUserIDs)
      {
        var userFullName = await Util.GetFullNameFromUserJsonAsync(userID);
        dictUserIDToFullName[userID] = userFullName;
      }
      foreach (var saveInfoVM in _saveInfoCollection)
      {
        saveInfoVM.UserName = dictUserIDToFullName[saveInfoVM.UserID];
      }
    }

    private bool CloseCommandCanExecute()
    {
      return true;
    }

    private void CloseCommandExecute()
    {
      DialogResult = true;
    }

    private bool ExportCommandCanExecute()
    {
      if (_saveInfoCollection.Count > 0)
      {
        return true;
      }

      return false;
    }

    private void ExportCommandExecute()
    {
      try
      {
        Internal.Core.BrowseEnvironment browseEnv = new Internal.Core.BrowseEnvironment("esri_browseDialogFilters_textFiles_csv");
        browseEnv.Title = Resources.SaveHistoryView_ExportBrowseTitle;
        browseEnv.IsSaveMode = true;
        browseEnv.SaveLocation = true;
        browseEnv.IsMultipleSelect = false;

        var selectedFile = BrowseDialog.ShowDialog(browseEnv);
        if (!(selectedFile ?? false))
          return;

        var csvOutput = Util.SaveInfoToCSV(_saveInfoCollection.ToList());

        var filePath = browseEnv.SelectedText;
        // Adds the extension unless it is already present in any case: "history" becomes
        // "history.csv", "history.CSV" stays.
        if (!filePath.ToLower().EndsWith(".csv"))
        {
          filePath += ".csv";
        }
        // FileMode.Create overwrites an existing file at that path.
        using (FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
        {
          using (var sw = new StreamWriter(file))
          {
            sw.Write(csvOutput);
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception from browsing, CSV creation or writing is shown with its own message.
        DialogManager.ShowMessageBox(ex.Message, Resources.ExportSaveHistoryError, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
      }
    }
  }
}
