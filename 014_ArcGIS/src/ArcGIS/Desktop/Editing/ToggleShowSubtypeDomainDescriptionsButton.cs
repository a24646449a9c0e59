/*
 * Ribbon button that, when clicked, asks the active table pane to toggle subtype and domain
 * descriptions. When constructed, it copies that table's current setting into its checked state.
 * The most recently constructed instance is kept in a static field and returned by Current.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// Ribbon button that toggles showing subtype/domain descriptions on the active table.
  /// </summary>
  internal sealed class ToggleShowSubtypeDomainDescriptionsButton : Button
  {
    /// <summary>
    /// Holds the most recently constructed instance; Current stays null until one is constructed.
    /// </summary>
    private static ToggleShowSubtypeDomainDescriptionsButton _this;

    public static ToggleShowSubtypeDomainDescriptionsButton Current => _this;

    public ToggleShowSubtypeDomainDescriptionsButton() 
    {
      _this = this;
      SyncCheckedState();
    }

    protected override void OnClick()
    {
      // The toggle task is not awaited, and IsChecked is not updated in this method.
      EditUtil.NonAwaitCall(TablePaneViewModel.ActiveTableControl?.ToggleSubtypeDomainDescriptionsAsync());
    }
    
    private void SyncCheckedState()
    {
      var tableVm = TablePaneViewModel.ActiveTableControl;
      // With no active table, IsChecked keeps its existing value.
      if (tableVm != null)
        IsChecked = tableVm.ShowSubtypeDomainDescriptions;
    }
  }
}
