/*
 * Shows the details of one replica log error. InitializeAsync asks the external dependency model
 * for the entry's property set, using the parent replica's item, its GUID and the log id, and
 * copies each key that is present into the generation, code, message and version fields.
 * ErrorCodeDisplay turns the code and those fields into one formatted description. The ErrorCode
 * setter is the only place that raises a change for that description, so InitializeAsync reads the
 * code last, after every field the description formats. The default dependency model passes the
 * request to ItemInfoHelper, and ExternalDependencyModel can swap in another model.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    /// <summary>
    /// ReplicaLogItemViewModel creates one instance per log entry and shows it through
    /// DialogManager. DialogResult is set to true by OnOK and by a failed load, and
    /// ReplicaLogItemViewModel resets it to false before it shows the same instance again.
    /// </summary>
    internal class ReplicaErrorReportDialogViewModel : ViewModelBase
    {
        #region Private properties
        bool? _dialogResult;
        ReplicaViewModel _parentReplicaViewModel = null;
        /// <summary>
        /// Stays -1 only until the constructor stores the caller's id, which is then passed
        /// unchanged to the report request.
        /// </summary>
        long _logId = -1;
        long _startGeneration;
        long _endGeneration;
        long _targetGeneration;
        long _errorCode;
        /// <summary>
        /// These fields have no notifying properties and only ErrorCodeDisplay reads them, so they
        /// must be filled before ErrorCode changes.
        /// </summary>
        long _sibGen;
        string _errorMessage;
        string _conflictVersionName;
        string _versionName;
        private IReplicaLogErrorReportDialogExternalDependencyModel _externalDependencyModel;

        /// <summary>
        /// Creates the default model on first read. Assign another model before InitializeAsync to
        /// change where the report comes from.
        /// </summary>
        public IReplicaLogErrorReportDialogExternalDependencyModel ExternalDependencyModel
        {
            get
            {
                if (_externalDependencyModel == null)
                    _externalDependencyModel = new ReplicaLogErrorReportDialogExternalDependencyModel();
                return _externalDependencyModel;
            }
            set => _externalDependencyModel = value;
        }

        // Dialog Result
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }

        // StartGeneration
        public long StartGeneration
        {
            get { return _startGeneration; }
            set { SetProperty(ref _startGeneration, value, () => StartGeneration); }
        }

        // EndGeneration
        public long EndGeneration
        {
            get { return _endGeneration; }
            set { SetProperty(ref _endGeneration, value, () => EndGeneration); }
        }

        // TargetGeneration
        public long TargetGeneration
        {
            get { return _targetGeneration; }
            set { SetProperty(ref _targetGeneration, value, () => TargetGeneration); }
        }

        // Error code
        public long ErrorCode
        {
            get { return _errorCode; }
            set
            {
                // SetProperty returns true only when the value actually changes. Only then is
                // ErrorCodeDisplay notified, because it derives from _errorCode and the fields
                // that do not notify.
                if (SetProperty(ref _errorCode, value, () => ErrorCode))
                    NotifyPropertyChanged(nameof(ErrorCodeDisplay));
            }
        }

        // Does not need to notify in UI
        private string STARTGENERATION_KEY = "STARTGENERATION";
        /// <summary>
        /// These are the key names looked up in the entry's property set. A missing key leaves its
        /// field at the default, 0 or null.
        /// </summary>
        private string ENDGENERATION_KEY = "ENDGENERATION";
        private string TARGETGENERATION_KEY = "TARGETGENERATION";
        private string ERRORCODE_KEY = "ERRORCODE";
        private string ERRORMESSAGE_KEY = "ERRORMESSAGE";
        private string CONFLICTVERSIONNAME_KEY = "CONFLICTVERSIONNAME";
        private string VERSIONNAME_KEY = "VERSIONNAME";
        private string SIBGEN_KEY = "SIBGEN";
        #endregion

        /// <summary>
        /// Contructor of the view model for the error report dialog for a given replica.
        /// </summary>
        /// <param name="parentReplicaViewModel">The parent replica view model</param>
        /// <param name="logId">The id of the log entry</param>
        internal ReplicaErrorReportDialogViewModel(ReplicaViewModel parentReplicaViewModel, long logId)
        {
            _parentReplicaViewModel = parentReplicaViewModel;
            _logId = logId;
        }

        #region Public Methods

        /// <summary>
        /// Initialization for the user interface - read the items details for the history entry.
        /// </summary>
        /// <returns>The initialization task</returns>
        public async Task InitializeAsync()
        {
            try
            {
                // A null parent view model makes both arguments null. The default model returns
                // null for a missing item, and the first ContainsKey below then throws into the
                // catch. Convert.ToInt64 turns a null value into 0 and throws on text that is not
                // a number.
                INativePropertySet logProperties = 
                    await ExternalDependencyModel.GetReplicaLogErrorReportAsync(
                        _parentReplicaViewModel?.ParentItemInfo, _parentReplicaViewModel?.Guid, _logId);

                // GDB_START_GEN
                if (logProperties.ContainsKey(STARTGENERATION_KEY))
                    StartGeneration = Convert.ToInt64((logProperties.GetValue(STARTGENERATION_KEY)));
                // GDB_END_GEN
                if (logProperties.ContainsKey(ENDGENERATION_KEY))
                    EndGeneration = Convert.ToInt64((logProperties.GetValue(ENDGENERATION_KEY)));
                // TARGET_GEN
                if (logProperties.ContainsKey(TARGETGENERATION_KEY))
                    TargetGeneration = Convert.ToInt64((logProperties.GetValue(TARGETGENERATION_KEY)));

                // GDB_ERROR_MSG
                if (logProperties.ContainsKey(ERRORMESSAGE_KEY))
                    _errorMessage = logProperties.GetValue(ERRORMESSAGE_KEY) as string;

                // SIB_GEN
                if (logProperties.ContainsKey(SIBGEN_KEY))
                    _sibGen = Convert.ToInt64((logProperties.GetValue(SIBGEN_KEY)));
                // CONFLICT_VERSION_NAME
                if (logProperties.ContainsKey(CONFLICTVERSIONNAME_KEY))
                    _conflictVersionName = logProperties.GetValue(CONFLICTVERSIONNAME_KEY) as string;
                // VERSION_NAME
                if (logProperties.ContainsKey(VERSIONNAME_KEY))
                    _versionName = logProperties.GetValue(VERSIONNAME_KEY) as string;

                // GDB_ERROR
                if (logProperties.ContainsKey(ERRORCODE_KEY))
                    ErrorCode = Convert.ToInt64(logProperties.GetValue(ERRORCODE_KEY));
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the caller goes on to show the dialog with
                // this result already set, after the user has seen the message.
                DialogResult = true;
                DialogManager.ShowMessageBox(LocalResources.DistributedGeodatabase.Error_GetReplicaLogErrorReport + "\n\n" + ex.Message, LocalResources.DistributedGeodatabase.Error,
                                                MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Three codes each pick their own description format, filled from fields read in
        /// InitializeAsync. Any other value, including 0 when the entry had no code key, uses the
        /// system-error format with the stored message. For example, code 8539 with _sibGen 12 and
        /// _targetGeneration 15 passes 12 and 15 into its format.
        /// </summary>
        public string ErrorCodeDisplay
        {
            get
            {
                switch (_errorCode)
                {
                    case 8535:
                        // Format with no arguments still parses the resource as a format string.
                        return string.Format(LocalResources.DistributedGeodatabase.ErrorDescription_OutOfOrder);
                    case 8539:
                        return string.Format(LocalResources.DistributedGeodatabase.ErrorDescription_MissingAcknowledgement, _sibGen, _targetGeneration);
                    case -2147212974:
                        return string.Format(LocalResources.DistributedGeodatabase.ErrorDescription_Conflict, _conflictVersionName, _versionName);
                    default:
                        return string.Format(LocalResources.DistributedGeodatabase.ErrorDescription_SystemError, _errorMessage);
                }
            }
        }

        /// <summary>
        /// Confirm dialog settings and close dialog
        /// </summary>
        public void OnOK()
        {
            // Only sets DialogResult and changes no other state.
            DialogResult = true;
        }
        #endregion
    }

    /// <summary>
    /// Model class for external dependencies of the replica log error report dialog.
    /// </summary>
    public class ReplicaLogErrorReportDialogExternalDependencyModel : IReplicaLogErrorReportDialogExternalDependencyModel
    {
        /// <summary>
        /// Get the error report properties for a particular replica log entry from the item info.
        /// </summary>
        /// <param name="projectItem">The replica's project item</param>
        /// <param name="replicaGuid">The GUID of the replica whose log entry is to be fetched</param>
        /// <param name="logId">The id of the log entry</param>
        /// <returns>A property set of the error report for the given log entry</returns>
        public async Task<INativePropertySet> GetReplicaLogErrorReportAsync(Item projectItem, string replicaGuid, long logId)
        {
            // An item that does not implement IItemInternal, null included, gives a null result
            // instead of an exception.
            IItemInternal parentItem = projectItem as IItemInternal;
            if (parentItem == null)
                return null;

            try
            {
                return await ItemInfoHelper.GetReplicaLogErrorReportAsync(parentItem.ItemInfoValue, replicaGuid, logId);
            }
            catch
            {
                throw;
            }
        }
    }
}
