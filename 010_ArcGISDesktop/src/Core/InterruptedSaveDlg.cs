/*
 * Three dialog view models for recovering from an interrupted save of a portal project. Two only
 * offer an OK command that sets DialogResult to true, and the third lists the project's save
 * history so the user can retry the save or open a locally kept copy. InitAsync must be awaited
 * before the list is shown: it maps save IDs to local .aprx files, builds one entry per remote
 * history record, and then fills in user names. UseSavedCopyPath and OpenCommand read the entries'
 * IsChecked flags, which the view sets.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Dialog view model with one action: OkCommand, which is always enabled and only sets
  /// DialogResult to true.
  /// </summary>
  internal class InterruptedSaveDownloadFailViewModel : ViewModelBase
  {
    private bool? _dialogResult;
    private RelayCommand _okCommand;

    public InterruptedSaveDownloadFailViewModel()
    {
      _okCommand = new RelayCommand(() => OkCommandExecute(), () => OkCommandCanExecute());
    }

    public bool? DialogResult
    {
      get => _dialogResult;
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    public RelayCommand OkCommand
    {
      get => _okCommand;
    }

    private bool OkCommandCanExecute()
    {
      return true;
    }

    private void OkCommandExecute()
    {
      // DialogResult is never set to false or back to null here, so true is the only result this
      // model reports.
      DialogResult = true;
    }
  }

  /// <summary>
  /// Same shape as the download-fail model: an always-enabled OkCommand that sets DialogResult to
  /// true.
  /// </summary>
  internal class InterruptedSaveMergeFailViewModel : ViewModelBase
  {
    private bool? _dialogResult;
    private RelayCommand _okCommand;
    public InterruptedSaveMergeFailViewModel()
    {
      _okCommand = new RelayCommand(() => OkCommandExecute(), () => OkCommandCanExecute());
    }

    public bool? DialogResult
    {

      get => _dialogResult;
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    public RelayCommand OkCommand
    {
      get => _okCommand;
    }

    private bool OkCommandCanExecute()
    {
      return true;
    }

    private void OkCommandExecute()
    {
      DialogResult = true;
    }
  }

  /// <summary>
  /// Offers two choices, retrying the save (RetrySave) or opening a saved copy (UseSavedCopy), over
  /// a list of save points built by InitAsync.
  /// </summary>
  internal class InterruptedSaveViewModel : ViewModelBase
  {
    private bool? _dialogResult;
    private RelayCommand _openCommand;
    /// <summary>
    /// RetrySave starts true, so OpenCommand is enabled before the user picks anything.
    /// </summary>
    private bool _retrySave = true;
    private bool _useSavedCopy = false;
    private ObservableCollection<PortalProjectSaveInfoViewModel> _saveInfoCollection = new ObservableCollection<PortalProjectSaveInfoViewModel>();
    /// <summary>
    /// Filled only in InitAsync; an entry is enabled only when its save ID is a key here.
    /// </summary>
    private Dictionary<string, string> _dictSaveIDToSavedAPRXPath = new Dictionary<string, string>();
    private string _saveID;
    private bool _showWarningBanner;
    private string _choice1TitleText;
    private string _choice1SubText;
    private string _choice2TitleText;
    private string _choice2SubText;
    private System.Windows.Media.ImageSource _choice1ImageSource;
    private System.Windows.Media.ImageSource _choice2ImageSource;
    private string _errorMessage;
    /// <summary>
    /// Choice texts come from string resources, and the images come from application resources by
    /// key.
    /// </summary>
    public InterruptedSaveViewModel(string errorMessage)
    {
      _openCommand = new RelayCommand(() => OpenCommandExecute(), () => OpenCommandCanExecute());


      Choice1TitleText = ArcGIS.Desktop.Internal.Core.Properties.Resources.InterruptedSaveView_Choice1TitleText;
      Choice1SubText = ArcGIS.Desktop.Internal.Core.Properties.Resources.InterruptedSaveView_Choice1SubText;
      Choice2TitleText = ArcGIS.Desktop.Internal.Core.Properties.Resources.InterruptedSaveView_Choice2TitleText;
      Choice2SubText = ArcGIS.Desktop.Internal.Core.Properties.Resources.InterruptedSaveView_Choice2SubText;

      // The as cast gives null, not an exception, if the resource is missing or is not an
      // ImageSource.
      Choice1ImageSource = System.Windows.Application.Current.Resources["SaveUI24"] as System.Windows.Media.ImageSource;
      Choice2ImageSource = System.Windows.Application.Current.Resources["OverwriteProjectUI24"] as System.Windows.Media.ImageSource;
      _errorMessage = errorMessage;

    }

    public bool? DialogResult
    {
      get => _dialogResult;
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    public bool RetrySave
    {
      get => _retrySave;
      set { SetProperty(ref _retrySave, value, () => RetrySave); }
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
        // SingleOrDefault throws if more than one entry is checked, so at most one may be checked;
        // with none checked the path stays null.
        var saveInfo = _saveInfoCollection.SingleOrDefault((si) => si.IsChecked);
        if (saveInfo != null)
        {
          // The indexer throws unless the checked entry's SaveID was found locally, which is
          // exactly the entries InitAsync marked IsEnabled.
          usedSavedCopyPath = _dictSaveIDToSavedAPRXPath[saveInfo.SaveID];
        }
        return usedSavedCopyPath;
      }
    }

    public ObservableCollection<PortalProjectSaveInfoViewModel> SaveInfoCollection => _saveInfoCollection;

    public RelayCommand OpenCommand => _openCommand;

    public bool ShowWarningBanner
    {
      get => _showWarningBanner;
      set { SetProperty(ref _showWarningBanner, value, () => ShowWarningBanner); }
    }

    public string Choice1TitleText
    {
      get => _choice1TitleText;
      set { SetProperty(ref _choice1TitleText, value, () => Choice1TitleText); }
    }

    public string Choice1SubText
    {
      get => _choice1SubText;
      set { SetProperty(ref _choice1SubText, value, () => Choice1SubText); }
    }
    public string Choice2TitleText
    {
      get => _choice2TitleText;
      set { SetProperty(ref _choice2TitleText, value, () => Choice2TitleText); }
    }

    public string Choice2SubText
    {
      get => _choice2SubText;
      set { SetProperty(ref _choice2SubText, value, () => Choice2SubText); }
    }

    public System.Windows.Media.ImageSource Choice1ImageSource
    {
      get => _choice1ImageSource;
      set { SetProperty(ref _choice1ImageSource, value, () => Choice1ImageSource); }
    }

    public System.Windows.Media.ImageSource Choice2ImageSource
    {
      get => _choice2ImageSource;
      set { SetProperty(ref _choice2ImageSource, value, () => Choice2ImageSource); }
    }

    public string ErrorMessage
    {
      get => _errorMessage;
      set { SetProperty(ref _errorMessage, value, () => ErrorMessage); }

    }
    /// <summary>
    /// Steps run in order: collect local copies, build entries from the remote manifest and mark
    /// those with a local copy, set the banner, then resolve user names.
    /// </summary>
    public async Task InitAsync()
    {
      var portalProjectUrl = await Project.Current.GetProProjectUrlAsync();
      // The project name is everything after the last '/'; if there is no '/', LastIndexOf returns
      // -1 and the whole URL is used.
      var projectName = portalProjectUrl.Substring(portalProjectUrl.LastIndexOf('/') + 1);

      try
      {
        // A fixed folder under local application data is the default, replaced by
        // PortalProjectSavePointsLocation when that path exists.
        var publishedProjectsFolderLocation = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
          @"ESRI\ElraVo\PublishedProjects");

        // If the PortalProjectSavePointsLocation exists, use it.
        if (System.IO.Path.Exists(ProjectUtil.PortalProjectSavePointsLocation))
        {
          publishedProjectsFolderLocation = ProjectUtil.PortalProjectSavePointsLocation;
        }

        publishedProjectsFolderLocation = System.IO.Path.Combine(publishedProjectsFolderLocation, projectName);

        // If the folder is missing, GetFiles throws and the empty catch swallows it, so the
        // dictionary stays empty and no entry is enabled.
        var lstPublihedAPRX = System.IO.Directory.GetFiles(publishedProjectsFolderLocation, "*.aprx", System.IO.SearchOption.AllDirectories).ToList();
        foreach (var savedPath in lstPublihedAPRX)
        {
          var saveID = ProjectUtil.GetProjectSaveID(savedPath);
          if (!string.IsNullOrEmpty(saveID))
          {
            // When two files share a save ID, the file found later wins.
            _dictSaveIDToSavedAPRXPath[saveID] = savedPath;
          }
        }
      }
      catch { }

      // A missing "history" property or unparsable JSON is not caught here and propagates to the
      // caller.
      var projectManifest = await CoreModule.Current.GetRemoteManifestJSONAsync(portalProjectUrl);
      using (var doc = JsonDocument.Parse(projectManifest))
      {

        var history = doc.RootElement.GetProperty("history");

        // The history array is walked from its last element to its first, so the collection's
        // first entry is the manifest's last record.
        foreach (var item in history.EnumerateArray().Reverse<JsonElement>())
        {
          try
          {
            var info = new PortalProjectSaveInfoViewModel();
            // A record with a missing or wrongly typed property throws inside this try and is
            // skipped.
            info.SaveID = item.GetProperty("id").GetInt64().ToString();

            info.UserID = item.GetProperty("modifiedBy").GetString();
            info.MachineName = item.GetProperty("from").GetString();

            // The value is treated as seconds and scaled to milliseconds, e.g. 1700000000 becomes
            // 1700000000000, then formatted with "G" in the current culture.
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

      // The banner shows only when the first entry, the last history record, has no local copy; an
      // empty list shows no banner.
      var lastestSave = _saveInfoCollection.FirstOrDefault();
      if (lastestSave != null)
      {
        if (!lastestSave.IsEnabled)
        {
          ShowWarningBanner = true;
        }
      }
      // Each distinct user ID is looked up once, with the lookups awaited one after another.
      var listUniqueUserID = _saveInfoCollection.Select((si) => si.UserID).Distinct().ToList();
      Dictionary<string, string> dictUserIDToFullName = new Dictionary<string, string>();
      foreach (var userID in listUniqueUserID)
      {
        var userFullName = await Util.GetFullNameFromUserJsonAsync(userID);
        dictUserIDToFullName[userID] = userFullName;
      }

      foreach (var tempInfo in _saveInfoCollection)
      {
        // Every entry's UserID was added to the dictionary above, so this lookup finds a name for
        // each entry.
        tempInfo.UserName = dictUserIDToFullName[tempInfo.UserID];
      }
    }

    /// <summary>
    /// Open is enabled for a retry, or for a saved copy once at least one entry is checked.
    /// </summary>
    private bool OpenCommandCanExecute()
    {
      if (RetrySave)
      {
        return true;
      }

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
