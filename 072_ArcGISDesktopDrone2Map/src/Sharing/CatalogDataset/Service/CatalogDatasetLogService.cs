/*
 * Builds status log entries for sharing catalog dataset items, removing them, copying them to
 * shared or local storage, and cancelling. Each entry goes to up to three places. One instance is
 * created lazily and holds the current catalog, the registered catalog dataset view model, the
 * latest progress dialog view model and the active project; a project-changed subscription made in
 * the constructor keeps the project current. Each public Log method passes a share item or catalog
 * item to a private builder, which picks the message text, message type and flag from the item's
 * status. The result goes to LogItemStatus, which drops nulls, updates the view model and dialog
 * on the UI thread, and writes to the project log.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service
{
    /// <summary>
    /// Callers reach the class through Instance. LogItemStatus skips any sink that is null, so
    /// Register(vm) and CreateProgessDialog must run before logging if the view model and dialog
    /// are to receive entries.
    /// </summary>
    internal class CatalogDatasetLogService
    {

        #region statics
        internal static CatalogDatasetLogService Instance
        {
            get
            {
                return _instance.Value;
            }
        }
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode runs this factory once, on the first read of Instance.
        /// That first read also subscribes the instance to project changes through the constructor.
        /// </summary>
        private static readonly Lazy<CatalogDatasetLogService> _instance = new Lazy<CatalogDatasetLogService>(() =>
        {
            return new CatalogDatasetLogService();
        });
        #endregion statics

        #region privates
        private IDroneProject _project = null;
        /// <summary>
        /// Each project-changed event replaces this value. LogItemStatusToProject writes only while
        /// it holds a project that is a LoggingAndGpSupport.
        /// </summary>
        public IDroneProject Project
        {
            get
            {
                return _project;
            }
            set
            {
                _project = value;
            }
        }

        private SubscriptionToken _projectChangedSubscriptionToken = null;
        private Model.CatalogDataset _currentCatalog = null;
        private CatalogDatasetViewModel _catalogDatasetVM = null;
        private CatalogDatasetProgressDialogViewModel _progressDialogVM = null;
        /// <summary>
        /// If no catalog was registered, the first read builds one from the saved default local
        /// catalog dataset path and caches it. If that setting is null or empty the result stays
        /// null, and each later read tries the setting again. The builders read Name,
        /// SharedStorageFolder or IsSharedStorageEnabled from it, so it must resolve to a catalog
        /// before they run.
        /// </summary>
        public Model.CatalogDataset CurrentCatalog
        {
            get
            {
                if (_currentCatalog == null)
                {
                    if (!string.IsNullOrEmpty(Properties.Settings.Default.DefaultLocalCatalogDatasetPath))
                    {
                        _currentCatalog = new Model.CatalogDataset(Properties.Settings.Default.DefaultLocalCatalogDatasetPath);
                    }
                }
                return _currentCatalog;
            }
        }
        /// <summary>
        /// A null view model is ignored, so any earlier registered view model stays in place; a
        /// non-null one replaces it. Only its StatusMessage is written by this class.
        /// </summary>
        public void Register(CatalogDatasetViewModel vm)
        {
            if (vm == null)
                return;
            _catalogDatasetVM = vm;
        }
        /// <summary>
        /// Each call replaces the stored dialog view model. Later entries reach only the newest
        /// dialog, and an earlier dialog stops receiving them.
        /// </summary>
        public CatalogDatasetProgressDialogViewModel CreateProgessDialog()
        {
            _progressDialogVM = new CatalogDatasetProgressDialogViewModel();
            return _progressDialogVM;
        }

        /// <summary>
        /// A null catalog is ignored. Otherwise this catalog replaces the cached one, including one
        /// built from the settings default, so later messages name it and use its shared storage
        /// settings.
        /// </summary>
        public void Register(Model.CatalogDataset catalog)
        {
            if (catalog == null)
                return;
            _currentCatalog = catalog;
        }
        #endregion privates

        #region statics
        private static Dictionary<System.Type, System.Type> _outputProductToShareItemMap = new Dictionary<System.Type, System.Type>
        {
            { typeof(RasterOutput), typeof(Drone2Map.Sharing.TileLayer.Model.TileLayerShareItem) },
        };

        /// <summary>
        /// Keys are the CatalogDatasetMessageType member names as strings, for example "Running",
        /// and values are icon resource names. None maps to a blank image, so entries without a
        /// status get an empty icon.
        /// </summary>
        public static Dictionary<string, string> ProcessingLogMessageIcons = new Dictionary<string, string>
        {
            { CatalogDatasetMessageType.Running.ToString(), "GenericRun16"},
            { CatalogDatasetMessageType.Info.ToString(), "StatusSuccess16"},
            { CatalogDatasetMessageType.Warn.ToString(), "GenericWarning16"},
            { CatalogDatasetMessageType.Error.ToString(), "GenericDeleteRed16"},
            { CatalogDatasetMessageType.None.ToString(), "BlankImage"},
        };
        #endregion statics
        /// <summary>
        /// Every instance created this way subscribes to project changes, including the one made
        /// through Instance.
        /// </summary>
        public CatalogDatasetLogService()
        {
            InitListeners();
        }
        /// <summary>
        /// ClearListeners is called only from this finalizer, so the subscription lasts until the
        /// instance is collected.
        /// </summary>
        ~CatalogDatasetLogService()
        {
            ClearListeners();
        }
        private void InitListeners()
        {
            //sub to the active project changed
            _projectChangedSubscriptionToken = D2MProjectChangedEvent.Subscribe((args) =>
            {
                // A null argument sets Project to null, which stops project logging until a later
                // event supplies a project.
                Project = args?.DroneProject;
            });
        }
        /// <summary>
        /// The token is set to null after unsubscribing, so a second call does nothing.
        /// </summary>
        private void ClearListeners()
        {
            //unsub from the project changed
            if (_projectChangedSubscriptionToken != null)
            {
                D2MProjectChangedEvent.Unsubscribe(_projectChangedSubscriptionToken);
                _projectChangedSubscriptionToken = null;
            }
        }

        #region public
        /// <summary>
        /// Passes an entry that is already built straight through, for example CancelledItem,
        /// CompletedItem, FailedItem or RemovedCatalogItems.
        /// </summary>
        internal void Log(Model.CatalogDatasetLogItem logItem)
        {
            LogItemStatus(logItem);
        }

        /// <summary>
        /// The entry depends on the item's Status.Action. An item that is not an ICatalogableItem
        /// yields null, so nothing is logged.
        /// </summary>
        internal void LogAddItem(IShareItem shareItem)
        {
            LogItemStatus(BuildShareCatalogDatasetItemLogItem(shareItem));
        }
        /// <summary>
        /// The entry depends on the item's ShareStorageStatus and on whether the current catalog
        /// has shared storage enabled. A Skipped status logs nothing.
        /// </summary>
        internal void LogAddSharedStorage(IShareItem shareItem)
        {
            LogItemStatus(BuildAddToSharedStorageLogItem(shareItem));
        }

        internal void LogRemovingItem(CatalogDatasetItem shareItem)
        {
            LogItemStatus(BuildRemovingCatalogDatasetItemLogItem(shareItem));
        }
        internal void LogRemovedItem(CatalogDatasetItem shareItem)
        {
            LogItemStatus(BuildRemovedCatalogDatasetItemLogItem(shareItem));
        }
        internal void LogRemovingSharedStorage(CatalogDatasetItem shareItem)
        {
            LogItemStatus(BuildRemovingFromSharedStorageLogItem(shareItem));
        }
        internal void LogRemovedSharedStorage(CatalogDatasetItem shareItem)
        {
            LogItemStatus(BuildRemovedFromSharedStorageLogItem(shareItem));
        }
        /// <summary>
        /// Logs a new CancelingItem read from the shared Instance.
        /// </summary>
        internal void LogCanceling()
        {
            LogItemStatus(Instance.CancelingItem);
        }
        internal void LogCopiedReport()
        {
            LogItemStatus(Instance.BuildCopiedReportLogItem());
        }
        #endregion public

        #region privates

       
        /// <summary>
        /// Returns null for items that are not ICatalogableItem, and for any Action value without a
        /// case below. The grouping ID is shareItem.Id, so the pending and final entries for the
        /// same item carry the same ID into AddOrUpdateLogItem. Long messages take DisplayType,
        /// Label and the catalog name; short messages take only Label. Pending entries get Running
        /// with flag true; Create and Update get Info with true; Failed gets Error with false.
        /// </summary>
        private Model.CatalogDatasetLogItem BuildShareCatalogDatasetItemLogItem(IShareItem shareItem)
        {
            if (shareItem is ICatalogableItem item)
            {
                var logMsg = "";
                var shortMsg = "";
                var groupingID = shareItem.Id;

                switch(item.Status.Action)
                {
                    case CatalogableItemCRUDEnum.Pending:
                        logMsg = string.Format(CatalogDatasetLogMessages.SharingMsg,
                            shareItem.DisplayType, shareItem.Label, this.CurrentCatalog.Name);
                        shortMsg = string.Format(CatalogDatasetLogMessages.SharingMsgShort,
                            shareItem.Label);
                        return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.ShareItem, logMsg, shortMsg, true, CatalogDatasetMessageType.Running);
                    case CatalogableItemCRUDEnum.Create:
                        logMsg = string.Format(CatalogDatasetLogMessages.SharedMsg,
                            shareItem.DisplayType, shareItem.Label, this.CurrentCatalog.Name);
                        shortMsg = string.Format(CatalogDatasetLogMessages.SharedMsgShort,
                            shareItem.Label);
                        return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.ShareItem, logMsg, shortMsg, true, CatalogDatasetMessageType.Info);
                    case CatalogableItemCRUDEnum.Update:
                        logMsg = string.Format(CatalogDatasetLogMessages.UpdatedMsg,
                            shareItem.DisplayType, shareItem.Label, this.CurrentCatalog.Name);
                        shortMsg = string.Format(CatalogDatasetLogMessages.UpdatedMsgShort,
                            shareItem.Label);
                        return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.ShareItem, logMsg, shortMsg, true, CatalogDatasetMessageType.Info);
                    case CatalogableItemCRUDEnum.Failed:
                        logMsg = string.Format(CatalogDatasetLogMessages.FailedToShareMsg,
                            shareItem.DisplayType, shareItem.Label, this.CurrentCatalog.Name);
                        shortMsg = string.Format(CatalogDatasetLogMessages.FailedToShareMsgShort,
                            shareItem.Label);
                        return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.ShareItem, logMsg, shortMsg, false, CatalogDatasetMessageType.Error);
                    case CatalogableItemCRUDEnum.Cancelled:
                        // The cancelled text is used as it is, with no formatting, so the long and
                        // short messages are identical and neither names the item.
                        logMsg = CatalogDatasetLogMessages.CancelledMsg;
                        shortMsg = CatalogDatasetLogMessages.CancelledMsg;
                        return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.ShareItem, logMsg, shortMsg, false, CatalogDatasetMessageType.Warn);
                }
            }
            return null;
        }

        /// <summary>
        /// The grouping ID is read with ?. before the null check so that it can be computed for a
        /// null item; a null item then returns no entry. The type name comes from
        /// CatalogDatasetUtils mapping D2MOutputItemType, because CatalogDatasetItem is formatted
        /// without DisplayType. The entry is Running with flag true.
        /// </summary>
        private Model.CatalogDatasetLogItem BuildRemovingCatalogDatasetItemLogItem(CatalogDatasetItem cdItem)
        {
            var logMsg = "";
            var shortMsg = "";
            var groupingID = cdItem?.Id;
            if (cdItem != null)
            {
                var typeDisplay = CatalogDatasetUtils.Instance.D2MOutputItemTypeToDisplayType(cdItem.D2MOutputItemType);

                logMsg = string.Format(CatalogDatasetLogMessages.RemovingCatalogDatasetLayer,
                    typeDisplay, cdItem.Label, this.CurrentCatalog.Name);
                shortMsg = string.Format(CatalogDatasetLogMessages.RemovingMsgShort,
                cdItem.Label);
                return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.RemoveItem, logMsg, shortMsg, true, CatalogDatasetMessageType.Running);
            }
            return null;
        }
        /// <summary>
        /// Uses the same inputs and grouping ID as the removing entry, cdItem.Id, so the Info entry
        /// for the finished removal carries the same ID as the Running one before it.
        /// </summary>
        private Model.CatalogDatasetLogItem BuildRemovedCatalogDatasetItemLogItem(CatalogDatasetItem cdItem)
        {
            var logMsg = "";
            var shortMsg = "";
            var groupingID = cdItem?.Id;
            if (cdItem != null)
            {
                var typeDisplay = CatalogDatasetUtils.Instance.D2MOutputItemTypeToDisplayType(cdItem.D2MOutputItemType);

                logMsg = string.Format(CatalogDatasetLogMessages.RemovedCatalogDatasetLayer,
                    typeDisplay, cdItem.Label, this.CurrentCatalog.Name);
                shortMsg = string.Format(CatalogDatasetLogMessages.RemovedMsgShort,
                cdItem.Label);

                return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.RemoveItem, logMsg, shortMsg, true, CatalogDatasetMessageType.Info);
            }
            return null;
        }
        /// <summary>
        /// The two branches share their short messages and their flag and type for each status.
        /// They differ only in the long text: with shared storage enabled it adds
        /// SharedStorageFolder as a third argument, and without it the local copy messages take
        /// only the type and label. Skipped, non-catalogable items and any status without a case
        /// all return null.
        /// </summary>
        private Model.CatalogDatasetLogItem BuildAddToSharedStorageLogItem(IShareItem shareItem)
        {
            var logMsg = "";
            var shortMsg = "";
            var groupingID = shareItem?.Id;

            if (shareItem is ICatalogableItem item)
            {
                // CurrentCatalog is read only once the item is known to be catalogable, so a null
                // share item never reaches it.
                if (CurrentCatalog.IsSharedStorageEnabled)
                {
                    var sharedStorageFolder = CurrentCatalog.SharedStorageFolder;
                    switch (item.Status.ShareStorageStatus)
                    {
                        case CatalogableItemSharedStorageStatusEnum.Skipped:
                            return null;
                        case CatalogableItemSharedStorageStatusEnum.Pending:
                            logMsg = string.Format(CatalogDatasetLogMessages.CopyingToSharedStorageMsg,
                                shareItem.DisplayType, shareItem.Label, sharedStorageFolder);
                            shortMsg = string.Format(CatalogDatasetLogMessages.CopyingMsgShort,
                                shareItem.Label);
                            return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.CopyFiles, logMsg, shortMsg, true, CatalogDatasetMessageType.Running);
                        case CatalogableItemSharedStorageStatusEnum.Copied:
                            logMsg = string.Format(CatalogDatasetLogMessages.CopiedToSharedStorageMsg,
                                shareItem.DisplayType, shareItem.Label, sharedStorageFolder);
                            shortMsg = string.Format(CatalogDatasetLogMessages.CopiedMsgShort,
                                shareItem.Label);
                            return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.CopyFiles, logMsg, shortMsg, true, CatalogDatasetMessageType.Info);
                        case CatalogableItemSharedStorageStatusEnum.Failed:
                            logMsg = string.Format(CatalogDatasetLogMessages.FailedToSharedStorageMsg,
                                shareItem.DisplayType, shareItem.Label, sharedStorageFolder);
                            shortMsg = string.Format(CatalogDatasetLogMessages.FailedToCopyMsgShort,
                                shareItem.Label);
                            return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.CopyFiles, logMsg, shortMsg, false, CatalogDatasetMessageType.Error);
                    }
                }
                else
                {
                    switch (item.Status.ShareStorageStatus)
                    {
                        case CatalogableItemSharedStorageStatusEnum.Skipped:
                            return null;
                        case CatalogableItemSharedStorageStatusEnum.Pending:
                            logMsg = string.Format(CatalogDatasetLogMessages.CopyingToLocalMsg,
                                shareItem.DisplayType, shareItem.Label);
                            shortMsg = string.Format(CatalogDatasetLogMessages.CopyingMsgShort,
                                shareItem.Label);
                            return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.CopyFiles, logMsg, shortMsg, true, CatalogDatasetMessageType.Running);
                        case CatalogableItemSharedStorageStatusEnum.Copied:
                            logMsg = string.Format(CatalogDatasetLogMessages.CopiedToLocalMsg,
                                shareItem.DisplayType, shareItem.Label);
                            shortMsg = string.Format(CatalogDatasetLogMessages.CopiedMsgShort,
                                shareItem.Label);
                            return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.CopyFiles, logMsg, shortMsg, true, CatalogDatasetMessageType.Info);
                        case CatalogableItemSharedStorageStatusEnum.Failed:
                            logMsg = string.Format(CatalogDatasetLogMessages.FailedToLocalMsg,
                                shareItem.DisplayType, shareItem.Label);
                            shortMsg = string.Format(CatalogDatasetLogMessages.FailedToCopyMsgShort,
                                shareItem.Label);
                            return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.CopyFiles, logMsg, shortMsg, false, CatalogDatasetMessageType.Error);
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// The folder shown is the parent directory of ItemPath. For example, an ItemPath of
        /// C:\share\ortho.tpk gives C:\share. This builder does not read CurrentCatalog. A share
        /// location other than InSharedFolder or InProject returns null.
        /// </summary>
        private Model.CatalogDatasetLogItem BuildRemovingFromSharedStorageLogItem(CatalogDatasetItem cdItem)
        {
            var logMsg = "";
            var shortMsg = "";
            var groupingID = cdItem?.Id;
            if (cdItem != null)
            {
                var typeDisplay = CatalogDatasetUtils.Instance.D2MOutputItemTypeToDisplayType(cdItem.D2MOutputItemType);

                var topFolderPath = System.IO.Path.GetDirectoryName(cdItem.ItemPath);

                // Items in the shared folder and items in the project differ only in which long
                // message template is used; short text, flag and Running type are the same.
                if (cdItem.D2MCDShareLocation == D2MCDShareLocation.InSharedFolder)
                {
                    logMsg = string.Format(CatalogDatasetLogMessages.RemovingFromSharedStorage,
                         typeDisplay, cdItem.Label, topFolderPath);
                    shortMsg = string.Format(CatalogDatasetLogMessages.RemovingMsgShort,
                    cdItem.Label);
                    return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.RemoveFiles, logMsg, shortMsg, true, CatalogDatasetMessageType.Running);
                }
                if (cdItem.D2MCDShareLocation == D2MCDShareLocation.InProject)
                {
                    logMsg = string.Format(CatalogDatasetLogMessages.RemovingFromLocal,
                         typeDisplay, cdItem.Label, topFolderPath);
                    shortMsg = string.Format(CatalogDatasetLogMessages.RemovingMsgShort,
                    cdItem.Label);
                    return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.RemoveFiles, logMsg, shortMsg, true, CatalogDatasetMessageType.Running);
                }
            }
            return null;
        }
        /// <summary>
        /// Mirrors the removing builder with the "removed" templates and Info type. Because the
        /// grouping ID is again cdItem.Id, the finished entry pairs with the Running one for the
        /// same item.
        /// </summary>
        private Model.CatalogDatasetLogItem BuildRemovedFromSharedStorageLogItem(CatalogDatasetItem cdItem)
        {
            var logMsg = "";
            var shortMsg = "";
            var groupingID = cdItem?.Id;
            if (cdItem != null)
            {
                var typeDisplay = CatalogDatasetUtils.Instance.D2MOutputItemTypeToDisplayType(cdItem.D2MOutputItemType);

                var topFolderPath = System.IO.Path.GetDirectoryName(cdItem.ItemPath);

                if (cdItem.D2MCDShareLocation == D2MCDShareLocation.InSharedFolder)
                {
                    logMsg = string.Format(CatalogDatasetLogMessages.RemovedFromSharedStorage,
                         typeDisplay, cdItem.Label, topFolderPath);
                    shortMsg = string.Format(CatalogDatasetLogMessages.RemovedMsgShort,
                    cdItem.Label);
                    return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.RemoveFiles, logMsg, shortMsg, true, CatalogDatasetMessageType.Info);
                }
                if (cdItem.D2MCDShareLocation == D2MCDShareLocation.InProject)
                {
                    logMsg = string.Format(CatalogDatasetLogMessages.RemovedFromLocal,
                         typeDisplay, cdItem.Label, topFolderPath);
                    shortMsg = string.Format(CatalogDatasetLogMessages.RemovedMsgShort,
                    cdItem.Label);
                    return new Model.CatalogDatasetLogItem(groupingID, CatalogDatasetLogMessageType.RemoveFiles, logMsg, shortMsg, true, CatalogDatasetMessageType.Info);
                }
            }
            return null;
        }
        /// <summary>
        /// Uses the fixed grouping ID "report-guid", so every copied-report entry shares one ID.
        /// The shared storage folder goes into both the long and short messages.
        /// </summary>
        internal Model.CatalogDatasetLogItem BuildCopiedReportLogItem()
        {
            var sharedStorageFolder = CurrentCatalog.SharedStorageFolder;

             var logMsg = string.Format(CatalogDatasetLogMessages.CopiedReportToSharedStorageMsg,
                sharedStorageFolder);
            var shortMsg = string.Format(CatalogDatasetLogMessages.CopiedReportToSharedStorageMsgShort,
                sharedStorageFolder);

            return new Model.CatalogDatasetLogItem("report-guid", CatalogDatasetLogMessageType.CopyFiles, logMsg, shortMsg, true, CatalogDatasetMessageType.Info);
        }

        /// <summary>
        /// Null entries from the builders stop here, so none of the three sinks sees them. The view
        /// model and dialog updates are marshalled through RunOnUIThread. The project log call sits
        /// outside the lambda and runs on the caller's thread.
        /// </summary>
        private void LogItemStatus(Model.CatalogDatasetLogItem logItem)
        {
            if (logItem == null)
                return;
            Drone2MapModule.RunOnUIThread(() =>
            {
                if (_catalogDatasetVM != null)
                {
                    // The view model gets only the short message, while the dialog gets the whole
                    // entry.
                    _catalogDatasetVM.StatusMessage = logItem.ShortMsg;
                }
                _progressDialogVM?.AddOrUpdateLogItem(logItem);
            });
            LogItemStatusToProject(logItem);
        }

        /// <summary>
        /// Writes the entry's StatusMsg to the Processing category at Basic level as Info, whatever
        /// the entry's own message type is. Nothing is written when Project is null or is not a
        /// LoggingAndGpSupport.
        /// </summary>
        public void LogItemStatusToProject(Model.CatalogDatasetLogItem logItem)
        {
            var logProject = this.Project as LoggingAndGpSupport;
            if (logProject != null)
            {
                logProject?.Log(logItem.StatusMsg,
                ProjectWorkflowCategory.Processing,
                ProjectLogLevel.Basic,
                MessageType.Info);
            }
        }

        #endregion privates

        #region Log Items
        /// <summary>
        /// Each read builds a new entry. CancelingItem and CancelledItem share the grouping ID
        /// "cancel-guid", so the cancelled entry carries the same ID as the canceling one logged
        /// before it.
        /// </summary>
        internal Model.CatalogDatasetLogItem CancelingItem
        {
            get
            {
                return new Model.CatalogDatasetLogItem("cancel-guid",
                    CatalogDatasetLogMessageType.Cancel,
                    CatalogDatasetLogMessages.CancellingMsg,
                    CatalogDatasetLogMessages.CancellingMsg, true, CatalogDatasetMessageType.Running);
            }
        }
        internal Model.CatalogDatasetLogItem CancelledItem
        {
            get
            {
                return new Model.CatalogDatasetLogItem("cancel-guid",
                    CatalogDatasetLogMessageType.Cancel,
                    CatalogDatasetLogMessages.CancelledMsg,
                    CatalogDatasetLogMessages.CancelledMsg, false, CatalogDatasetMessageType.Warn);
            }
        }
        /// <summary>
        /// Uses the None message type, which the icon table maps to BlankImage, together with the
        /// fixed ID "complete-guid".
        /// </summary>
        internal Model.CatalogDatasetLogItem CompletedItem
        {
            get
            {
                return new Model.CatalogDatasetLogItem("complete-guid",
                    CatalogDatasetLogMessageType.Completed,
                    CatalogDatasetLogMessages.CompletedMsg,
                    CatalogDatasetLogMessages.CompletedMsg, true, CatalogDatasetMessageType.None);
            }
        }
        /// <summary>
        /// Uses the fixed ID "failed-guid" with Error type and flag false, the same pairing the
        /// per-item builders give their failed entries.
        /// </summary>
        internal Model.CatalogDatasetLogItem FailedItem
        {
            get
            {
                return new Model.CatalogDatasetLogItem("failed-guid",
                    CatalogDatasetLogMessageType.Failed,
                    CatalogDatasetLogMessages.FailedMsg,
                    CatalogDatasetLogMessages.FailedMsg, false, CatalogDatasetMessageType.Error);
            }
        }

        #region Remove 

        /// <summary>
        /// A summary entry for removing catalog layers. It uses the fixed ID "remove-guid" and the
        /// None type, so it is separate from the per-item removal entries, which are grouped by
        /// each item's Id.
        /// </summary>
        internal Model.CatalogDatasetLogItem RemovedCatalogItems
        {
            get
            {
                return new Model.CatalogDatasetLogItem("remove-guid",
                    CatalogDatasetLogMessageType.RemoveItem,
                    CatalogDatasetLogMessages.RemovedCatalogLayers,
                    CatalogDatasetLogMessages.RemovedCatalogLayers, true, CatalogDatasetMessageType.None);
            }
        }

        #endregion Remove 

        #endregion Log Items
    }
}
