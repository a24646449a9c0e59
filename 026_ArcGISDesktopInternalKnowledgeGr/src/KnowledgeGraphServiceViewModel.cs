using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The create wizard's page for the new knowledge graph itself (GeneralView): the service's name,
  /// summary, unique identifier field, portal folder and sharing, or the folder of a new file
  /// knowledge graph; the page is valid when the name fits the service name mask and a file graph
  /// has a folder.
  /// </summary>
  internal class KnowledgeGraphServiceViewModel : CreateWizardPageViewModelBase
  {
    private ICommand _browseFileNameCmd;
    private string _selectedPortalFolder;

    public ObservableCollection<string> PortalFolders { get; } = new ObservableCollection<string>();

    public string ServiceName
    {
      get => WizardDataModel?.KnowledgeGraphServiceName;
      set { WizardDataModel.KnowledgeGraphServiceName = value; NotifyPropertyChanged(() => ServiceName); UpdateIsValid(); }
    }

    public string Summary
    {
      get => WizardDataModel?.KnowledgeGraphServiceSummary;
      set { WizardDataModel.KnowledgeGraphServiceSummary = value; NotifyPropertyChanged(() => Summary); }
    }

    public string UniqueIdentifierFieldName
    {
      get => WizardDataModel?.UniqueIdentifierFieldName;
      set { WizardDataModel.UniqueIdentifierFieldName = value; NotifyPropertyChanged(() => UniqueIdentifierFieldName); }
    }

    public bool ShareToOrg
    {
      get => WizardDataModel?.ShareToOrg ?? false;
      set { WizardDataModel.ShareToOrg = value; NotifyPropertyChanged(() => ShareToOrg); }
    }

    public string FileKnowledgeGraphFolder
    {
      get => WizardDataModel?.FileKnowledgeGraphFolder;
      set { WizardDataModel.FileKnowledgeGraphFolder = value; NotifyPropertyChanged(() => FileKnowledgeGraphFolder); UpdateIsValid(); }
    }

    public string SelectedPortalFolder
    {
      get => _selectedPortalFolder;
      set
      {
        SetProperty(ref _selectedPortalFolder, value, () => SelectedPortalFolder);
        WizardDataModel.PortalFolderName = value;
      }
    }

    /// <summary>The service options show for a new service, the folder for a new file knowledge graph.</summary>
    public bool ShowServiceOptions => WizardDataModel?.IsNewService ?? false;

    public bool ShowFileKnowledgeGraphOptions => WizardDataModel?.IsNewFileKnowledgeGraph ?? false;

    /// <summary>Picks the folder of a new file knowledge graph.</summary>
    public ICommand BrowseFileNameCmd => _browseFileNameCmd ??= new RelayCommand(DoBrowseFileNameCmd, () => WizardDataModel?.CanCreateFileKnowledgeGraph ?? false);

    private void DoBrowseFileNameCmd()
    {
      var env = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment(KnowledgeGraphConstants.FileKnowledgeGraphFolderBrowseFilter)
      {
        InitialLocation = "esri_browsePlaces_Computer",
        SaveLocation = true,
      };
      if (ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(env) != true)
        return;
      var item = env.SelectedItems?.FirstOrDefault();
      if (item != null)
        FileKnowledgeGraphFolder = item.Path;
    }

    protected override void OnInitialize()
    {
      base.OnInitialize();
      foreach (var folder in WizardDataModel.PortalFolders)
        PortalFolders.Add(folder);
      UpdateIsValid();
    }

    internal override void WizardDataModel_RefreshRequested(object sender, EventArgs e)
    {
      PortalFolders.Clear();
      foreach (var folder in WizardDataModel.PortalFolders)
        PortalFolders.Add(folder);
      UpdateUiControlsStates();
      UpdateIsValid();
    }

    public void UpdateIsValid()
    {
      if (WizardDataModel == null)
        return;
      bool nameValid = !string.IsNullOrEmpty(ServiceName) && Regex.IsMatch(ServiceName, "^" + KnowledgeGraphConstants.NewKGSNameMask + "$");
      IsValid = nameValid && (!WizardDataModel.IsNewFileKnowledgeGraph || !string.IsNullOrEmpty(FileKnowledgeGraphFolder));
    }

    public void UpdateUiControlsStates()
    {
      NotifyPropertyChanged(() => ShowServiceOptions);
      NotifyPropertyChanged(() => ShowFileKnowledgeGraphOptions);
    }

    /// <summary>Adds a folder of the typed name to the portal folders and chooses it (it is made with the service).</summary>
    public void CreateNewFolderEntry()
    {
      var name = SelectedPortalFolder?.Trim();
      if (string.IsNullOrEmpty(name))
        return;
      if (!PortalFolders.Contains(name, StringComparer.CurrentCultureIgnoreCase))
        PortalFolders.Add(name);
      SelectedPortalFolder = name;
    }
  }
}
