/*
 * A value control whose string value is an ordered list of names, each normally of the form
 * "Name.Role", which it shows as two editable views of the same names. One view is per-role groups
 * kept in _roles; the other is a single flat list kept in _customOrderProps. setValueRaw reads the
 * incoming value and parameter XML through LocatorInfoXML to rebuild both views, and infers the
 * ordering mode from the string's punctuation. Each move command on an Item goes through its
 * owning ItemHandler, which reorders the list and calls refresh on the parent to write Value back
 * in the current mode's format. The two converters at the end turn the mode or a bool into a
 * Visibility.
 */
using System;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Collections.ObjectModel;
using ArcGIS.Core.Data;

namespace Geoprocessing.Controls
{
    /// <summary>
    /// Both views hold the same names, so a move in one view does not reorder the other; refresh
    /// reads only the view that the current mode selects.
    /// </summary>
    [ValueControlBase.gpControl("component/geocoding/geocRoleOrder.xaml")]
    internal class geocRoleOrder : ValueControlBase
    {
        /// <summary>
        /// Changed through ResultOrderingMode, which also calls refresh, or directly by
        /// setValueRaw, which only raises a notification.
        /// </summary>
        private geocOrderingMode _orderingMode;
        public RoleProps _selectedRole;
        public CustomOrderProps _customOrderProps;
        /// <summary>
        /// Holds the names allowed by the latest value or domain; it is rebuilt on each
        /// LocatorInfoXML call and used to drop items that are no longer listed.
        /// </summary>
        public HashSet<string> _loc_role_hset = new HashSet<string>();
        /// <summary>
        /// Groups are kept in rolePriorities order when new ones are inserted; roles missing from
        /// that table go after the known ones.
        /// </summary>
        public ObservableCollection<RoleProps> _roles = new ObservableCollection<RoleProps>();

        public geocRoleOrder()
          : base()
        {
            // The custom list needs the parent so that its moves can call refresh.
            _customOrderProps = new CustomOrderProps(this);
        }

        public int ResultOrderingMode
        {
            get
            {
                return (int)_orderingMode;
            }
            set
            {
                // The change is checked before assigning, so refresh runs only on a real mode
                // switch; the notification is raised every time.
                bool v = value != (int)_orderingMode;
                _orderingMode = (geocOrderingMode)value;

                if (v)
                {
                    refresh();
                }

                notify(() => ResultOrderingMode);
            }
        }


        public ObservableCollection<RoleProps> Roles
        {
            get
            {
                return _roles;
            }
            set
            {
                // Replacing the collection raises no notification, unlike SelectedRole.
                _roles = value;
            }
        }

        public RoleProps SelectedRole
        {
            get
            {
                return _selectedRole;
            }
            set
            {
                _selectedRole = value;
                notify(() => SelectedRole);
            }
        }

        public CustomOrderProps CustomOrder
        {
            get
            {
                return _customOrderProps;
            }
            set
            {
                _customOrderProps = value;
            }
        }


