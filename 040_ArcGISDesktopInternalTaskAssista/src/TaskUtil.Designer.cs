using System;
using System.Globalization;
using System.Linq;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal static partial class TaskUtil
  {
    // The languages that WPF's own spell checker has dictionaries for.
    private static readonly string[] _spellCheckLanguages = { "en", "fr", "de", "es" };

    /// <summary>Whether the designer's text boxes can spell check in the user's language.</summary>
    internal static bool LanguageSupportsSpellCheck() =>
      _spellCheckLanguages.Contains(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, StringComparer.OrdinalIgnoreCase);
  }
}
