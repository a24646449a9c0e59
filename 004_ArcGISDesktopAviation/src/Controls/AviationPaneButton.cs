/*
 * Base class for buttons that open an aviation pane of view-model type T. The pane is bound either
 * to the aviation data source behind the active map or to a geodatabase the user picks. OnClick
 * chooses the source. CreatePaneFromMap or CreatePaneFromSelectedGDBItem then checks that the
 * workspace holds the dataset named at construction or its backup name, and stores the name found
 * in _DatasetFound. CreatePane passes the pane ID, map and workspace or item, and that name to
 * AviationPaneViewModel.CreatePane. Because the check writes _DatasetFound and CreatePane reads
 * it, the check must run first on each path.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Aviation.Controls.Pane;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Internal.Aviation;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Aviation.Resources;
using System.Resources;

namespace ArcGIS.Desktop.Aviation.Controls
{
    abstract class AviationPaneButton<T> : Button where T : AviationPaneViewModel
    {
        /// <summary>
        /// Name of the dataset actually found, primary or backup. Each validation overwrites it,
        /// and it is then handed to the new pane, so it always reflects the most recent check.
        /// </summary>
        string _DatasetFound = string.Empty;
        string _PaneID = string.Empty;
        string _DatasetName = string.Empty;
        /// <summary>
        /// Null when the constructor is called without a backup name.
        /// </summary>
        string _BackupDataSetName = string.Empty;
        T paneVM;

        public AviationPaneButton(string paneID, string datasetName, string backupDatasetName = null)
        {
            _PaneID = paneID;
            _DatasetName = datasetName;
            _BackupDataSetName = backupDatasetName;
        }

        protected override void OnClick()
        {
            base.OnClick();
            // When a pane of this type is already active, the map is ignored and the user picks a
            // geodatabase. Otherwise the active map is preferred, and the picker is used only when
            // no map view is active.
            if (FrameworkApplication.Panes.ActivePane is T)
            {
                CreatePaneFromSelectedGDBItem();
            }
            else if (MapView.Active != null)
            {
                CreatePaneFromMap();
            }
            else
            {
                CreatePaneFromSelectedGDBItem();
            }
        }
      
        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        protected virtual async void CreatePaneFromSelectedGDBItem()
        {
            // A null result, as when the dialog is cancelled, ends the click without creating a
            // pane.
            GDBProjectItem item = Utils.SelectGDBWorkspaceDialog(Resources.PreferencesPaneResource.SelectWorkspace);
            if (item != null)
            {
                // Validation has to come before CreatePane because it is what fills _DatasetFound.
                if (!await IsGDBValid(item))
                {
                    MessageBox.Show(ArcGIS.Desktop.Aviation.Resources.ExtractionQuerySettings.GDBNotAviation ?? "", Resources.ExtractionQuerySettings.Error ?? "", System.Windows.MessageBoxButton.OK);
                    return;
                }
                CreatePane(item: item);
            }
        }

        protected virtual async void CreatePaneFromMap()
        {
            // Only the first aviation data source path is used as the workspace; when there is
            // none, the user is sent to the geodatabase picker instead.
            List<string> sourcePaths = (AviationModule.This as IInternalAviationModule).GetAviationDataSourcePaths();
            if (sourcePaths != null && sourcePaths.Count > 0)
            {
                Map activemap = MapView.Active.Map;
                string workspace = sourcePaths.First();
                try
                {
                    // A missing connection and a missing dataset are both turned into exceptions,
                    // so one catch shows the message and returns before any pane is created.
                    CIMDataConnection connection = await Utils.GetDataSourceDataConnection(workspace) ?? throw new Exception("Unable to retrieve DataConnection");
                    // Runs on the queued worker thread, with the connection serialized to XML for
                    // the charting service lookup; a blank result means neither name was found.
                    _DatasetFound = await QueuedTask.Run(() => ArcGIS.Desktop.Aviation.AviationModule.AviationChartingService.BackupFindDataset(XmlUtil.ToXml(connection), _DatasetName, _BackupDataSetName));
                    if (string.IsNullOrWhiteSpace(_DatasetFound))
                    {
                        throw new Exception("Incorrect Schema: Missing " + _DatasetName + " or " + _BackupDataSetName);
                    }

                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Error", System.Windows.MessageBoxButton.OK);
                    return;
                }

                CreatePane(new Tuple<Map, string>(activemap, workspace));
            }
            else
            {
                CreatePaneFromSelectedGDBItem();
            }
        }

        protected virtual async void CreatePane(Tuple<Map, string> map = null, GDBProjectItem item = null)
        {
            // On the map route, Item1 and Item2 supply the map and workspace path and item is
            // null; on the geodatabase route both are null and only item is passed.
            T paneVM = await AviationPaneViewModel.CreatePane<T>(_PaneID, map?.Item1, map?.Item2, item, _DatasetFound);
            this.paneVM = paneVM;
            paneVM.Activate();
        }

        protected virtual Task<bool> IsGDBValid(GDBProjectItem item)
        {
            // Any exception while opening the datastore or looking up the table is caught and
            // returned as false, so the caller shows the not-aviation message instead of failing.
            return QueuedTask.Run(() =>
            {
                try
                {
                    using Geodatabase gdbDatastore = item.GetDatastore() as Geodatabase;
                    _DatasetFound = Utils.BackupFindTable(gdbDatastore, _DatasetName, _BackupDataSetName);
                    return !string.IsNullOrWhiteSpace(_DatasetFound);
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }
    }
}
