/*
 * Reads and writes a dataset's SDE privileges through the IItemInfoService found with
 * ServiceManager. LoadPrivileges queries on the QueuedTask and copies the flag entries of the
 * returned property set into fields, removing them from the set. It then builds
 * PrivilegeViewModels from the PRIVILEGES subset and GranteeViewModels from the GRANTEES subset.
 * The flags must be read first because each PrivilegeViewModel is built with them. SaveChanges
 * sends back the masks of rows that are not read-only.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase
{
    internal class PrivilegesDialogModel
    {
        /// <summary>
        /// Keys of the top-level entries in the property set the privileges query returns.
        /// </summary>
        private const string HasPrivilegesKey = "HAS_PRIVILEGES";
        private const string IsVersionedKey = "IS_VERSIONED";
        private const string IsInFeatureDatasetKey = "IS_WITHIN_FEATUREDATASET";
        private const string IsDataOwnerKey = "IS_DATA_OWNER";
        private const string IsConnectedUserAdminKey = "IS_CONNECTED_USER_ADMIN";
        private const string PrivilegesKey = "PRIVILEGES";
        private const string GranteesKey = "GRANTEES";

        /// <summary>
        /// Each field is assigned only when its key is present, so a later load whose set lacks a
        /// key keeps the earlier value; before any load all four are false.
        /// </summary>
        private bool _isVersioned;
        private bool _isInFeatureDataset;
        private bool _isDataOwner;
        private bool _isConnectedUserAdmin;

        public bool IsVersioned => _isVersioned;

        public bool IsInFeatureDataset => _isInFeatureDataset;

        public bool IsDataOwner => _isDataOwner;

        public bool IsConnectedUserAdmin => _isConnectedUserAdmin;

        /// <summary>
        /// Before any load this is true, since _isDataOwner is still false. Unlike
        /// PrivilegeViewModel.IsReadOnly, it does not look at the versioned "sde" case.
        /// </summary>
        public bool IsReadOnly => _isInFeatureDataset || !_isDataOwner;

        /// <summary>
        /// Returns null when the item or its ItemInfoValue is null, (false, error, null) when the
        /// query gives no entries, and otherwise (true, null, privileges and grantees).
        /// </summary>
        public async Task<Tuple<bool, string, Tuple<IEnumerable<PrivilegeViewModel>, IEnumerable<GranteeViewModel>>>> LoadPrivileges(IDatabaseItem dbi)
        {
            if (dbi?.ItemInfoValue == null)
                return null;

            var iInfoService = ServiceManager.Find<IItemInfoService>();
            INativePropertySet propSet = null;
            string error = null;

            // The service call runs on the QueuedTask with a local copy passed by ref; propSet and
            // error are captured and read after the await.
            await QueuedTask.Run(() =>
            {
                var itemInfoValue = dbi.ItemInfoValue;
                propSet = iInfoService.GetSdeDatasetPrivileges(ref itemInfoValue, out error);
            });

            // There was a query error, let the user know
            // OR
            // this user cannot manage the privileges of this dataset
            if (propSet == null || propSet.Count() == 0)
            {
                // error can be null here; the dialog view model then shows no message and simply
                // stops loading.
                return Tuple.Create(false, error, (Tuple<IEnumerable<PrivilegeViewModel>, IEnumerable<GranteeViewModel>>)null);
            }

            // Remove the keys we've already read. That way we can just assume we're working with the data set's privileges
            if (propSet.ContainsKey(HasPrivilegesKey))
            {
                // The value of this entry is not read; it is only removed.
                propSet.RemoveKey(HasPrivilegesKey);
            }
            if (propSet.ContainsKey(IsVersionedKey))
            {
                // The cast throws InvalidCastException if the entry holds anything but a boxed
                // bool; the same holds for the three flags below.
                _isVersioned = (bool)propSet.GetValue(IsVersionedKey);
                propSet.RemoveKey(IsVersionedKey);
            }
            if (propSet.ContainsKey(IsInFeatureDatasetKey))
            {
                _isInFeatureDataset = (bool)propSet.GetValue(IsInFeatureDatasetKey);
                propSet.RemoveKey(IsInFeatureDatasetKey);
            }
            if (propSet.ContainsKey(IsDataOwnerKey))
            {
                _isDataOwner = (bool)propSet.GetValue(IsDataOwnerKey);
                propSet.RemoveKey(IsDataOwnerKey);
            }
            if (propSet.ContainsKey(IsConnectedUserAdminKey))
            {
                _isConnectedUserAdmin = (bool)propSet.GetValue(IsConnectedUserAdminKey);
                propSet.RemoveKey(IsConnectedUserAdminKey);
            }

            var privileges = new List<PrivilegeViewModel>();
            if (propSet.ContainsKey(PrivilegesKey))
            {
                // If the entry is not a nested property set, the privileges list stays empty.
                if (propSet.GetValue(PrivilegesKey) is INativePropertySet subset)
                {
                    int count = subset.Count();
                    for (int i = 0; i < count; i++)
                    {
                        subset.GetKeyValue(i, out string name, out object value);
                        // Each key is a grantee name and each value its mask, which must be a
                        // boxed int for the cast to succeed.
                        privileges.Add(new PrivilegeViewModel(name, (int)value, _isVersioned, _isInFeatureDataset, _isDataOwner));
                    }
                }
            }

            var grantees = new List<GranteeViewModel>();
            if (propSet.ContainsKey(GranteesKey))
            {
                if (propSet.GetValue(GranteesKey) is INativePropertySet subset)
                {
                    int count = subset.Count();
                    for (int i = 0; i < count; i++)
                    {
                        subset.GetKeyValue(i, out string name, out object value);
                        var vals = (int[])value; // value is actually an array of ints. 0 is type, 1 if prefix required.
                        // Only a second element of exactly 1 asks for a prefix: [1, 1] gives a
                        // role shown as "ROLE name", while [2, 0] gives a group with no prefix.
                        grantees.Add(new GranteeViewModel(name, vals[0], vals[1] == 1));
                    }
                }
            }

            // Plain lists are returned; the dialog view model copies them into observable
            // collections.
            var rval = new Tuple<IEnumerable<PrivilegeViewModel>, IEnumerable<GranteeViewModel>>(privileges, grantees);
            return Tuple.Create(true, (string) null, rval);
        }

        /// <summary>
        /// When the list is null or every row is read-only, this returns (false, Error_Unknown)
        /// without calling the service. Example: row A read-only and row B with mask 5 produce a
        /// property set holding only B = 5.
        /// </summary>
        public Task<Tuple<bool, string>> SaveChanges(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv, IEnumerable<PrivilegeViewModel> privileges)
        {
            if ((privileges == null) ||
                !System.Linq.Enumerable.Any(privileges, p => !p.IsReadOnly))
            {
                return Task.FromResult(Tuple.Create(false, Resources.Error_Unknown));
            }

            // The service lookup and the property set are made on the calling thread; only the
            // save runs on the QueuedTask. The set is created through
            // GeoDatabaseModule.ItemInfoService, but the save goes through the service found here.
            var iInfoService = ServiceManager.Find<IItemInfoService>();
            var propSet = GeoDatabaseModule.ItemInfoService.CreateNativePropertySet();
            foreach (var item in System.Linq.Enumerable.Where(privileges, p => !p.IsReadOnly))
            {
                propSet.AddKeyValue(item.Name, item.Privilege);
            }

            // The task completes with the service's success flag and whatever error text it
            // reports.
            return QueuedTask.Run(() =>
            {
                string error;
                var result = iInfoService.SetSdeDatasetPrivileges(ref iiv, propSet, out error);
                return Tuple.Create(result, error);
            });
        }
    }
}
