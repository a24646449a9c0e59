using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    /// <summary>
    /// A single row in the replica log. The date, operation and error code are read from the
    /// entry's property set when the row is built.
    /// </summary>
    internal class ReplicaLogItemViewModel : PropertyChangedBase
    {
        #region Public Enumerations
        /// <summary>
        /// The numeric values are converted directly from the stored SYNC_OPERATION value, so they
        /// must stay 1 and 2.
        /// </summary>
        public enum esriSynchronizationOperations
        {
            esriSOImportDataChanges = 1,
            esriSOExportDataChanges = 2
        }
        #endregion

        #region Private Properties

        DateTime _logDate;
        esriSynchronizationOperations _syncOperation;
        long _errorCode;
        long _logId;
        bool _canViewErrorReport = false;
        bool _isBusy = false;

        private ReplicaViewModel _parentReplicaViewModel = null;
        private ReplicaErrorReportDialogViewModel _replicaErrorReportDialogViewModel = null;
        
        #endregion

        #region Command

        private RelayCommand _viewErrorReportCommand;

        /// <summary>
        /// Gets the View Error Report command.
        /// </summary>
        public ICommand ViewErrorReportCommand
        {
            get
            {
                if (_viewErrorReportCommand == null)
                    _viewErrorReportCommand = new RelayCommand(async () => await this.ViewErrorReport(), () => { return true; });
                return _viewErrorReportCommand;
            }
        }

        #endregion


        /// <summary>
        /// Shows the error report dialog for this log item.
        /// </summary>
        private async Task ViewErrorReport()
        {
            // If an error is thrown, IsBusy is cleared and the dialog view model is dropped so
            // the report can be requested again.
            try
            {
                IsBusy = true;
                
                // The dialog view model is built and initialized only on the first request; after
                // that the same details are reused without reading them again.
                if (_replicaErrorReportDialogViewModel == null)
                {
                    _replicaErrorReportDialogViewModel = new ReplicaErrorReportDialogViewModel(_parentReplicaViewModel, _logId);

                    await _replicaErrorReportDialogViewModel.InitializeAsync();
                }
                else
                {
                    // The result is reset from the last time the dialog closed, so showing it
                    // again does not make it close straight away.
                    _replicaErrorReportDialogViewModel.DialogResult = false;
                }

                DialogManager.ShowDialog(_replicaErrorReportDialogViewModel);

                IsBusy = false;
            }
            catch
            {
                _replicaErrorReportDialogViewModel = null;
                IsBusy = false;
            }
        }

        // Does not need to notify in UI
        private string LOG_DATE_KEY = "LOG_DATE";
        private string SYNC_OPERATION_KEY = "SYNC_OPERATION";
        private string ERROR_CODE_KEY = "ERROR_CODE";

        /// <summary>
        /// Constructor for ReplicaLogItemViewModel, which inherits from PropertyChangedBase, to notify the UI when changes are made to properties.
        /// </summary>
        /// <param name="parentReplicaVM">The parent replica view model this log item refers to</param>
        /// <param name="logId">The id of the log item</param>
        /// <param name="logItemPropertySet">The property set of a given log item from within a replica, containing: LogDate, SynchronizationOperation and ErrorCode</param>
        public ReplicaLogItemViewModel(ReplicaViewModel parentReplicaVM, long logId, INativePropertySet logItemPropertySet)
        {
            // If the property set is null, the item is left with default values and a null parent,
            // and the error report cannot be opened.
            if (logItemPropertySet == null)
                return;

            // set the replica's parent ReplicaViewModel, containing all parent datasets, etc.
            _parentReplicaViewModel = parentReplicaVM;

            _logId = logId;

            // set date of creation of last change in a versioned dataset for a replica
            if (logItemPropertySet.ContainsKey(LOG_DATE_KEY))
                _logDate = Convert.ToDateTime((logItemPropertySet.GetValue(LOG_DATE_KEY)));

            // set whether the log item was an import or export operation
            if (logItemPropertySet.ContainsKey(SYNC_OPERATION_KEY))
                _syncOperation = (esriSynchronizationOperations)Convert.ToInt32((logItemPropertySet.GetValue(SYNC_OPERATION_KEY)));

            // set whether there was an error code assigned for the log item
            if (logItemPropertySet.ContainsKey(ERROR_CODE_KEY))
            {
                // The code is read with Convert.ToInt64, so stored values outside the Int32 range
                // are kept.
                _errorCode = Convert.ToInt64((logItemPropertySet.GetValue(ERROR_CODE_KEY)));
                // Only rows with a nonzero code get a report, which includes code 1 even though it
                // is shown as Success.
                if (_errorCode !=0)
                    CanViewErrorReport = true;
            }

        }

        #region Public Properties
        // Datetime of log operation (import/export)
        public DateTime LogDate
        {
            get { return _logDate; }
            set { SetProperty(ref _logDate, value, () => LogDate); }
        }
        // Synchronization operation of the log item (import/export)
        public esriSynchronizationOperations SyncOperation
        {
            get { return _syncOperation; }
            set { SetProperty(ref _syncOperation, value, () => SyncOperation); }
        }

        // Binds to a log item's sync operation - to show if it was exported or imported
        public string SyncOperationDisplay =>
            _syncOperation == esriSynchronizationOperations.esriSOImportDataChanges ? LocalResources.DistributedGeodatabase.RecChanges :
            _syncOperation == esriSynchronizationOperations.esriSOExportDataChanges ? LocalResources.DistributedGeodatabase.SentChanges : "";

        // Type of error
        public long ErrorCode
        {
            get { return _errorCode; }
            set { SetProperty(ref _errorCode, value, () => ErrorCode); }
        }

        // Binds to a log item's error code description
        public string ErrorCodeDisplay
        {
            // These strings are also the filter values in ReplicaLogViewModel.ResultTypes, so
            // changing the text here changes which rows the filter matches.
            get
            {
                switch (_errorCode)
                {
                    case 0:
                    case 1:
                        return LocalResources.DistributedGeodatabase.Success;

                    case 8535:
                        return LocalResources.DistributedGeodatabase.MessageOutOfOrder;

                    case 8539:
                        return LocalResources.DistributedGeodatabase.MissingAcknowledgement;

                    case 8533:
                        return LocalResources.DistributedGeodatabase.ReconciledFailed;

                    case 1624:
                    case 4357:
                    case 8531:
                    case 2147500037:
                        return LocalResources.DistributedGeodatabase.SynchronizeFailed;

                    case -2147212974:
                        return LocalResources.DistributedGeodatabase.Conflict;

                    default:
                        return LocalResources.DistributedGeodatabase.SystemError;
                }
            }
        }

        public bool CanViewErrorReport
        {
            // The report stays unavailable while it is being opened, which prevents a second
            // click. IsBusy does not raise a change notification for this property.
            get { return _canViewErrorReport && !IsBusy; }
            set { SetProperty(ref _canViewErrorReport, value, () => CanViewErrorReport); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value, () => IsBusy); }
        }

        #endregion
    }
}
