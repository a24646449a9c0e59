using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using esriDataSourcesGDB;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        internal static async Task DeleteEntityRelationship()
        {
            if (!(FrameworkApplication.ActiveWindow is IFrameworkWindow fw))
                return;

            var cdview = fw as ContentsDockPaneViewModel;

            if (cdview?.Contents?.ContentsView as TOCControl == null)
                return;

            var cmv = cdview.Contents.ContentsViewModel;

            if (!(cmv is KnowledgeGraphViewVM kgViewVm)
                || !(kgViewVm.Contents.ContentsView.DataContext is TOCControlViewModel tocViewModel)
                || (tocViewModel.ItemSelection.SelectedItems?.Count ?? 0) == 0)
                return;

            if (!FrameworkApplication.TestMode)
            {
                var title = (tocViewModel.ItemSelection.SelectedItems.Count == 1) ? KnowledgeGraphLocalizable_xaml.DeleteLink : KnowledgeGraphLocalizable_xaml.DeleteLinks;
                var message = (tocViewModel.ItemSelection.SelectedItems.Count == 1) ? KnowledgeGraphLocalizable_xaml.LinkDeletePrompt : KnowledgeGraphLocalizable_xaml.LinksDeletePrompt;
                if (!ConfirmWithSaveEditsViewModel.ShowDialog(title, message, KnowledgeGraphLocalizable_xaml.Delete, ""))
                    return;
            }

            // The count covers every selected item, not only row items, so the progress text can
            // exceed the number of records actually deleted.
            int count = tocViewModel.ItemSelection.SelectedItems.Count;

            using (var progDlg = new ProgressDialog(Resources.Deleting, false))
            {
                if (!FrameworkApplication.TestMode)
                    progDlg.Show();

                var selected = tocViewModel.ItemSelection.SelectedItems.ToList();
                int i = 0;

                IProgressorSource ps = new ProgressorSource(KnowledgeGraphLocalizable_xaml.Deleting);
                var status = new StatusMessage(String.Format(KnowledgeGraphLocalizable_xaml.DeletingDynamic, i, count));
                ps.Progressor.Value = 0;
                ps.Progressor.Max = selected.Count;
                ps.Progressor.Visible = true;
                ps.Progressor.Message = status.Message;

                var typedIDs = new Dictionary<string, List<object>>();
                foreach (var item in selected)
                {
                    // Only row items carry object IDs. Other selected tree items are ignored, and
                    // rows without IDs are skipped next.
                    if (!(item is KnowledgeGraphTreeRowsViewModel ktm))
                        continue;

                    if (ktm.ObjectIDs == null || ktm.ObjectIDs.Count < 1)
                        continue;

                    var name = ktm.Name;
                    var objectIDs = ktm.ObjectIDs;

                    var loadIDs = new List<object>();
                    foreach (var oid in objectIDs)
                    {
                        loadIDs.Add(oid);
                    }

                    if (loadIDs.Count == 0)
                        continue;

                    // IDs are grouped by type name, so several selected rows of the same type
                    // merge into one list and become a single TypedOIDs entry.
                    if (!typedIDs.TryGetValue(name, out List<object> list))
                    {
                        list = new List<object>();
                        typedIDs.Add(name, list);
                    }

                    list.AddRange(loadIDs);
                }

                var deleteOIDs = new List<TypedOIDs>();
                foreach (var x in typedIDs)
                    deleteOIDs.Add(new TypedOIDs()
                    { Type = x.Key, OIDs = x.Value.ToArray() });

                var dataConnection = kgViewVm.DataConnection;

                try
                {
                    // The dictionary is copied, so later changes to typedIDs cannot affect what is
                    // passed on.
                    bool success = await InternalDeleteProvenanceRecords(dataConnection, deleteOIDs.ToArray(), 
                        new Dictionary<string, List<object>>(typedIDs));

                    if (success) // dataUpdated is fired normally, no need to do anything else
                    {
                        ps.Progressor.Visible = false;
                        return;
                    }
                }
                catch (Exception e)
                {
                    progDlg.Dispose();
                    if (!FrameworkApplication.TestMode)
                        MessageBox.Show(
                            Resources.DeleteFailed + (string.IsNullOrWhiteSpace(e.Message) ? "" : "\n" + e.Message),
                            Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };
        }

        internal static async void OnSyncDataModel(string dataConnectionXML = null)
        {
            var srk = new SettingsRestorer();
            var refreshResult = await OnRefreshAll(() =>
            {
                return Utilities.ThreadHelper.RunOnUIThread(() =>
                    SavePendingEditsViewModel.ShowDialog(Resources.RefreshDataModel, Resources.SaveOrDiscardPendingEditsToRefreshDMMessage));
            }, () => srk.Reset(), dataConnectionXML);


            // Settings are restored on every outcome, including cancel and error. Reset runs only
            // after the save-or-discard dialog has closed.
            srk.Restore();

            // This flag is checked independently of the refresh flags, so a successful save or
            // discard shows its notification even when the refresh then fails.
            if (refreshResult.HasFlag(RefreshResult.SaveOrDiscardSucceeded))
                ShowNotificationThatSchemaWasReceived();


            if (refreshResult.HasFlag(RefreshResult.RefreshSucceded))
            {
                ShowNotificationThatSchemaRefreshSucceeded();
            }
            else if (refreshResult.HasFlag(RefreshResult.UnexpectedError))
            {
                MessageBox.Show(Resources.RefreshError_Unexpected);
            }
            else
            {
                ShowNotificationThatRefreshSchemaFailed();
            }
        }
    }
}