        /// <summary>
        /// Serializes the current view into Value. In RoleAndScore mode, groups [A.X, B.X] and
        /// [C.Y] give "(A.X,B.X),(C.Y)". In CustomOrder mode the flat list [A.X, C.Y, B.X] gives
        /// "A.X,C.Y,B.X". In LocatorOrder mode Value becomes the empty string.
        /// </summary>
        private void refresh()
        {
            string value = "";
            if (_orderingMode != geocOrderingMode.LocatorOrder)
            {
                if( _orderingMode == geocOrderingMode.RoleAndScore )
                {
                    bool first = true;
                    for(int i = 0; i < _roles.Count; ++i)
                    {
                        // Empty groups are skipped, so no "()" is written; the first flag, not i,
                        // decides whether a separating comma is needed.
                        if( _roles[i].LocatorRoleItems.Count > 0 )
                        {
                            if(!first)
                            {
                                value += ",";
                            }
                            first = false;
                            value += "(";
                            bool first_ = true;
                            for (int j = 0; j < _roles[i].LocatorRoleItems.Count; ++j)
                            {
                                if (!first_)
                                {
                                    value += ",";
                                }
                                first_ = false;
                                string v = _roles[i].LocatorRoleItems[j].ItemName;
                                value += v;
                            }
                            value += ")";
                        }
                    }
                }
                else if( _orderingMode == geocOrderingMode.CustomOrder )
                {
                    bool first = true;
                    for (int j = 0; j < _customOrderProps.LocatorRoleItems.Count; ++j)
                    {
                        if (!first)
                        {
                            value += ",";
                        }
                        first = false;
                        value += _customOrderProps.LocatorRoleItems[j].ItemName;
                    }
                }
            }

            Value = value;
        }
        /// <summary>
        /// Splits on commas, strips at most one leading "(" and one trailing ")" from each piece,
        /// and drops empty pieces, so group boundaries are lost: "(A.X,B.X),(C.Y)" gives A.X, B.X,
        /// C.Y, and "" gives an empty list.
        /// </summary>
        private List<string> ParseDomainFromValue(string value)
        {
            List<string> locators = new List<string>();

            string[] values = value.Split(',');
            for (int i = 0; i < values.Length; i++)
            {
                string v = values[i];
                if (v.Length == 0)
                {
                    continue;
                }
                if (v.Length > 0 && v[0] == '(')
                {
                    v = v.Substring(1);
                }
                if (v.Length > 0 && v[v.Length - 1] == ')')
                {
                    v = v.Substring(0, v.Length - 1);
                }
                locators.Add(v);
            }

            return locators;
        }

        /// <summary>
        /// Lower numbers sort earlier. The table is consulted only when a new role group is
        /// inserted, never to re-sort existing groups.
        /// </summary>
        public static Dictionary<string, int> rolePriorities = new Dictionary<string, int>()
        {
            {"PointAddress", 0},
            {"Parcel", 1},
            {"StreetAddress", 2},
            {"POI", 3},
            {"DistanceMarker", 4},
            {"DistanceRange", 5},
            {"Postal", 6},
            {"PostalExt", 7},
            {"PostalLocality", 8},
            {"Zone", 9},
            {"Block", 10},
            {"Sector", 11},
            {"Neighborhood", 12},
            {"District", 13},
            {"City", 14},
            {"MetroArea", 15},
            {"Subregion", 16},
            {"Region", 17},
            {"Territory", 18},
            {"Country", 19},
            {"Other", 20},
        };

