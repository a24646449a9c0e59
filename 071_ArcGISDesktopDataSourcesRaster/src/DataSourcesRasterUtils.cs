using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// Helpers shared by the raster pages, tools and view models: exception tracing, running work on
  /// the UI or worker thread, the product the application runs as, and small file and visual tree
  /// helpers.
  /// </summary>
  internal static partial class DataSourcesRasterUtils
  {
    /// <summary>The raster resources that the application installs (Resources\Raster beside the raster functions).</summary>
    public static string GetRasterResourcesFolder() => Path.Combine(FrameworkApplication.InstallPath, "Resources", "Raster");

    public static bool IsRunningAsPro => FrameworkApplication.IsRunningAsProProductType(ProProductType.Pro);

    public static bool IsRunningAsDrone2Map => FrameworkApplication.IsRunningAsProProductType(ProProductType.Drone2Map);

    public static bool IsRunningAsAllSource => FrameworkApplication.IsRunningAsProProductType(ProProductType.ArcGISAllSource);

    /// <summary>
    /// Writes the exception, and the caller's message when it has one, to the trace between begin
    /// and end lines naming the owner and method.
    /// </summary>
    public static void ProcessException(string owner, string method, Exception ex, string message = "")
    {
      method = $"{owner}.{method}(...)";
      Trace.WriteLine($"{Environment.NewLine}========== Begin: {method} ============");
      if (!string.IsNullOrEmpty(message))
        Trace.WriteLine(message);
      Trace.WriteLine(ex?.Message);
      Trace.WriteLine(ex?.StackTrace);
      Trace.WriteLine($"========== End:   {method} ============{Environment.NewLine}");
    }

    /// <summary>Runs the action on the UI thread and waits for it.</summary>
    public static void RunOnUIThread(Action action) => Utilities.RunOnUIThread(action);

    /// <summary>Runs the action; an exception is traced and goes no further.</summary>
    public static void SafeExecute(Action action, string owner, string method)
    {
      try
      {
        action();
      }
      catch (Exception ex)
      {
        ProcessException(owner, method, ex);
      }
    }

    /// <summary>
    /// Runs the function on the worker thread; an exception is traced and the default value
    /// comes back instead.
    /// </summary>
    public static async Task<T> SafeQueuedTaskRunAsync<T>(Func<T> function, string owner, string method, T defaultValue = default)
    {
      try
      {
        return await QueuedTask.Run(function);
      }
      catch (Exception ex)
      {
        ProcessException(owner, method, ex);
        return defaultValue;
      }
    }

    /// <summary>Runs the action on the worker thread; an exception is traced and goes no further.</summary>
    public static async Task SafeQueuedTaskRunAsync(Action action, string owner, string method)
    {
      try
      {
        await QueuedTask.Run(action);
      }
      catch (Exception ex)
      {
        ProcessException(owner, method, ex);
      }
    }

    public static void ShowErrorMessageBox(string caption, string message, MessageType messageType)
    {
      MessageBoxImage icon = messageType switch
      {
        MessageType.Error => MessageBoxImage.Error,
        MessageType.Warning => MessageBoxImage.Warning,
        MessageType.Confirmation => MessageBoxImage.Question,
        MessageType.Information => MessageBoxImage.Information,
        _ => MessageBoxImage.None
      };
      RunOnUIThread(() => ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(message, caption, MessageBoxButton.OK, icon));
    }

    /// <summary>
    /// A browse filter that lists files, named for the browse dialog's filter list, with the file
    /// pattern it offers (empty for any file).
    /// </summary>
    public static ArcGIS.Desktop.Core.BrowseProjectFilter CreateBrowseFilesFilter(string name, string filePattern)
    {
      return new ArcGIS.Desktop.Core.BrowseProjectFilter
      {
        Name = name,
        FileExtension = filePattern ?? string.Empty,
        BrowsingFilesMode = true
      };
    }

    /// <summary>A browse filter that takes what any of the named filters takes.</summary>
    public static ArcGIS.Desktop.Core.BrowseProjectFilter CreateCompositeFilter(string[] filterNames)
    {
      var composite = new ArcGIS.Desktop.Core.BrowseProjectFilter();
      foreach (var name in filterNames)
        ((ArcGIS.Desktop.Internal.Core.IInternalBrowseFilter)composite).Merge(ArcGIS.Desktop.Core.BrowseProjectFilter.GetFilter(name));
      return composite;
    }

    /// <summary>
    /// Lets the user pick one folder with the named browse filter, starting at the given location;
    /// false when the dialog is cancelled.
    /// </summary>
    public static bool BrowseFolder(string title, string filterName, string initialLocation, out string path)
    {
      var browser = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment(filterName) { Title = title, InitialLocation = initialLocation, IsSaveMode = false, IsMultipleSelect = false };
      path = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(browser) == true ? System.Linq.Enumerable.FirstOrDefault(browser.SelectedItems)?.Path : null;
      return !string.IsNullOrEmpty(path);
    }

    /// <summary>
    /// Shows the message, followed by the error's details when there are any, in the notification
    /// (made when there is none yet) and returns it; an empty message hides the bar.
    /// </summary>
    public static NotificationInfo ShowNotification(NotificationInfo notificationInfo, MessageType messageType, string message, string errorInfo)
    {
      notificationInfo ??= new NotificationInfo(true);
      notificationInfo.Type = messageType;
      notificationInfo.Message = string.IsNullOrEmpty(errorInfo) ? message : $"{message}{Environment.NewLine}{errorInfo}";
      notificationInfo.IsVisible = !string.IsNullOrWhiteSpace(message);
      return notificationInfo;
    }

    /// <summary>
    /// Writes the text of the focused text box (the element given, else the keyboard's focused
    /// element) to its binding source, so a value being typed is kept when a dialog closes or a
    /// page moves on. With onUIThread the work is handed to the UI thread.
    /// </summary>
    public static void FlushFocusedElement(DependencyObject element, bool onUIThread)
    {
      void Flush()
      {
        var focused = element ?? Keyboard.FocusedElement as DependencyObject;
        if (focused is TextBox textBox)
          BindingOperations.GetBindingExpression(textBox, TextBox.TextProperty)?.UpdateSource();
        else if (focused is ComboBox comboBox && comboBox.IsEditable)
          BindingOperations.GetBindingExpression(comboBox, ComboBox.TextProperty)?.UpdateSource();
      }

      if (onUIThread)
        RunOnUIThread(Flush);
      else
        Flush();
    }

    /// <summary>
    /// A file name of the base name and extension that no file in the folder has yet: the plain
    /// name first, then the base name followed by _1, _2, ...
    /// </summary>
    public static string GetUniqueFileName(string folder, string baseName, string extension)
    {
      extension = (extension ?? string.Empty).TrimStart('.');
      string Name(string stem) => extension.Length == 0 ? stem : $"{stem}.{extension}";
      string name = Name(baseName);
      if (string.IsNullOrEmpty(folder))
        return name;
      for (int i = 1; File.Exists(Path.Combine(folder, name)) || Directory.Exists(Path.Combine(folder, name)); i++)
        name = Name($"{baseName}_{i}");
      return name;
    }

    /// <summary>
    /// The visual descendants of the parent, depth first; the children of an element are visited
    /// only when descendInto accepts it.
    /// </summary>
    public static IEnumerable<DependencyObject> EnumerateVisualTree(DependencyObject parent, Func<DependencyObject, bool> descendInto)
    {
      if (parent == null)
        yield break;
      int count = VisualTreeHelper.GetChildrenCount(parent);
      for (int i = 0; i < count; i++)
      {
        var child = VisualTreeHelper.GetChild(parent, i);
        yield return child;
        if (descendInto == null || descendInto(child))
        {
          foreach (var descendant in EnumerateVisualTree(child, descendInto))
            yield return descendant;
        }
      }
    }

    /// <summary>
    /// The first visible, enabled and focusable element under the element (depth first), or null.
    /// </summary>
    public static UIElement GetFirstFocusableChild(this FrameworkElement element)
    {
      foreach (var child in EnumerateVisualTree(element, null))
      {
        if (child is UIElement uiElement && uiElement.Focusable && uiElement.IsEnabled && uiElement.IsVisible)
          return uiElement;
      }
      return null;
    }
  }
}
