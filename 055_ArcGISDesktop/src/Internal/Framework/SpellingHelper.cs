using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.Framework.Events;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// The user's spelling dictionary: the words the user added, one a line in a file of the user's
  /// local application data (the spell checkers read it). Adding words tells the subscribers of
  /// DictionaryChangedEvent.
  /// </summary>
  public sealed class SpellingHelper
  {
    private readonly object _lock = new object();

    public SpellingHelper(string dictionaryPath)
    {
      DictionaryPath = dictionaryPath;
    }

    /// <summary>The file of the user's words.</summary>
    public string DictionaryPath { get; }

    /// <summary>The user's words.</summary>
    public IReadOnlyList<string> Words
    {
      get
      {
        lock (_lock)
          return File.Exists(DictionaryPath) ? File.ReadAllLines(DictionaryPath).Where(w => w.Length > 0).ToList() : new List<string>();
      }
    }

    /// <summary>Adds the words the dictionary lacks (letter case aside); tells the subscribers when any was added.</summary>
    public void AddWordsToDictionary(string[] words)
    {
      List<string> added;
      lock (_lock)
      {
        var known = new HashSet<string>(Words, StringComparer.CurrentCultureIgnoreCase);
        added = (words ?? Array.Empty<string>()).Select(w => w?.Trim()).Where(w => !string.IsNullOrEmpty(w) && known.Add(w)).ToList();
        if (added.Count == 0)
          return;
        Directory.CreateDirectory(Path.GetDirectoryName(DictionaryPath));
        File.AppendAllLines(DictionaryPath, added);
      }
      DictionaryChangedEvent.Publish(EventArgs.Empty);
    }
  }

  public static partial class FrameworkApplication
  {
    private static SpellingHelper _spellingHelper;

    /// <summary>The user's spelling dictionary (in the application's folder of the user's local application data).</summary>
    public static SpellingHelper SpellingHelper =>
      _spellingHelper ??= new SpellingHelper(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppShortName, "Dictionary", "custom.lex"));
  }
}
