/*
 * Serves as the module for SAModels items: it finds its own instance through the framework, looks
 * up the geoprocessing and spatial-analyst services on first use, and pushes geoprocessing options
 * to the engine only when they are flagged for synchronization. A Catalog selection-changed
 * subscription keeps private selection fields current, and static accessors expose them so the
 * clipboard and delete overrides can decide what is enabled. Cut or copy stores the selected
 * SAModelsProjectItem entries in SAMItems, and a paste onto a general folder passes them to
 * Commands and then clears them. Initialize subscribes and reads the current selection; Dispose,
 * also reached from Uninitialize, runs each stored unsubscribe action once.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.SAModels;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using IProjectWindow = ArcGIS.Desktop.Core.IProjectWindow;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>
    /// Get the SAModels module. Use this to access the Framework GP functions
    /// </summary>
    public sealed class SAModelsModule : Module, IDisposable
    {
        /// <summary>
        /// Cached instance, set by the private constructor or by the first successful lookup in
        /// Current.
        /// </summary>
        static private SAModelsModule _module = null;

        private static GPOptions _GPOptions = null;
        internal static IGPService _srv = null;
        internal static Stopwatch _stopW;
        /// <summary>
        /// Holds the closing event's arguments weakly; isAppClosing reports closing only while that
        /// target can still be retrieved.
        /// </summary>
        static WeakReference<object> _bClosed = new WeakReference<object>(null);

        /// <summary>
        /// The single instance of the SAModels module.
        /// </summary>
        public static SAModelsModule Current
        {
            get
            {
                // The framework lookup runs only while nothing is cached, so a module found once
                // is reused on every later call.
                if (_module == null)
                    _module = FrameworkApplication.FindModule("esri_samodels_module") as SAModelsModule;
                // A disposed module is hidden from callers, so after Dispose this returns null
                // even though the instance is still cached.
                return _module == null || _module._disposed ? null : _module;
            }
        }
        /// <summary>
        /// Unlike Current, this and the next two lookups are not cached and query the framework on
        /// every access.
        /// </summary>
        internal static IInternalMappingModule MappingInternal
        {
            get
            {
                return ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
            }
        }
        internal static ArcGIS.Desktop.Internal.Core.IInternalCoreModule InternalCoreModule
        {
            get
            {
                return ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
            }
        }
        internal static GeoprocessingModule GPModule
        {
            get
            {
                return ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_geoprocessing_module") as GeoprocessingModule;
            }
        }
        internal static IGPService getIGPService()
        {
            // The service is found once, but settings are pushed on every call; PushSettings
            // returns at once unless the options ask for synchronization.
            if (_srv == null)
                _srv = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IGPService>();
            PushSettings();
            return _srv;
        }
        internal static async void PushSettings()
        {
            if (_module?._disposed == true)
                return;
            var opt = GetOptions();
            // The flag is cleared before the queued work is scheduled, so calls that arrive while
            // the push is pending do not queue it again.
            if (opt.IsSynchronizeWithEngine)
            {
                opt.IsSynchronizeWithEngine = false;
                // The options are sent on the QueuedTask thread, each as the string "true" or
                // "false".
                await QueuedTask.Run(() =>
                {
                    try
                    {
                        // Checked again inside the queued work because the module may be disposed
                        // between scheduling and running.
                        if (_module?._disposed == true)
                            return;
                        // Read into a local once so every SetOption below goes to the same service
                        // instance.
                        var srv = _srv;
                        if (srv == null)
                            return;
                        srv.SetOption("OverwriteOutput", opt.OverWriteOutput ? "true" : "false");
                        srv.SetOption("LogOperations", opt.LogOperations ? "true" : "false");
                        srv.SetOption("LogLineage", opt.LogLineage ? "true" : "false");
                        srv.SetOption("RemoveOverwrittenLayers", opt.RemoveOverwrittenLayers ? "true" : "false");
                        srv.SetOption("AnalysisForPro", opt.AnalysisForPro ? "true" : "false");
                        srv.SetOption("AddOutputsToMap", opt.AddOutputsToMap ? "true" : "false");
                        srv.SetOption("AddToTopOfMapContents", opt.AddToTopOfMapContents ? "true" : "false");
                    }
                    catch (COMException) { }
                });
            }
        }
        /// <summary>
        /// Options are created and loaded from the profile on first use and cached for the rest of
        /// the session.
        /// </summary>
        internal static GPOptions GetOptions()
        {
            if (_GPOptions == null)
            {
                _GPOptions = new GPOptions();
                try
                {
                    _GPOptions.LoadFromProfile();
                }
                catch
                {
                    // If loading throws, a fresh default instance replaces the one that may have
                    // been partly filled by the failed load.
                    _GPOptions = new GPOptions(); //can't leave in a null state
                }
            }
            return _GPOptions;
        }
        internal static void StartTimer()
        {
            // The stopwatch is never reset here, so Elapsed adds up across every start and stop
            // pair.
            if (_stopW != null)
                _stopW.Start();
        }
        internal static void StopTimer(string txt = "", string path = "")
        {
            if (_stopW != null)
            {
                _stopW.Stop();
                try
                {
                    // The label is joined directly to the seconds, e.g. txt "Load: " and 1.25
                    // seconds give "Load: 1.25" plus a newline.
                    string line = txt + _stopW.Elapsed.TotalSeconds.ToString() + Environment.NewLine;
                    // An empty path writes to the console, an existing file is appended to, and a
                    // missing file is created and written.
                    if (string.IsNullOrEmpty(path))
                        Console.WriteLine(line);
                    else if (File.Exists(path))
                        File.AppendAllText(path, line);
                    else
                    {
                        File.Create(path).Dispose();
                        File.WriteAllText(path, line);
                    }
                }
                catch { }
            }
        }
        internal static bool isAppClosing()
        {
            object closing;
            if (_bClosed.TryGetTarget(out closing))
                return true;
            return false;
        }
        internal bool ModelSaved = true;
        internal bool ComparisonModelSaved = true;
        internal bool SuitabilityModelOpen = false; //has the suitability ribbon group been displayed?
        internal bool ComparisonModelOpen = false;
        internal bool EnableRegressions = true;
        internal string ModelName = string.Empty; //for save as, the Name can be modified without being linked to the active file.  For default name, file name is used.
        internal string ModelPath = string.Empty; //location of the model on disk
        internal bool ForceClosePanes = false;
        internal bool HasRibbonMask = false; //fix for BUG-000112707.  The mask will move the active tab when it's set to visible.
        internal bool TestSumoIssue = false; //crashing ElraVo.exe .BUG-000140670
        internal bool HasSuitabilityMask = false; //hides the build option for Slicing AHP
        internal bool HasLocateMask = false;
        internal int ShadesetType = -1; //Create Suitability Model Shading
        internal bool SAMCut = false; //BUG-000138918.  To copy paste the SAModel container in Catalog window.
        internal List<SAModelsProjectItem> SAMItems = null; //BUG-000137905 Rename the SAModel Container in Catalog window.
        /// <summary>
        /// Each entry is a two-element array: the subscription token at index 0 and the action that
        /// unsubscribes it at index 1.
        /// </summary>
        private List<object[]> _subscribers;
        private bool _isSingleItemSelected = false;
        private bool _isSelectedItemInvalid = false;
        private bool _validSelection = false;
        private Item _selectedItem = null;
        private Item _catalogViewItem = null;
        internal static ISpatialAnalystService _saService = null;
        private bool _disposed = false;

        private SAModelsModule()
        {
            // Registers the instance for the static accessors as soon as the framework constructs
            // it.
            _module = this;
            _stopW = new Stopwatch();
        }

        static private Task OnApplicationClosing(CancelEventArgs e)
        {
            // Storing the event arguments is what makes isAppClosing start reporting true.
            _bClosed.SetTarget(e);
            return Task.CompletedTask;
        }
        private void ProcessSelection(ProjectWindowSelectedItemsChangedEventArgs eventArgs)
        {
            ProcessSelection(eventArgs.IProjectWindow);
        }
        /// <summary>
        /// Recomputes every selection field from the given window; a null window leaves the
        /// previous values untouched.
        /// </summary>
        private void ProcessSelection(IProjectWindow projectWindow)
        {
            if (projectWindow == null)
                return;

            // The selection is read on the calling thread, so the fields below are set before this
            // method returns.
            new Action(() =>
            {
                if (_disposed)
                    return;
                // Selection state is reset first so a window with zero or several selected items
                // leaves no stale item behind.
                _isSingleItemSelected = false;
                _selectedItem = null;
                _catalogViewItem = null;
                if (projectWindow?.SelectionCount == 1)
                {
                    _isSingleItemSelected = true;
                    _selectedItem = projectWindow.SelectedItems.FirstOrDefault();
                    if (_selectedItem != null && _selectedItem.IsInvalid)
                        _isSelectedItemInvalid = true;
                    else
                        _isSelectedItemInvalid = false;
                }
                string type = _selectedItem != null ? _selectedItem.Type : string.Empty;
                string typeId = _selectedItem != null ? _selectedItem.TypeID : string.Empty;
                // A selection is valid only when the item type is "SAM" and its TypeID is
                // "samodels" or "sa_comparison_models"; no selection gives empty strings and so
                // false.
                _validSelection = (type == "SAM" && (typeId == "samodels" || typeId == "sa_comparison_models")) ? true : false;
                // The item shown in the view is kept only when nothing is selected and the window
                // is a project view.
                if (projectWindow?.SelectionCount == 0 && projectWindow is IProjectView)
                    _catalogViewItem = (projectWindow as IProjectView)?.CurrentItem;
            }).Invoke();
        }

        internal static ISpatialAnalystService SAService
        {
            get
            {
                // The spatial-analyst service is looked up once and cached after it is found.
                if (_saService == null)
                    _saService = ServiceManager.Find<ISpatialAnalystService>();
                return _saService;
            }
        }
        internal static bool IsSingleItemSelected()
        {
            // With no module instance these accessors fall back to fixed answers: single selection
            // true, invalid true, valid false.
            return _module?._isSingleItemSelected ?? true;
        }
        internal static Item CatalogViewItem
        {
            get
            {
                return _module?._catalogViewItem;
            }
        }
        internal static Item SelectedItem
        {
            get
            {
                return _module?._selectedItem;
            }
        }
        internal static bool SelectedItemInvalid
        {
            get
            {
                return _module?._isSelectedItemInvalid ?? true;
            }
        }
        internal static bool ValidSelection
        {
            get
            {
                return _module?._validSelection ?? false;
            }
        }

        protected override bool Initialize()
        {
            // The null check keeps a repeated Initialize from subscribing twice.
            if (_subscribers == null)
            {
                _subscribers = new List<object[]>
                {
                    new object[]
                    {
                        ProjectWindowSelectedItemsChangedEvent.Subscribe(ProcessSelection, false),
                        new Action<SubscriptionToken>(o =>
                        {
                            ProjectWindowSelectedItemsChangedEvent.Unsubscribe(o);
                        })
                    },
                    new object[]
                    {
                        ApplicationClosingEvent.Subscribe(OnApplicationClosing, false),
                        new Action<SubscriptionToken>(o =>
                        {
                            ApplicationClosingEvent.Unsubscribe(o);
                        })
                    }
                };
            }
            // Reads the selection that exists before any change event fires, so the clipboard
            // checks are correct right after startup.
            ProcessSelection(Project.GetActiveCatalogWindow());
            return base.Initialize();
        }

        protected override void Uninitialize()
        {
            // Dispose(false) runs every stored unsubscribe action and marks the module disposed,
            // so Current returns null from then on.
            base.Uninitialize();
            //stop listening for events
            Dispose(false);
        }
        /// <summary>
        /// Cut, copy, copy-path and delete are all enabled by the same SAModels selection test
        /// computed in ProcessSelection.
        /// </summary>
        protected override Task<bool> CanCutAsync()
        {
            return Task.FromResult(_validSelection);
        }

        protected override Task CutAsync()
        {
            IProjectWindow pjWindow = Project.GetActiveCatalogWindow();
            if (pjWindow == null)
                return Task.FromResult(false);
            // Marks the stored items as cut so the later paste is told to move them rather than
            // copy them.
            SAMCut = true;
            // Only non-null SAModelsProjectItem entries are kept; other selected item types are
            // dropped.
            SAMItems = pjWindow.SelectedItems
                   .Where(it => it != null)
                   .OfType<SAModelsProjectItem>()
                   .ToList();
             return Task.FromResult(true);
        }
        protected override Task<bool> CanCopyAsync()
        {
            return Task.FromResult(_validSelection);
        }
        protected override Task CopyAsync()
        {
            IProjectWindow pjWindow = Project.GetActiveCatalogWindow();
            if (pjWindow == null)
                return Task.FromResult(false);

            if (pjWindow.SelectionCount == 0)
                return Task.FromResult(false);
            // Copy clears the cut flag set by an earlier cut, so the next paste is treated as a
            // copy.
            SAMCut = false;
            SAMItems = pjWindow.SelectedItems
                   .Where(it => it != null)
                   .OfType<SAModelsProjectItem>()
                   .ToList();

            return Task.FromResult(true);           
        }
        protected override Task<bool> CanPasteAsync()
        {
            IProjectWindow pjWindow = Project.GetActiveCatalogWindow();
            if (pjWindow == null)
                return Task.FromResult(false);

            Item item = pjWindow.SelectedItems.FirstOrDefault();
            if (item == null)
                return Task.FromResult(false);

            // Paste is offered only when items have been stored by cut or copy and the first
            // selected item is a general folder connection.
            bool condition = SAMItems != null && item.Type == "FolderConnection" && item.TypeID == "folder_general";
            return Task.FromResult(condition);
        }
        protected override async Task PasteAsync()
        {
            if (SAMItems == null)
                return;
            IProjectWindow pjWindow = Project.GetActiveCatalogWindow();
            if (pjWindow == null)
                return;
            if (pjWindow.SelectionCount == 0)
                return;
            Item item = pjWindow.SelectedItems.FirstOrDefault();
            string folderPath = item?.Path;
            // The stored items, the target folder path and the cut flag are handed to Commands,
            // which performs the paste.
            await Commands.OnPasteSAModelContainer(SAMItems, folderPath, SAMCut);
            // The stored items and cut flag are cleared after the paste, so a second paste is
            // disabled until the next cut or copy.
            SAMItems = null;
            SAMCut = false;
        }
        protected override Task<bool> CanCopyPathAsync()
        {
            return Task.FromResult(_validSelection);
        }
        protected override Task<bool> CanDeleteAsync()
        {
            return Task.FromResult(_validSelection);
        }
        protected override async Task DeleteAsync()
        {
            IProjectWindow pjWindow = Project.GetActiveCatalogWindow();
            if (pjWindow == null)
                return;

            if (pjWindow.SelectionCount == 0)
                return;

            // Only non-null SAModelsProjectItem entries from the selection are passed on for
            // deletion.
            List<SAModelsProjectItem> selectedItems = pjWindow.SelectedItems
                    .Where(it => it != null)
                    .OfType<SAModelsProjectItem>()
                    .ToList();
            await Commands.OnDeleteSAModelComponent(selectedItems);
        }
        internal static SAModelsContainer GetProjectSAMContainer(bool create = true)
        {
            // With no open project there is no container to return.
            if (Project.Current == null)
                return null;
            // With create true the container is requested directly; with false it is fetched only
            // if the project reports that it already exists, and null is returned otherwise.
            if (create)
                return ((IInternalProject)Project.Current).GetProjectItemContainer(SAModelsContainer.ContainerKey) as SAModelsContainer;
            else
            {
                if (((IInternalProject)Project.Current).ExistsProjectItemContainer(SAModelsContainer.ContainerKey))
                    return ((IInternalProject)Project.Current).GetProjectItemContainer(SAModelsContainer.ContainerKey) as SAModelsContainer;
            }
            return null;
        }

        private static ChartTheme _darkTheme;

        /// <summary>
        /// Retrieve the global theme for dark SAM charts
        /// </summary>
        public static ChartTheme Dark
        {
            get
            {
                // The theme is cached only when loading succeeds, so a missing or unreadable file
                // is tried again on each access.
                if (_darkTheme != null)
                    return _darkTheme;
                _darkTheme = GetThemeFile("Dark.ctx");
                return _darkTheme;
            }
        }
        private static ChartTheme _lightTheme;

        /// <summary>
        /// Retrieve the global theme for light SAM charts
        /// </summary>
        public static ChartTheme Light
        {
            get
            {
                if (_lightTheme != null)
                    return _lightTheme;
                _lightTheme = GetThemeFile("Light_BarChart.ctx");
                return _lightTheme;
            }
        }
        internal static ChartTheme GetThemeFile(string fileName)
        {
            ChartTheme theme = null;
            try
            {
                // Resolves the folder above the one holding the running executable, e.g. an
                // executable in X\bin gives X, and the theme is read from
                // X\Resources\Charts\styles\PredefinedGallery.
                DirectoryInfo installDir = Directory.GetParent(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName));
                string tPath = Path.Combine(installDir.FullName, "Resources", "Charts", "styles", "PredefinedGallery", fileName);

                // A missing file returns null, and any failure while resolving the path or
                // deserializing is swallowed and also returns null.
                if (File.Exists(tPath))
                    theme = XmlUtil.DeserializeXML<ChartTheme>(File.ReadAllText(tPath), false);
            }
            catch { }
            return theme;
        }
        private static Commands _DAML_commands;
        internal static Commands Commands
        {
            get
            {
                // The Commands instance is created on first access and shared by every later
                // caller.
                if (_DAML_commands == null)
                    _DAML_commands = new Commands();
                return _DAML_commands;
            }
        }

        private static Dictionary<Int32, CIMColor[]> _colorRamp = new Dictionary<int, CIMColor[]>();
        #region IDisposable Support

        /// <summary>
        /// Implements <see cref="IDisposable"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Suppresses finalization after the explicit dispose so cleanup does not run a second
            // time.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed == false)
            {
                // Set before unsubscribing so a repeated call does nothing and in-flight work that
                // checks _disposed stops early.
                _disposed = true;
                if (_subscribers != null)
                {
                    foreach (var sub in _subscribers)
                    {
                        (sub[1] as Action<SubscriptionToken>)?.Invoke(sub[0] as SubscriptionToken);
                    }
                    // Cleared and released so a later Initialize on this instance would subscribe
                    // again.
                    _subscribers.Clear();
                    _subscribers = null;
                }
            }
        }
        #endregion
    }
}
