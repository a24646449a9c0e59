/*
 * Supplies the popup shown from the project title bar: project name, location, last-update label
 * and time, plus commands to copy or open the location and to pull portal updates. One shared
 * instance is created lazily through Current and reused. InitializeAsync must be awaited before
 * the popup is shown: it asks the project for its portal URL, derives IsPortalProject from whether
 * that URL is empty, fetches the browsable URL for portal projects, reads the project file's last
 * write time, then raises change notifications for the computed getters. Location, label and the
 * open command all branch on IsPortalProject.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Properties;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Core
{
  internal class ProjectTitleBarPopupViewModel : Desktop.Framework.Contracts.ViewModelBase
  {
    private bool _isPortalProject;
    private string _portalProjectUrl = string.Empty;
    private string _portalProjectBrowseUrl = string.Empty;
    private string _lastModifiedDateTimeString;
    private RelayCommand _pullUpdatesCommand;
    private RelayCommand _copyProjectLocationToClipboardCommand;
    private RelayCommand _openLocationCommand;

    /// <summary>
    /// Shared instance, created by Current on first read and kept afterwards; the private
    /// constructor leaves Current as the only way to get one.
    /// </summary>
    private static ProjectTitleBarPopupViewModel _this = null;
    private ProjectTitleBarPopupViewModel()
    {
      // The pull and open commands are given can-execute callbacks, and both callbacks always
      // return true.
      _pullUpdatesCommand = new RelayCommand(async () => await PullUpdatesCommandExecute(),
          () => PullUpdatesCommandCanExecute(), true, true);
      _copyProjectLocationToClipboardCommand = new RelayCommand(() => CopyProjectLocationToClipboardCommandExecute(), true);
      _openLocationCommand = new RelayCommand(() => OpenLocationCommandExecute(),
        () => OpenLocationCommandCanExecute(), true, true);
    }

    internal static ProjectTitleBarPopupViewModel Current
    {
      get { return _this ?? (_this = new ProjectTitleBarPopupViewModel()); }
    }

    public Project CurrentProject
    {
      // Reads Project.Current on every access, so the popup follows whichever project is open at
      // that moment.
      get => Project.Current;
    }

    public bool IsPortalProject
    {
      get { return _isPortalProject; }
      set { SetProperty(ref _isPortalProject, value, () => IsPortalProject); }
    }

    public string PortalProjectUrl
    {
      get { return _portalProjectUrl; }
      set { SetProperty(ref _portalProjectUrl, value, () => PortalProjectUrl); }
    }

    public string PortalProjectBrowseUrl
    {
      get { return _portalProjectBrowseUrl; }
      set { SetProperty(ref _portalProjectBrowseUrl, value, () => PortalProjectBrowseUrl); }
    }

    /// <summary>
    /// For portal projects the extension is dropped, so a Name of Parcels.aprx displays as Parcels;
    /// with no project or no name the result is an empty string.
    /// </summary>
    public string CurrentProjectName
    {
      get
      {
        string name = string.Empty;
        // use Project.Name instead of Path.GetFileName(Project.URI) as some URIs have special
        // characters escaped.
        if (CurrentProject?.Name != null)
        {
          if (CurrentProject.IsPortalProject)
          {
            // remove the extension from the display for portal projects
            name = System.IO.Path.GetFileNameWithoutExtension(CurrentProject.Name);
          }
          else
          {
            name = CurrentProject.Name;
          }
        }

        return name;
      }
    }

    /// <summary>
    /// Portal projects show their browsable URL; others show the project URI, or null when there is
    /// no project.
    /// </summary>
    public string ProjectLocation
    {
      get
      {
        if (IsPortalProject)
        {
          return PortalProjectBrowseUrl;
        }
        return CurrentProject?.URI;
      }
    }

    /// <summary>
    /// Chooses between the portal "last updated" wording and the ordinary modified label, following
    /// IsPortalProject.
    /// </summary>
    public string LastUpdatedLabel
    {
      get
      {
        if (IsPortalProject)
        {
          return Resources.ProjectTitleBarPopupView_LastUpdatedLabel;
        }
        return ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectItemField_Modified;
      }
    }

    public string LastModifiedDateTimeString
    {
      get { return _lastModifiedDateTimeString; }
      set { SetProperty(ref _lastModifiedDateTimeString, value, () => LastModifiedDateTimeString); }
    }

    public RelayCommand CopyProjectLocationToClipboardCommand
    {
      get { return _copyProjectLocationToClipboardCommand; }
    }
    public RelayCommand PullUpdatesCommand
    {
      get { return _pullUpdatesCommand; }
    }

    public RelayCommand OpenLocationCommand
    {
      get { return _openLocationCommand; }
    }

    // this needs to be awaited before the view is shown
    public async Task InitializeAsync()
    {
      if (CurrentProject != null)
      {
        PortalProjectUrl = await CurrentProject.GetProProjectUrlAsync();
      }

      // A project counts as portal-based exactly when it reports a non-empty URL; with no project,
      // the URL keeps whatever value this shared instance held before.
      IsPortalProject = !string.IsNullOrEmpty(PortalProjectUrl);

      if (IsPortalProject)
      {
        if (CurrentProject != null)
        {
          PortalProjectBrowseUrl = await CurrentProject.GetPortalProjectBrowsableUrlAsync();
        }
      }
      // LastModifiedDateTimeString is set only when the file exists, otherwise it keeps its
      // previous value; the "g" format gives the culture's short date followed by short time.
      var file = new FileInfo(CurrentProject?.Path);
      if (file.Exists)
      {
        LastModifiedDateTimeString = file.LastWriteTime.ToString("g");
      }

      // These getters compute from state that was just changed, so the bindings need explicit
      // notification.
      NotifyPropertyChanged("ProjectLocation");
      NotifyPropertyChanged("CurrentProjectName");
      NotifyPropertyChanged("LastUpdatedLabel");
    }

    private bool PullUpdatesCommandCanExecute()
    {
      return true;
    }

    /// <summary>
    /// Logs the click, then asks for Yes/No confirmation; Yes returns the portal update task, while
    /// No returns a finished task so the awaiting command completes at once.
    /// </summary>
    private Task PullUpdatesCommandExecute()
    {
      // log user metrics
      UserExperienceImprovementLog.Log(UserExperienceEventType.Uwo_UserAction, "ProjectTitleBarPopupView_PullUpdatesButton");

      var result = DialogManager.ShowMessageBox(Resources.ConfirmPortalProjectGetUpdatesText,
          Resources.GetPortalProjectUpdatesTitle,
          MessageBoxButton.YesNo, MessageBoxImage.Warning);
      if (result == MessageBoxResult.Yes)
      {
        return Project.Current.UpdatePortalProjectAsync();
      }

      return Task.CompletedTask;
    }

    private void CopyProjectLocationToClipboardCommandExecute()
    {
      // Copies whatever ProjectLocation returns for the current mode: the browsable URL or the
      // project URI.
      Clipboard.SetText(ProjectLocation);
    }
    private bool OpenLocationCommandCanExecute()
    {
      return true;
    }
    private void OpenLocationCommandExecute()
    {
      if (IsPortalProject)
      {
        // Nothing to open when the browsable URL was never fetched or is empty.
        if (string.IsNullOrEmpty(ProjectLocation)) return;

        try
        {
          // UseShellExecute lets the shell pick the default handler for the URL.
          ProcessStartInfo psi = new ProcessStartInfo
          {
            FileName = ProjectLocation,
            UseShellExecute = true,
          };
          Process.Start(psi);
        }
        catch
        {
          // A launch failure is only written to the event log as information; no message is shown
          // to the user.
          string info = $"Error launching web browser for project url on info page: {ProjectLocation}.";
          ArcGIS.Desktop.Framework.Utilities.EventLog.Write(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Information, info, false);
        }
      }
      else
      {
        try
        {
          // An existing file is passed to CoreUtil.ShowFileInBrowser; otherwise the shell opens
          // the location's parent directory.
          if (File.Exists(ProjectLocation))
          {
            CoreUtil.ShowFileInBrowser(ProjectLocation);
          }
          else
          {
            var psi = new ProcessStartInfo(Path.GetDirectoryName(ProjectLocation));
            psi.UseShellExecute = true;
            Process.Start(psi);
          }
        }
        catch
        {
          // Any exception from either local branch ends in this error message box.
          DialogManager.ShowMessageBox(Resources.UnableToOpenFolder, Resources.Error,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
        }
      }
    }
  }
}
