/*
 * Static helpers for an ArcGIS Pro add-in that activate dock panes, save a small PNG snapshot of
 * the active map or layout beside the project file, flash a dock window tab, add the Intel styles
 * to the current project and guard layer removal. The style loaders and the exporter read
 * Project.Current at call time and run their ArcGIS work through QueuedTask. Both style loaders
 * show the caller's progress dialog but never close it, so the caller owns hiding it. Failures are
 * reported through EventLogger rather than thrown.
 */
using QuaneniaSoftware.Windows.Controls.Docking;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Configuration.Properties;
using ArcGIS.Desktop.Intelligence.Geospatial;
using static ArcGIS.Desktop.Intelligence.Helpers.WPFHelper;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Proxy;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.WPF;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ProDiagnosticsEventLogger = ArcGIS.Desktop.Intelligence.Models.ProDiagnosticsEventLogger;

namespace ArcGIS.Desktop.Intelligence.Configuration.Services
{
    internal static class ConfigService
    {
        /// <summary>
        /// Every use goes through a null-conditional call, so a null logger only silences logging.
        /// </summary>
        internal static Intelligence.Interfaces.IEventLogger EventLogger => ProDiagnosticsEventLogger.Instance;

        #region DockPane Utilities

        /// <summary>
        /// Activation happens only when a pane is found, and the same pane or null is returned.
        /// </summary>
        internal static DockPane GetDockPaneByDamlIdAndActivate(string damlId)
        {
            var pane = CoreService.GetDockPaneByDamlId(damlId);
            pane?.Activate();
            return pane;
        }

        /// <summary>
        /// Makes up to three attempts to write "&lt;project URI&gt;.png", for example "C:\p\a.aprx"
        /// becomes "C:\p\a.aprx.png". It stops at once when the project has no URI, and stops early
        /// on success. Exceptions are logged and still use up an attempt.
        /// </summary>
        internal static async Task ExportMap()
        {
            int tryCount = 0;

            while (tryCount < 3)
            {
                try
                {
                    string name = Project.Current?.URI;
                    if (string.IsNullOrWhiteSpace(name))
                        break;
                    name += ".png";
                    var png = new PNGFormat
                    {
                        DoClipToGraphicExtent = true,
                        Width = 218.0,
                        Height = 145.0,
                        OutputFileName = name
                    };
                    if (png.ValidateOutputFilePath())
                    {
                        // The view and pane are read before switching to the QueuedTask, so the
                        // export targets whatever was active when the call began.
                        MapView mapView = MapView.Active;
                        Framework.Contracts.Pane activePane = FrameworkApplication.Panes?.ActivePane;

                        await QueuedTask.Run(() =>
                        {
                            // A ready map view wins. Otherwise the layout whose item name equals
                            // the active pane's caption is exported. If neither matches, nothing
                            // is written and the size check below fails, which costs an attempt.
                            if (mapView != null && mapView.IsReady)
                            {
                                mapView.Export(png);
                            }
                            else if (activePane != null)
                            {
                                var layoutView = Project.Current.GetItems<LayoutProjectItem>().FirstOrDefault(p => p.Name.Equals(activePane.Caption))?.GetLayout();
                                layoutView?.Export(png);
                            }
                        });

                        var result = new FileInfo(png.OutputFileName);
                        // A file of 6999 bytes or less counts as a failed export and triggers
                        // another try.
                        if (result.Exists && result.Length > 6999)
                            break;
                    }
                }
                catch (Exception ex)
                {
                    EventLogger?.EventLogException(ex, nameof(ExportMap));
                }
                tryCount++;
            }
        }

        /// <summary>
        /// Flashing is changed only while the pane is not visible. A null window returns without
        /// doing anything, and the change itself runs on the UI thread.
        /// </summary>
        internal static void MakeWindowFlash(string dockPaneId, DockingWindow dockingWindow, bool makeFlash = true)
        {
            if (dockingWindow is null)
                return;

            Utilities.StartOnUIThread(() =>
            {
                var dp = CoreService.GetDockPaneByDamlId(dockPaneId);

                // A missing pane makes IsVisible null, which is not true, so the tab still
                // flashes. A visible pane's flash mode is left as it is, even when makeFlash is
                // false.
                if (dp?.IsVisible != true)
                    dockingWindow.TabFlashMode = makeFlash ? TabFlashMode.Continue : TabFlashMode.Stop;
            });
        }

        #endregion //DockPane Utilities

        #region Style Utilities

        internal static bool IsIntelConfigurationLoaded => FrameworkApplication.FindModule("ICAPConfiguration_Module") != null;

        internal static string GetStylesInstallFolder() => Path.Combine(GDBHelper.GetICAPSupportFilesFolder(), "styles");

