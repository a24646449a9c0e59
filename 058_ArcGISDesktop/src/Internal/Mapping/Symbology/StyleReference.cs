using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// A row of the style references tree: a group of the program's styles, or one style (by its key) that the
  /// project references when checked. A group is checked when all its styles are, unchecked when none are, and
  /// null between; checking a group checks or unchecks all its styles.
  /// </summary>
  public class StyleReference : PropertyChangedBase, IComparable<StyleReference>
  {
    private bool? _isChecked;
    private bool _isSelected;
    private bool _isExpanded;
    private bool _settingChildren;

    public StyleReference(string name, string styleKey, bool isGroup)
    {
      Name = name;
      StyleKey = styleKey;
      IsGroup = isGroup;
      // A style starts checked when the project references it.
      WasChecked = !isGroup && StyleUtil.IsStyleReferenced(styleKey);
      _isChecked = WasChecked;
    }

    public event Action<StyleReference> IsCheckedChanged;

    public event Action<bool> IsExpandedChanged;

    public string Name { get; }

    public string StyleKey { get; }

    public bool IsGroup { get; }

    /// <summary>Whether the project referenced the style when the list was made.</summary>
    public bool WasChecked { get; }

    public StyleReference Parent { get; set; }

    public ObservableCollection<StyleReference> Children { get; } = new ObservableCollection<StyleReference>();

    public bool? IsChecked
    {
      get => _isChecked;
      set
      {
        if (_isChecked == value)
          return;
        _isChecked = value;
        NotifyPropertyChanged();
        if (IsGroup && value.HasValue)
        {
          _settingChildren = true;
          foreach (var child in Children)
            child.IsChecked = value;
          _settingChildren = false;
        }
        Parent?.UpdateFromChildren();
        IsCheckedChanged?.Invoke(this);
      }
    }

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value, () => IsSelected);
    }

    public bool IsExpanded
    {
      get => _isExpanded;
      set
      {
        if (SetProperty(ref _isExpanded, value, () => IsExpanded))
          IsExpandedChanged?.Invoke(value);
      }
    }

    /// <summary>Sets each group's check from its styles without raising the change.</summary>
    public static void SetInitialGroupIsChecked(IEnumerable<StyleReference> references)
    {
      foreach (var group in references.Where(r => r.IsGroup))
      {
        group._isChecked = group.CheckFromChildren();
        group.NotifyPropertyChanged(nameof(IsChecked));
      }
    }

    public int CompareTo(StyleReference other) => string.Compare(Name, other?.Name, StringComparison.CurrentCultureIgnoreCase);

    private bool? CheckFromChildren()
    {
      if (Children.Count == 0)
        return false;
      if (Children.All(c => c.IsChecked == true))
        return true;
      if (Children.All(c => c.IsChecked == false))
        return false;
      return null;
    }

    private void UpdateFromChildren()
    {
      if (_settingChildren)
        return;
      var check = CheckFromChildren();
      if (_isChecked == check)
        return;
      _isChecked = check;
      NotifyPropertyChanged(nameof(IsChecked));
    }
  }
}
