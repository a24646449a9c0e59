/*
 * Holds the values that the big data connection wizard's pages share, as plain fields behind
 * get/set properties with no change notification of their own. The wizard model wraps this object
 * and adds notifications for the properties its pages bind to. Strings start empty rather than
 * null, and the dataset list starts as an empty collection, so readers can use them before any
 * page has written to them.
 */
using ArcGIS.Desktop.GeoProcessing.BDC.Pages;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.GeoProcessing.BDC
{
    internal class BDCWizardData
    {
        #region Private Fields
        private string _BDCDataOutputLocation = string.Empty;
        private string _BDCName = string.Empty;
        /// <summary>
        /// Static and shared by every instance; the connection tool call uses only index 0,
        /// "Folder", as the connection type.
        /// </summary>
        private static readonly string[] _BDCConnectionTypes = { "Folder", "HIVE", "HDFS", "Cloud" };
        private string _BDCDataSourceFolder = string.Empty;
        /// <summary>
        /// Kept as a string rather than a bool; it starts empty until a page assigns a value.
        /// </summary>
        private string _IsBDCGridVisible = string.Empty;
        private string _BDCConnectPageErrorMessage = string.Empty;
        private string _BDCGridErrorMessages = string.Empty;
        private string _BDCGridOperationErrorMessages = string.Empty;
        /// <summary>
        /// Geometry and time visibility start true and have no setters, so, as no code here assigns
        /// them, every instance reports true for both.
        /// </summary>
        private bool _BDCVisibleGeometry = true;
        private bool _BDCVisibleTime = true;
        private string _BDCFilePath = string.Empty;
        private string _CreatedFilePath = string.Empty;
        /// <summary>
        /// Starts as an empty collection so that Count checks work before discovery; the setter
        /// accepts any replacement, including null.
        /// </summary>
        private ObservableCollection<BDCDatasetProperties> _BDCDatasetsList = new ObservableCollection<BDCDatasetProperties>();
        #endregion Private Fields

        #region Public Properties

        public string BDCDataOutputLocation
        { 
            get { return _BDCDataOutputLocation;  }
            set
            {
                _BDCDataOutputLocation = value;
            }
        }
        public string BDCName
        { 
            get { return _BDCName; }
            set
            {
                _BDCName = value;
            }
        }
        public string[] BDCConnectionTypes { get { return _BDCConnectionTypes; } }
        public string BDCDataSourceFolder
        { 
            get { return _BDCDataSourceFolder; }
            set
            {
                _BDCDataSourceFolder = value;
            }
        }
        public bool BDCVisibleGeometry
        {
            get { return _BDCVisibleGeometry; }
        }
        public bool BDCVisibleTime
        {
            get { return _BDCVisibleTime; }
        }
        public string BDCFilePath
        {
            get { return _BDCFilePath; }
            set
            {
                _BDCFilePath = value;
            }
        }
        public string CreatedFilePath
        {
            get { return _CreatedFilePath; }
            set
            {
                _CreatedFilePath = value;
            }
        }
        public string IsBDCGridVisible
        {
            get { return _IsBDCGridVisible; }
            set
            {
                _IsBDCGridVisible = value;
            }
        }
        public string BDCConnectPageErrorMessage
        {
            get { return _BDCConnectPageErrorMessage; }
            set
            {
                _BDCConnectPageErrorMessage = value;
            }
        }
        public string BDCGridErrorMessages
        {
            get { return _BDCGridErrorMessages; }
            set
            {
                _BDCGridErrorMessages = value;
            }
        }
        public string BDCGridOperationErrorMessages
        {
            get { return _BDCGridOperationErrorMessages; }
            set
            {
                _BDCGridOperationErrorMessages = value;
            }
        }

        internal ObservableCollection<BDCDatasetProperties> BDCDatasetsList
        {
            get { return _BDCDatasetsList; }
            set
            {
                _BDCDatasetsList = value;
            }
        }
        #endregion Public Properties
    }
}
