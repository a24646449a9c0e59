/*
 * Backs a dialog showing the stored filter of one replicated dataset in a replica: a definition
 * query, a set of selection IDs and flags saying whether each is used. InitializeAsync converts
 * the data item's dataset type, fetches a property set through the dependency model and copies
 * each value whose key is present. Assigning SelectionIDs also rebuilds the display string shown
 * to the user. DialogResult becomes true when OnOK is called and also when loading fails.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using System.Text;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    internal class ReplicaDatasetsFilterDialogViewModel : ViewModelBase
    {
        #region Members
        private IReplicaDatasetsFilterDialogExternalDependencyModel _externalDependencyModel;
        private ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas.ReplicaViewModel _parentReplicaViewModel;
        private ReplicatedDataItemViewModel _parentReplicaDataItem;

        /// <summary>
        /// Null until OnOK is called or loading fails, both of which set it to true.
        /// </summary>
        private bool? _dialogResult = null;
        private string _definitionQuery = "";
        /// <summary>
        /// Starts as an empty array with an empty display string; the string is built only when a
        /// new non-null array is assigned.
        /// </summary>
        private int[] _selectionIDs = new int[0];
        private string _selectionIDsDisplayString = "";
        private bool _isUseDefQuery = false;
        private bool _isUseSelection = false;
        #endregion

        #region Constants
        /// <summary>
        /// Keys looked up in the property set from GetReplicaDatasetFilterInfoAsync.
        /// </summary>
        private string DEFQUERY_KEY = "DEFQUERY";
        private string ISUSEDEFQUERY_KEY = "ISUSEDEFQUERY";
        private string ISUSESSELECTION_KEY = "ISUSESELECTION";
        private string SELECTIONIDS_KEY = "SELECTIONIDS";
        #endregion

        #region Public Properties
        public IReplicaDatasetsFilterDialogExternalDependencyModel ExternalDependencyModel
        {
            get
            {
                if (_externalDependencyModel == null)
                    _externalDependencyModel = new ReplicaDatasetsFilterDialogExternalDependencyModel();
                return _externalDependencyModel;
            }
            set
            {
                _externalDependencyModel = value;
            }
        }

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                SetProperty(ref _dialogResult, value, () => DialogResult);
            }
        }

        public bool IsUseDefQuery
        {
            get { return _isUseDefQuery; }
            set
            {
                SetProperty(ref _isUseDefQuery, value, () => IsUseDefQuery);
            }
        }
        public bool IsUseSelection
        {
            get { return _isUseSelection; }
            set
            {
                SetProperty(ref _isUseSelection, value, () => IsUseSelection);
            }
        }
        public string DefinitionQuery
        {
            get { return _definitionQuery; }
            set
            {
                SetProperty(ref _definitionQuery, value, () => DefinitionQuery);
            }
        }
        public int[] SelectionIDs
        {
            get { return _selectionIDs; }
            set
            {
                // Null is ignored, so a stored value that the as cast in InitializeAsync cannot
                // turn into int[] keeps the previous IDs.
                if (value == null)
                    return;

                if (SetProperty(ref _selectionIDs, value, () => SelectionIDs))
                {
                    // The display text is the localized heading, a newline, then the IDs.
                    var sb = new StringBuilder(LocalResources.DistributedGeodatabase.SelectionSetIncludes);
                    sb.Append("\n");
                    foreach (var ID in _selectionIDs)
                    {
                        // The length passes the heading plus the newline only once an ID has been
                        // appended, so separators fall between IDs. Example: IDs 3, 7 and 12 give
                        // the heading, a newline, then 3, 7, 12; an empty array gives just the
                        // heading and newline.
                        if (sb.Length > LocalResources.DistributedGeodatabase.SelectionSetIncludes.Length + 1)
                            sb.Append(", ");
                        sb.Append(ID.ToString());
                    }
                    SelectionIDsDisplayString = sb.ToString();
                }
            }
        }


        public string SelectionIDsDisplayString
        {
            get { return _selectionIDsDisplayString; }
            set
            {
                SetProperty(ref _selectionIDsDisplayString, value, () => SelectionIDsDisplayString);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Both parents are required: InitializeAsync reads the replica's item and GUID and the
        /// data item's name and type.
        /// </summary>
        internal ReplicaDatasetsFilterDialogViewModel(ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas.ReplicaViewModel parentReplicaViewModel, ReplicatedDataItemViewModel parentReplicaDataItem)
            : base()
        {
            _parentReplicaViewModel = parentReplicaViewModel;
            _parentReplicaDataItem = parentReplicaDataItem;
        }

        public async Task InitializeAsync()
        {
            // The managed dataset type is translated to its native value, then cast through int to
            // esriDatasetType for the helper call.
            var datasetType = ((ArcGIS.Core.CIM.esriDatasetType)(int)_parentReplicaDataItem.TranslateDatasetTypeManagedToNative(_parentReplicaDataItem.DatasetType));
            try
            {
                var filterInfo = await ExternalDependencyModel.GetReplicaDatasetFilterInfoAsync(_parentReplicaViewModel.ParentItemInfo, _parentReplicaViewModel.Guid, _parentReplicaDataItem.DataName, datasetType);

                // Each value is copied only when its key is present; otherwise the defaults above
                // remain.
                if (filterInfo.ContainsKey(ISUSEDEFQUERY_KEY))
                {
                    IsUseDefQuery = Convert.ToBoolean(filterInfo.GetValue(ISUSEDEFQUERY_KEY));
                }
                if (filterInfo.ContainsKey(ISUSESSELECTION_KEY))
                {
                    IsUseSelection = Convert.ToBoolean(filterInfo.GetValue(ISUSESSELECTION_KEY));
                }
                if (filterInfo.ContainsKey(DEFQUERY_KEY))
                {
                    DefinitionQuery = Convert.ToString(filterInfo.GetValue(DEFQUERY_KEY));
                }
                if (filterInfo.ContainsKey(SELECTIONIDS_KEY))
                {
                    SelectionIDs = filterInfo.GetValue(SELECTIONIDS_KEY) as int[];
                }
            }
            catch (Exception ex)
            {
                // DialogResult is set before the message box, so a load failure ends with the same
                // true result as OK.
                DialogResult = true;
                DialogManager.ShowMessageBox(LocalResources.DistributedGeodatabase.Error_GetReplicaFilterInfo + "\n\n" + ex.Message, LocalResources.DistributedGeodatabase.Error,
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
        }

        /// <summary>
        /// OnOK only sets the result; it saves nothing.
        /// </summary>
        public void OnOK()
        {
            this.DialogResult = true;
        }

        #endregion
    }
}
