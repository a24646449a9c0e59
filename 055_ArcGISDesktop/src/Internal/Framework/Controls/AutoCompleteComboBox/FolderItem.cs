using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Framework.Controls.AutoCompleteComboBox
{
  /// <summary>
  /// The view model of one entry of an auto-complete combo box of portal folders: its name and ID,
  /// whether it is the root or a folder still to be made, and whether the list shows it selected.
  /// </summary>
  public class FolderItem : PropertyChangedBase
  {
    private bool _isSelected;

    public FolderItem(string displayName, bool isRoot, bool isNewFolder, bool isSelected)
      : this(displayName, string.Empty, isRoot, isNewFolder, isSelected)
    {
    }

    public FolderItem(string displayName, string id, bool isRoot, bool isNewFolder, bool isSelected)
    {
      DisplayName = displayName;
      ID = id;
      IsRoot = isRoot;
      IsNewFolder = isNewFolder;
      _isSelected = isSelected;
    }

    public string DisplayName { get; }
    public string ID { get; }
    public bool IsRoot { get; }
    public bool IsNewFolder { get; }

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value, () => IsSelected);
    }

    /// <summary>The name, so that the combo box's text shows it when no template is set.</summary>
    public override string ToString() => DisplayName;
  }
}
