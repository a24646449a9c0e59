/*
 * Drives the privileges dialog for one database item. InitializeAsync must run before the
 * commands: it loads through the model, fills Privileges and a private grantee list, and
 * subscribes so that any change to a row's Privilege or to the collection sets Edited.
 * OnAddUserRole lets the user pick grantees that have no row yet and adds a Select-only row for
 * each. OnOk saves only when Edited is set and then closes; OnApply saves at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase
{
    internal class PrivilegesDialogViewModel : ViewModelBase
    {
        #region private variables
        /// <summary>
        /// Stays null until OnOk or OnCancel sets it.
        /// </summary>
        private bool? _dialogResult;
        /// <summary>
        /// Set only in InitializeAsync, which also raises its notification.
        /// </summary>
        private bool _showReadOnlyMessage;
        private bool _edited;
        private readonly IDatabaseItem _databaseItem;
        private readonly PrivilegesDialogModel _model;

        private ObservableCollection<PrivilegeViewModel> _privileges;
        private ObservableCollection<GranteeViewModel> _grantees;
        #endregion

        #region public properties
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }

        public string DatasetName => _databaseItem?.Name;

        /// <summary>
        /// Before a load this is true, because the model's IsDataOwner is still false.
        /// </summary>
        public bool IsReadOnly => _model.IsReadOnly;

        public bool ShowReadOnlyMessage => _showReadOnlyMessage;
        public bool Edited
        {
            get { return _edited; }
            set { SetProperty(ref _edited, value, () => Edited); }
        }
        public ObservableCollection<PrivilegeViewModel> Privileges
        {
            get { return _privileges; }
            set { SetProperty(ref _privileges, value, () => Privileges); }
        }
        /// <summary>
        /// The feature-dataset message wins over the not-owner message; an editable dataset gets an
        /// empty string.
        /// </summary>
        public string ReadOnlyMessage
        {
            get
            {
                if (_model.IsInFeatureDataset)
                {
                    return Resources.ReadOnly_InFeatureDataset;
                }

                if (!_model.IsDataOwner)
                {
                    return Resources.ReadOnly_NotDataOwner;
                }

                return string.Empty;
            }
        }
        #endregion

        public PrivilegesDialogViewModel(IDatabaseItem dbi)
        {

            _databaseItem = dbi;
            _model = new PrivilegesDialogModel();
        }

        public async Task InitializeAsync()
        {
            if (_model == null)
                return;

            var privilegesTuple = await _model.LoadPrivileges(_databaseItem);
            if (!privilegesTuple.Item1)
            {
                var error = privilegesTuple.Item2;
                // A blank error ends loading silently, leaving Privileges null and the read-only
                // flags unannounced.
                if (!string.IsNullOrWhiteSpace(error))
                {
                    DialogManager.ShowMessageBox(error.Trim(), Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                return;
            }

            var data = privilegesTuple.Item3;

            // Set through the property so bindings see the new collection; the grantees go
            // straight to the field because no property exposes them.
            Privileges = new ObservableCollection<PrivilegeViewModel>(data.Item1);
            _grantees = new ObservableCollection<GranteeViewModel>(data.Item2);
            
            // Subscribing after the collection is filled means the loaded rows do not count as
            // edits.
            Privileges.CollectionChanged += PrivilegesOnCollectionChanged;

            foreach (var privilege in Privileges)
            {
                privilege.PropertyChanged += PrivilegeOnPropertyChanged;
            }

            // These values depend on model flags that only the load sets, so they are announced
            // once it is done.
            _showReadOnlyMessage = IsReadOnly;
            NotifyPropertyChanged("IsReadOnly");
            NotifyPropertyChanged("ReadOnlyMessage");
            NotifyPropertyChanged("ShowReadOnlyMessage");
        }

        private void PrivilegeOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Privilege counts, since every flag setter raises it; a change of Name alone
            // does not mark the dialog edited.
            if (string.Equals(e.PropertyName, nameof(PrivilegeViewModel.Privilege)))
                Edited = true;
        }

        /// <summary>
        /// Every collection change, removals included, sets Edited; new rows also get the Privilege
        /// listener so their later edits count.
        /// </summary>
        private void PrivilegesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
                if (notifyCollectionChangedEventArgs.NewItems != null)
                {
                    foreach (PrivilegeViewModel item in notifyCollectionChangedEventArgs.NewItems)
                    {
                        item.PropertyChanged += PrivilegeOnPropertyChanged;
                    }
                }

                Edited = true;
        }

        public void OnAddUserRole()
        {
            // Does nothing until a successful InitializeAsync has filled both lists.
            if (_grantees == null ||_grantees.Count == 0 || _privileges == null)
                return;

            // Offers grantees whose Name matches no row's Name, using ordinal, case-sensitive
            // comparison.
            var potentialGrantees = _grantees.Where(g => !_privileges.Any(p => string.Equals(p.Name, g.Name))).ToArray();
            var addPrivileges = new AddPrivilegesDialogViewModel(potentialGrantees);

            DialogManager.ShowDialog(addPrivileges, this);

            // A null or false result from the add dialog leaves Privileges unchanged.
            if (!addPrivileges.DialogResult.GetValueOrDefault())
                return;

            // Adds a row for each offered grantee whose Selected is true when the dialog has
            // closed.
            foreach (var item in potentialGrantees.Where(g => g.Selected))
            {
                // Each new row uses FullName and mask 1 (Select only) with the model's flags;
                // adding it raises CollectionChanged and so sets Edited.
                Privileges.Add(new PrivilegeViewModel(item.FullName, 1,
                    _model.IsVersioned, _model.IsInFeatureDataset, _model.IsDataOwner));
            }
        }

        /// <summary>
        /// DialogResult becomes true even if the save fails; any error message is shown before the
        /// dialog closes.
        /// </summary>
        public async Task OnOk()
        {
            if (Edited)
            {
                await OnApply();
            }

            DialogResult = true;
        }

        public void OnCancel()
        {
            DialogResult = false;
        }

        public async Task OnApply()
        {
            // The whole collection is passed and the model leaves out read-only rows; a null
            // collection gets (false, Error_Unknown) back, which is shown.
            var result = await _model.SaveChanges(_databaseItem.ItemInfoValue, Privileges);
            var success = result.Item1;
            var error = result.Item2;

            if (!success && !string.IsNullOrWhiteSpace(error))
            {
                DialogManager.ShowMessageBox(error.Trim(), Resources.Error, MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return;
            }

            // Also reached when the save fails with a blank error, so Edited is cleared then too.
            Edited = false;
        }
    }
}
