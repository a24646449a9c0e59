using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal static partial class TaskUtil
  {
    internal static Guid NewGuid => Guid.NewGuid();

    /// <summary>True on the UI thread, and where no WPF application runs.</summary>
    internal static bool OnUIThread => Application.Current?.Dispatcher.CheckAccess() ?? true;

    /// <summary>Whether the task designer is on in the task assistant's pane.</summary>
    internal static bool IsDesignerEnabled => ArcGIS.Desktop.TaskAssistant.TaskAssistantModule.Current?.GetTaskAssistantViewModel()?.IsDesignerEnabled ?? false;

    /// <summary>The metadata read with the project's task item; null without any.</summary>
    internal static System.Threading.Tasks.Task<string> GetTaskItemMetadata(Guid taskItemGuid)
    {
      return System.Threading.Tasks.Task.FromResult(ArcGIS.Desktop.TaskAssistant.TaskAssistantModule.Current?.GetTaskAssistantViewModel()?.TaskAssistantModel.GetMetadata(taskItemGuid));
    }

    /// <summary>The folder of the task files that come with the program, a folder per language below it.</summary>
    internal static string taskResourcesPath => System.IO.Path.Combine(ArcGIS.Desktop.Internal.Framework.FrameworkApplication.InstallPath, "Resources", "Tasks");

    /// <summary>
    /// Null when the text is no GUID.
    /// </summary>
    internal static Guid? ParseGuid(string text)
    {
      Guid guid;
      if (Guid.TryParse(text, out guid))
        return guid;
      return null;
    }

    /// <summary>
    /// An empty sequence in place of null.
    /// </summary>
    internal static IEnumerable<T> Safe<T>(IEnumerable<T> items)
    {
      return items ?? Enumerable.Empty<T>();
    }

    /// <summary>
    /// The elements of type T below the given one in the visual tree, depth first.
    /// </summary>
    internal static List<T> FindVisualChildren<T>(DependencyObject parent)
    {
      var found = new List<T>();
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(parent, i);
        if (child is T match)
          found.Add(match);
        found.AddRange(FindVisualChildren<T>(child));
      }
      return found;
    }
  }
}
