using System;
using System.Linq;

namespace ArcGIS.Desktop.Sharing
{
  // The page's feature access settings: the operations the shared features allow (add, update, delete, sync,
  // shared template editing). They are kept as the manifest's web capabilities: the feature server extension's for
  // a map image layer and a by-reference scene or vector tile layer, the service's own otherwise (where
  // AllowGeometryUpdates keeps its setting too). InitialFSConfiguration reads them in; each change writes them back.
  internal partial class WebLayerViewModel
  {
    private bool _fsCreate;
    private bool _fsUpdate;
    private bool _fsDelete;
    private bool _fsSync;
    private bool _fsTemplateEditing;

    private string FSCapabilitiesExtension => DynamicMapService || SceneServiceByRef || VectorTileServiceByRef ? FeatureServerExtension : "";

    /// <summary>Reads the feature access operations from the current manifest; an older manifest's lone Editing means every edit.</summary>
    protected void InitialFSConfiguration()
    {
      CapabilityItem[] capabilities = GetCurrentManifest()?.GetCapabilities(FSCapabilitiesExtension);
      bool IsEnabled(string name) => capabilities != null && capabilities.Any(c => c.enabled && string.Equals(c.name, name, StringComparison.OrdinalIgnoreCase));

      _fsCreate = IsEnabled("Create");
      _fsUpdate = IsEnabled("Update");
      _fsDelete = IsEnabled("Delete");
      if (IsEnabled("Editing") && !_fsCreate && !_fsUpdate && !_fsDelete)
        _fsCreate = _fsUpdate = _fsDelete = true;
      _fsSync = IsEnabled("Sync");
      _fsTemplateEditing = IsEnabled("SharedTemplateEditing");

      NotifyFSCapabilities();
    }

    /// <summary>Writes the operations to the current manifest's capabilities; Editing stands for any edit.</summary>
    private void WriteFSCapabilities()
    {
      FacadeManifest manifest = GetCurrentManifest();
      if (manifest == null)
        return;

      string extension = FSCapabilitiesExtension;
      CapabilityItem[] capabilities = manifest.GetCapabilities(extension);
      for (int i = 0; i < capabilities.Length; i++)
      {
        switch (capabilities[i].name)
        {
          case "Create": capabilities[i].enabled = _fsCreate; break;
          case "Update": capabilities[i].enabled = _fsUpdate; break;
          case "Delete": capabilities[i].enabled = _fsDelete; break;
          case "Editing": capabilities[i].enabled = _fsCreate || _fsUpdate || _fsDelete; break;
          case "Sync": capabilities[i].enabled = _fsSync; break;
          case "SharedTemplateEditing": capabilities[i].enabled = _fsTemplateEditing; break;
        }
      }
      manifest.SetCapabilities(capabilities, extension);

      SetModified(true);
      NotifyFSCapabilities();
    }

    private void NotifyFSCapabilities()
    {
      NotifyPropertyChanged(nameof(FSEditCapability));
      NotifyPropertyChanged(nameof(FSEditCapabilityAll));
      NotifyPropertyChanged(nameof(FSEditCapabilityAddOnly));
      NotifyPropertyChanged(nameof(FSEditCapabilityUpdateOnly));
      NotifyPropertyChanged(nameof(FSSyncCapability));
      NotifyPropertyChanged(nameof(FSTemplateEditingCapability));
      NotifyPropertyChanged(nameof(CanUpdateFSOperations));
      UpdateFSConfigUI();
    }

    /// <summary>Any edit allowed; turning it on allows every edit, turning it off none.</summary>
    public bool FSEditCapability
    {
      get => _fsCreate || _fsUpdate || _fsDelete;
      set
      {
        _fsCreate = _fsUpdate = _fsDelete = value;
        WriteFSCapabilities();
      }
    }

    /// <summary>Add, update and delete all allowed.</summary>
    public bool FSEditCapabilityAll
    {
      get => _fsCreate && _fsUpdate && _fsDelete;
      set
      {
        if (!value)
          return;
        _fsCreate = _fsUpdate = _fsDelete = true;
        WriteFSCapabilities();
      }
    }

