using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// Class holding the name and extent of a special extent.
  /// </summary>
  public class SpecialExtent : PropertyChangedBase, ILayerTreeViewItem
  {
    private bool _isSelected = false;

    /// <summary>
    /// Expand or collapse an item in the treelist
    /// </summary>
    public bool IsExpanded { get; set; } = true;

    /// <summary>
    /// Create an extent item.
    /// </summary>
    /// <param name="name">The name to display for this special extent.</param>
    /// <param name="setExtentCommand">The command to execute when this item is double clicked.</param>
    public SpecialExtent(string name, ICommand setExtentCommand)
    {
      // Name also produces AutomationId, so renaming an item changes its automation identity.
      Name = name;
      // Stored as given; this class never runs the command or checks it for null.
      SetExtentCommand = setExtentCommand;
    }

    /// <summary>
    /// The displayed name.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// The command to execute when this item is double clicked.
    /// </summary>
    public ICommand SetExtentCommand { get; }

    /// <summary>
    /// AutomationId used to identify the layer tree view item in UI automated tests.
    /// </summary>
    public string AutomationId => ILayerTreeViewItemHelpers.GetAutomationIdFromName(Name);

    /// <summary>
    /// Whether this item is selected at present
    /// </summary>
    public bool IsSelected
    {
      get { return _isSelected; }
      // Raises PropertyChanged only when the value changes.
      set { SetProperty(ref _isSelected, value, () => IsSelected); }
    }
  }
}
