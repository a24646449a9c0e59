/*
 * Base view model for table-of-contents entries tied to a voxel layer. It holds the layer and
 * checked and in-view flags that raise property-change notifications. It decides whether the item
 * can join the current selection by checking the root's selected items, and offers overridable
 * defaults for radio style, enabled state and tooltip.
 */
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.Voxel.TOC
{
  public abstract class TOCVoxelItemViewModel :TOCItemViewModel
  {
    #region Constructors
    protected TOCVoxelItemViewModel(VoxelLayer voxelLayer, TOCControlViewModel control, ITreeViewRootNode root = null, TreeViewItemViewModel parent = null, bool lazyLoadChildren = false)
      : base(control, root, parent, lazyLoadChildren)
    {
      this.VoxelLayer = voxelLayer;
    }
    #endregion

    public override bool IsCompatibleWithSelection
    {
      get
      {
        // Is a different voxel layer's subtype selected
        TOCVoxelLayerViewModel parent = FindParent<TOCVoxelLayerViewModel>();
        // Except leaves only voxel layers other than this item's parent layer, so selecting any
        // other voxel layer makes the item incompatible.
        if (Root.ItemSelection.SelectedItems.OfType<TOCVoxelLayerViewModel>().Except(new TOCVoxelLayerViewModel[] { parent }).Any())
          return false;

        // Even without a foreign layer, any already selected voxel item blocks compatibility.
        return Root.ItemSelection.SelectedItems.OfType<TOCVoxelItemViewModel>().Count() == 0;
      }
    }

    /// <summary>
    /// By default, only voxel and surface-container items use radio-button style.
    /// </summary>
    public virtual bool UseRadioButtonStyle => this is TOCVoxelViewModel || this is TOCVoxelSurfaceContainerViewModel;

    public virtual bool IsEnabled => true;

    public virtual string Tooltip => ArcGIS.Desktop.Internal.Mapping.Properties.Resources.TOC_DefaultVisibilityTooltip;

    #region Public Properties

    internal readonly VoxelLayer VoxelLayer;

    protected bool _isChecked = true;
    public bool IsChecked
    {
      get { return _isChecked; }
      internal set { SetProperty(ref _isChecked, value, nameof(IsChecked)); }
    }

    private bool _isVisibleInView = true;
    public bool IsVisibleInView
    {
      get { return _isVisibleInView; }

      protected set
      {
        // This raises a notification on every assignment, whereas IsChecked goes through
        // SetProperty.
        _isVisibleInView = value;
        NotifyPropertyChanged(nameof(IsVisibleInView));
      }
    }

    #endregion
  }
}
