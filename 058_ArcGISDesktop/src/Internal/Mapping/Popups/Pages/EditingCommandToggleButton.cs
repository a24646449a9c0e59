using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
  /// <summary>
  /// A toggle button of a rich text editor's toolbar for an editing command (bold, italic, a list, ...): a click runs the
  /// command on its target, and the button shows checked while the formatting is on.
  /// </summary>
  public class EditingCommandToggleButton : ToggleButton
  {
  }
}