    /// <summary>Only adding features allowed (public data collection's setting).</summary>
    public bool FSEditCapabilityAddOnly
    {
      get => _fsCreate && !_fsUpdate && !_fsDelete;
      set
      {
        if (!value)
          return;
        _fsCreate = true;
        _fsUpdate = _fsDelete = false;
        WriteFSCapabilities();
      }
    }

    /// <summary>Only updating features allowed.</summary>
    public bool FSEditCapabilityUpdateOnly
    {
      get => _fsUpdate && !_fsCreate && !_fsDelete;
      set
      {
        if (!value)
          return;
        _fsUpdate = true;
        _fsCreate = _fsDelete = false;
        WriteFSCapabilities();
      }
    }

    public bool FSEditCapabilityCheckAdd
    {
      get => _fsCreate;
      set { _fsCreate = value; WriteFSCapabilities(); }
    }

    public bool FSEditCapabilityCheckDelete
    {
      get => _fsDelete;
      set { _fsDelete = value; WriteFSCapabilities(); }
    }

    public bool FSEditCapabilityCheckUpdate
    {
      get => _fsUpdate;
      set { _fsUpdate = value; WriteFSCapabilities(); }
    }

    /// <summary>Updates allowed on attributes only (geometry updates off).</summary>
    public bool FSEditCapabilityCheckUpdateAttribute
    {
      get => _fsUpdate && !AllowGeometryUpdates;
      set
      {
        if (!value)
          return;
        _fsUpdate = true;
        AllowGeometryUpdates = false;
        WriteFSCapabilities();
      }
    }

    /// <summary>Updates allowed on attributes and geometry.</summary>
    public bool FSEditCapabilityCheckUpdateAll
    {
      get => _fsUpdate && AllowGeometryUpdates;
      set
      {
        if (!value)
          return;
        _fsUpdate = true;
        AllowGeometryUpdates = true;
        WriteFSCapabilities();
      }
    }

    public bool FSSyncCapability
    {
      get => _fsSync;
      set { _fsSync = value; WriteFSCapabilities(); }
    }

    public bool FSTemplateEditingCapability
    {
      get => _fsTemplateEditing;
      set { _fsTemplateEditing = value; WriteFSCapabilities(); }
    }

    /// <summary>Public data collection: the features may only be added to, so sharing them with everyone is allowed.</summary>
    public bool FSPublicDataCollection => FSEditCapabilityAddOnly;

    /// <summary>
    /// Whether sync may be changed: not where the feature operations can't be (FSSyncTooltip tells why), nor for a 3D
    /// building or multipatch scene layer outside a portal, nor with an oriented imagery layer.
    /// </summary>
    public bool CanModifyFSSync =>
      CanUpdateFSOperations
      && !(SceneService && !DockPaneVM.IsPortal && (Is3DBuilding || Is3DMultiPatch))
      && !HasOrientedImageryLayer;

    /// <summary>The feature access box of a by-reference map image layer may be checked (its data stays where it is).</summary>
    public bool EnableByRefFSCheckBox => DynamicMapService && AvoidCopyingData;

    // Which of the feature access panels shows: the one of servers before 10.8 (edit on or off), the one of 10.8
    // (add, delete and update checked one by one), or the current one, by the federated server that gets the
    // feature server extension; a hosted layer always gets the current one.
    private double? FSConfigServerVersion =>
      FSCapabilitiesExtension.Length > 0 && SelectedFederatedServer != null ? SelectedFederatedServer.ServerVersion : null;

    public bool ShowOldFSConfig => FSConfigServerVersion < 10.8;

    public bool Show108FSConfig => FSConfigServerVersion >= 10.8 && FSConfigServerVersion < 10.9;

    public bool ShowNewFSConfig => !ShowOldFSConfig && !Show108FSConfig;
  }
}
