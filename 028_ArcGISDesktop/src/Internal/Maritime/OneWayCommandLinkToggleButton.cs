using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>
  /// A toggle button that runs its command when clicked but does not toggle itself: whether it shows checked
  /// follows its binding only (one way, from the command's side).
  /// </summary>
  internal class OneWayCommandLinkToggleButton : ToggleButton
  {
    protected override void OnToggle()
    {
    }
  }
}
