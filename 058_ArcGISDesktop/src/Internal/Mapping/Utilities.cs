using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Helpers the mapping code shares: running work on the UI thread or checking for the worker
  /// thread, logging, walking the visual tree, and checking names and paths.
  /// </summary>
  public static partial class Utilities
  {
    /// <summary>The layer with the URI among the layers (and, when recursive, inside their composite layers).</summary>
    public static ArcGIS.Desktop.Mapping.Layer FindLayer(System.Collections.Generic.IEnumerable<ArcGIS.Desktop.Mapping.Layer> layers, string layerURI, bool recursive) =>
      ArcGIS.Desktop.Mapping.LayerContainerUtil.FindLayer(layers, layerURI, recursive);

    #region Threads

    /// <summary>Whether the caller is on the UI thread; in test mode, whether it is on the worker.</summary>
    public static bool IsOnUIThread =>
      FrameworkApplication.TestMode ? QueuedTask.OnWorker : Application.Current?.Dispatcher.CheckAccess() ?? false;

    /// <summary>
    /// Runs the action on the UI thread without waiting for it. On the UI thread (or in test mode,
    /// where no dispatcher runs) it runs inline unless forceAsync is set; otherwise it is queued at
    /// the priority and the dispatcher's task is returned.
    /// </summary>
    public static Task StartOnUIThread(Action action, DispatcherPriority priority = DispatcherPriority.Normal, bool forceAsync = false)
    {
      var dispatcher = Application.Current?.Dispatcher;
      if (FrameworkApplication.TestMode || dispatcher == null || (!forceAsync && dispatcher.CheckAccess()))
      {
        action();
        return Task.CompletedTask;
      }
      return dispatcher.BeginInvoke(action, priority).Task;
    }

    /// <summary>The sequence, or an empty one for null.</summary>
    internal static System.Collections.Generic.IEnumerable<T> Safe<T>(this System.Collections.Generic.IEnumerable<T> list) => list ?? System.Linq.Enumerable.Empty<T>();

    /// <summary>Queues the action on the UI thread (as StartOnUIThread does) without a task to wait on.</summary>
    public static void NonAwaitScheduleUIThread(Action action, DispatcherPriority priority = DispatcherPriority.Normal, bool forceAsync = false)
    {
      _ = StartOnUIThread(action, priority, forceAsync);
    }

    /// <summary>
    /// The color settings symbol previews are drawn with: the active map view's (forceNonMapContext: its
    /// settings outside a map's context), RGB without profiles when no map view is active.
    /// </summary>
    public static ColorManagementSettings GetColorManagementSettingsFromActiveView(bool forceNonMapContext = false) =>
      _colorManagementSettingsProvider?.GetColorManagementSettings() ?? // a registered provider's settings come first
      ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal?.GetColorManagementSettings(forceNonMapContext)
      ?? new ColorManagementSettings(ArcGIS.Core.CIM.ColorModel.RGB, string.Empty, string.Empty);

    /// <summary>Runs the action on the UI thread and waits for it.</summary>
    public static void RunOnUIThread(Action action)
    {
      var dispatcher = Application.Current?.Dispatcher;
      if (FrameworkApplication.TestMode || dispatcher == null || dispatcher.CheckAccess())
        action();
      else
        dispatcher.Invoke(action);
    }

    /// <summary>Runs the function on the UI thread, waits for it and returns its result.</summary>
    public static T RunOnUIThread<T>(Func<T> function)
    {
      var dispatcher = Application.Current?.Dispatcher;
      if (FrameworkApplication.TestMode || dispatcher == null || dispatcher.CheckAccess())
        return function();
      return dispatcher.Invoke(function);
    }

    /// <summary>The raster data sources module, or null while it is not loaded.</summary>
    public static ArcGIS.Desktop.Internal.Core.IInternalArcGISRasterModule FindDataSourcesRasterModule() =>
      FrameworkApplication.FindModule("esri_datasourcesraster") as ArcGIS.Desktop.Internal.Core.IInternalArcGISRasterModule;

    /// <summary>Throws when called off the worker thread while running inside the application on its UI thread.</summary>
    public static void EnsureWorkerThread()
    {
      if (!QueuedTask.OnWorker)
        ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
    }

    /// <summary>Makes an engine service call, which must run on the worker thread.</summary>
    public static T MakeBasicServiceCall<T>(Func<T> serviceCall)
    {
      EnsureWorkerThread();
      return serviceCall();
    }

    /// <summary>Makes an engine service call that hands back nothing, which must run on the worker thread.</summary>
    public static void MakeBasicServiceCall(Action serviceCall)
    {
      EnsureWorkerThread();
      serviceCall();
    }

    /// <summary>Makes an engine service call on the worker thread.</summary>
    public static Task MakeBasicServiceCallAsync(Action serviceCall, Progressor progressor) => QueuedTask.Run(serviceCall, progressor);

    /// <summary>Makes an engine service call on the worker thread and hands back its result.</summary>
    public static Task<T> MakeBasicServiceCallAsync<T>(Func<T> serviceCall, Progressor progressor) => QueuedTask.Run(serviceCall, progressor);

    /// <summary>Throws when called off the UI thread (never in test mode).</summary>
    public static void EnsureGUIThread()
    {
      if (!FrameworkApplication.TestMode && Application.Current?.Dispatcher.CheckAccess() == false)
        throw new ArcGIS.Core.CalledOnWrongThreadException();
    }

    /// <summary>Lets bound collections be changed from other threads under the given lock.</summary>
    public static void EnableCollectionSynchronization(IEnumerable collection, object collectionLock) =>
      RunOnUIThread(() => BindingOperations.EnableCollectionSynchronization(collection, collectionLock));

    #endregion

    #region Log

    public static void LogError(string message, bool flush = false) => WriteToLog(EventLog.EventType.Error, message, flush);

    public static void LogWarning(string message, bool flush = false) => WriteToLog(EventLog.EventType.Warning, message, flush);

    private static void WriteToLog(EventLog.EventType type, string message, bool flush)
    {
      Trace.WriteLine(message);
      if (EventLog.IsEnabled)
        EventLog.Write(type, message, flush);
    }

    #endregion

    #region Visual tree

    /// <summary>The first element below the parent (depth first) whose name is the given one; null if none.</summary>
    public static DependencyObject FindChild(DependencyObject parent, string childName)
    {
      if (parent == null)
        return null;
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
      {
        var child = VisualTreeHelper.GetChild(parent, i);
        if (child is FrameworkElement element && element.Name == childName)
          return child;
        var found = FindChild(child, childName);
        if (found != null)
          return found;
      }
      return null;
    }

    // The visual tree searches constrain T to a class only: a constraint naming a WPF type makes this class unloadable
    // where WPF is absent (the tests), and every worker-thread check goes through it.
    /// <summary>The first element of the type below the parent (depth first); null if none.</summary>
    public static T FindVisualChild<T>(DependencyObject parent) where T : class
    {
      if (parent == null)
        return null;
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
      {
        var child = VisualTreeHelper.GetChild(parent, i);
        if (child is T typed)
          return typed;
        var found = FindVisualChild<T>(child);
        if (found != null)
          return found;
      }
      return null;
    }

    /// <summary>The nearest element of the type above the element; null if none.</summary>
    public static T GetParentOfType<T>(DependencyObject element) where T : class
    {
      for (var parent = Parent(element); parent != null; parent = Parent(parent))
        if (parent is T typed)
          return typed;
      return null;
    }

    /// <summary>The nearest visual parent of the type (the layouts part's name for GetParentOfType).</summary>
    public static T FindVisualParent<T>(DependencyObject element) where T : class => GetParentOfType<T>(element);

    /// <summary>Whether the element is the container or lies below it.</summary>
    public static bool IsElementWithinContainer(DependencyObject container, DependencyObject element)
    {
      for (var current = element; current != null; current = Parent(current))
        if (ReferenceEquals(current, container))
          return true;
      return false;
    }

    private static DependencyObject Parent(DependencyObject element) =>
      element is Visual || element is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);

    #endregion

    /// <summary>The name of the property the expression reads, as change notifications name it.</summary>
    public static string GetPropertyName<T>(Expression<Func<T>> propertyExpression) =>
      (propertyExpression?.Body as MemberExpression)?.Member.Name
      ?? ((propertyExpression?.Body as UnaryExpression)?.Operand as MemberExpression)?.Member.Name;

    #region Names and paths

    /// <summary>Whether the text can be a file name: not blank and free of characters a file name can't hold.</summary>
    public static bool IsFileNameValid(string fileName) =>
      !string.IsNullOrWhiteSpace(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;

    /// <summary>Whether the path names an existing file.</summary>
    public static bool IsValidFilePath(string path) => !string.IsNullOrWhiteSpace(path) && File.Exists(path);

    /// <summary>Whether the path names an existing folder.</summary>
    public static bool IsValidFolderPath(string path) => !string.IsNullOrWhiteSpace(path) && Directory.Exists(path);

    /// <summary>Whether the path is a web address (http or https).</summary>
    public static bool DoesPathStartWithHttp(string path) =>
      path != null && (path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Whether a layer can be made from the web address: the engine finds the address of a
    /// service or of data in it. Runs on the worker thread.
    /// </summary>
    public static bool CanCreateLayerFromUri(Uri uri)
    {
      if (uri == null || !uri.IsAbsoluteUri)
        return false;
      EnsureWorkerThread();
      ArcGIS.Desktop.Mapping.MappingModule.Current.MapAuthoringService.ParseUrlForAddDataFromPath(uri.AbsoluteUri, out string baseURL, out _, out _);
      return !string.IsNullOrEmpty(baseURL);
    }

    #endregion

    #region Pane states

    /// <summary>
    /// Marks in a pane's states whether the data source that editing works in (the active
    /// versionable one) is versioned.
    /// </summary>
    internal static void UpdatePaneVersioningStates(ArcGIS.Desktop.Internal.Framework.StateManagement.State state, TOC.DataSourceCategory category)
    {
      if (category?.IsVersioned == true)
        state.Activate("esri_mapping_dataSourceSelectedIsVersionableState");
      else
        state.Deactivate("esri_mapping_dataSourceSelectedIsVersionableState");
    }

    #endregion

    #region Color management

    /// <summary>The engine's color management arguments of the active view's color settings (see GetColorManagementSettingsFromActiveView).</summary>
    public static IColorMgmtArgsInterop CreateColorSettingsArgsFromActiveView(bool isStyleSearchContext)
    {
      var settings = GetColorManagementSettingsFromActiveView(isStyleSearchContext);
      return ArcGIS.Desktop.Mapping.MappingModule.Current.MapAuthoringService.GetColorMgmtArgsInterop(settings.ColorModel, settings.RGBColorProfile, settings.CMYKColorProfile);
    }

    /// <summary>The engine's color management arguments of the color settings (the same in a layout as in a map).</summary>
    public static IColorMgmtArgsInterop CreateSettingsArgsFromColorMgmtSettings(bool inLayout, ColorManagementSettings settings) =>
      ArcGIS.Desktop.Mapping.MappingModule.Current.MapAuthoringService.GetColorMgmtArgsInterop(settings.ColorModel, settings.RGBColorProfile, settings.CMYKColorProfile);

    #endregion

    #region Export

    /// <summary>The engine's file type and parameters of an export format (each format sets its own settings).</summary>
    public static Tuple<ArcGIS.Desktop.Internal.DesktopService.ExportParameters, ArcGIS.Desktop.Internal.DesktopService.AdvancedExportFormat> PopulateExportParameters(ArcGIS.Desktop.Mapping.ExportFormat exportFormat)
    {
      if (exportFormat == null)
        throw new ArgumentNullException(nameof(exportFormat));
      var parameters = new ArcGIS.Desktop.Internal.DesktopService.ExportParameters();
      exportFormat.SetExportParameters(ref parameters);
      return Tuple.Create(parameters, exportFormat.EngineExportFormat);
    }

    #endregion
  }
}
