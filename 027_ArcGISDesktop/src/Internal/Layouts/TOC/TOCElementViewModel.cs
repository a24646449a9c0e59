using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
  /// <summary>
  /// An element of the layout in the layout's contents: shows the element's name, follows the
  /// element's changes, selects the element with the item, and sets the element's flags (visible,
  /// locked) for it, its neighbours or all elements of the contents at once.
  /// </summary>
  internal class TOCElementViewModel : TOCItemViewModelBase
  {
    private Element _element;
    private Visibility _expanderVisibility = Visibility.Hidden;

    public TOCElementViewModel(Element element, ITreeViewRootNode root, TreeViewItemViewModel parent)
      : base(root, parent)
    {
      Element = element;
    }

    #region Element

    /// <summary>The element the item shows; the item follows its property changes.</summary>
    public virtual Element Element
    {
      get { return _element; }
      set
      {
        if (_element != null)
          _element.PropertyChanged -= Element_PropertyChanged;
        _element = value;
        if (_element != null)
          _element.PropertyChanged += Element_PropertyChanged;
        NotifyPropertyChanged(nameof(Element));
        NotifyPropertyChanged(nameof(Name));
      }
    }

    /// <summary>The layout view whose contents the item is in.</summary>
    internal LayoutViewInternal LayoutViewInternal => (Root as TOCLayoutViewModelBase)?.LayoutViewInternal;

    /// <summary>The element's name; set, the element is renamed (an undoable update on the CIM thread).</summary>
    public string Name
    {
      get => Element?.Name;
      set
      {
        var element = Element;
        if (element == null || string.IsNullOrEmpty(value) || value == element.Name)
          return;
        QueuedTask.Run(() => element.SetName(value));
      }
    }

    public override string ToString() => Name;

    public override string[] LabelsForKeySearch => new string[] { Name };

    /// <summary>Whether the element has parts that the item lists (a legend's items, a map frame's grids, ...).</summary>
    internal virtual bool HasParts => false;

    /// <summary>Whether the item shows its expander (it has children to show).</summary>
    public Visibility ExpanderVisibility
    {
      get { return _expanderVisibility; }
      set { SetProperty(ref _expanderVisibility, value); }
    }

    /// <summary>Whether the item is the default map frame of the layout view.</summary>
    public virtual bool IsDefaultMapFrame => false;

    /// <summary>A change of the element's properties is a change of the item's ones of the same name.</summary>
    protected virtual void Element_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (sender != Element)
        return;
      NotifyPropertyChanged(e.PropertyName);
      if (e.PropertyName == nameof(Element.Name))
        NotifyPropertyChanged(nameof(Name));
    }

    /// <summary>The element's definition was updated: the item reads its name and state again.</summary>
    internal virtual void OnElementUpdated()
    {
      NotifyPropertyChanged(nameof(Name));
      NotifyPropertyChanged(nameof(IsExpanded));
    }

    /// <summary>The element's style was updated.</summary>
    internal virtual void OnElementStyleUpdated()
    {
      NotifyPropertyChanged(nameof(Element));
    }

    public override void Dispose()
    {
      if (_element != null)
        _element.PropertyChanged -= Element_PropertyChanged;
      base.Dispose();
    }

    #endregion

    #region Selection

    protected override void ItemSelected()
    {
      if ((Root as TOCLayoutViewModelBase)?.IgnoreSelection != true && Element != null)
        Layout?.SelectElements(Layout.GetSelectedElements().OfType<Element>().Append(Element).Distinct().ToList());
    }

    protected override void ItemUnSelected()
    {
      if ((Root as TOCLayoutViewModelBase)?.IgnoreSelection != true && Element != null)
        Layout?.SelectElements(Layout.GetSelectedElements().OfType<Element>().Where(element => element != Element).ToList());
    }

    #endregion

    #region Flags

    /// <summary>Sets the flag of every element in the contents (with their children when asked) in one operation.</summary>
    public Task SetAllFlagsAsync(ElementFlagTypes flagType, bool includeChildren, bool flag)
    {
      var container = Parent as TOCLayoutViewModelBase ?? Parent?.FindParent<TOCLayoutViewModelBase>() ?? Root as TOCLayoutViewModelBase;
      var elements = container?.Find(item => item is TOCElementViewModel)?.OfType<TOCElementViewModel>()
        .Where(item => item.Element != null && (includeChildren || item.Parent == Parent)).Select(item => item.Element.Name).ToArray();
      return SetFlagsAsync(elements, flagType, flag);
    }

    /// <summary>Sets the flag of the element's neighbours (the other items of its parent), with their children when asked.</summary>
    public Task SetSiblingsFlagAsync(ElementFlagTypes flagType, bool includeChildren, bool flag)
    {
      var siblings = Parent?.Children?.OfType<TOCElementViewModel>().Where(item => item != this && item.Element != null).ToList();
      if (siblings == null || siblings.Count == 0)
        return Task.CompletedTask;
      var names = siblings.Select(item => item.Element.Name).ToList();
      if (includeChildren)
        names.AddRange(siblings.SelectMany(Descendants).Where(child => child.Element != null).Select(child => child.Element.Name));
      return SetFlagsAsync(names.ToArray(), flagType, flag);
    }

    private static System.Collections.Generic.IEnumerable<TOCElementViewModel> Descendants(TOCElementViewModel item) =>
      item.Children?.OfType<TOCElementViewModel>().SelectMany(child => new[] { child }.Concat(Descendants(child))) ?? Enumerable.Empty<TOCElementViewModel>();

    private Task SetFlagsAsync(string[] elementNames, ElementFlagTypes flagType, bool flag)
    {
      var layout = Layout ?? Element?.Parent as Layout;
      if (elementNames == null || elementNames.Length == 0 || layout == null)
        return Task.CompletedTask;
      var flags = Enumerable.Repeat(flag, elementNames.Length).ToArray();
      return QueuedTask.Run(() => ElementUtil.SetElementFlag(layout, elementNames, flagType, flags, Progressor.None));
    }

    #endregion
  }
}
