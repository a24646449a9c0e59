/*
 * View model for a dialog that lets the user either keep the current progress of a portal project
 * or open one of its locally saved copies. InitAsync must be awaited first. It fills the
 * radio-button text, maps save IDs to local .aprx files, builds entries from the remote manifest's
 * history, and resolves user names in one batch. OpenCommand and UseSavedCopyPath then read the
 * entries' IsChecked flags set by the view.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Two choices are offered, UseCurrentProgress and UseSavedCopy, and the current project's save
  /// ID is given to the constructor.
  /// </summary>
  internal class OverwritePortalProjectViewModel : ViewModelBase
  {
    private bool? _dialogResult;
    private RelayCommand _openCommand;
    /// <summary>
    /// UseCurrentProgress starts true, so OpenCommand is enabled before any choice is made.
    /// </summary>
    private bool _useCurrentProgress = true;
    private bool _useSavedCopy = false;
    private string _saveIDRadioButtonText;
    private ObservableCollection<PortalProjectSaveInfoViewModel> _saveInfoCollection = new ObservableCollection<PortalProjectSaveInfoViewModel>();
    private string _currentProjectSaveID;
    /// <summary>
    /// Filled only by InitAsync; an entry is enabled only when its save ID is a key here.
    /// </summary>
    private Dictionary<string, string> _dictSaveIDToSavedAPRXPath = new Dictionary<string, string>();
    private bool _showWarningBanner;

    public OverwritePortalProjectViewModel(string currentProjectSaveID)
    {
      CurrentProjectSaveID = currentProjectSaveID;
      _openCommand = new RelayCommand(() => OpenCommandExecute(), () => OpenCommandCanExecute());
    }

    public bool? DialogResult
    {
      get => _dialogResult;
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    public bool UseCurrentProgress
    {
      get => _useCurrentProgress;
      set { SetProperty(ref _useCurrentProgress, value, () => UseCurrentProgress); }
    }

    public bool UseSavedCopy
    {
      get => _useSavedCopy;
      set { SetProperty(ref _useSavedCopy, value, () => UseSavedCopy); }
    }

    public string UseSavedCopyPath
    {
      get
      {
        string usedSavedCopyPath = null;
        // SingleOrDefault throws if more than one entry is checked; with none checked the result
        // is null.
        var saveInfo = _saveInfoCollection.SingleOrDefault((si) => si.IsChecked);
        if (saveInfo != null)
        {
          // The indexer succeeds only for entries whose save ID was found locally, the ones marked
          // IsEnabled.
          usedSavedCopyPath = _dictSaveIDToSavedAPRXPath[saveInfo.SaveID];
        }
        return usedSavedCopyPath;
      }
    }

    public string SaveIDRadioButtonText
    {
      get => _saveIDRadioButtonText;
      set { SetProperty(ref _saveIDRadioButtonText, value, () => SaveIDRadioButtonText); }
    }

    public ObservableCollection<PortalProjectSaveInfoViewModel> SaveInfoCollection => _saveInfoCollection;

    public string CurrentProjectSaveID
    {
      get => _currentProjectSaveID;
      set { SetProperty(ref _currentProjectSaveID, value, () => CurrentProjectSaveID); }
    }

    public RelayCommand OpenCommand => _openCommand;

    public bool ShowWarningBanner
    {
      get => _showWarningBanner;
      set { SetProperty(ref _showWarningBanner, value, () => ShowWarningBanner); }
    }

    public async Task InitAsync()
    {
      // The current save ID goes into the resource format string, so it appears in the
      // radio-button label.
      SaveIDRadioButtonText = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.OverwritePortalProjectDlg_CurrentProgressText2, _currentProjectSaveID);

      var portalProjectUrl = await Project.Current.GetProProjectUrlAsync();
      // Everything after the last '/' is the project name, and the whole URL is used when there is
      // no '/'.
      var projectName = portalProjectUrl.Substring(portalProjectUrl.LastIndexOf('/') + 1);

      try
      {
        var publishedProjectsFolderLocation = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
          @"ESRI\ElraVo\PublishedProjects");

        // If the PortalProjectSavePointsLocation exists, use it.
        if (System.IO.Path.Exists(ProjectUtil.PortalProjectSavePointsLocation))
        {
          publishedProjectsFolderLocation = ProjectUtil.PortalProjectSavePointsLocation;
        }

        publishedProjectsFolderLocation = System.IO.Path.Combine(publishedProjectsFolderLocation, projectName);

        // A missing folder makes GetFiles throw; the empty catch leaves the dictionary empty or
        // partly filled.
        var lstPublihedAPRX = System.IO.Directory.GetFiles(publishedProjectsFolderLocation, "*.aprx", System.IO.SearchOption.AllDirectories).ToList();
        foreach (var savedPath in lstPublihedAPRX)
        {
          var saveID = ProjectUtil.GetProjectSaveID(savedPath);
          if (!string.IsNullOrEmpty(saveID))
          {
            _dictSaveIDToSavedAPRXPath[saveID] = savedPath;
          }
        }
      }
      catch { }
      // Failures to fetch or parse the manifest, or a missing "history" property, are not caught
      // here.
      var projectManifest = await CoreModule.Current.GetRemoteManifestJSONAsync(portalProjectUrl);
      using (var doc = JsonDocument.Parse(projectManifest))
      {
        var history = doc.RootElement.GetProperty("history");

        // Reversed, so the manifest's last history record becomes the first entry.
        foreach (var item in history.EnumerateArray().Reverse<JsonElement>())
        {
          try
          {
            var info = new PortalProjectSaveInfoViewModel();
            info.SaveID = item.GetProperty("id").GetInt64().ToString();

            info.UserID = item.GetProperty("modifiedBy").GetString();
            info.MachineName = item.GetProperty("from").GetString();

            // Seconds are multiplied by 1000, e.g. 1700000000 becomes 1700000000000 ms, before
            // conversion and "G" formatting.
            long millsec = item.GetProperty("modified").GetInt64() * 1000;
            info.SaveTime = Util.UnixTimeToDateTime(millsec).ToString("G");

            if (_dictSaveIDToSavedAPRXPath.ContainsKey(info.SaveID))
            {
              info.IsEnabled = true;
            }
            _saveInfoCollection.Add(info);
          }
          catch { }
        }
      }
      // The banner is set when the first entry has no local copy, and stays unset for an empty
      // list.
      var latestSave = _saveInfoCollection.FirstOrDefault();
      if (latestSave != null)
      {
        if (!latestSave.IsEnabled)
        {
          ShowWarningBanner = true;
        }
      }
      var listUniqueUserID = _saveInfoCollection.Select((si) => si.UserID).Distinct().ToList();
      // All distinct IDs are resolved in a single call, not one lookup per user.
      var dictIDToFullName = await Util.GetFullNamesFromUserJsonAsync(listUniqueUserID);
      foreach (var tempInfo in _saveInfoCollection)
      {
        // The indexer throws if the returned dictionary lacks any entry's UserID.
        tempInfo.UserName = dictIDToFullName[tempInfo.UserID];
      }
    }

    /// <summary>
    /// The field is read directly, which holds the same value as UseCurrentProgress; otherwise one
    /// checked saved copy is needed.
    /// </summary>
    private bool OpenCommandCanExecute()
    {
      if (_useCurrentProgress)
        return true;

      if (UseSavedCopy)
      {
        // If at least one save is checked. It's OK to press open button.
        if (_saveInfoCollection.Any((item) => item.IsChecked))
        {
          return true;
        }
      }
      return false;
    }

    private void OpenCommandExecute()
    {
      DialogResult = true;
    }
  }
}
