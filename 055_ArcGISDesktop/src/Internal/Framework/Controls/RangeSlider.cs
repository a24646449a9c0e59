using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// The framework's slider over a range (Minimum..Maximum, its value within), as the ribbon's
  /// drop-downs place it; they follow its thumb drags and keys through the element's own events.
  /// </summary>
  public class RangeSlider : RangeBase
  {
  }
}
