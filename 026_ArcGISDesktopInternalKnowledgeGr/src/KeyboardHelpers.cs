using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Tells whether a modifier key is held, on either side of the keyboard.
  /// </summary>
  internal static class KeyboardHelpers
  {
    internal static bool IsControlDown()
    {
      return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
    }

    internal static bool IsShiftDown()
    {
      return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
    }
  }
}
