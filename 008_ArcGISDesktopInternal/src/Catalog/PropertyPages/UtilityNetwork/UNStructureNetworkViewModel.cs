/*
 * Holds the display state of one structure network for a utility network property page, so a view
 * can bind to it. The text properties raise change notification through SetProperty. The
 * collections are exposed get-only and are set once by a constructor, and the full constructor
 * keeps the caller's collection references. Changing ShowDefaults walks the junction, line,
 * boundary and edge object items. Turning it on replaces blank fields with default labels from the
 * resources, and turning it off clears those labels back to blank. The walk runs only when the
 * flag's value actually changes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.UtilityNetwork
{
    internal class UNStructureNetworkViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts every collection empty so that bindings and OnToggleShowDefaults can enumerate
        /// them without null checks. Names and aliases keep their empty field initializers.
        /// </summary>
        public UNStructureNetworkViewModel()
        {
            _domainGenerals = new ObservableCollection<NameValuePairViewModel>();
            _junctionClass = new ObservableCollection<UNNetworkSourceViewModel>();
            _lineClass = new ObservableCollection<UNNetworkSourceViewModel>();
            _boundaryClass = new ObservableCollection<UNNetworkSourceViewModel>();
            _junctionObjectClass = new ObservableCollection<UNNetworkSourceViewModel>();
            _edgeObjectClass = new ObservableCollection<UNNetworkSourceViewModel>();
        }

        /// <summary>
        /// Each collection argument is stored by reference, so later edits through either the
        /// caller or this object are seen by both. A null collection leaves its getter returning
        /// null, and OnToggleShowDefaults would then throw when it enumerates it. CreationTime and
        /// ReleaseNumber are not set here and stay empty until their setters run.
        /// </summary>
        public UNStructureNetworkViewModel(string structureNetworkName,
            ObservableCollection<NameValuePairViewModel> domainGenerals,
            bool isUN4OrLater, string junctionClassAliasName,
            ObservableCollection<UNNetworkSourceViewModel> junctionClass, string lineClassAliasName, ObservableCollection<UNNetworkSourceViewModel> lineClass,
            string boundaryClassAliasName, ObservableCollection<UNNetworkSourceViewModel> boundaryClass,
            string junctionObjectClassAliasName, ObservableCollection<UNNetworkSourceViewModel> junctionObjectClass,
            string edgeObjectClassAliasName, ObservableCollection<UNNetworkSourceViewModel> edgeObjectClass, bool IsValid = true)
        {
            _structureNetworkName = structureNetworkName;
            _domainGenerals = domainGenerals;
            _isUN4OrLater = isUN4OrLater;

            _junctionClassAliasName = junctionClassAliasName;
            _junctionClass = junctionClass;

            _lineClassAliasName = lineClassAliasName;
            _lineClass = lineClass;

            _boundaryClassAliasName = boundaryClassAliasName;
            _boundaryClass = boundaryClass;

            _junctionObjectClassAliasName = junctionObjectClassAliasName;
            _junctionObjectClass = junctionObjectClass;

            _edgeObjectClassAliasName = edgeObjectClassAliasName;
            _edgeObjectClass = edgeObjectClass;
        }

        ~UNStructureNetworkViewModel()
        { }

        #region Tracked Field Accessors

        /// <summary>
        /// Each setter goes through SetProperty, which assigns the field and raises PropertyChanged
        /// only when the new value differs from the stored one.
        /// </summary>
        public string StructureNetworkName
        {
            get { return _structureNetworkName; }
            set { SetProperty(ref _structureNetworkName, value, () => StructureNetworkName); }
        }

        public string CreationTime
        {
            get { return _creationTime; }
            set { SetProperty(ref _creationTime, value, () => CreationTime); }
        }

        public string ReleaseNumber
        {
            get { return _releaseNumber; }
            set { SetProperty(ref _releaseNumber, value, () => ReleaseNumber); }
        }

        public string JunctionClassAliasName
        {
            get { return _junctionClassAliasName; }
            set { SetProperty(ref _junctionClassAliasName, value, () => JunctionClassAliasName); }
        }

        public string LineClassAliasName
        {
            get { return _lineClassAliasName; }
            set { SetProperty(ref _lineClassAliasName, value, () => LineClassAliasName); }
        }

        public string BoundaryClassAliasName
        {
            get { return _boundaryClassAliasName; }
            set { SetProperty(ref _boundaryClassAliasName, value, () => BoundaryClassAliasName); }
        }

        public string JunctionObjectClassAliasName
        {
            get { return _junctionObjectClassAliasName; }
            set { SetProperty(ref _junctionObjectClassAliasName, value, () => JunctionObjectClassAliasName); }
        }

        public string EdgeObjectClassAliasName
        {
            get { return _edgeObjectClassAliasName; }
            set { SetProperty(ref _edgeObjectClassAliasName, value, () => EdgeObjectClassAliasName); }
        }

        /// <summary>
        /// SetProperty returns true only on a real change, and it assigns the field before
        /// returning. OnToggleShowDefaults therefore reads the new value. Setting true when it is
        /// already true leaves every item untouched.
        /// </summary>
        public bool ShowDefaults
        {
            get { return _showDefaults; }
            set
            {
                if (SetProperty(ref _showDefaults, value, () => ShowDefaults))
                {
                    OnToggleShowDefaults();
                }
            }
        }

        public bool IsUN4OrLater
        {
            get { return _isUN4OrLater; }
            set { SetProperty(ref _isUN4OrLater, value, () => IsUN4OrLater); }
        }

        /// <summary>
        /// There are no setters, so the collection instances never change after construction. A
        /// view binds once and then follows item adds and removes through the ObservableCollection
        /// notifications.
        /// </summary>
        public ObservableCollection<NameValuePairViewModel> DomainGenerals
        {
            get { return _domainGenerals; }
        }

        public ObservableCollection<UNNetworkSourceViewModel> JunctionClass
        {
            get { return _junctionClass; }
        }

        public ObservableCollection<UNNetworkSourceViewModel> LineClass
        {
            get { return _lineClass; }
        }

        public ObservableCollection<UNNetworkSourceViewModel> BoundaryClass
        {
            get { return _boundaryClass; }
        }

        public ObservableCollection<UNNetworkSourceViewModel> JunctionObjectClass
        {
            get { return _junctionObjectClass; }
        }

        public ObservableCollection<UNNetworkSourceViewModel> EdgeObjectClass
        {
            get { return _edgeObjectClass; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Rewrites item fields in place according to the current ShowDefaults. When it is true,
        /// fields exactly equal to string.Empty get a default label. When it is false, fields
        /// exactly equal to that label go back to string.Empty. A null field matches neither test,
        /// so it is left as it is in both directions.
        /// </summary>
        private void OnToggleShowDefaults()
        {
            // Junction items, like boundary items, use three fields: association role, category
            // and terminal configuration.
            foreach (var item in JunctionClass)
            {
                if (ShowDefaults)
                {
                    if (item.AssociationRoleType == string.Empty)
                        item.AssociationRoleType = BaseNetworkPropertiesViewRes.None;
                    if (item.Category == string.Empty)
                        item.Category = BaseNetworkPropertiesViewRes.None;
                    // A blank terminal configuration is shown as the single-terminal label, while
                    // a blank role or category is shown as None.
                    if (item.TerminalConfigurationName == string.Empty)
                        item.TerminalConfigurationName = BaseNetworkPropertiesViewRes.SingleTerminal;
                }
                else
                {
                    // The code cannot tell a filled-in default from a real value. A category whose
                    // text already equalled the None label before defaults were shown is also
                    // cleared to blank here.
                    if (item.AssociationRoleType == BaseNetworkPropertiesViewRes.None)
                        item.AssociationRoleType = string.Empty;
                    if (item.Category == BaseNetworkPropertiesViewRes.None)
                        item.Category = string.Empty;
                    if (item.TerminalConfigurationName == BaseNetworkPropertiesViewRes.SingleTerminal)
                        item.TerminalConfigurationName = string.Empty;
                }
            }

            // Line items, like edge object items, use connectivity policy, split policy,
            // association role and category, and have no terminal configuration.
            foreach (var item in LineClass)
            {
                if (ShowDefaults)
                {
                    if (item.NetworkEdgeConnectivityPolicy == string.Empty)
                        item.NetworkEdgeConnectivityPolicy = BaseNetworkPropertiesViewRes.EndVertex;
                    // The split policy test reads AssociationRoleType before the next statement
                    // rewrites it. For example, with role Container and split "", split becomes
                    // DoNotSplitContent. With role "" and split "", split stays "" because a blank
                    // role is not Container, and the role then becomes None.
                    if (item.SplitPolicy == string.Empty && item.AssociationRoleType == BaseNetworkPropertiesViewRes.Container)
                        item.SplitPolicy = BaseNetworkPropertiesViewRes.DoNotSplitContent;
                    if (item.AssociationRoleType == string.Empty)
                        item.AssociationRoleType = BaseNetworkPropertiesViewRes.None;
                    if (item.Category == string.Empty)
                        item.Category = BaseNetworkPropertiesViewRes.None;
                }
                else
                {
                    // Reverting the end-vertex label clears every policy that equals it, including
                    // one that held that value before defaults were shown.
                    if (item.NetworkEdgeConnectivityPolicy == BaseNetworkPropertiesViewRes.EndVertex)
                        item.NetworkEdgeConnectivityPolicy = string.Empty;
                    // The split label is cleared only when the role is Container, so a
                    // DoNotSplitContent split on a non-container item is kept. The role is checked
                    // before the next statement can change it, but a None role is never Container,
                    // so this order does not change the outcome.
                    if (item.SplitPolicy == BaseNetworkPropertiesViewRes.DoNotSplitContent && item.AssociationRoleType == BaseNetworkPropertiesViewRes.Container)
                        item.SplitPolicy = string.Empty;
                    if (item.AssociationRoleType == BaseNetworkPropertiesViewRes.None)
                        item.AssociationRoleType = string.Empty;
                    if (item.Category == BaseNetworkPropertiesViewRes.None)
                        item.Category = string.Empty;
                }
            }

            // Boundary items follow the same fill and clear rules as junction items.
            foreach (var item in BoundaryClass)
            {
                if (ShowDefaults)
                {
                    if (item.AssociationRoleType == string.Empty)
                        item.AssociationRoleType = BaseNetworkPropertiesViewRes.None;
                    if (item.Category == string.Empty)
                        item.Category = BaseNetworkPropertiesViewRes.None;
                    if (item.TerminalConfigurationName == string.Empty)
                        item.TerminalConfigurationName = BaseNetworkPropertiesViewRes.SingleTerminal;
                }
                else
                {
                    if (item.AssociationRoleType == BaseNetworkPropertiesViewRes.None)
                        item.AssociationRoleType = string.Empty;
                    if (item.Category == BaseNetworkPropertiesViewRes.None)
                        item.Category = string.Empty;
                    if (item.TerminalConfigurationName == BaseNetworkPropertiesViewRes.SingleTerminal)
                        item.TerminalConfigurationName = string.Empty;
                }
            }

            // Edge object items follow the same fill and clear rules as line items, including the
            // Container condition on split policy.
            foreach (var item in EdgeObjectClass)
            {
                if (ShowDefaults)
                {
                    if (item.NetworkEdgeConnectivityPolicy == string.Empty)
                        item.NetworkEdgeConnectivityPolicy = BaseNetworkPropertiesViewRes.EndVertex;
                    if (item.SplitPolicy == string.Empty && item.AssociationRoleType == BaseNetworkPropertiesViewRes.Container)
                        item.SplitPolicy = BaseNetworkPropertiesViewRes.DoNotSplitContent;
                    if (item.AssociationRoleType == string.Empty)
                        item.AssociationRoleType = BaseNetworkPropertiesViewRes.None;
                    if (item.Category == string.Empty)
                        item.Category = BaseNetworkPropertiesViewRes.None;
                }
                else
                {
                    if (item.NetworkEdgeConnectivityPolicy == BaseNetworkPropertiesViewRes.EndVertex)
                        item.NetworkEdgeConnectivityPolicy = string.Empty;
                    if (item.SplitPolicy == BaseNetworkPropertiesViewRes.DoNotSplitContent && item.AssociationRoleType == BaseNetworkPropertiesViewRes.Container)
                        item.SplitPolicy = string.Empty;
                    if (item.AssociationRoleType == BaseNetworkPropertiesViewRes.None)
                        item.AssociationRoleType = string.Empty;
                    if (item.Category == BaseNetworkPropertiesViewRes.None)
                        item.Category = string.Empty;
                }
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// The text fields start empty, so bound text shows blank rather than null until a value is
        /// set.
        /// </summary>
        private string _structureNetworkName = string.Empty;
        private string _creationTime = string.Empty;
        private string _releaseNumber = string.Empty;

        private string _junctionClassAliasName = string.Empty;
        private string _lineClassAliasName = string.Empty;
        private string _boundaryClassAliasName = string.Empty;
        private string _junctionObjectClassAliasName = string.Empty;
        private string _edgeObjectClassAliasName = string.Empty;

        /// <summary>
        /// The field defaults to false, so items keep whatever form the caller supplied until
        /// ShowDefaults first becomes true.
        /// </summary>
        private bool _showDefaults;
        private bool _isUN4OrLater;
        private ObservableCollection<NameValuePairViewModel> _domainGenerals;

        /// <summary>
        /// Each collection is assigned only by a constructor. The parameterless one creates fresh
        /// empty collections, and the other stores the caller's instances.
        /// </summary>
        private ObservableCollection<UNNetworkSourceViewModel> _junctionClass;
        private ObservableCollection<UNNetworkSourceViewModel> _lineClass;
        private ObservableCollection<UNNetworkSourceViewModel> _boundaryClass;
        private ObservableCollection<UNNetworkSourceViewModel> _junctionObjectClass;
        private ObservableCollection<UNNetworkSourceViewModel> _edgeObjectClass;
        #endregion

    }
}
