/*
 * Holds one grantee (a name, a numeric kind and whether a prefix is needed) for data binding, and
 * raises change notifications through SetProperty when these values are set. The constructor fixes
 * a prefix once, and FullName joins it to the current name. TypeString turns the numeric kind into
 * a display string from the resources.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase
{
    internal class GranteeViewModel : ViewModelBase
    {
        #region private variables
        /// <summary>
        /// Readonly and set only in the constructor, so later changes to Type or RequiresPrefix do
        /// not change FullName's prefix.
        /// </summary>
        private readonly string _prefix = string.Empty;
        private string _name;
        private int _type;
        private bool _requiresPrefix;
        private bool _selected;
        #endregion

        #region public properties
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, () => Name); }
        }

        /// <summary>
        /// Example: name "editors", type 1 and requiresPrefix true give "ROLE editors"; the same
        /// name with type 0, or with requiresPrefix false, gives "editors".
        /// </summary>
        public string FullName => _prefix + _name;

        public int Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, () => Type); }
        }

        public string TypeString
        {
            get
            {
                // Kinds 0 to 3 have their own strings; every other value, negative ones included,
                // falls to the unknown string.
                switch (_type)
                {
                    case 0:
                        return Resources.UserPrivilege;
                    case 1:
                        return Resources.RolePrivilege;
                    case 2:
                        return Resources.GroupPrivilege;
                    case 3:
                        return Resources.PublicPrivilege;
                    default:
                        return Resources.UnknownPrivilege;
                }
            }
        }

        public bool RequiresPrefix
        {
            get { return _requiresPrefix; }
            set { SetProperty(ref _requiresPrefix, value, () => RequiresPrefix); }
        }

        public bool Selected
        {
            get { return _selected; }
            set { SetProperty(ref _selected, value, () => Selected); }
        }
        #endregion

        #region Constructors
        public GranteeViewModel(string name, int type, bool requiresPrefix)
        {
            _name = name;
            _type = type;
            _requiresPrefix = requiresPrefix;

            // The fields above are assigned directly, so building the object raises no change
            // notifications. Only kinds 1 and 2 get a prefix; any other kind keeps the empty one.
            if (!requiresPrefix)
                return;

            switch (type)
            {
                case 1:
                    _prefix = @"ROLE ";
                    break;
                case 2:
                    _prefix = @"GROUP ";
                    break;
            }
        }
        #endregion
    }
}
