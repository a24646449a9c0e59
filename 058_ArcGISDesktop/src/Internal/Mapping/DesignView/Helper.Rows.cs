/*
 * Tells whether either Shift key is held down at the moment.
 */
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  internal static partial class Helper
  {
    /// <summary>
    /// WPF tracks left and right Shift as separate keys, so both are checked.
    /// </summary>
    internal static bool IsShiftDown() => Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
  }
}
