using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// Checks single words with the text boxes' spell checker (in the user interface language), with the user's
  /// dictionary (FrameworkApplication.SpellingHelper, a .lex file the checker reads) and the words ignored in
  /// this session. The spell check panes and the inline text editing call it.
  /// </summary>
  public static class SpellCheckUtil
  {
    private static readonly HashSet<string> _ignored = new HashSet<string>(StringComparer.CurrentCulture);
    private static TextBox _checker;

    /// <summary>Whether the word is misspelled: not ignored, not in the user's dictionary and flagged by the checker.</summary>
    public static bool IsMisspelled(string word)
    {
      if (string.IsNullOrWhiteSpace(word))
        return false;
      lock (_ignored)
        if (_ignored.Contains(word))
          return false;
      if (FrameworkApplication.SpellingHelper.Words.Contains(word, StringComparer.CurrentCultureIgnoreCase))
        return false;
      return OnUIThread(() => Check(word) != null);
    }

    /// <summary>The checker's suggestions for the word; none when it is spelled right.</summary>
    public static string[] GetSuggestions(string word)
    {
      if (string.IsNullOrWhiteSpace(word))
        return Array.Empty<string>();
      return OnUIThread(() => Check(word)?.Suggestions.ToArray() ?? Array.Empty<string>());
    }

    /// <summary>Ignores the word everywhere for the rest of the session; the spell check panes check again.</summary>
    public static void IgnoreAll(string word)
    {
      if (string.IsNullOrWhiteSpace(word))
        return;
      bool added;
      lock (_ignored)
        added = _ignored.Add(word);
      if (added)
        DictionaryChangedEvent.Publish(EventArgs.Empty);
    }

    /// <summary>Adds the word to the user's dictionary (which tells the spell check panes).</summary>
    public static void AddToDictionary(string word)
    {
      if (string.IsNullOrWhiteSpace(word))
        return;
      FrameworkApplication.SpellingHelper.AddWordsToDictionary(new[] { word });
      // The checker reads a custom dictionary when it is added: it is added again to read the new word.
      OnUIThread(() => { if (_checker != null) ResetCustomDictionary(_checker); return true; });
    }

    private static SpellingError Check(string word)
    {
      if (_checker == null)
      {
        _checker = new TextBox();
        ResetCustomDictionary(_checker);
        _checker.SpellCheck.IsEnabled = true;
      }
      _checker.Text = word;
      return _checker.GetSpellingError(0);
    }

    private static void ResetCustomDictionary(TextBox checker)
    {
      var uri = new Uri(FrameworkApplication.SpellingHelper.DictionaryPath);
      checker.SpellCheck.CustomDictionaries.Remove(uri);
      if (System.IO.File.Exists(uri.LocalPath))
        checker.SpellCheck.CustomDictionaries.Add(uri);
    }

    // The checker is a text box, so it is used on the user interface thread only.
    private static T OnUIThread<T>(Func<T> func)
    {
      var dispatcher = Application.Current?.Dispatcher;
      if (dispatcher == null || dispatcher.CheckAccess())
        return func();
      return dispatcher.Invoke(func);
    }
  }
}
