using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>An entry of the toolboxes' tree.</summary>
  internal sealed class ToolInfoViewModel : ToolInfoViewModelBase
  {
    private readonly ToolInfoViewModel _parent;
    private List<ToolInfoViewModel> _items;
    private bool _isSelected;
    private bool _isExpanded;
    private bool _isVisible = true;

    private ToolInfoViewModel(XElement element, ToolInfoViewModel parent = null)
      : base(element)
    {
      _parent = parent;
    }

    /// <summary>The entry of an element; one read alone (a tool's properties) is made without its parent in the tree.</summary>
    internal static ToolInfoViewModel create_VM(XElement element, ToolInfoViewModel parent)
    {
      return new ToolInfoViewModel(element, parent);
    }

    /// <summary>A row of the tree that only heads the entries after it, under the title given.</summary>
    internal static ToolInfoViewModel create_Separator(string title)
    {
      return new ToolInfoViewModel(new XElement("separator", new XAttribute("name", title ?? string.Empty))) { IsSeparator = true };
    }

    /// <summary>The entries under a toolbox or toolset (its toolsets and tools), made when first read; none under a tool.</summary>
    public IEnumerable<ToolInfoViewModel> Items
    {
      get
      {
        if (_items == null)
          _items = IsContainer && Node != null
            ? Node.Elements().Where(it => it.Name.LocalName == "toolset" || it.Name.LocalName == "tool").Select(it => create_VM(it, this)).ToList()
            : new List<ToolInfoViewModel>();
        return _items;
      }
    }

    public bool IsSelected
    {
      get => _isSelected;
      set
      {
        if (_isSelected == value)
          return;
        _isSelected = value;
        notify(() => IsSelected);
      }
    }

    /// <summary>Expanding an entry expands the entries above it too, so that it shows.</summary>
    public bool IsExpanded
    {
      get => _isExpanded;
      set
      {
        if (_isExpanded != value)
        {
          _isExpanded = value;
          notify(() => IsExpanded);
        }
        if (_isExpanded && _parent != null)
          _parent.IsExpanded = true;
      }
    }

    public bool IsVisible
    {
      get => _isVisible;
      set
      {
        if (_isVisible == value)
          return;
        _isVisible = value;
        notify(() => IsVisible);
      }
    }
  }
}