        /// <summary>
        /// Rebuilds both views from the names in val or the parameter XML, and returns true when
        /// the caller should regenerate Value with refresh. With a string-list domain, the names
        /// come from val, or from every domain string when val yields none. Otherwise, with a
        /// choice key starting "$MB=", the names come from the value element, whose text is also
        /// copied into Value, and false is returned. Any exception is swallowed, leaving the views
        /// partly rebuilt and returning the flag as it stood.
        /// </summary>
        private bool LocatorInfoXML(string val, XElement valueXml)
        {
            bool selectFromValue = true;

            try
            {
                // Cleared first so that names from an earlier call cannot keep stale items alive.
                _loc_role_hset.Clear();
                XElement domain = valueXml?.Element("domain");
                IEnumerable<string> values = null;

                if (domain != null)
                {
                    XElement gp_string_domain = domain?.Element("GPStringListDomain");
                    XElement arr = gp_string_domain?.Element("TypeArray");
                    if (arr != null)
                    {
                        values = ParseDomainFromValue(val);
                        // An empty or blank value falls back to the whole domain, so every listed
                        // name is shown.
                        if (values.Count() == 0)
                        {
                            // The Select is lazy, so the XML elements are read again by each of
                            // the two foreach loops below.
                            values = arr.Elements("String").Select(it =>
                            {
                                return it.Value;
                            });
                        }
                    }
                }
                else
                {
                    XElement choice = valueXml?.Element("choice");
                    string key = choice?.Element("var")?.Attribute("key")?.Value;
                    if (key != null && key.StartsWith("$MB="))
                    {
                        XElement value = valueXml?.Element("value");
                        if (value != null)
                        {
                            values = ParseDomainFromValue(value.Value);
                            // Value is taken verbatim here, and selectFromValue is set to false so
                            // that setValueRaw does not overwrite it with refresh.
                            Value = value.Value;
                            selectFromValue = false;
                        }
                    }
                }

                // When neither source matched, the empty list makes the pruning below remove every
                // item and group.
                if (values == null)
                {
                    values = new List<string>();
                }

                // building locator name lists
                foreach(string item in values)
                {
                    _loc_role_hset.Add(item);
                }

                // removing unused locator names
                for (int i = 0; i < _roles.Count; ++i)
                {
                    for(int j = _roles[i].LocatorRoleItems.Count - 1; j >= 0; --j)
                    {
                        string n = _roles[i].LocatorRoleItems[j].ItemName;
                        if(!_loc_role_hset.Contains(n))
                        {
                            _roles[i].LocatorRoleItems.RemoveAt(j);
                            for(int k = j; k < _roles[i].LocatorRoleItems.Count; ++k)
                            {
                                _roles[i].LocatorRoleItems[k].ItemPosition -= 1;
                            }
                        }
                    }
                }
                // Groups emptied by pruning are removed; SelectedRole is cleared first so that it
                // never points at a removed group.
                for (int j = _roles.Count - 1; j >= 0; --j)
                {
                    if (_roles[j].LocatorRoleItems.Count == 0)
                    {
                        if (_roles[j] == SelectedRole)
                        {
                            SelectedRole = null;
                        }
                        _roles.RemoveAt(j);
                    }
                }
                // A fresh CustomOrderProps starts with a null list, because the ItemHandler field
                // has no initializer.
                if (_customOrderProps.LocatorRoleItems == null)
                {
                    _customOrderProps.LocatorRoleItems = new ObservableCollection<Item>();
                }
                for (int i = _customOrderProps.LocatorRoleItems.Count - 1; i >= 0; --i)
                {
                    string n = _customOrderProps.LocatorRoleItems[i].ItemName;
                    if (!_loc_role_hset.Contains(n))
                    {
                        _customOrderProps.LocatorRoleItems.RemoveAt(i);
                        for (int k = i; k < _customOrderProps.LocatorRoleItems.Count; ++k)
                        {
                            _customOrderProps.LocatorRoleItems[k].ItemPosition -= 1;
                        }
                    }
                }

                // filling locator lists
                foreach (string item in values)
                {
                    // "A.StreetAddress" gives ["A", "StreetAddress"]. A name with no dot is filed
                    // under role Other but keeps its own text, so "A" becomes item "A" in group
                    // Other. Names with more than one dot give more than two parts and are added
                    // to neither view.
                    string[] locator = item.Split('.');
                    // handling old style locator
                    if (locator.Length == 1)
                    {
                        locator = (item + ".Other").Split('.');
                    }
                    if (locator.Length == 2)
                    {
                        // getting role properties:
                        bool found = false;
                        // An existing group with this role gets the name appended at position
                        // Count, unless the group already contains it, so orders already in place
                        // survive repeated calls.
                        for(int i = 0; i < _roles.Count; ++i)
                        {
                            if(_roles[i].RoleName == locator[1])
                            {
                                found = true;
                                bool f = false;
                                for(int j = 0; j < _roles[i].LocatorRoleItems.Count; ++j)
                                {
                                    if(_roles[i].LocatorRoleItems[j].ItemName == item)
                                    {
                                        f = true;
                                        break;
                                    }
                                }
                                if(f)
                                {
                                    break;
                                }
                                _roles[i].LocatorRoleItems.Add(new Item(item, _roles[i].LocatorRoleItems.Count, _roles[i]));
                                break;
                            }
                        }
                        if (!found)
                        {
                            // need new role
                            // apply internal sorting
                            int insertPosition = -1;
                            // The new group goes before the first group that is unknown or has an
                            // equal or higher priority. With groups [StreetAddress(2), City(14)],
                            // Postal(6) is inserted at index 1: i=0 fails 2>=6, and i=1 passes
                            // 14>=6, giving [StreetAddress, Postal, City].
                            if (rolePriorities.ContainsKey(locator[1]))
                            {
                                for (int i = 0; i < _roles.Count; ++i)
                                {
                                    if(!rolePriorities.ContainsKey(_roles[i].RoleName))
                                    {
                                        insertPosition = i;
                                        break;
                                    }
                                    if (rolePriorities[_roles[i].RoleName] >= 
                                        rolePriorities[locator[1]])
                                    {
                                        insertPosition = i;
                                        break;
                                    }
                                }
                            }
                            // Still -1 when the role is not in the table or every existing group
                            // ranks before it, so the group is appended.
                            if(insertPosition == -1)
                            {
                                _roles.Add(new RoleProps(this));
                                insertPosition = Roles.Count - 1;
                            }
                            else
                            {
                                _roles.Insert(insertPosition, new RoleProps(this));
                            }
                            _roles[insertPosition].IsEnabled = true;
                            _roles[insertPosition].RoleName = locator[1];
                            _roles[insertPosition].LocatorRoleItems = new ObservableCollection<Item>();
                            _roles[insertPosition].LocatorRoleItems.Add(new Item(item, 0, _roles[insertPosition]));
                            // A new group starts at -1, so its only item becomes selected.
                            if (_roles[insertPosition].SelectedIndex == -1)
                            {
                                _roles[insertPosition].SelectedIndex = 0;
                            }
                        }

                        // inserting in the expert mode:
                        found = false;
                        // The flat list is deduplicated by full name, and new names are appended
                        // in the order they are read.
                        for (int j = 0; j < _customOrderProps.LocatorRoleItems.Count; ++j)
                        {
                            if (_customOrderProps.LocatorRoleItems[j].ItemName == item)
                            {
                                found = true;
                                break;
                            }
                        }
                        if(!found)
                        {
                            _customOrderProps.LocatorRoleItems.Add(new Item(item, _customOrderProps.LocatorRoleItems.Count, _customOrderProps));
                            if (_customOrderProps.SelectedIndex == -1)
                            {
                                _customOrderProps.SelectedIndex = 0;
                            }
                        }
                    }
                }

                // After a rebuild, falls back to the first group when nothing is selected or the
                // selection was removed.
                if (SelectedRole == null && _roles.Count > 0)
                {
                    SelectedRole = _roles[0];
                }
            }
            catch
            {

            }


            return selectFromValue;
        }

