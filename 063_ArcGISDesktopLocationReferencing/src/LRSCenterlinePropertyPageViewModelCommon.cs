/*
 * Holds the display state for a centerline feature class's property page: its name and three lists
 * of label and field-name pairs. LoadLrsCenterlineProperties fills the main list on every
 * successful load and the other two only when their source exists. It reads the LRS attached to an
 * LrsLayerInfo, passes each field name through GetUnqualifiedFieldName, builds replacement
 * collections and assigns each one whole through its private setter. The ShowUtilityNetworkFields
 * and ShowAddressFields flags gate the two optional lists, while FatalError and ErrorText are set
 * from outside to swap the fields for an error notice. HelpCmd opens a help topic chosen by the
 * current documentation preference.
 */
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.DataSources;
using ArcGIS.Desktop.LocationReferencing.Models;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace ArcGIS.Desktop.LocationReferencing
{
    public class LRSCenterlinePropertyPageViewModelCommon : PropertyChangedBase
    {
        string _centerlineNameValue = ""; // centerline FC name
        /// <summary>
        /// All three lists start empty rather than null, so a view bound before
        /// LoadLrsCenterlineProperties runs still has a collection to show.
        /// </summary>
        ObservableCollection<NameValuePairViewModel> _lrsFields = new ObservableCollection<NameValuePairViewModel>();
        /// <summary>
        /// Starts false; LoadLrsCenterlineProperties only ever sets it to true, and only when the
        /// centerline is a utility network class.
        /// </summary>
        bool _showUtilityNetworkFields;
        ObservableCollection<NameValuePairViewModel> _utilityNetworkFields = new ObservableCollection<NameValuePairViewModel>();
        /// <summary>
        /// Starts false and is set to true only when the layer info carries an address class.
        /// </summary>
        bool _showAddressFields;
        ObservableCollection<NameValuePairViewModel> _addressFields = new ObservableCollection<NameValuePairViewModel>();

        bool _fatalError;
        string _errorText = "";

        #region Constructor and Destructor

        public LRSCenterlinePropertyPageViewModelCommon()
        {
        }

        ~LRSCenterlinePropertyPageViewModelCommon()
        {
        }

        #endregion Constructor and Destructor

        #region Observable Properties

        public string CenterlineNameLabel
        {
            // Read from the resource class on every get; with no backing field it never raises a
            // change notice.
            get { return LRSNetworkPropertyPageViewRes.CenterlineNameLabel; }
        }

        public string CenterlineNameValue
        {
            get { return _centerlineNameValue; }
            private set
            {
                // The setter is private, so only LoadLrsCenterlineProperties changes the name;
                // SetProperty stores it and raises the change notice for this property.
                SetProperty(ref _centerlineNameValue, value, () => CenterlineNameValue);
            }
        }

        public ObservableCollection<NameValuePairViewModel> LrsFields
        {
            get { return _lrsFields; }
            private set
            {
                SetProperty(ref _lrsFields, value, () => LrsFields);
            }
        }

        public ObservableCollection<NameValuePairViewModel> UtilityNetworkFields
        {
            get { return _utilityNetworkFields; }
            private set
            {
                SetProperty(ref _utilityNetworkFields, value, () => UtilityNetworkFields);
            }
        }

        public bool ShowUtilityNetworkFields
        {
            get { return _showUtilityNetworkFields; }
            set
            {
                // Compares before assigning, so setting the same value again raises no change
                // notice.
                if (_showUtilityNetworkFields != value)
                {
                    _showUtilityNetworkFields = value;
                    NotifyPropertyChanged(nameof(ShowUtilityNetworkFields));
                }
            }
        }

        public ObservableCollection<NameValuePairViewModel> AddressFields
        {
            get { return _addressFields; }
            private set
            {
                SetProperty(ref _addressFields, value, () => AddressFields);
            }
        }

        public bool ShowAddressFields
        {
            get { return _showAddressFields; }
            set
            {
                if (_showAddressFields != value)
                {
                    _showAddressFields = value;
                    NotifyPropertyChanged(nameof(ShowAddressFields));
                }
            }
        }

        public string LearnLRSCenterlineProperties
        {
            get { return LRSNetworkPropertyPageViewRes.LearnLRSCenterlinePropteries; }
        }

        //this will determine whether we want to hide the fields and show the error notification
        public bool FatalError
        {
            get { return _fatalError; }
            set
            {
                SetProperty(ref _fatalError, value, () => FatalError);
            }
        }

        public string ErrorText
        {
            get { return _errorText; }
            set
            {
                SetProperty(ref _errorText, value, () => ErrorText);
            }
        }

        #endregion Observable Properties

        #region ICommands

        public ICommand HelpCmd
        {
            get
            {
                // Builds a fresh RelayCommand on every get and reads EditingSettings each time, so
                // the topic follows the documentation preference in force when the binding reads
                // the property: APR mode picks the first topic, any other mode the second.
                return new EditingSettings().DocumentationPreferenceMode == DocumentationPreferenceModeEnum.APR ?
                    new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120002202"), true) :
                    new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120003617"), true);
            }
        }

        #endregion ICommands

        internal void LoadLrsCenterlineProperties(LrsLayerInfo lrsLayerInfo)
        {
            // A null info or a null LRS throws a plain Exception before anything is assigned, so
            // the page keeps its earlier values; the message text is fixed and does not name the
            // layer.
            if (lrsLayerInfo == null || lrsLayerInfo.Lrs == null)
                throw new Exception("LRSCenterlinePropertyPageViewModel - Initialize failed - missing centerline");

            var lrs = lrsLayerInfo.Lrs;

            // Taken as stored and not passed through GetUnqualifiedFieldName, unlike the field
            // names below.
            CenterlineNameValue = lrs.CenterlineFCName;

            UtilityNetworkClass utilityNetworkClass = null;

            // The utility network class is fetched only when the centerline is one; otherwise it
            // stays null, the block below is skipped, and UtilityNetworkFields and its flag keep
            // whatever they held.
            if (lrs.IsCenterlineUtilityNetworkClass())
            {
                utilityNetworkClass = lrs.GetCenterlineUtilityNetworkClass();
            }

            // Exactly one entry: the centerline ID label paired with the roadway ID field name.
            var tempLrsFields = new ObservableCollection<NameValuePairViewModel>
            {
                new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.CenterlineIDLabel, lrs.FieldNames.Centerline.RoadwayId.GetUnqualifiedFieldName(), true)
            };

            if (utilityNetworkClass != null)
            {
                var tempUtilityNetworkFields = new ObservableCollection<NameValuePairViewModel>
                {
                    new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.RouteIDLabel, utilityNetworkClass.RouteIdFieldName.GetUnqualifiedFieldName(),true),
                    new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.FromMeasureLabel, utilityNetworkClass.FromMeasureFieldName.GetUnqualifiedFieldName(),true),
                    new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.ToMeasureLabel, utilityNetworkClass.ToMeasureFieldName.GetUnqualifiedFieldName(),true)
                };
                // The list is replaced before the flag turns true, so anything reacting to the
                // flag change finds the route ID, from measure and to measure entries already in
                // place.
                UtilityNetworkFields = tempUtilityNetworkFields;
                ShowUtilityNetworkFields = true;
            }

            // Assigned after the utility network block, so a throw while reading those field names
            // leaves the old LrsFields in place even though CenterlineNameValue has already
            // changed.
            LrsFields = tempLrsFields;

            // Address entries depend on the layer info's own AddressClass, not on the LRS; when it
            // is null the address list and flag stay as they were.
            if (lrsLayerInfo.AddressClass != null)
            {
                // Five entries in fixed order: left from, left to, right from, right to, then road
                // name.
                var addressFields = new ObservableCollection<NameValuePairViewModel>
                {
                    new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.LeftFromAddressLabel, lrsLayerInfo.AddressClass.LeftFromFieldName.GetUnqualifiedFieldName(), true),
                    new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.LeftToAddressLabel, lrsLayerInfo.AddressClass.LeftToFieldName.GetUnqualifiedFieldName(), true),
                    new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.RightFromAddressLabel, lrsLayerInfo.AddressClass.RightFromFieldName.GetUnqualifiedFieldName(), true),
                    new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.RightToAddressLabel, lrsLayerInfo.AddressClass.RightToFieldName.GetUnqualifiedFieldName(), true),
                    new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.RoadNameLabel, lrsLayerInfo.AddressClass.RoadNameFieldName.GetUnqualifiedFieldName(), true)
                };
                AddressFields = addressFields;
                ShowAddressFields = true;
            }
        }
    }
}
