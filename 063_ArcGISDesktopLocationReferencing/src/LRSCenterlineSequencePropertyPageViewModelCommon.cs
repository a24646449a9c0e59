/*
 * Holds the display state for a centerline sequence table's property page: the table name and a
 * fixed list of five label and field-name pairs. LoadLrsCenterlineSequenceProperties reads both
 * from the LRS on an LrsLayerInfo, passes each through GetUnqualifiedFieldName, and replaces the
 * list in one assignment. FatalError and ErrorText are set by the owning page when loading fails.
 * HelpCmd opens a help topic chosen by the current documentation preference.
 */
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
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
    public class LRSCenterlineSequencePropertyPageViewModelCommon : PropertyChangedBase
    {
        string _centerlineSequenceNameValue = ""; // centerline sequence table name
        /// <summary>
        /// Starts empty rather than null so a view bound before loading has a collection to show.
        /// </summary>
        ObservableCollection<NameValuePairViewModel> _lrsFields = new ObservableCollection<NameValuePairViewModel>();

        bool _fatalError;
        string _errorText = "";

        #region Constructor and Destructor

        public LRSCenterlineSequencePropertyPageViewModelCommon()
        {
        }

        ~LRSCenterlineSequencePropertyPageViewModelCommon()
        {
        }

        #endregion Constructor and Destructor

        #region Observable Properties

        public string CenterlineSequenceNameLabel
        {
            // Read from resources on each get; it has no backing field and raises no change
            // notice.
            get { return LRSNetworkPropertyPageViewRes.CenterlineSequenceNameLabel; }
        }

        public string CenterlineSequenceNameValue
        {
            get { return _centerlineSequenceNameValue; }
            private set
            {
                // The private setter limits changes to LoadLrsCenterlineSequenceProperties.
                SetProperty(ref _centerlineSequenceNameValue, value, () => CenterlineSequenceNameValue);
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

        public string LearnLRSCenterlineSequenceProperties
        {
            get { return LRSNetworkPropertyPageViewRes.LearnLRSCenterlineSequenceProperties; }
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
                // A new RelayCommand is built on every get after reading EditingSettings, so the
                // topic follows the documentation preference current at that moment: APR mode
                // picks the first topic, any other mode the second.
                return new EditingSettings().DocumentationPreferenceMode == DocumentationPreferenceModeEnum.APR ?
                    new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120002204"), true) :
                    new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120003618"), true);
            }
        }

        #endregion ICommands

        internal void LoadLrsCenterlineSequenceProperties(LrsLayerInfo lrsLayerInfo)
        {
            // A null info or LRS throws a plain Exception before any property is touched, so the
            // previous name and list stay as they were.
            if (lrsLayerInfo == null || lrsLayerInfo.Lrs == null)
                throw new Exception("LRSCenterlineSequencePropertyPageViewModel - Initialize failed - missing centerline sequence");

            var lrs = lrsLayerInfo.Lrs;

            // The table name itself goes through the same GetUnqualifiedFieldName helper used for
            // the field names, unlike the centerline page, which shows its class name as stored.
            CenterlineSequenceNameValue = lrs.CenterlineSequenceTableName.GetUnqualifiedFieldName();

            // Five entries in fixed order: centerline ID, route ID, from date, to date and network
            // ID, each read from the centerline sequence field names.
            var LRSFields = new ObservableCollection<NameValuePairViewModel>
            {
                new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.CenterlineIDLabel, lrs.FieldNames.CenterlineSequence.RoadwayId.GetUnqualifiedFieldName(),true),
                new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.RouteIDLabel, lrs.FieldNames.CenterlineSequence.RouteId.GetUnqualifiedFieldName(),true),
                new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.FromDateLabel, lrs.FieldNames.CenterlineSequence.FromDate.GetUnqualifiedFieldName(),true),
                new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.ToDateLabel, lrs.FieldNames.CenterlineSequence.ToDate.GetUnqualifiedFieldName(),true),
                new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.NetworkIdLabel, lrs.FieldNames.CenterlineSequence.NetworkId.GetUnqualifiedFieldName(),true)
            };

            // Assigned only after every field name is read, so an exception part way through
            // leaves the old list, though CenterlineSequenceNameValue has already been updated.
            LrsFields = LRSFields;
        }
    }
}