        private void Clear()
        {

        }

        /// <summary>
        /// The base call comes first and _valueXml is read afterwards. The mode is then inferred
        /// from val: any "(" gives RoleAndScore, as in "(A.X),(B.Y)"; otherwise any "." gives
        /// CustomOrder, as in "A.X,B.Y"; otherwise LocatorOrder, as for "". The field is set
        /// directly, so no refresh runs before the views are ready.
        /// </summary>
        public override void setValueRaw(string val)
        {
            base.setValueRaw(val);
            Clear();

            bool selectFromValue = LocatorInfoXML(val, _valueXml);
            
            geocOrderingMode impliedOrdering = geocOrderingMode.LocatorOrder;
            if(val.Contains('('))
            {
                impliedOrdering = geocOrderingMode.RoleAndScore;
            }
            else if(val.Contains('.'))
            {
                impliedOrdering = geocOrderingMode.CustomOrder;
            }
            if(_orderingMode != impliedOrdering)
            {
                _orderingMode = impliedOrdering;
                notify(() => ResultOrderingMode);
            }

            // The collections were changed in place, so these notifications make bindings re-read
            // them.
            notify(() => IsEnabled);
            notify(() => Roles);
            notify(() => CustomOrder);

            // Regenerates Value in the inferred mode's format, unless LocatorInfoXML already set
            // it verbatim.
            if (selectFromValue)
            {
                refresh();
            }
        }

        bool _isenabled;
        public bool IsEnabled
        {
            get
            {
                return _isenabled;
            }
            set
            {
                _isenabled = value;
            }
        }

