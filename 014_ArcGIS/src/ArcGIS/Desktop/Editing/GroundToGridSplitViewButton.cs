using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

namespace ArcGIS.Desktop.Editing
{
  // This is here in order to suppress the popup behavior for the Ribbon Panel - TFS #3939292.
  // It can still be activated by other actions, such as keyboard focus changes and mouse down events from other UI elements.
  internal sealed class GroundToGridSplitViewButton : SplitButton
  {
    /// <summary>
    /// Returning false cancels each built-in popup opening that the split button attempts.
    /// </summary>
    protected override bool OnPopupOpening()
    {
      return false;
    }
  }
}
