using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Versioning
{
  /// <summary>
  /// A version of a workspace as the versions views and the version dialogs show it: its name,
  /// owner and access, its place in the version tree (parent and children) and the view state
  /// (selected, ticked for reconcile, shown in the tree, marked as a relative of a version acted on).
  /// </summary>
  internal class VersionViewModel : ViewModelBase
  {
    private string _name;
    private string _owner;
    private string _description;
    private VersionAccessLevel _access;
    private bool _isSelected;
    private bool _isEnabled = true;
    private bool _isVisibleInTree = true;
    private bool _isSelectedForReconcile;
    private bool _isDescriptionActive;
    private bool _isEditingDescription;

    public VersionViewModel(string name, string owner, VersionViewModel parent = null)
    {
      _name = name;
      _owner = owner;
      Parent = parent;
      parent?.Children.Add(this);
    }

    /// <summary>The version's name without its owner.</summary>
    public string Name
    {
      get => _name;
      set
      {
        SetProperty(ref _name, value, () => Name);
        NotifyPropertyChanged(nameof(FullName));
      }
    }

    public string Owner
    {
      get => _owner;
      set
      {
        SetProperty(ref _owner, value, () => Owner);
        NotifyPropertyChanged(nameof(FullName));
      }
    }

    /// <summary>The version's qualified name: owner.name (the name alone when it has no owner).</summary>
    public string FullName => string.IsNullOrEmpty(Owner) ? Name : $"{Owner}.{Name}";

    public string Description
    {
      get => _description;
      set => SetProperty(ref _description, value, () => Description);
    }

    public VersionAccessLevel Access
    {
      get => _access;
      set => SetProperty(ref _access, value, () => Access);
    }

    /// <summary>Whether this is the workspace's default version.</summary>
    public bool IsDefault { get; set; }

    /// <summary>Whether this is the version the workspace is connected to.</summary>
    public bool IsCurrentVersion { get; set; }

    /// <summary>Marks the version as a relative of the version acted on (kept in its tree).</summary>
    public bool IsMarked { get; set; }

    public VersionViewModel Parent { get; }

    public ObservableCollection<VersionViewModel> Children { get; } = new ObservableCollection<VersionViewModel>();

    /// <summary>The roots of the tree that the version is shown in.</summary>
    public ObservableCollection<VersionViewModel> RootVersions { get; set; } = new ObservableCollection<VersionViewModel>();

    /// <summary>The marked relatives shown with the version.</summary>
    public ObservableCollection<VersionViewModel> Relatives { get; set; } = new ObservableCollection<VersionViewModel>();

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value, () => IsSelected);
    }

    public bool IsEnabled
    {
      get => _isEnabled;
      set => SetProperty(ref _isEnabled, value, () => IsEnabled);
    }

    public bool IsVisibleInTree
    {
      get => _isVisibleInTree;
      set => SetProperty(ref _isVisibleInTree, value, () => IsVisibleInTree);
    }

    public bool IsSelectedForReconcile
    {
      get => _isSelectedForReconcile;
      set => SetProperty(ref _isSelectedForReconcile, value, () => IsSelectedForReconcile);
    }

    /// <summary>Whether the description cell of the version's row is the active one.</summary>
    public bool IsDescriptionActive
    {
      get => _isDescriptionActive;
      set => SetProperty(ref _isDescriptionActive, value, () => IsDescriptionActive);
    }

    public bool IsEditingDescription
    {
      get => _isEditingDescription;
      set => SetProperty(ref _isEditingDescription, value, () => IsEditingDescription);
    }

    /// <summary>The marked versions among the version's ancestors, nearest first.</summary>
    public IEnumerable<VersionViewModel> GetMarkedAncestors()
    {
      for (var ancestor = Parent; ancestor != null; ancestor = ancestor.Parent)
        if (ancestor.IsMarked)
          yield return ancestor;
    }

    /// <summary>The marked versions among the version's descendants, depth first.</summary>
    public IEnumerable<VersionViewModel> GetMarkedChildren()
    {
      foreach (var child in Children)
      {
        if (child.IsMarked)
          yield return child;
        foreach (var descendant in child.GetMarkedChildren())
          yield return descendant;
      }
    }

    /// <summary>Hides the version and every version below it in the tree.</summary>
    public void ClearVisibilityOfTree()
    {
      IsVisibleInTree = false;
      foreach (var child in Children)
        child.ClearVisibilityOfTree();
    }
  }
}
