using ArcGIS.Core;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using MappingUtilities = ArcGIS.Desktop.Internal.Mapping.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  /// <summary>
  /// Helpers the layout code shares: thread checks, engine calls, CIM property paths, file names,
  /// drag data and name matching.
  /// </summary>
  internal static partial class LayoutUtil
  {
    #region threads

    /// <summary>CIM definitions of layouts and elements are read and written on the worker thread only.</summary>
    internal static void EnsureCIMThread() => MappingUtilities.EnsureWorkerThread();

    internal static void EnsureWorkerThread() => MappingUtilities.EnsureWorkerThread();

    /// <summary>
    /// Checks that the caller is on the UI thread. Off it, throws when asked to, else only reports
    /// it to an attached debugger. Test runs have no UI thread and pass.
    /// </summary>
    internal static void EnsureGUIThread(bool throwException = false)
    {
      if (FrameworkApplication.TestMode || Application.Current?.Dispatcher.CheckAccess() != false)
        return;
      if (throwException)
        throw new CalledOnWrongThreadException();
      System.Diagnostics.Debug.Fail("Called off the UI thread.");
    }

    /// <summary>Throws when called on the UI thread (work that blocks, such as an export).</summary>
    internal static void EnsureNonGUIThread()
    {
      if (!FrameworkApplication.TestMode && Application.Current?.Dispatcher.CheckAccess() == true)
        throw new CalledOnWrongThreadException();
    }

    /// <summary>Runs an engine call on the worker thread.</summary>
    internal static Task MakeBasicServiceCall(Action serviceCall, Progressor progressor) =>
      MappingUtilities.MakeBasicServiceCallAsync(serviceCall, progressor);

    #endregion

    #region property paths

    /// <summary>Whether no element of the container (at any depth) has the name.</summary>
    internal static bool IsNameUnique(ArcGIS.Desktop.Mapping.IElementContainer container, string name) => container?.FindElement(name) == null;

    /// <summary>
    /// Reads a property of an object by a dotted path such as "Graphic.Text". Returns the default
    /// when the object, a step of the path or the value is missing or of another type.
    /// </summary>
    internal static T GetValue<T>(this object obj, string propertyPath)
    {
      var value = Resolve(obj, propertyPath, out var property, out var owner) ? property.GetValue(owner) : null;
      return value is T t ? t : default;
    }

    /// <summary>
    /// Writes a property of an object by a dotted path. Does nothing when a step of the path is
    /// missing (null on the way, or no such property).
    /// </summary>
    internal static void SetValue<T>(this object obj, string propertyPath, T value)
    {
      if (Resolve(obj, propertyPath, out var property, out var owner) && property.CanWrite)
        property.SetValue(owner, value);
    }

    private static bool Resolve(object obj, string propertyPath, out PropertyInfo property, out object owner)
    {
      property = null;
      owner = obj;
      if (obj == null || string.IsNullOrEmpty(propertyPath))
        return false;
      var names = propertyPath.Split('.');
      for (int i = 0; i < names.Length; i++)
      {
        property = owner.GetType().GetProperty(names[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (property == null)
          return false;
        if (i == names.Length - 1)
          return true;
        owner = property.GetValue(owner);
        if (owner == null)
          return false;
      }
      return false;
    }

    #endregion

    #region files

    /// <summary>
    /// Joins path parts, leaving out null or empty parts; a later part that starts with a separator
    /// is joined below the earlier ones instead of replacing them.
    /// </summary>
    internal static string SafeCombine(params string[] parts)
    {
      var kept = (parts ?? Array.Empty<string>()).Where(p => !string.IsNullOrEmpty(p)).ToList();
      if (kept.Count == 0)
        return string.Empty;
      return Path.Combine(new[] { kept[0] }.Concat(kept.Skip(1).Select(p => p.TrimStart('\\', '/'))).ToArray());
    }

    /// <summary>
    /// Makes a base file name (no folder, no extension) safe and unique: characters a file name
    /// can't hold become '_', and a name already in <paramref name="usedNames"/> gets " (2)",
    /// " (3)"... The name returned is added to the set.
    /// </summary>
    internal static string GetUniqueFileName(string fileName, HashSet<string> usedNames = null)
    {
      var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToHashSet();
      var safe = new string((fileName ?? string.Empty).Select(c => invalid.Contains(c) || char.IsControl(c) ? '_' : c).ToArray()).Trim();
      if (usedNames == null)
        return safe;
      var unique = safe;
      for (int i = 2; usedNames.Contains(unique, StringComparer.OrdinalIgnoreCase); i++)
        unique = $"{safe} ({i})";
      usedNames.Add(unique);
      return unique;
    }

    #endregion

    #region drag and drop, resources

    /// <summary>
    /// The items a drag carries, as an array typed by the most derived class they share, so that
    /// a caller can test it with "is IEnumerable&lt;SomeItem&gt;".
    /// </summary>
    internal static IEnumerable<object> FindDragItems(DropInfo dropInfo)
    {
      if (dropInfo == null)
        return null;
      var items = dropInfo.Data switch
      {
        null => dropInfo.Items?.Select(i => i.Data).Where(d => d != null).ToList() ?? new List<object>(),
        string s => new List<object> { s },
        IEnumerable e => e.Cast<object>().Where(d => d != null).ToList(),
        object o => new List<object> { o },
      };
      if (items.Count == 0)
        return Array.Empty<object>();
      var type = items[0].GetType();
      while (type != typeof(object) && !items.All(type.IsInstanceOfType))
        type = type.BaseType;
      var typed = Array.CreateInstance(type, items.Count);
      for (int i = 0; i < items.Count; i++)
        typed.SetValue(items[i], i);
      return (IEnumerable<object>)typed;
    }

    /// <summary>The project items a drag or paste carries as clipboard XML.</summary>
    internal static IEnumerable<object> DeserializeClipboardData(string data) =>
      ProxyClipboard.DeserializeClipboardItemListFromXml(data) ?? Enumerable.Empty<object>();

    /// <summary>A data template by key from a XAML resource dictionary of this assembly.</summary>
    internal static DataTemplate FindDataTemplateFromResourceDictionary(string uri, UriKind uriKind, string key)
    {
      var dictionary = new ResourceDictionary { Source = new Uri(uri, uriKind) };
      return dictionary[key] as DataTemplate;
    }

    #endregion

    #region text

    /// <summary>
    /// Edit distance between two strings (insertions, deletions and substitutions, case ignored);
    /// used to match a name that is spelt a little differently.
    /// </summary>
    internal static int FuzzyDistance(string a, string b)
    {
      a = (a ?? string.Empty).ToLowerInvariant();
      b = (b ?? string.Empty).ToLowerInvariant();
      var previous = Enumerable.Range(0, b.Length + 1).ToArray();
      for (int i = 1; i <= a.Length; i++)
      {
        var current = new int[b.Length + 1];
        current[0] = i;
        for (int j = 1; j <= b.Length; j++)
          current[j] = Math.Min(Math.Min(current[j - 1] + 1, previous[j] + 1), previous[j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));
        previous = current;
      }
      return previous[b.Length];
    }

    #endregion
  }
}