        /// <summary>
        /// One group per distinct role name; LocatorInfoXML sets IsEnabled to true when it creates
        /// the group.
        /// </summary>
        internal class RoleProps : ItemHandler
        {
            public RoleProps(geocRoleOrder _parent) : base(_parent)
            {
            }
            public string RoleName { get; internal set; }
            public bool IsEnabled { get; internal set; }
        }

        /// <summary>
        /// The ordered item list and move logic shared by role groups and the flat list. Invariant:
        /// each Item.ItemPosition equals its index in LocatorRoleItems.
        /// </summary>
        internal class ItemHandler : ViewModelBase
        {
            public ItemHandler(geocRoleOrder _parent)
            {
                ParentControl = _parent;
            }

            public ObservableCollection<Item> _locatorRoleItems;
            public ObservableCollection<Item> LocatorRoleItems
            {
                get
                {
                    return _locatorRoleItems;
                }
                internal set
                {
                    base.SetProperty(ref _locatorRoleItems, value, () => LocatorRoleItems);
                }
            }

            public geocRoleOrder ParentControl { get; set; }

            /// <summary>
            /// -1 means nothing is selected; LocatorInfoXML sets it to 0 once the list gets its
            /// first item.
            /// </summary>
            public int _selectedIndex = -1;
            public int SelectedIndex
            {
                get
                {
                    return _selectedIndex;
                }
                set
                {
                    base.SetProperty<int>(ref _selectedIndex, value, () => SelectedIndex);
                }
            }

            /// <summary>
            /// With [A, B, C], moving C (position 2) removes index 2 and inserts at 1, giving [A,
            /// C, B]. B, now at index 2, goes from position 1 to 2, and C goes to 1. The selection
            /// follows C, and refresh rewrites Value.
            /// </summary>
            public void MoveItemUp(Item _item)
            {
                if (LocatorRoleItems.Count <= 1)
                    return;
                if (_item?.ItemPosition > 0)
                {
                    LocatorRoleItems.RemoveAt(_item.ItemPosition);
                    LocatorRoleItems.Insert(_item.ItemPosition - 1, _item);
                    // The item's position has not been updated yet, so this index holds the
                    // neighbour that was pushed down.
                    LocatorRoleItems[_item.ItemPosition].ItemPosition += 1;
                    _item.ItemPosition -= 1;
                    SelectedIndex = _item.ItemPosition;
                    ParentControl.refresh();
                }
            }
            /// <summary>
            /// Mirror of MoveItemUp: the item is reinserted one slot later, and the neighbour now
            /// at its old index has its position reduced by one.
            /// </summary>
            public void MoveItemDown(Item _item)
            {
                if (LocatorRoleItems.Count <= 1)
                    return;
                if (_item?.ItemPosition < LocatorRoleItems.Count - 1)
                {
                    LocatorRoleItems.RemoveAt(_item.ItemPosition);
                    LocatorRoleItems.Insert(_item.ItemPosition + 1, _item);
                    LocatorRoleItems[_item.ItemPosition].ItemPosition -= 1;
                    _item.ItemPosition += 1;
                    SelectedIndex = _item.ItemPosition;
                    ParentControl.refresh();
                }
            }

