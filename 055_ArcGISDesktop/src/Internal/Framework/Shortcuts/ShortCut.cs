using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Framework.Shortcuts
{
  /// <summary>
  /// A keyboard shortcut of a shortcut table: the command it runs (refID), its key and modifiers.
  /// A bare Shift, Ctrl or Alt key stands for either side of the keyboard.
  /// </summary>
  internal sealed class ShortCut
  {
    internal ShortCut(string commandRefID, Key key, ModifierKeys modifiers, bool isLeftOrRightKey, bool isDisabled)
    {
      CommandRefID = commandRefID;
      Key = key;
      Modifiers = modifiers;
      IsLeftOrRightKey = isLeftOrRightKey;
      IsDisabled = isDisabled;
    }

    public string CommandRefID { get; }
    public Key Key { get; }
    public ModifierKeys Modifiers { get; }
    public bool IsLeftOrRightKey { get; }
    public bool IsDisabled { get; }

    /// <summary>The shortcut as the user types it, e.g. "Ctrl+Shift+A".</summary>
    public string DisplayString
    {
      get
      {
        string key = KeyMapper.GetStringFromKey(Key);
        string modifiers = string.Empty;
        if ((Modifiers & ModifierKeys.Control) != 0) modifiers += "Ctrl+";
        if ((Modifiers & ModifierKeys.Shift) != 0) modifiers += "Shift+";
        if ((Modifiers & ModifierKeys.Alt) != 0) modifiers += "Alt+";
        if ((Modifiers & ModifierKeys.Windows) != 0) modifiers += "Win+";
        return modifiers + key;
      }
    }

    /// <summary>
    /// Reads a shortcut element of a configuration: refID, key (a key name; Shift, Ctrl and Alt
    /// stand for either side) and flags (modifiers joined by '+' or ','); null when the key is no key.
    /// </summary>
    internal static ShortCut Read(string refID, string key, string flags, bool isDisabled)
    {
      if (string.IsNullOrEmpty(refID) || string.IsNullOrEmpty(key))
        return null;
      bool either = true;
      Key parsed;
      switch (key.Trim().ToLowerInvariant())
      {
        case "shift": parsed = Key.LeftShift; break;
        case "ctrl": case "control": parsed = Key.LeftCtrl; break;
        case "alt": parsed = Key.LeftAlt; break;
        default:
          either = false;
          if (!Enum.TryParse(key.Trim(), true, out parsed))
            return null;
          break;
      }
      ModifierKeys modifiers = ModifierKeys.None;
      foreach (string flag in (flags ?? string.Empty).Split(new[] { '+', ',', '|', ' ' }, StringSplitOptions.RemoveEmptyEntries))
      {
        switch (flag.ToLowerInvariant())
        {
          case "ctrl": case "control": modifiers |= ModifierKeys.Control; break;
          case "shift": modifiers |= ModifierKeys.Shift; break;
          case "alt": modifiers |= ModifierKeys.Alt; break;
          case "win": case "windows": modifiers |= ModifierKeys.Windows; break;
        }
      }
      return new ShortCut(refID, parsed, modifiers, either, isDisabled);
    }
  }
}
