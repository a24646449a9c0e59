using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The data shared by the pages of the create knowledge graph wizard (and by the assistant's
  /// create investigation function): what is created (a new service, a new file knowledge graph or
  /// an investigation of an existing one), its names, options and spatial reference, and the
  /// creation itself through the knowledge graph service.
  /// </summary>
  public class CreateKnowledgeGraphWizardModel : PropertyChangedBase, IDisposable
  {
    private bool _isNewService = true;
    private bool _isNewFileKnowledgeGraph;
    private bool _isNew = true;
    private Item _existingServiceItem;
    private CoordinateSystemPickerProperties _coordinateSystemProperties = new CoordinateSystemPickerProperties();

    internal CreateKnowledgeGraphWizardModel(ISharingHelper sharingHelper = null)
    {
      SharingHelper = sharingHelper;
    }

    /// <summary>Raised when the pages should read the model again (after the sharing options change).</summary>
    public event EventHandler RefreshRequested;

    internal ISharingHelper SharingHelper { get; }

    public bool IsWizardInitialized { get; private set; }
    public bool CanCreateKnowledgeGraph { get; private set; }
    public bool CanCreateFileKnowledgeGraph { get; private set; }
    public bool OfflineServiceDefinition { get; set; }
    public bool UploadOnline { get; set; } = true;
    public string ActivePortal { get; private set; }
    public string UserName { get; private set; }
    public string[] PortalFolders { get; private set; } = Array.Empty<string>();
    public string PortalFolderName { get; set; }

    public CreateWizardPageViewModelBase CurrentPage { get; set; }
    public UserControl WizardContent { get; set; }

    public bool IsNewService
    {
      get => _isNewService;
      set => SetProperty(ref _isNewService, value, () => IsNewService);
    }

    public bool IsNewFileKnowledgeGraph
    {
      get => _isNewFileKnowledgeGraph;
      set => SetProperty(ref _isNewFileKnowledgeGraph, value, () => IsNewFileKnowledgeGraph);
    }

    /// <summary>False when an existing knowledge graph is used.</summary>
    public bool IsNew
    {
      get => _isNew;
      set => SetProperty(ref _isNew, value, () => IsNew);
    }

    public Item ExistingServiceItem
    {
      get => _existingServiceItem;
      set => SetProperty(ref _existingServiceItem, value, () => ExistingServiceItem);
    }

    /// <summary>Whether the chosen existing item is a file knowledge graph rather than a service.</summary>
    public bool IsFileKnowledgeGraph =>
      ExistingServiceItem != null && string.Equals(ExistingServiceItem.TypeID, KnowledgeGraphConstants.FileKnowledgeGraphTypeID, StringComparison.OrdinalIgnoreCase);

    public string KnowledgeGraphServiceName { get; set; }
    public string KnowledgeGraphServiceSummary { get; set; }
    public string KnowledgeGraphServiceTags { get; set; }
    public string InvestigationName { get; set; }
    public string InvestigationSummary { get; set; }
    /// <summary>The folder a new file knowledge graph is made in (the project's home folder unless chosen).</summary>
    public string FileKnowledgeGraphFolder { get; set; }

    public bool ArcGISManagedData { get; set; }
    public bool ShareToOrg { get; set; }
    public string UniqueIdentifierFieldName { get; set; }
    public bool SupportsDocuments { get; set; }
    public bool SupportsSearch { get; set; }
    public bool SupportsProvenance { get; set; }

    public CoordinateSystemPickerProperties CoordinateSystemProperties => _coordinateSystemProperties;

    /// <summary>Takes the picker's properties; true when they changed.</summary>
    public bool SetCoordinateSystemPickerProps(CoordinateSystemPickerProperties value)
    {
      if (ReferenceEquals(_coordinateSystemProperties, value))
        return false;
      _coordinateSystemProperties = value;
      NotifyPropertyChanged(() => CoordinateSystemProperties);
      return true;
    }

    /// <summary>
    /// Reads what can be created: a service when signed on to the active portal, a file knowledge
    /// graph when it is licensed; then asks the pages to refresh.
    /// </summary>
    public async Task InitSharingOptions(SignOn signOn = null)
    {
      try
      {
        ActivePortal = SharingHelper != null ? await SharingHelper.GetActivePortalAsync() : await SignOn.GetActivePortalAsync();
        signOn ??= SharingHelper?.GetSignOn();
        UserName = string.IsNullOrEmpty(ActivePortal) || signOn == null ? null : await signOn.GetSignedOnUsernameAsync(ActivePortal);
        CanCreateKnowledgeGraph = !string.IsNullOrEmpty(UserName);
        CanCreateFileKnowledgeGraph = await QueuedTask.Run(() => KnowledgeGraphModule.KnowledgeGraphService.FileKnowledgeGraphIsLicensed());
        IsWizardInitialized = true;
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("Create knowledge graph wizard - " + ex.Message);
        IsWizardInitialized = false;
      }
      RefreshRequested?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The active portal's folders for the new service.</summary>
    public async Task GetPortalFolders()
    {
      if (SharingHelper == null || Project.Current == null)
        return;
      PortalFolders = await SharingHelper.GetPortalFoldersAsync(Project.Current.ID, Progressor.None) ?? Array.Empty<string>();
      NotifyPropertyChanged(() => PortalFolders);
    }

    internal CreateKGServiceParams GetServiceParams() => new CreateKGServiceParams
    {
      url = ActivePortal,
      username = UserName,
      ServiceName = KnowledgeGraphServiceName,
      ServiceSummary = KnowledgeGraphServiceSummary,
      ServiceTags = KnowledgeGraphServiceTags,
      DataSourceItemID = ExistingServiceItem?.ID,
      PortalFolderName = PortalFolderName,
      ShareToOrg = ShareToOrg,
      UniqueIdentifierFieldName = UniqueIdentifierFieldName,
      ArcGISManagedData = ArcGISManagedData,
      SupportsDocuments = SupportsDocuments,
      SupportsSearch = SupportsSearch,
      SupportsProvenance = SupportsProvenance,
    };

    /// <summary>Creates the new service and its investigation.</summary>
    public Task OnKnowledgeGraphCreateService(Progressor progressor)
    {
      var wizardData = new CreateServiceInvestigationParams
      {
        serviceParams = GetServiceParams(),
        InvestigationName = InvestigationName,
        InvestigationDescription = InvestigationSummary,
      };
      return QueuedTask.Run(() => KnowledgeGraphModule.KnowledgeGraphService.CreateServiceAndInvestigation(Project.Current.ID, ref wizardData), progressor);
    }

    /// <summary>Creates a file knowledge graph in the chosen folder and an investigation of it.</summary>
    public Task OnKnowledgeGraphCreateFileKnowledgeGraph(Progressor progressor)
    {
      var folder = string.IsNullOrEmpty(FileKnowledgeGraphFolder) ? Project.Current.HomeFolderPath : FileKnowledgeGraphFolder;
      var name = KnowledgeGraphServiceName ?? InvestigationName;
      var properties = new Newtonsoft.Json.Linq.JObject
      {
        ["spatialReference"] = CoordinateSystemProperties?.SpatialReference == null ? null : Newtonsoft.Json.Linq.JToken.Parse(CoordinateSystemProperties.SpatialReference.ToJson()),
        ["supportsDocuments"] = SupportsDocuments,
        ["supportsSearch"] = SupportsSearch,
        ["supportsProvenance"] = SupportsProvenance,
      };
      return QueuedTask.Run(() =>
      {
        if (!KnowledgeGraphModule.KnowledgeGraphService.CreateNewFileKnowledgeGraph(folder, name, properties.ToString()))
          throw new Exception(Resources.CreateFileKnowledgeGraphFailed);
        KnowledgeGraphModule.CreateInvestigationInternal(Path.Combine(folder, name), InvestigationName, InvestigationName, true);
      }, progressor);
    }

    /// <summary>Creates an investigation of the chosen existing knowledge graph.</summary>
    public Task OnKnowledgeGraphCreateInvestigationInternal(Progressor progressor)
    {
      var uri = ExistingServiceItem?.Path;
      return QueuedTask.Run(() => KnowledgeGraphModule.CreateInvestigationInternal(uri, InvestigationName, InvestigationName, true), progressor);
    }

    public void Dispose()
    {
      RefreshRequested = null;
      WizardContent = null;
      CurrentPage = null;
    }
  }
}
