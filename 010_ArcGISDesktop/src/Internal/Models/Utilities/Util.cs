using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Models.Utilities
{
  /// <summary>Helpers of the application's models: calls not awaited, numbers and paths.</summary>
  public static partial class Util
  {
    /// <summary>The folder the application is installed in.</summary>
    public static string GetInstallDir() => ArcGIS.Desktop.Internal.Core.ItemTraits.GetInstallDir();

    /// <summary>The items ordered by their names as people read numbers in them ("Map 2" before "Map 10").</summary>
    public static System.Collections.Generic.List<T> NaturalSort<T>(System.Collections.Generic.IEnumerable<T> items, Func<T, string> name)
    {
      using var comparer = new ArcGIS.Desktop.Core.NaturalSortComparer<string>(true);
      return System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(items, name, comparer));
    }

    /// <summary>
    /// Runs the task without awaiting it: a failure is raised again with the caller's member,
    /// file and line (to the application's handler of unhandled exceptions); afterwards always runs.
    /// </summary>
    public static async void NonAwaitCall(Task task, Action afterwards = null,
      [CallerMemberName] string callerName = "", [CallerFilePath] string callerFile = "", [CallerLineNumber] int callerLine = 0)
    {
      try
      {
        if (task != null)
          await task;
      }
      catch (Exception ex)
      {
        throw new Exception($"{callerName} ({callerFile}, line {callerLine}) failed: {ex.Message}", ex);
      }
      finally
      {
        afterwards?.Invoke();
      }
    }

    /// <summary>Starts the function's task without awaiting it, as NonAwaitCall(Task) does.</summary>
    public static void NonAwaitCall(Func<Task> function, Action afterwards = null,
      [CallerMemberName] string callerName = "", [CallerFilePath] string callerFile = "", [CallerLineNumber] int callerLine = 0)
    {
      Task task;
      try
      {
        task = function?.Invoke();
      }
      catch (Exception ex)
      {
        task = Task.FromException(ex);
      }
      NonAwaitCall(task, afterwards, callerName, callerFile, callerLine);
    }

    /// <summary>Starts the function's task without awaiting it; a failure is raised again under the given caller's name.</summary>
    public static void NonAwaitCall(Func<Task> function, string caller)
    {
      NonAwaitCall(function, null, caller);
    }

    /// <summary>Runs the task without awaiting it; a failure is raised again under the given caller's name.</summary>
    public static void NonAwaitCall(Task task, string caller)
    {
      NonAwaitCall(task, null, caller);
    }

    /// <summary>True when the two numbers are equal once rounded to the decimals.</summary>
    public static bool IsAboutEqual(this double a, double b, int decimals = 6)
    {
      if (double.IsNaN(a) || double.IsNaN(b))
        return false;
      return Math.Round(a - b, Math.Max(0, Math.Min(15, decimals))) == 0;
    }

    /// <summary>True when both values are missing, or both are given and equal once rounded to the decimals.</summary>
    public static bool IsAboutEqual(double? a, double? b, int decimals = 6)
    {
      if (!a.HasValue || !b.HasValue)
        return !a.HasValue && !b.HasValue;
      return IsAboutEqual(a.Value, b.Value, decimals);
    }

    /// <summary>The text with its %variables% of the environment expanded; the text as it is when that fails.</summary>
    public static string ExpandEnvironmentVariablesSafe(this string text)
    {
      if (string.IsNullOrEmpty(text))
        return text;
      try
      {
        return Environment.ExpandEnvironmentVariables(text);
      }
      catch (ArgumentException)
      {
        return text;
      }
    }

    /// <summary>The local time of a Unix time in milliseconds.</summary>
    public static DateTime UnixTimeToDateTime(long milliseconds) => DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).LocalDateTime;

    /// <summary>True when the path lies in the user's temporary folder.</summary>
    public static bool IsInTempDirectory(string path) => IsUnder(path, Path.GetTempPath());

    /// <summary>True when the path lies in one of the user's OneDrive folders.</summary>
    public static bool IsOneDrivePath(string path)
    {
      foreach (string variable in new[] { "OneDrive", "OneDriveCommercial", "OneDriveConsumer" })
      {
        if (IsUnder(path, Environment.GetEnvironmentVariable(variable)))
          return true;
      }
      return false;
    }

    private static bool IsUnder(string path, string folder)
    {
      if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(folder))
        return false;
      try
      {
        string full = Path.GetFullPath(path);
        string root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(folder)) + Path.DirectorySeparatorChar;
        return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) || string.Equals(full + Path.DirectorySeparatorChar, root, StringComparison.OrdinalIgnoreCase);
      }
      catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException)
      {
        return false;
      }
    }
  }
}
