/*
 * Turns a WPF Key into the label shown for a shortcut. Top-row digits become their digit,
 * numeric-pad keys get a "Num " prefix, and punctuation keys become their sign. Left and right
 * modifier keys share one name, and any other key keeps its enum name. ShortCut.DisplayString
 * appends this label after its modifier prefixes.
 */
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Framework.Shortcuts
{
  /// <summary>The text of a key as the keyboard shows it (digits and punctuation as their signs).</summary>
  internal static class KeyMapper
  {
    public static string GetStringFromKey(Key key)
    {
      // D0 to D9 are consecutive in the enum, so the offset from D0 added to '0' gives the digit:
      // Key.D7 is 7 past D0, giving "7".
      if (key >= Key.D0 && key <= Key.D9)
        return ((char)('0' + (key - Key.D0))).ToString();
      if (key >= Key.NumPad0 && key <= Key.NumPad9)
        return "Num " + (char)('0' + (key - Key.NumPad0));
      switch (key)
      {
        case Key.OemPlus: return "+";
        case Key.OemMinus: return "-";
        case Key.OemComma: return ",";
        case Key.OemPeriod: return ".";
        case Key.OemQuestion: return "/";
        case Key.OemSemicolon: return ";";
        case Key.OemQuotes: return "'";
        case Key.OemOpenBrackets: return "[";
        case Key.OemCloseBrackets: return "]";
        case Key.OemPipe: return "\\";
        case Key.OemTilde: return "`";
        case Key.Add: return "Num +";
        case Key.Subtract: return "Num -";
        case Key.Multiply: return "Num *";
        case Key.Divide: return "Num /";
        case Key.Decimal: return "Num .";
        case Key.Return: return "Enter";
        case Key.Escape: return "Esc";
        case Key.Next: return "PageDown";
        case Key.Prior: return "PageUp";
        // Either side gives the same label, matching ShortCut.Read, where a bare Shift, Ctrl or
        // Alt stands for both sides.
        case Key.LeftShift: case Key.RightShift: return "Shift";
        case Key.LeftCtrl: case Key.RightCtrl: return "Ctrl";
        case Key.LeftAlt: case Key.RightAlt: return "Alt";
        // Unmapped keys show their enum name, e.g. Key.F5 gives "F5".
        default: return key.ToString();
      }
    }
  }
}
