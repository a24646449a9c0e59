/*
 * A view-model item for a folder list that holds a display name and flags marking it as the root
 * entry, a separator or the selected entry. Every property setter goes through SetProperty from
 * PropertyChangedBase, so bound controls are told when a value changes. The constructor and
 * ToString supply the starting state and the text shown.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Sharing
{
  internal class FolderItem : PropertyChangedBase
  {
    private string _displayName;
    public string DisplayName
    {
      get { return _displayName; }
      set
      {
        SetProperty(ref _displayName, value, () => DisplayName);
      }
    }

    private bool _isRoot;
    public bool IsRoot
    {
      get { return _isRoot; }
      set
      {
        SetProperty(ref _isRoot, value, () => IsRoot);
      }
    }

    private bool _isSeparator;
    public bool IsSeparator
    {
      get 
      { 
        return _isSeparator; 
      }
      set
      {
        SetProperty(ref _isSeparator, value, () => IsSeparator);
      }
    }

    private bool _isSelected;
    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        SetProperty(ref _isSelected, value, () => IsSelected);
      }
    }

    /// <summary>
    /// Assigns the backing fields directly, so building an item raises no change notifications. The
    /// flags default to false.
    /// </summary>
    public FolderItem(string displayName, bool isRoot = false, bool isSeparator = false, bool isSelected = false)
    {
      _displayName = displayName;
      _isRoot = isRoot;
      _isSeparator = isSeparator;
      _isSelected = isSelected;
    }

    /// <summary>
    /// Lists that show the item without a template display its DisplayName.
    /// </summary>
    public override string ToString()
    {
      return DisplayName;
    }
  }
}
