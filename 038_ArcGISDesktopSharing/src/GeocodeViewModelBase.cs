using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Sharing.Views;
using ESRI.ArcGIS.ItemIndex;
using System.IO;
using System.Linq;
using GISClient;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// What the locator and geodata pages share: the source data that a service is made from, its service definition
  /// draft (made for the page's sharing operation, then updated from the page's settings, or for an overwrite), and
  /// the steps that each page fills in (its draft, the service that it overwrites, its title).
  /// </summary>
  internal abstract class ServiceSourceViewModelBase : PackageViewModelBase
  {
    protected string _sourcePath;
    protected FacadeManifest _manifest;
    protected string _manifestPath = string.Empty;
    private eSharingOperation _sharingOperation = eSharingOperation.Unknown;

    public bool PKIStandaloneServer { get; set; }
    public bool ConfigOnly { get; set; }
    public bool SelectionOnly { get; set; }
    public FacadeManifest Manifest => _manifest;
    public eSharingOperation SharingOperation => _sharingOperation;

    // Why the typed name can't be a service's name (empty while it can).
    public string InvalidNameMessage { get; private set; }

    public string ItemDoesNotExistErrorMessage => SharingPaneViewRes.GS_CannotOverwritePortalItemDoesNotExist;

    protected string SourceName => Path.GetFileNameWithoutExtension(_sourcePath ?? string.Empty);

    protected abstract eSVCServiceType ServiceKind { get; }

    // The service's type as a catalog path names it (name.GeocodeServer).
    public string ServiceType => ServiceKind.ToString();

    /// <summary>
    /// Starts the page on the source data: a new service named after it (or the service that it overwrites), its draft
    /// made by the page, and the page's title and message.
    /// </summary>
    public virtual async Task<bool> InitAsync(string locPath, bool configOnly = false, bool selectionOnly = false,
      ServiceItemViewModel configService = null, bool overwrite = false, string targetServer = "", string targetServerUrl = "",
      ItemInfoValue? overwriteIiv = null, bool saveSD = false, bool offlineSD = false, string serviceDefinitionSaveLocation = "")
    {
      SharingSession sharingSession = SharingModule.GetActiveSharingSession();
      if (sharingSession == null)
        return false;
      _sourcePath = locPath;
      ConfigOnly = configOnly;
      SelectionOnly = selectionOnly;
      Overwrite = overwrite;
      SaveServiceDefinition = saveSD;
      OfflineServiceDefinition = offlineSD;
      ServiceDefinitionSaveLocation = serviceDefinitionSaveLocation;
      _uploadOnline = !offlineSD;
      if (configService != null)
        _manifestPath = configService.ManifestPath;

      if (!await InitializeManifest(_manifestPath))
        return false;

      if (Overwrite)
      {
        if (!await InitOverwriteInfo(sharingSession, overwriteIiv))
          return false;
        await UpdateOverwriteConfig(1);
      }
      else
      {
        DisplayName = SourceName;
      }
      SetTitle();
      IsModified = false;
      return true;
    }

    // Makes the page's draft for its sharing operation (on the given draft, or a new one) and reads it.
    protected async Task<bool> InitializeManifestImpl(string manifestPath, eSharingOperation sharingOperation, string serverUrl, int connectionID)
    {
      _sharingOperation = sharingOperation;
      string draftPath = await SharingModule.CreateDefaultManifestAsync(ProjectID, _sourcePath ?? string.Empty, SourceName, string.Empty,
        serverUrl ?? string.Empty, ServiceKind, string.Empty, connectionID, manifestPath ?? string.Empty, offlineSD: OfflineServiceDefinition);
      if (string.IsNullOrEmpty(draftPath) || !File.Exists(draftPath))
        return false;
      _manifestPath = draftPath;
      _manifest = ReadManifest(draftPath);
      return _manifest != null;
    }

    // Points the draft at the service that is overwritten.
    protected async Task UpdateOverwriteConfigImpl(int updateFlag, string itemID, string portalURL)
    {
      SharingSession sharingSession = SharingModule.GetActiveSharingSession();
      if (sharingSession == null || _overwriteItem == null)
        return;
      FacadeManifest manifest = await sharingSession.UpdateOverwriteServiceConfig(_manifestPath, ServiceKind, string.Empty, Name,
        _overwriteItem._serviceFolderName, itemID, portalURL, updateFlag, _overwriteItem._connectionID);
      if (manifest == null)
        return;
      manifest.SetByReferenceFlag(_overwriteItem._byRef);
      _manifest = manifest;
    }

    // Writes the page's settings into its draft: the service's name and folder, the item's summary and tags.
    protected Task UpdateConfigImpl(eSharingOperation sharingOperation, string serverUrl, string connectionID)
    {
      _sharingOperation = sharingOperation;
      if (_manifest == null)
        return Task.CompletedTask;
      _manifest.SetServiceName(Name);
      _manifest.SetServiceFolder(ServerFolder);
      _manifest.SetSummaryAndTags(Summary, NewTags.ToArray(), string.Empty, string.Empty, Name);
      _manifest.SaveManifest(_manifestPath);
      return Task.CompletedTask;
    }

    private static FacadeManifest ReadManifest(string manifestPath)
    {
      SVCManifest svcManifest;
      using (var reader = new XmlTextReader(manifestPath) { XmlResolver = null })
        svcManifest = new XmlSerializer(typeof(SVCManifest)).Deserialize(reader) as SVCManifest;
      if (svcManifest == null)
        return null;
      var manifest = new FacadeManifest();
      manifest.Initialize(svcManifest);
      return manifest;
    }

    // The name is a valid service name; otherwise the message says which characters it can't hold.
    public override async Task UpdateOnNameChanged()
    {
      InvalidNameMessage = string.IsNullOrEmpty(Name) || SharingUtilities.IsValidFileName(Name, true)
        ? string.Empty
        : string.Format(Properties.Resources.InvalidServiceNameFormat, SharingUtilities.GetInvalidCharsInName(Name, true, false, false, false, false));
      await base.UpdateOnNameChanged();
    }

    public override bool IsValidToShare() => string.IsNullOrEmpty(InvalidNameMessage) && base.IsValidToShare();

    // The checks every service page makes first: a portal page needs a signed-in user unless it only stages offline.
    protected bool CheckSignedIn()
    {
      ShowSharingPaneErrorMessage = Visibility.Collapsed;
      if (!OfflineServiceDefinition && !PublishToStandaloneServer && !DockPaneVM.IsSignedIn)
      {
        SetSharingPaneErrorMessage(SharingPaneViewRes.GS_SignInMessage);
        return false;
      }
      return true;
    }

    protected abstract Task<bool> InitializeManifest(string manifestPath);
    protected abstract Task<bool> InitOverwriteInfo(SharingSession sharingSession, ItemInfoValue? iiv);
    protected abstract Task UpdateOverwriteConfig(int updateFlag);
    protected abstract Task UpdateConfig();
    protected abstract Task<bool> CheckCanOverwrite();
    protected abstract void SetTitle();

    // Where the published service shows in the catalog (empty where the page doesn't tell).
    protected virtual string GetPublishedItemPath() => string.Empty;

    public abstract string LoadMetadataFromService { get; }
    public abstract string LoadMetadataFromServiceTooltip { get; }
    public abstract string OverwriteServiceNotExistsErrorMessage { get; }
    public abstract string OverwriteNoNameErrorMessage { get; }
    public abstract string OverwriteTitle { get; }
    internal abstract string PackageType { get; }
    public abstract string FinishSharingMessage { get; }
    public virtual string PortalFolderTooltip => string.Empty;
  }

  /// <summary>
  /// The locator pages: a locator shared as a portal item or published as a geocode service to a standalone server.
  /// </summary>
  internal abstract class GeocodeViewModelBase : ServiceSourceViewModelBase
  {
    protected override eSVCServiceType ServiceKind => eSVCServiceType.GeocodeServer;

    public string SourceLocatorName => SourceName;

    // The server takes the locator: the share button that opened the page found that the server publishes locators.
    public bool IsLocatorSupportedByServerVersion => FrameworkApplication.State.Contains("esri_publish_serverSatisfyGeocoding");

    protected virtual bool UpdateSharingPaneMessage() => CheckSignedIn();

    public abstract string LoadMetadataFromLocatorTooltip { get; }
  }
}
