/*
 * Gathers project-level helpers: activating dock panes, saving a small PNG snapshot of the active
 * map or layout next to the project file, adding the Intel style to the current project, and
 * setting a plug-in's checked state. Each step that touches the project or map works on
 * Project.Current; snapshot and .stylx-file work goes through QueuedTask.Run. Style loading has
 * two paths: adding an "Intel" .stylx file from the support folder, or referencing the core
 * "Intelligence" style. Both return early when no project is open or the configuration module is
 * absent.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Intelligence.Common.Properties;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.Common.Services
{
	internal static class ConfigService
	{
        /// <summary>
        /// Returns null when no pane has that id; Activate runs only when a pane is found.
        /// </summary>
        internal static DockPane GetDockPaneByDamlIdAndActivate(string damlId)
        {
            var dockPane = CoreService.GetDockPaneByDamlId(damlId);
            dockPane?.Activate();
            return dockPane;
        }

        /// <summary>
        /// Makes up to three export attempts and stops early once the written file passes the size
        /// check below.
        /// </summary>
        internal static async Task ExportMapAsync()
        {
            //async export because the snapshot method does not seem to work with secure feature services. I think it works with the map and layer view, but not the dynamic map service...
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        string outMapFile = Project.Current?.PhysicalPath;
                        // GetID is read only when a project is open; -1 marks "no project" for the
                        // check that follows.
                        int repositoryId = Project.Current != null ? Project.Current.GetID() : -1;
                        if (string.IsNullOrWhiteSpace(outMapFile) || repositoryId < 0)
                        {
                            // This return leaves the whole method, not just this attempt, so no
                            // retries happen without a project.
                            return;
                        }

                                // The image sits beside the project file, keeping its full name,
                                // so "Project.aprx" yields "Project.aprx.png".
                                outMapFile = outMapFile + ".png";
                                // The 218 by 145 pixel size and clipping to the graphic extent
                                // apply to both map and layout exports.
                                var png = new PNGFormat
                                {
                                    DoClipToGraphicExtent = true,
                                    Width = 218,
                                    Height = 145,
                                    OutputFileName = outMapFile
                                };

                                // If the path does not validate, this attempt exports nothing and
                                // the loop moves on to the next one.
                                if (png.ValidateOutputFilePath())
                                {
                                        // Both the view and the pane are captured on the calling
                                        // thread, before the work is queued.
                                        var mapView = MapView.Active; //Get the active map
                                        var activePane = FrameworkApplication.Panes?.ActivePane; //Get the active pane to check if its a layout

                                    await QueuedTask.Run(() =>
                                    {
                                        /*
                                         * 1. active pane could be a layout or map; export png appropriately
                                         * 2. if active pane is a map, we need to call export internal to avoid the toast message. The PNG format layout.Export doesnt have a silentmode option
                                         */
                                        if (mapView != null && mapView.IsReady)
                                        {
                                            // A ready map view takes precedence; the layout branch
                                            // runs only when no map view is active or it is not
                                            // ready.
                                            mapView.ExportInternal(repositoryId, mapView.Map.URI, png, new SilentExportEventsCallback());
                                        }
                                        else if (activePane != null)
                                        {
                                            // The layout is found by matching its project item
                                            // name to the pane caption; with no match nothing is
                                            // exported.
                                            var layoutProjectItem = Project.Current.GetItems<LayoutProjectItem>().FirstOrDefault(p => p.Name.Equals(activePane.Caption));
                                            var layout = layoutProjectItem?.GetLayout();
                                            layout?.Export(png);
                                        }
                                    });
                                    // The check needs at least 7000 bytes; if all three attempts
                                    // fall short, the last small file stays on disk.
                                    var fi = new FileInfo(png.OutputFileName);
                                    //Occasionally PRO produces a very small exported map image with the image rendering only partially completed. 
                                    //Use the file length as a simple sanity check
                                    if (fi.Exists && fi.Length > 6999) break;
                                }
                    }
                    catch (Exception ex)
                    {
                        // The error is logged and the loop goes on to the next attempt instead of
                        // rethrowing.
                        ProDiagnosticsEventLogger.Instance?.EventLogException(ex, nameof(ExportMapAsync));
                    }
                }
        }

        internal static bool IsIntelConfigurationLoaded => Modules.AllSourceConfigurationModule != null;

        internal static string GetStylesInstallFolder()
        {
            return Path.Combine(Helpers.GDBHelper.GetIntelSupportFilesFolder(), "styles");
        }

        /// <summary>
        /// Early exits return a completed task so callers can await every path the same way; the
        /// progress dialog is shown here but never closed in this method.
        /// </summary>
        internal static Task LoadIntelStyleFileIntoCurrentProjectAsync(Progressor progressor, ProgressDialog progressDialog)
        {
            if (Project.Current == null || !IsIntelConfigurationLoaded)
            {
                return Task.CompletedTask;
            }

            // The match on the name "Intel" is exact and case-sensitive, so an existing style with
            // that name stops a second copy being added.
            if (Project.Current.GetItems<StyleProjectItem>().Any((style) => style.Name.Equals("Intel")))
            {
                return Task.CompletedTask;
            }

            var intelStyleFile = System.IO.Path.Combine(GetStylesInstallFolder(), "Intel.stylx");
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Information, "Loading style from : " + intelStyleFile);
            // A missing style file is only logged; the returned task completes without error.
            if (!System.IO.File.Exists(intelStyleFile))
            {
                ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Information, "File not found : " + intelStyleFile);
                return Task.CompletedTask;
            }

            progressor.Message = Resources.MsgLoadingIntelStyles;
            progressor.Status = string.Empty;
            progressDialog.Show();

            return QueuedTask.Run(() =>
            {
                var currentProject = Project.Current;
                // The project is read again inside the queued work, since it may have closed after
                // the checks above.
                if (currentProject == null)
                {
                    return;
                }

                // After the style is added, the project is marked dirty so the change is picked up
                // as unsaved.
                StyleHelper.AddStyle(currentProject, intelStyleFile);

                //mark project as dirty
                Project.Current?.SetDirty(true);
            });
        }

        /// <summary>
        /// Instead of a .stylx file, this path only switches on the reference to the core
        /// "Intelligence" style.
        /// </summary>
        internal static async Task LoadIntelStyleFromCoreStylesIntoCurrentProjectAsync(Progressor progressor, ProgressDialog progressDialog)
        {
            if (Project.Current == null || !IsIntelConfigurationLoaded)
            {
                return;
            }

            if (StyleUtil.IsStyleReferenced("Intelligence"))
            {
                return;
            }

            progressor.Message = Resources.MsgLoadingIntelStyles;
            progressor.Status = string.Empty;
            progressDialog.Show();

            // A null result ends the method after the progress dialog has already been shown.
            var styles = await ArcGIS.Desktop.Internal.Mapping.Symbology.StyleUtil.GetCoreStyles();
            if (styles == null)
            {
                return;
            }

            foreach (var style in styles)
            {
                if (style == null)
                {
                    continue;
                }

                string styleKey = style.GetKey();
                // Only the first style whose key matches "Intelligence" exactly is referenced; the
                // loop then breaks.
                if (string.Equals("Intelligence", styleKey))
                {
                    await ArcGIS.Desktop.Internal.Mapping.Symbology.StyleUtil.SetStyleReferencedAsync(styleKey, true);
                    Project.Current.SetDirty(true);
                    break;
                }
            }
        }

        internal static void SetCheckStateByDamlId(string toolId, bool isChecked)
        {
            // A null wrapper for an unknown id means the call does nothing.
            var plugInWrappr = FrameworkApplication.GetPlugInWrapper(toolId, true);
            if (plugInWrappr != null)
            {
                plugInWrappr.Checked = isChecked;
            }
        }
    }
}
