using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Sorts the keys a name text box receives: letters, digits, the underscore, and the keys that
  /// edit or move in the text rather than type a character.
  /// </summary>
  internal static class KeyExtensions
  {
    internal static bool IsLetter(this Key key)
    {
      return key >= Key.A && key <= Key.Z;
    }

    /// <summary>
    /// A digit key of the main keyboard or of the number pad.
    /// </summary>
    internal static bool IsNumber(this Key key)
    {
      return (key >= Key.D0 && key <= Key.D9) || (key >= Key.NumPad0 && key <= Key.NumPad9);
    }

    /// <summary>
    /// The minus key with Shift held, which types the underscore.
    /// </summary>
    internal static bool IsUnderscore(this Key key)
    {
      return key == Key.OemMinus && (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
    }

    /// <summary>
    /// A key that types no character: editing, moving the caret, confirming or a modifier alone.
    /// </summary>
    internal static bool IsKeyboardControlCharacter(this Key key)
    {
      switch (key)
      {
        case Key.Back:
        case Key.Delete:
        case Key.Insert:
        case Key.Left:
        case Key.Right:
        case Key.Up:
        case Key.Down:
        case Key.Home:
        case Key.End:
        case Key.PageUp:
        case Key.PageDown:
        case Key.Enter:
        case Key.Escape:
        case Key.LeftShift:
        case Key.RightShift:
        case Key.LeftCtrl:
        case Key.RightCtrl:
        case Key.LeftAlt:
        case Key.RightAlt:
        case Key.System:
        case Key.CapsLock:
          return true;
        default:
          return false;
      }
    }
  }
}
