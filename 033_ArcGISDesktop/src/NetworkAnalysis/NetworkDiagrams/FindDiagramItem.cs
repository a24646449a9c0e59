using System;
using System.Globalization;

using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
    /// <summary>
    /// FindDiagramItem is a wrapper class for a diagram (NetworkDiagramInfo). 
    /// It handles the direct data binding with FindDiagram's DataGrid PropertiesGrid
    /// and WPF's Mvvm (model-view-viewmodel) architecture.
    /// </summary>
    internal class FindDiagramItem : ViewModelBase
    {
        private string _diagramIdentifier = string.Empty;
        private string _name = string.Empty;
        private string _templateName = string.Empty;
        private string _diagramTags = string.Empty;
        private string _accessRight = string.Empty;
        private string _creator = string.Empty;
        private string _lastUpdatedBy = string.Empty;
        private string _creationDate = string.Empty;
        private DateTime _creationDateTime;
        private string _lastUpdateDate = string.Empty;
        private DateTime _lastUpdateDateTime;
        private bool _isChecked;
        private bool _isSelected;
        private bool _showCheckbox;
        private bool _isDeleted;
        private NetworkDiagramAccessType _access;
        private DiagramLayerConsistencyState _consistencyState;
        private esriDiagramType _diagramType;
               
        /// <summary>
        /// FindDiagramItem constructor required when initializing a new item on the NewItemPlaceholder row of the DataGrid.
        /// </summary>
        public FindDiagramItem()
        {
        }

        /// <summary>
        /// Create a FindDiagramItem from a ServiceContracts.DGDiagram. The access type is decorated
        /// with a display string (AccessRight).
        /// </summary>
        /// <param name="dgDiagram">The diagram record to wrap.</param>
        public FindDiagramItem(ServiceContracts.DGDiagram dgDiagram)
        {
            // The identifier is the connection string, a 0x10 control character, then the diagram
            // identifier, so two records with the same diagram identifier in different workspaces
            // stay distinct. Code that splits this string must use the same delimiter.
            _diagramIdentifier = dgDiagram.connectionString;
            _diagramIdentifier += '\u0010'; // match the control character (delimiter) used in NetworkDiagramsManager (C++) for diagram string identifier
            _diagramIdentifier += dgDiagram.diagramIdentifier;
            
            _name = dgDiagram.name;
            _templateName = dgDiagram.templateName;
            _diagramTags = dgDiagram.diagramTags;
            _creator = dgDiagram.creator;
            _lastUpdatedBy = dgDiagram.lastUpdatedBy;

            // Dates come in as invariant-culture strings. A null, blank or unparsable value
            // becomes DateTime.MinValue, so such rows sort before every real date instead of
            // throwing.
            _creationDateTime = ConvertDateCulture(dgDiagram.creationDate);
            _lastUpdateDateTime = ConvertDateCulture(dgDiagram.lastUpdateDate);
            
            var curCultureInfo = CultureInfo.CurrentCulture; // must match the date format in NetDgDataManager.cpp (FindPrepare())

            // The display strings are built from the parsed DateTime in the current culture.
            // Sorting uses CreationDateTime and LastUpdateDateTime, because text order of a
            // culture-formatted date is not chronological.
            _creationDate = _creationDateTime.ToString(curCultureInfo);
            _lastUpdateDate = _lastUpdateDateTime.ToString(curCultureInfo);

            // These are plain casts from the record's integers, so an out-of-range value is kept
            // as an unnamed enum value rather than rejected.
            _access = (NetworkDiagramAccessType)dgDiagram.access;
            _consistencyState = (DiagramLayerConsistencyState)dgDiagram.consistencyState;
            _diagramType = (esriDiagramType)dgDiagram.diagramType;
            // Any access value other than private or protected, including unknown ones, is shown
            // as public.
            switch (_access)
            {
                case NetworkDiagramAccessType.PrivateAccess:
                    _accessRight = FindDiagramsViewRes.PrivateAccess;
                    break;
                case NetworkDiagramAccessType.ProtectedAccess:
                    _accessRight = FindDiagramsViewRes.ProtectedAccess;
                    break;
                default:
                    _accessRight = FindDiagramsViewRes.PublicAccess;
                    break;
            }
            // A new row starts unselected with its checkbox hidden, so IsSelected, IsChecked and
            // ShowCheckbox start out in agreement.
            _isChecked = false;
            _isSelected = false;
            _showCheckbox = false;
        }

        #region Binding Property

        /// <summary>
        /// Datetime object for sorting by date 
        /// </summary>
        public DateTime CreationDateTime
        {
            get { return _creationDateTime; }
            set
            {
                SetProperty(ref _creationDateTime, value, () => CreationDateTime);
            }
        }

        /// <summary>
        /// Datetime object for sorting by date 
        /// </summary>
        public DateTime LastUpdateDateTime
        {
            get { return _lastUpdateDateTime; }
            set
            {
                SetProperty(ref _lastUpdateDateTime, value, () => LastUpdateDateTime);
            }
        }

        /// <summary>
        /// Diagram identifier binding property (connection string and diagram identifier)
        /// </summary>
        public string DiagramIdentifier
        {
            get
            {
                return _diagramIdentifier;
            }
            set
            {
                SetProperty(ref _diagramIdentifier, value, () => DiagramIdentifier);
            }
        }

        /// <summary>
        /// Name property binding
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
               SetProperty(ref _name, value, () => Name);
            }
        }

        /// <summary>
        /// DiagramTags property binding
        /// </summary>
        public string DiagramTags
        {
            get
            {
                return _diagramTags;
            }
            set
            {
                SetProperty(ref _diagramTags, value, () => DiagramTags);
            }
        }

        /// <summary>
        /// TemplateName property binding
        /// </summary>
        public string TemplateName
        {
            get
            {
                return _templateName;
            }
            set
            {
                SetProperty(ref _templateName, value, () => TemplateName);
            }
        }

        /// <summary>
        /// Access Rights property binding
        /// </summary>
        public string AccessRight
        {
            get
            {
                return _accessRight;
            }
            set
            {
                SetProperty(ref _accessRight, value, () => AccessRight);
            }
        }

        /// <summary>
        /// Creator Property binding
        /// </summary>
        public string Creator
        {
            get
            {
                return _creator;
            }
            set
            {
                SetProperty(ref _creator, value, () => Creator);
            }
        }

        /// <summary>
        /// Creation Date property binding
        /// </summary>
        public string CreationDate
        {
            get
            {
                return _creationDate;
            }
            set
            {
                SetProperty(ref _creationDate, value, () => CreationDate);
            }
        }

        /// <summary>
        /// Last UpdateBy Property binding
        /// </summary>
        public string LastUpdatedBy
        {
            get
            {
                return _lastUpdatedBy;
            }
            set
            {
                SetProperty(ref _lastUpdatedBy, value, () => LastUpdatedBy);
            }
        }

        /// <summary>
        /// Last Update Date property binding
        /// </summary>
        public string LastUpdateDate
        {
            get
            {
                return _lastUpdateDate;
            }
            set
            {
                SetProperty(ref _lastUpdateDate, value, () => LastUpdateDate);
            }
        }
        
        /// <summary>
        /// diagram layer is not consistent with the topology so this diagram has at least one
        /// delete conflict with the network features and it cannot be opened until the
        /// conflict is resolved by the editor who owns it by clicking undo button or
        /// saving the diagram changes.
        /// </summary>
        public bool DiagramIsNotConsistentWithTopology
        {
            get
            {
                // Only NotConsistentWithTopology returns true. All other states, including
                // NotPostedOrLayerDirty, return false here.
                if (_consistencyState == DiagramLayerConsistencyState.NotConsistentWithTopology)
                {
                    return true; // error icon
                }
                return false; // info icon
            }
        }

        /// <summary>
        /// diagram was canceled after edit so that the layer needs to be updated again.
        /// </summary>
        public bool DiagramHasDirtyFeatures
        {
            get
            {
                // Both branches map to the info icon. This flag only tells dirty layers apart from
                // every other state.
                if (_consistencyState == DiagramLayerConsistencyState.NotPostedOrLayerDirty)
                {
                    return true; // info icon
                }
                return false; // info icon
            }
        }

        /// <summary>
        /// Determines whether this diagram record is a system generated diagram or a user created one.
        /// The UI will disable deletion of system generated diagrams by checking for this property.
        /// </summary>
        public bool IsSystemDiagram
        {
            get
            {
                // Only the two system trace diagram types count as system diagrams. Every other
                // type, including unknown cast values, counts as user-created and can be deleted.
                if (_diagramType == esriDiagramType.esriSystemTraceAlternateDiagram
                    || _diagramType == esriDiagramType.esriSystemTraceDiagram)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Select property binding controls the selection on the DataGrid
        /// Because property "IsChecked" is binding to the DataGrid row checkbox (in the checkbox column template)
        /// IsSelected property will also control the state of the DataGrid checkbox
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
            	// IsChecked has no working setter, so this setter is the only path that changes
            	// the checkbox state. It raises IsChecked by hand and keeps ShowCheckbox equal to
            	// the selection, so a checked box is always visible.
            	SetProperty(ref _isSelected, value, () => IsSelected);
                _isChecked = _isSelected;
                NotifyPropertyChanged("IsChecked");
                ShowCheckbox = _isSelected;
            }
        }

        /// <summary>
        /// Propagate the "IsSelect" property to the NetworkMapFindItemChecker for the DataGrid row checkbox binding
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            // Writes from the checkbox binding are ignored on purpose. Toggling goes through
            // IsSelected or Select_UnSelect, so the two flags cannot drift apart.
            set
            {
                // do not set the value through IsChecked
                // instead set IsSelected 
            }
        }
      
        /// <summary>
        /// ShowCheckbox controls the checkbox visibility on the DataGrid
        /// </summary>
        public bool ShowCheckbox
        {
            get
            {
                return _showCheckbox;
            }
            set
            {
                SetProperty(ref _showCheckbox, value, () => ShowCheckbox);
            }
        }

        /// <summary>
        /// Deletion is done by closing all active diagram and then trying to delete it.
        /// Such diagram stays until the end when its not used any more.
        /// Deleted diagram is then removed from the list.
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                return _isDeleted;
            }
            set
            {
                SetProperty(ref _isDeleted, value, () => IsDeleted);
            }
        }

        /// <summary>
        /// Changing the state also changes both computed icon flags, so their notifications must be
        /// raised here too.
        /// </summary>
        public DiagramLayerConsistencyState ConsistencyState
        {
            get { return _consistencyState; }
            set
            {
                // The equality check keeps the dependent notifications from firing when nothing
                // changed.
                if (value != _consistencyState)
                {
                    SetProperty(ref _consistencyState, value, () => ConsistencyState);
                    NotifyPropertyChanged("DiagramIsNotConsistentWithTopology");
                    NotifyPropertyChanged("DiagramHasDirtyFeatures");
                }
            }
        }

        /// <summary>
        /// IsSystemDiagram depends on this value, so it is notified on every set.
        /// </summary>
        public esriDiagramType DiagramType
        {
            get
            {
                return _diagramType;
            }
            set
            {
                SetProperty(ref _diagramType, value, () => DiagramType);
                NotifyPropertyChanged("IsSystemDiagram");
            }
        }

        public NetworkDiagramAccessType AccessType
        {
            get { return _access; }
            set
            {
                SetProperty(ref _access, value, () => AccessType);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Returns DateTime.MinValue for null, whitespace or unparsable input. Parsing always uses
        /// the invariant culture, so the result does not depend on the user's locale.
        /// </summary>
        private DateTime ConvertDateCulture(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return DateTime.MinValue;
            }

            DateTime result;
            // Always use invariant culture for conversion.
            var ci = CultureInfo.InvariantCulture; 
            if (DateTime.TryParse(value, ci, DateTimeStyles.None, out result))
            {
                return result;
            }
            else
            {               
                return DateTime.MinValue;
            }
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// To select or unselect a NetworkMapFindItem, invert the current value of the Boolean flags: IsChecked and IsSelected
        /// </summary>
        internal void Select_UnSelect()
        {
            // Inverts the selection through the IsSelected setter, so the checkbox and its
            // visibility update along with it.
            IsSelected = !_isSelected;
        }
        #endregion
    }
}
