using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// MaskingInfo class to propogate relationship and mask information for a specific feature class.
  /// </summary>
  public class MaskingInfo: ViewModelBase
  {
    /// <summary>
    /// Optional; when null, changes to Used only raise the property notification.
    /// </summary>
    private FeatureLevelMaskingViewModel _parentViewModel = null;
    private bool _used = false;
    /// <summary>
    /// Instantiate a MaskingInfo instance.
    /// </summary>
    /// <param name="parentViewModel">View model notified when the used state changes</param>
    /// <param name="used">Flag to state if this masking feature class/table is in use or not</param>
    /// <param name="rel">Name of the relationship class being used</param>
    /// <param name="mask">Name of the masking features class/table being used</param>
    /// <param name="workspace">Workspace being used</param>
    public MaskingInfo(FeatureLevelMaskingViewModel parentViewModel, bool used, string rel, string mask, string workspace)
    {
      _parentViewModel = parentViewModel;
      _used = used;
      RelationshipName = rel;
      MaskName = mask;
      MaskWorkspace = workspace;
      // Paths join workspace and name with a backslash, e.g. workspace "W" and relationship "R"
      // give "W\R".
      RelationshipPath = workspace + "\\" + rel;
      MaskPath = workspace + "\\" + mask;
    }

    /// <summary>
    /// Flag to indicate if this masking feature class/table being used.
    /// </summary>
    public bool Used
    {
      get { return _used; }
      set
      {
        // Returning early here means the parent is only asked to update when the value actually
        // changes.
        if (value == _used)
          return;
        SetProperty(ref _used, value, () => Used);
        if (_parentViewModel != null)
          new RelayCommand(async () => { await _parentViewModel.UpdateAsync(); }, true).Execute(null);
      }
    }
    /// <summary>
    /// Flag to indicate if this rows in this masking features class/table are selected.
    /// </summary>
    public bool IsSelected { get; set; } = false;
    /// <summary>
    /// The name of this relationship class being used.
    /// </summary>
    public string RelationshipName { get; set; } = null;
    /// <summary>
    /// The name of the masking features class/table being used.
    /// </summary>
    public string MaskName { get; set; } = null;
    /// <summary>
    /// The name of the workspace being used.
    /// </summary>
    public string MaskWorkspace { get; set; } = null;
    /// <summary>
    /// The fully qualified name of this relationship class being used.
    /// </summary>
    public string RelationshipPath { get; set; } = null;
    /// <summary>
    /// The fully qualified name of the masking features class/table being used.
    /// </summary>
    public string MaskPath { get; set; } = null;
  }
}
