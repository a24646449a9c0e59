using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  /// <summary>
  /// The identify window's tree (layers with their identified features), its selection and active
  /// feature (the one the browser shows), the tree's commands and the window's switches.
  /// </summary>
  public partial class InfoWindowViewModel
  {
    private readonly List<InfoWindowTreeViewItemViewModel> _selectedNodes = new List<InfoWindowTreeViewItemViewModel>();
    private InfoWindowItemViewModel _activeItem;
    private string _title;
    private bool _isGridSplitterEnabled = true;
    private ICommand _selectCmd, _removeCmd, _copyRecordsCmd;

    /// <summary>The tree's roots (the layers and tables).</summary>
    public ObservableCollectionFast<InfoWindowTreeViewItemViewModel> Items { get; } = new ObservableCollectionFast<InfoWindowTreeViewItemViewModel>();

    public string Title
    {
      get => _title;
      set => SetProperty(ref _title, value, () => Title);
    }

    /// <summary>The selected nodes, in the order they were selected.</summary>
    public IReadOnlyList<InfoWindowTreeViewItemViewModel> SelectedNodes => _selectedNodes;

    /// <summary>The feature whose pop-up the browser shows: the last feature selected.</summary>
    public InfoWindowItemViewModel ActiveItem
    {
      get => _activeItem;
      set => SetProperty(ref _activeItem, value, () => ActiveItem);
    }

    /// <summary>Whether the splitter between tree and pop-up (with its buttons) shows.</summary>
    public bool IsGridSplitterEnabled
    {
      get => _isGridSplitterEnabled;
      set => SetProperty(ref _isGridSplitterEnabled, value, () => IsGridSplitterEnabled);
    }

    public bool IsAddToMapEnabled { get; set; } = true;
    public bool IsLayerPropsEnabled { get; set; } = true;
    public bool IsMarkLocationEnabled { get; set; } = true;
    public bool IsPinEnabled { get; set; } = true;
    public bool IsPromoteToTopEnabled { get; set; } = true;
    public bool IsRemoveEnabled { get; set; } = true;
    public bool IsBrowserZoomEnabled { get; set; } = true;

    /// <summary>Adds a root node (a layer) to the tree and ties it to this window.</summary>
    public void AddItem(InfoWindowTreeViewItemViewModel item)
    {
      item.InfoWindowVM = this;
      Items.Add(item);
    }

    /// <summary>A node was clicked or reached by the keys: with Ctrl or Shift held it joins the selection, else it is the selection.</summary>
    public void OnSelectedTreeNodeChanged(InfoWindowTreeViewItemViewModel node)
    {
      SelectNode(node, (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0);
    }

    internal void SelectNode(InfoWindowTreeViewItemViewModel node, bool addToSelection)
    {
      if (node == null)
        return;
      if (!addToSelection)
      {
        foreach (var selected in _selectedNodes)
          selected.IsSelected = false;
        _selectedNodes.Clear();
      }
      if (!_selectedNodes.Contains(node))
        _selectedNodes.Add(node);
      node.IsSelected = true;
      if (node is InfoWindowItemViewModel item)
        ActiveItem = item;
    }

    /// <summary>A tree item's context menu opens: the commands ask again whether they can run.</summary>
    public void OnUpdateContextMenu()
    {
      CommandManager.InvalidateRequerySuggested();
    }

    private IEnumerable<InfoWindowItemViewModel> SelectedFeatures =>
      _selectedNodes.OfType<InfoWindowItemViewModel>().Where(item => item.PopupContent?.MapMember != null);

    /// <summary>Selects the selected features on their maps (the map's selection becomes them).</summary>
    public ICommand SelectCmd => _selectCmd ?? (_selectCmd = new RelayCommand(() =>
    {
      var byMap = SelectedFeatures.GroupBy(item => item.PopupContent.MapMember.Map).Where(g => g.Key != null).ToList();
      return QueuedTask.Run(() =>
      {
        foreach (var map in byMap)
        {
          var ids = map.GroupBy(item => item.PopupContent.MapMember)
                       .ToDictionary(g => g.Key, g => g.Select(item => item.PopupContent.ObjectID).Distinct().ToList());
          map.Key.SetSelection(SelectionSet.FromDictionary(ids));
        }
      });
    }, () => SelectedFeatures.Any()));

    /// <summary>Takes the selected features and layers out of the tree.</summary>
    public ICommand RemoveCmd => _removeCmd ?? (_removeCmd = new RelayCommand(() =>
    {
      foreach (var node in _selectedNodes.Where(n => n is InfoWindowItemViewModel || n is InfoWindowLayerViewModel).ToList())
      {
        if (node.Parent != null)
          node.Parent.Children.Remove(node);
        else
          Items.Remove(node);
        node.IsSelected = false;
        _selectedNodes.Remove(node);
        if (node == ActiveItem || (ActiveItem != null && IsAncestor(node, ActiveItem)))
          ActiveItem = null;
        OnItemRemoved(node);
      }
    }, () => IsRemoveEnabled && _selectedNodes.Any(n => n is InfoWindowItemViewModel || n is InfoWindowLayerViewModel)));

    /// <summary>Copies the selected records (each under its layer's name) to the clipboard as text.</summary>
    public ICommand CopyRecordsCmd => _copyRecordsCmd ?? (_copyRecordsCmd = new RelayCommand(() =>
    {
      var lines = new List<string>();
      foreach (var node in _selectedNodes)
      {
        if (node.Children.Count > 0)
        {
          lines.Add(node.DisplayName);
          lines.AddRange(node.Children.Where(c => !(c is LoadAllButtonViewModel)).Select(c => "\t" + c.DisplayName));
        }
        else if (!(node is LoadAllButtonViewModel))
          lines.Add((node.Parent != null ? node.Parent.DisplayName + "\t" : string.Empty) + node.DisplayName);
      }
      if (lines.Count > 0)
        Clipboard.SetText(string.Join(System.Environment.NewLine, lines));
    }, () => _selectedNodes.Count > 0));

    /// <summary>A node left the tree (a window that keeps its own list of results takes it out there).</summary>
    protected virtual void OnItemRemoved(InfoWindowTreeViewItemViewModel item)
    {
    }

    private static bool IsAncestor(InfoWindowTreeViewItemViewModel ancestor, InfoWindowTreeViewItemViewModel node)
    {
      for (var p = node.Parent; p != null; p = p.Parent)
        if (p == ancestor)
          return true;
      return false;
    }
  }
}
