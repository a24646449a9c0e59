/*
 * Context-menu entry and button for creating a new ETL tool in a toolbox. NewETLToolMenu adds the
 * esri_datainterop_newETLTool reference only when fme.dll exists under the install's bin folder
 * and the context item is a container. NewETLToolButton first makes sure the toolbox's ToolInfo is
 * loaded, then checks the Data Interoperability license and shows the ETL property sheet. On OK it
 * runs UpdateAsync under a progress dialog, looks up the new tool by name in the reloaded toolbox,
 * inserts it into the project item, refreshes the toolbox and selects the tool.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using System.IO;
using System.Windows;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class NewETLToolMenu : DynamicMenu
    {
        /// <summary>
        /// Probed at most once per process on first use; any exception while building the path or
        /// checking the file counts as not installed.
        /// </summary>
        private static readonly Lazy<bool> _diInstalled = new Lazy<bool>(() => {
            try
            {
                var fmePath = System.IO.Path.Combine(SysToolsUtil.InstallPath, "bin", "fme.dll");
                return System.IO.File.Exists(fmePath);
            }
            catch
            {
                return false;
            }
        });

        public NewETLToolMenu() { }
        protected override void OnPopup()
        {
            // Without the extension files the menu adds nothing.
            if (!_diInstalled.Value)
                return;

            // Only visible for a single toolbox.
            var projectItem = (GeoprocessingModule.InternalCoreModule.GetContextMenuProjectItem() as GeoprocessingProjectItem);
            // The null-conditional cast makes both a missing project item and a non-container item
            // leave the menu unchanged.
            if (((Item)projectItem)?.IsContainer != true)
                return;

            AddSeparator();
            AddReference("esri_datainterop_newETLTool");
        }
    }

    internal class NewETLToolButton : Button
    {
        protected override void OnClick()
        {
            // Fires off the asynchronous work and returns at once; the steps below continue after
            // OnClick has finished.
            NewETLToolAsync();
        }

        private static
        async void
        NewETLToolAsync()
        {
            GeoprocessingProjectItem projectItem = GeoprocessingModule.InternalCoreModule.GetContextMenuProjectItem() as GeoprocessingProjectItem;

            if (((Item)projectItem)?.IsContainer != true)
                return; // should not happen

            // ToolInfo is fetched on the QueuedTask when absent, with errors swallowed; if it is
            // still null afterwards, the command stops without a message.
            if (projectItem.ToolInfo == null)
            {
                await QueuedTask.Run(() => {
                    try
                    {
                        ((IItemInternal)projectItem).Fetch(BrowseConcerns.Default);
                    } catch { }
                },
                System.Threading.Tasks.TaskCreationOptions.None);

                if (projectItem.ToolInfo == null)
                    return;
            }

            // This path is used for creating the properties, reloading the toolbox and refreshing
            // the project items.
            string toolboxPath = toolInfoExt.getToolboxPath(projectItem.ToolInfo);

            ETLToolProperties etlProps =
                ETLToolProperties.CreateNew(toolboxPath, projectItem.ToolInfo.GetCategory());

            if (!await etlProps.IsLicensedCheckedOutAsync())
            {
                DialogManager.ShowMessageBox(
                    GpResources.DataInteroperabilityExtensionNotLicensed,
                    GpResources.DataInteroperabilityTitle,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return;
            }

            string title = string.Format(
               GpResources.Tool_PropSheet_Title, GpResources.NewETLTool);

            var propsheet_data = new ETLToolPropertyViewModel.propertysheet_data { props = etlProps };

            // Only an explicit true, the OK result, continues; false or null counts as cancel.
            var result = PropertySheet.ShowDialog(
                                            "esri_geoprocessing_dataInterop_ToolPropertyEditor",
                                            title,
                                            "esri_dataInterop_ETLToolGeneralPage",
                                            new object[] { propsheet_data });

            if (result != true)
                return;

            using (var progDlg = new ProgressDialog(GpResources.progress_message_running, false))
            {
                progDlg.Show();

                // ExecuteSynchronously runs the continuation on the completing thread. A non-empty
                // r.Result is error text that is shown, giving null. Otherwise the toolbox is
                // reloaded and searched by tool name, and SingleOrDefault throwing on duplicate
                // names, or r.Result throwing for a faulted UpdateAsync, also ends in null through
                // the catch.
                var tool_info = await
                 etlProps.UpdateAsync().ContinueWith(r =>
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(r.Result))
                            {
                                DialogManager.ShowMessageBox(r.Result, "", MessageBoxButton.OK, MessageBoxImage.Error);
                                return null;
                            }
                            var toolbox_info = ToolboxUtil.loadToolbox(toolboxPath);

                            return ToolboxUtil.toflat(toolbox_info)?.SingleOrDefault(it => it.toolName == etlProps.Name);
                        }
                        catch
                        {
                            return null;
                        }
                    },
                    System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);

                try
                {
                    // The toolbox is refreshed in both branches so the view shows whatever
                    // UpdateAsync wrote, even when the new tool could not be found.
                    if (tool_info != null)
                    {
                        projectItem.InsertTool(tool_info);

                        await Project.Current.GetInternal().RefreshProjectItemsAsync(toolboxPath);

                        // Selects the new tool by its physical path while the progress dialog is
                        // still open; the using block closes the dialog afterwards.
                        await GeoprocessingProjectItem.make_selected(tool_info.GetPhysicalPath(), true);
                    }
                    else
                    {
                        await Project.Current.GetInternal().RefreshProjectItemsAsync(toolboxPath);
                    }
                }
                catch
                {

                }
            }
        }
    }
}