            /// <summary>
            /// Also false when the neighbour above shares the same part before the first dot. For
            /// example, "A.PointAddress" directly above "A.StreetAddress" blocks the move. A null
            /// item makes the lifted comparison false.
            /// </summary>
            public bool CanMoveItemUp(Item _item)
            {
                if (LocatorRoleItems.Count <= 1)
                    return false;
                if (_item?.ItemPosition > 0)
                {
                    if(_item != null)
                    {
                        if (ItemsHaveSameLocator(_item.ItemPosition, _item.ItemPosition - 1))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Mirror of CanMoveItemUp, checked against the neighbour below.
            /// </summary>
            public bool CanMoveItemDown(Item _item)
            {
                if (LocatorRoleItems.Count <= 1)
                    return false;
                if (_item?.ItemPosition < LocatorRoleItems.Count - 1)
                {
                    if (_item != null)
                    {
                        if (ItemsHaveSameLocator(_item.ItemPosition, _item.ItemPosition + 1))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Compares only the text before the first dot. "A.Postal" and "A.City" match; "A" and
            /// "A.City" do not, because a dotless name never matches. An out-of-range index also
            /// gives false.
            /// </summary>
            public bool ItemsHaveSameLocator(int lhs_item, int rhs_item)
            {
                if ((lhs_item < 0) || (lhs_item >= LocatorRoleItems.Count))
                {
                    return false;
                }
                if ((rhs_item < 0) || (rhs_item >= LocatorRoleItems.Count))
                {
                    return false;
                }

                string[] lhs = LocatorRoleItems[lhs_item].ItemName.Split('.');
                string[] rhs = LocatorRoleItems[rhs_item].ItemName.Split('.');

                if(lhs.Length < 2 || rhs.Length < 2)
                {
                    return false;
                }


                return lhs[0] == rhs[0];
            }
        }

        /// <summary>
        /// One name in a list, with its index and owning handler, so that its commands can act on
        /// that list.
        /// </summary>
        internal class Item : ViewModelBase
        {
            public Item(string _name, int _pos, ItemHandler _parent)
            {
                ItemName = _name;
                ItemPosition = _pos;
                Parent = _parent;
            }
            public string ItemName { get; set; }
            public int ItemPosition { get; set; }
            public ItemHandler Parent { get; set; }

            /// <summary>
            /// A new command is built on each read. Both commands delegate to the owning handler,
            /// which decides whether the move is allowed.
            /// </summary>
            public System.Windows.Input.ICommand MoveUpCmd
            {
                get
                {
                    return new RelayCommand(() => MoveItemUp(), () => CanMoveItemUp(), true, true);
                }
            }
            public System.Windows.Input.ICommand MoveDownCmd
            {
                get
                {
                    return new RelayCommand(() => MoveItemDown(), () => CanMoveItemDown(), true, true);
                }
            }
            /// <summary>
            /// An item without a handler ignores moves, and its commands report that they cannot
            /// run.
            /// </summary>
            private void MoveItemUp()
            {
                if (Parent == null)
                    return;
                Parent.MoveItemUp(this);
            }
            private void MoveItemDown()
            {
                if (Parent == null)
                    return;
                Parent.MoveItemDown(this);
            }
            private bool CanMoveItemUp()
            {
                if (Parent == null)
                    return false;
                return Parent.CanMoveItemUp(this);
            }
            private bool CanMoveItemDown()
            {
                if (Parent == null)
                    return false;
                return Parent.CanMoveItemDown(this);
            }
        }

        /// <summary>
        /// The flat list across all roles; it adds nothing to ItemHandler and exists as its own
        /// type for the binding.
        /// </summary>
        internal class CustomOrderProps : ItemHandler
        {
            public CustomOrderProps(geocRoleOrder _parent) : base(_parent)
            {
            }
        }
    }

    /// <summary>
    /// result ordering mode visibility converter
    /// </summary>
    internal class geocResultOrderingModeToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members
        /// <summary>
        /// Visible only when the bound mode equals the mode given as the converter parameter. Both
        /// are unboxed as geocOrderingMode, so a parameter such as a string throws
        /// InvalidCastException.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            geocOrderingMode orderingMode = (geocOrderingMode)value;
            geocOrderingMode expectedOrderingMode = (geocOrderingMode)parameter;
            if (orderingMode == expectedOrderingMode)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        /// <summary>
        /// The binding is one-way; converting back always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }


    /// <summary>
    /// boolean visibility converter
    /// </summary>
    internal class geocBooleanVisibleConverter : IValueConverter
    {
        #region IValueConverter Members
        /// <summary>
        /// true maps to Visible and false to Collapsed; Hidden is never produced.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool visible = (bool)value;
            if (visible)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        /// <summary>
        /// Only Visible maps back to true; Hidden and Collapsed both give false.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if((Visibility)value == Visibility.Visible)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