        /// <summary>
        /// Returns an already completed task when there is no project, the configuration module is
        /// absent, a style item named exactly "Intel" exists, or the .stylx file is missing (the
        /// missing file is logged). Otherwise it shows the dialog, then adds the style on the
        /// QueuedTask.
        /// </summary>
        internal static Task LoadIntelStyleFileIntoCurrentProjectAsync(Framework.Threading.Tasks.Progressor progressor, Framework.Threading.Tasks.ProgressDialog progressDialog)
        {
            if (Project.Current is null || !ConfigService.IsIntelConfigurationLoaded)
                return Task.CompletedTask;

            // string.Equals here is ordinal and case-sensitive, so a style named "intel" does not
            // block loading.
            if (Project.Current.GetItems<StyleProjectItem>().Any(style => style.Name.Equals("Intel")))
                return Task.CompletedTask;

            var folder = GetStylesInstallFolder();
            var intelStyleFile = Path.Combine(folder, "Intel.stylx");

            EventLogger?.EventLogWrite(EventType.Information, "Loading style from : " + intelStyleFile, true, nameof(LoadIntelStyleFileIntoCurrentProjectAsync));

            if (!File.Exists(intelStyleFile))
            {
                EventLogger?.EventLogWrite(EventType.Information, "File not found : " + intelStyleFile, true, nameof(LoadIntelStyleFileIntoCurrentProjectAsync));
                return Task.CompletedTask;
            }

            progressor.Message = Resources.MsgLoadingIntelStyles;
            progressor.Status = string.Empty;
            progressDialog.Show();

            return QueuedTask.Run(() =>
            {
                Project project = Project.Current;
                if (project is not null)
                    StyleHelper.AddStyle(project, intelStyleFile);

                // Marking the project dirty makes the added style part of the next save.
                Project.Current?.SetDirty(true);
            });
        }

        /// <summary>
        /// Core-style variant: it skips when "Intelligence" is already referenced. It shows the
        /// dialog before fetching the core styles and references only the first style whose key is
        /// exactly "Intelligence".
        /// </summary>
        internal static async Task LoadIntelStyleFromCoreStylesIntoCurrentProjectAsync(Framework.Threading.Tasks.Progressor progressor, Framework.Threading.Tasks.ProgressDialog progressDialog)
        {
            if (Project.Current is null || !ConfigService.IsIntelConfigurationLoaded)
                return;

            if (StyleUtil.IsStyleReferenced("Intelligence"))
                return;


            progressor.Message = Resources.MsgLoadingIntelStyles;
            progressor.Status = string.Empty;
            progressDialog.Show();

            var styles = await StyleUtil.GetCoreStyles();
            // Reaching this return leaves the dialog shown with nothing loaded.
            if (styles is null)
                return;

            foreach (var style in styles)
            {
                if (style is null)
                    continue;
                var styleKey = style.GetKey();
                if (string.Equals("Intelligence", styleKey))
                {
                    await StyleUtil.SetStyleReferencedAsync(styleKey, true, false);
                    Project.Current.SetDirty(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Collects the URIs of the layers being removed and asks for confirmation only when at
        /// least one is used by a condition or a timeline. Either match alone triggers the prompt.
        /// A supplied messageBox replaces the default Yes/No dialog, which defaults to No.
        /// </summary>
        internal static void HandleOnLayerRemovingEvent(LayersRemovingEventArgs arg, Intelligence.Interfaces.IMessageBox messageBox = null)
        {
            var layersRemoving = Utilities.GetMapMembersAsFlattenedList(arg.Layers).ConvertAll(x => x.URI);
            if (layersRemoving.Count == 0)
                return;

            var layerInTimeline = ConditionService.HasLayerInCondition(layersRemoving);
            var layerInCondition = TimelineService.HasLayerInTimeline(layersRemoving);

            if (!layerInTimeline && !layerInCondition)
                return;

            messageBox ??= new MessageBoxProxy(
			    Resources.MsgConfirmLayerRemoving ?? "",
			    Resources.LabelRemove ?? "",
                MessageBoxButton.YesNo,
                MessageBoxImage.Asterisk,
                MessageBoxResult.No);
         

            if (messageBox.Show() == MessageBoxResult.No)
            {
                // Only a No answer cancels. Any other result lets the removal go ahead.
                arg.Cancel = true;
            }
        }

        #endregion //Style Utilities

        #region Button Check state Utilities

        /// <summary>
        /// Looks up the plug-in for toolId and sets its checked state. When the lookup returns
        /// null, the call does nothing.
        /// </summary>
        internal static void SetCheckStateByDamlId(string toolId, bool isChecked)
        {
            var plugin = FrameworkApplication.GetPlugInWrapper(toolId, true);

            //If tool has been loaded then it will not be NULL & we can set it...
            if (plugin is not null)
                plugin.Checked = isChecked;

        }

        #endregion //Button Check state Utilities
    }
}
