/*
 * Shows one grantee's privilege mask on a dataset as four bound checkboxes, each reading one bit
 * of an integer mask. The setters keep dependency rules: any edit bit implies Select, and on a
 * versioned dataset the three edit bits are granted or revoked together. Because one change can
 * flip several bits, every setter raises notifications for all four flags and for Privilege.
 * IsReadOnly is worked out from flags fixed at construction.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase
{
    internal class PrivilegeViewModel : ViewModelBase
    {
        #region privilege constants
        /// <summary>
        /// Bit flags combined in _privilege; FullPrivileges is 1|2|4|8 = 15, every bit set.
        /// </summary>
        private const int NoPrivileges = 0;
        private const int SelectPrivilege = 1;
        private const int UpdatePrivilege = 2;
        private const int InsertPrivilege = 4;
        private const int DeletePrivilege = 8;
        private const int FullPrivileges = 15;
        #endregion

        #region private variables
        private string _name;
        private int _privilege;
        private readonly bool _isVersioned;
        private readonly bool _isInFeatureDataset;
        private readonly bool _isDataOwner;
        #endregion

        #region public properties
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, () => Name); }
        }
        /// <summary>
        /// Has no setter and changes only through the four flag setters, which always raise
        /// "Privilege"; PrivilegesDialogViewModel watches that name to mark the dialog as edited.
        /// </summary>
        public int Privilege => _privilege;

        public bool Select
        {
            get { return (_privilege & SelectPrivilege) > 0; }
            set
            {
                // Returning early here means no notifications are raised when the value is
                // unchanged.
                if (Select == value)
                    return;

                // Replaces the whole mask rather than one bit: clearing Select on 15 gives 0, and
                // setting it on a mask of 6 (Update and Insert without Select) gives 1, dropping
                // both edit bits.
                _privilege = value ? SelectPrivilege : NoPrivileges;
                NotifyPropertyChanged("Select");
                NotifyPropertyChanged("Insert");
                NotifyPropertyChanged("Update");
                NotifyPropertyChanged("Delete");
                NotifyPropertyChanged("Privilege");
            }
        }

        public bool Insert
        {
            get { return (_privilege & InsertPrivilege) > 0; }
            set
            {
                if (Insert == value)
                    return;

                // On a versioned dataset the edit bits move as one block. Example: mask 1 with
                // Insert set becomes 1|15 = 15, and clearing Insert on 15 leaves 15&1 = 1, only
                // Select.
                if (_isVersioned)
                {
                    if (value)
                    {
                        _privilege |= FullPrivileges;
                    }
                    else
                    {
                        _privilege &= SelectPrivilege;
                    }
                }
                else
                {
                    if (value)
                    {
                        // On a non-versioned dataset only this bit changes, plus Select: mask 0
                        // with Insert set becomes 4|1 = 5.
                        _privilege |= InsertPrivilege;
                        _privilege |= SelectPrivilege;
                    }
                    else
                    {
                        // Clearing keeps Select and the other edit bits: 5 & ~4 = 1.
                        _privilege &= ~InsertPrivilege;
                    }
                }
                NotifyPropertyChanged("Select");
                NotifyPropertyChanged("Insert");
                NotifyPropertyChanged("Update");
                NotifyPropertyChanged("Delete");
                NotifyPropertyChanged("Privilege");
            }
        }

        /// <summary>
        /// Follows the same rules as Insert, with the Update bit (2) in place of the Insert bit.
        /// </summary>
        public bool Update
        {
            get { return (_privilege & UpdatePrivilege) > 0; }
            set
            {
                if (Update == value)
                    return;

                if (_isVersioned)
                {
                    if (value)
                    {
                        _privilege |= FullPrivileges;
                    }
                    else
                    {
                        _privilege &= SelectPrivilege;
                    }
                }
                else
                {
                    if (value)
                    {
                        _privilege |= UpdatePrivilege;
                        _privilege |= SelectPrivilege;
                    }
                    else
                    {
                        _privilege &= ~UpdatePrivilege;
                    }
                }
                NotifyPropertyChanged("Select");
                NotifyPropertyChanged("Insert");
                NotifyPropertyChanged("Update");
                NotifyPropertyChanged("Delete");
                NotifyPropertyChanged("Privilege");
            }
        }

        /// <summary>
        /// Follows the same rules as Insert, with the Delete bit (8) in place of the Insert bit.
        /// </summary>
        public bool Delete
        {
            get { return (_privilege & DeletePrivilege) > 0; }
            set
            {
                if (Delete == value)
                    return;

                if (_isVersioned)
                {
                    if (value)
                    {
                        _privilege |= FullPrivileges;
                    }
                    else
                    {
                        _privilege &= SelectPrivilege;
                    }
                }
                else
                {

                    if (value)
                    {
                        _privilege |= DeletePrivilege;
                        _privilege |= SelectPrivilege;
                    }
                    else
                    {
                        _privilege &= ~DeletePrivilege;
                    }
                }
                NotifyPropertyChanged("Select");
                NotifyPropertyChanged("Insert");
                NotifyPropertyChanged("Update");
                NotifyPropertyChanged("Delete");
                NotifyPropertyChanged("Privilege");
            }
        }

        /// <summary>
        /// The setters do not consult this; PrivilegesDialogModel.SaveChanges uses it to leave such
        /// rows out. Example: a row named "SDE", in any case, on a versioned dataset is read-only;
        /// any row is read-only inside a feature dataset; otherwise a row is read-only only when
        /// the connected user is not the data owner.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                if (string.Equals(_name, "sde", StringComparison.CurrentCultureIgnoreCase)
                    && _isVersioned)
                    return true;

                if (_isInFeatureDataset)
                    return true;

                return !_isDataOwner;
            }
        }

        #endregion

        /// <summary>
        /// The mask is stored as given, with no check of its bits; the three flags cannot change
        /// afterwards.
        /// </summary>
        public PrivilegeViewModel(string name, int privilege, bool isVersioned, bool isInFeatureDataset, bool isDataOwner)
        {
            _name = name;
            _privilege = privilege;
            _isVersioned = isVersioned;
            _isInFeatureDataset = isInFeatureDataset;
            _isDataOwner = isDataOwner;
        }
    }
}
