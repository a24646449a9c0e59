/*
 * Backs a dialog for choosing which geodatabase version, branch, historical marker or moment a
 * database connection opens, and then saves that choice as a connection file. Connection
 * properties, from a string array or a file path, are parsed into fields. A fetch through
 * DependencyContainer then returns one instance record per database instance or schema, which is
 * cached in _instanceList. ProcessInstanceList and UpdateVersionList turn that cache into the
 * bound version, owner, schema and marker lists and pick defaults. UpdateOkEnabled recomputes the
 * OK state after most changes, and OnOK passes the collected fields back through
 * DependencyContainer to write the connection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Catalog
{
	public class GeodatabaseConnectionViewModel : ViewModelBase
	{
		#region Private Properties

		/// <summary>
		/// Current versioning mode. Code that must not trigger a reload writes this field directly,
		/// and the property setter is used only when a reload is wanted.
		/// </summary>
		private DatabaseConnectionServiceContract.GDBVersionType _selectedVersionType;
		/// <summary>
		/// Baseline mode against which UpdateOkEnabled detects a change of type. It is captured in
		/// ProcessInstanceList.
		/// </summary>
		private DatabaseConnectionServiceContract.GDBVersionType _initialVersionType;
		private VersionClass _selectedVersion;
		private bool? _dialogResult;
		private string _versionName = string.Empty;
		/// <summary>
		/// Cached result of the last instance fetch. Setting it to null, as IsInitialized does when
		/// cleared, forces GetGeoDatabaseVersionsList to query again.
		/// </summary>
		private IDatabaseInstanceListInterop[] _instanceList;
		private bool _okEnabled;
		private bool _canListSchema;
		private bool _historicalMarkersEnabled;
		private bool _historicalSpecificTimeEnabled;
		private bool _historicalCurrentTimeEnabled;
		private bool _canListVersion;
		private const string _markerNameOwner = "MarkerName";
		private string _markerName = string.Empty;
		private string _versionOwner = string.Empty;
		private string _initialVersionOwner = System.String.Empty;
		private const string _versionName1 = "VersionName";
		private string _initialVersionName = System.String.Empty;
		private const string _initialSchemaName1 = "InitialSchemaName";
		private string _schemaName = DatabaseConnectionViewRes.DefaultShema;
		private string _initialSchemaName = System.String.Empty;
		private string _initialHistoricalMarkerName = System.String.Empty;
		private string _okButtonText = Resources.OK;
		private string _charDot = ".";
		private string _connectionFileName = System.String.Empty;
		private bool _gotGeoDatabaseConnectionProperties;
		/// <summary>
		/// Set when the marker, time, schema or default version changes, so that OnOK proceeds even
		/// when OkEnabled is false.
		/// </summary>
		private bool _updateProperties;
		private bool _supportsBranch;
		private bool _supportsHistory = true;
		private bool _supportsVersion;
		private bool _geoDatabasePropertyChanged;
		/// <summary>
		/// Becomes true once the marker named by ProjectHistoricalMarker is found in a marker list.
		/// Nothing here sets it back to false.
		/// </summary>
		private bool _hasProjectHistoricalMarker;
		private bool _isCancel = true;
		/// <summary>
		/// True right after a fetch. It tells ProcessInstanceList to rebuild its lists and record
		/// the initial values; ProcessInstanceList sets it back to false when done.
		/// </summary>
		private bool _isInitialRun = true;
		private bool _isEnabled = true;
		private DateTime _historicalTime = DateTime.Today;
		private DateTime _initialHistoricalTime = DateTime.Today;
		private string _databasePlatform = System.String.Empty;
		private string _dbmsInstance = System.String.Empty;
		private string _server = System.String.Empty;
		private string _dbConnectionProperties = System.String.Empty;
		private string _environment = System.String.Empty;
		/// <summary>
		/// Stays -1 until ProcessConnectionParameters finds an AUTHENTICATION_MODE entry.
		/// </summary>
		private int _authenticationType = -1;
		private ServerConnectionManager _serverConnectionManager;
		private string _databaseName = System.String.Empty;
		private string _projectInstance = System.String.Empty;
		private string _projectHistoricalMarker = System.String.Empty;
		private bool _historicalVersionByName = true;
		private DateTime _projectHistoricalTime = DateTime.Today;
		private string _userName = System.String.Empty;
		private SecureString _userPassword = new SecureString();
		/// <summary>
		/// Index into the instance list of the entry whose name matches ProjectInstance. It starts
		/// at 0 and keeps its last value when no name matches.
		/// </summary>
		private int _currentInstancePosition;
		private int _currentHistoricalMarkerPosition;
		private int _defaultVersionPosition;
		private int _defaultHistoricalMarkerPosition;
		private int _selectedIndex;
		/// <summary>
		/// Raised while ProcessInstanceList assigns SelectedVersionType, so the setter updates
		/// flags without starting another fetch.
		/// </summary>
		private bool _settingOptionInternally;
		private bool _isVersionNameUpdated;
		private bool _isOracleSchemaInstance;
		/// <summary>
		/// Set when the user changes the mode, so a later ProcessInstanceList keeps the existing
		/// _initialVersionType baseline instead of replacing it.
		/// </summary>
		private bool _ignoreVersionTypeUpdate;
		private bool _isInitializing = true;
		private string _errorMessage = System.String.Empty;
		private string _versionNameFilter = string.Empty;
		private ObservableCollection<string> _versionOwners = new ObservableCollection<string>();
		private string _versionOwnerFilter = string.Empty;
		private bool _saveCredential;
		private bool _isInitialized;
		private bool _loadingTraditional;
		private bool _loadingBranch;
		private bool _loadingHistorical;
		private bool _isLoading;
		/// <summary>
		/// Once IsInitialized goes from true to false, ProcessConnectionParameters takes the mode
		/// from the application versioning options instead of from the file's VERSION, BRANCH or
		/// historical keys.
		/// </summary>
		private bool _useVersioningOptions;
		/// <summary>
		/// Last non-null selection, which the filter setters use to reselect the same name and
		/// owner after the filtered list is rebuilt.
		/// </summary>
		private VersionClass _preFilteredSelectedVersion;
		private IDatabaseConnectionUtilContainer _dependencyContainer;
		/// <summary>
		/// Optional hook, invoked with null at the end of UpdateOkEnabled, so that outside button
		/// view models can refresh their enabled state.
		/// </summary>
		private Action<IDictionary<string, ConnectionPropertyBase>> _okValidateButtonsEnabledCallback;
		/// <summary>
		/// Owner and name of the version read from the connection, kept so ProcessInstanceList can
		/// select that version once the list exists.
		/// </summary>
		private VersionClass _versionSetInFile;
		private bool _failedConnection;

		#endregion // Private Properties

		#region Constructors

		/// <summary>
		/// Parameterless form. It loads nothing: it only picks the connection manager and the
		/// starting mode.
		/// </summary>
		public GeodatabaseConnectionViewModel()
		{
			// Test mode uses a private ServerConnectionManager instead of the one owned by the
			// geodatabase module.
			if (!FrameworkApplication.TestMode)
			{
				_serverConnectionManager = GeoDatabaseModule.Current.ServerConnectionManager;
			}
			else
			{
				_serverConnectionManager = new ServerConnectionManager();
			}

			// The starting mode follows the application option: Version when traditional
			// versioning is set, Branch otherwise.
			_selectedVersionType = ApplicationOptions.VersioningOptions.IsTraditional ? DatabaseConnectionServiceContract.GDBVersionType.Version : DatabaseConnectionServiceContract.GDBVersionType.Branch;
		}

		/// <summary>
		/// Main form. Loading starts only when a usable property array is given. With only a
		/// connectionPath, the caller must trigger loading some other way.
		/// </summary>
		public GeodatabaseConnectionViewModel(IDatabaseConnectionUtilContainer databaseConnectionManagerDependencyContainer = null, string connectionPath = "", string[] connectionPropertiesArray = null, bool useConnectionStringAsDefaults = false, Action<IDictionary<string, ConnectionPropertyBase>> callback = null)
		{
			if (!FrameworkApplication.TestMode)
			{
				_serverConnectionManager = GeoDatabaseModule.Current.ServerConnectionManager;
			}
			else
			{
				_serverConnectionManager = new ServerConnectionManager();
			}

			_connectionFileName = connectionPath;
			// A null container is allowed, because the DependencyContainer getter then builds a
			// default one on first use.
			DependencyContainer = databaseConnectionManagerDependencyContainer;

			_selectedVersionType = ApplicationOptions.VersioningOptions.IsTraditional ? DatabaseConnectionServiceContract.GDBVersionType.Version : DatabaseConnectionServiceContract.GDBVersionType.Branch;

			// Loading is attempted only when every entry is non-empty. An array with even one null
			// or empty entry is ignored.
			if (connectionPropertiesArray != null && connectionPropertiesArray.Length > 0 && connectionPropertiesArray.All(item => !string.IsNullOrEmpty(item)))
			{
				// When useConnectionStringAsDefaults is true, or the properties do not describe a
				// geodatabase, no versions are fetched.
				if (!useConnectionStringAsDefaults && DatabaseConnectionUtil.GetIsGeodatabase(connectionPropertiesArray))
				{
					// Runs without waiting, so the constructor returns before the versions arrive.
					// Errors end up in ErrorMessage, and IsInitializing turns false when loading
					// is done.
					Util.NonAwaitCall(() => OnGetGeoDatabaseVersionsListWithConnectionProperties(connectionPropertiesArray));
				}
			}

			// set the callback for setting the button vm properties if an action exists
			if (callback != null)
				this._okValidateButtonsEnabledCallback = callback;
		}

		#endregion //Constructors

		#region Public Properties

		/// <summary>
		/// Lazily creates a DatabaseConnectionUtil when none was supplied, so callers never see
		/// null.
		/// </summary>
		public IDatabaseConnectionUtilContainer DependencyContainer
		{
			get { return this._dependencyContainer ?? (this._dependencyContainer = new DatabaseConnectionUtil()); }
			set { _dependencyContainer = value; }
		}

		/// <summary>
		/// Each read builds a new command. The lambda reads _connectionFileName when it runs, so it
		/// uses the path saved by the latest OnOK.
		/// </summary>
		public ICommand OnCurrentDateTimeCmd
		{
			get
			{
				return new RelayCommand(() => GetDatabaseTime(_connectionFileName), () => true);
			}
		}

		/// <summary>
		/// A real change of mode clears the error, switches which list or time controls are
		/// enabled, and refetches unless ProcessInstanceList is the one setting the value.
		/// </summary>
		public DatabaseConnectionServiceContract.GDBVersionType SelectedVersionType
		{
			get
			{
				return _selectedVersionType;
			}
			set
			{
				if (SetProperty(ref _selectedVersionType, value, () => SelectedVersionType))
				{
					ErrorMessage = string.Empty;
					VersionListEnabled = (_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Version) || (_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Branch);
					HistoricalMarkersEnabled = (_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Historical);
					HistoricalSpecificTimeEnabled = (_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.HistoricalSpecificTime);
					HistoricalCurrentTimeEnabled = (_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.HistoricalCurrentTime);

					// Version and Branch enable the list, and each historical mode enables its own
					// control, so a fetch follows for any of these five modes.
					if ((VersionListEnabled) || (HistoricalMarkersEnabled) || (HistoricalSpecificTimeEnabled) || (HistoricalCurrentTimeEnabled))
					{
						// Internal assignments skip the fetch, which would otherwise recurse out
						// of ProcessInstanceList through GetGeoDatabaseVersionsList.
						if (!_settingOptionInternally)
						{
							OkEnabled = false;
							var versionType = (long)_selectedVersionType;

							// Turns the current selection into the string the new mode expects,
							// before the fetch reads _versionName.
							GetArchiveMarkerTimeOrVersionName();
							// Marks this as a change by the user, so ProcessInstanceList does not
							// move the baseline and the change still counts as an edit for OK.
							this._ignoreVersionTypeUpdate = true;
							Util.NonAwaitCall(() => GetGeoDatabaseVersionsList(versionType));
						}
					}

					NotifyPropertyChanged("IsBranchVersioning");
				}
			}
		}

		/// <summary>
		/// Derived from the mode and notified by hand from the places that change it, because it
		/// has no setter.
		/// </summary>
		public bool IsBranchVersioning
		{
			get { return _selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Branch; }
		}

		private ObservableCollection<VersionClass> _versionCollection = new ObservableCollection<VersionClass>();
		public ObservableCollection<VersionClass> VersionCollection
		{
			get { return _versionCollection; }
			set { SetProperty(ref _versionCollection, value, () => VersionCollection); }
		}

		private ObservableCollection<VersionClass> _filteredVersionCollection = new ObservableCollection<VersionClass>();
		/// <summary>
		/// Rebuilt as a new collection by PopulateFilteredVersionCollection, which then raises the
		/// change notification by name.
		/// </summary>
		public ObservableCollection<VersionClass> FilteredVersionCollection
		{
			get { return this._filteredVersionCollection; }
			set { SetProperty(ref _filteredVersionCollection, value, () => FilteredVersionCollection); }
		}

		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set { SetProperty(ref _selectedIndex, value, () => SelectedIndex); }
		}

		public string DatabasePlatform
		{
			get { return _databasePlatform; }
			set { SetProperty(ref _databasePlatform, value, "DatabasePlatform"); }
		}

		public string DBMSInstance
		{
			get { return _dbmsInstance; }
			set { SetProperty(ref _dbmsInstance, value, "DBMSInstance"); }
		}

		public string Server
		{
			get { return _server; }
			set { SetProperty(ref _server, value, "Server"); }
		}

		public string DBConnectionProperties
		{
			get { return _dbConnectionProperties; }
			set { SetProperty(ref _dbConnectionProperties, value, "DBConnectionProperties"); }
		}

		public string Environment
		{
			get { return _environment; }
			set { SetProperty(ref _environment, value, "Environment"); }
		}

		public int AuthenticationType
		{
			get { return _authenticationType; }
			set { SetProperty(ref _authenticationType, value, () => AuthenticationType); }
		}

		public string DatabaseName
		{
			get { return _databaseName; }
			set { SetProperty(ref _databaseName, value, () => DatabaseName); }
		}

		public string VersionName
		{
			get { return _versionName; }
			set { SetProperty(ref _versionName, value, _versionName1); }
		}

		public string ProjectInstance
		{
			get { return _projectInstance; }
			set { SetProperty(ref _projectInstance, value, () => ProjectInstance); }
		}

		public string ProjectHistoricalMarker
		{
			get { return _projectHistoricalMarker; }
			set { SetProperty(ref _projectHistoricalMarker, value, () => ProjectHistoricalMarker); }
		}

		public bool HistoricalVersionByName
		{
			get { return _historicalVersionByName; }
			set { SetProperty(ref _historicalVersionByName, value, () => HistoricalVersionByName); }
		}

		public DateTime ProjectHistoricalTime
		{
			get { return _projectHistoricalTime; }
			set { SetProperty(ref _projectHistoricalTime, value, () => ProjectHistoricalTime); }
		}

		public string UserName
		{
			get { return _userName; }
			set { SetProperty(ref _userName, value, () => UserName); }
		}

		public SecureString UserPassword
		{
			get { return _userPassword; }
			set { SetProperty(ref _userPassword, value, () => UserPassword); }
		}

		public bool SaveCredential
		{
			get { return _saveCredential; }
			set { SetProperty(ref _saveCredential, value, () => SaveCredential); }
		}

		public bool IsInitializing
		{
			get { return _isInitializing; }
			private set { SetProperty(ref _isInitializing, value, () => IsInitializing); }
		}

		/// <summary>
		/// Clearing this after initialization resets the dialog for a reload. The next parameter
		/// pass uses the application options, and the next fetch cannot reuse the cache.
		/// </summary>
		public bool IsInitialized
		{
			get { return _isInitialized; }
			set
			{
				// This check runs before the field changes, so it sees the old value and catches
				// only a true-to-false change.
				if (_isInitialized && !value)
				{
					_useVersioningOptions = true;
				}

				if (SetProperty(ref _isInitialized, value, () => IsInitialized) && !value)
				{
					// Dropping the cache makes the next GetGeoDatabaseVersionsList query again,
					// whatever the mode.
					_instanceList = null;
					NotifyPropertyChanged(() => SelectedVersionType);
					NotifyPropertyChanged(() => IsBranchVersioning);
				}
			}
		}

		/// <summary>
		/// UpdateOkEnabled runs before the IsSelected flags move, so it sees the new selection but
		/// old flags. A null selection still clears the old item's flag.
		/// </summary>
		public VersionClass SelectedVersion
		{
			get { return _selectedVersion; }
			set
			{
				var oldValue = _selectedVersion;
				if (SetProperty(ref _selectedVersion, value, () => SelectedVersion))
				{
					UpdateOkEnabled();
					if (oldValue != null)
						oldValue.IsSelected = false;

					if (_selectedVersion != null)
						_selectedVersion.IsSelected = true;

					// Only non-null selections are remembered, so clearing the selection during
					// filtering does not lose the one to restore.
					if (_selectedVersion != null)
						_preFilteredSelectedVersion = _selectedVersion;
				}
			}
		}

		/// <summary>
		/// Any assignment, even an unchanged value, raises UpdateGeoDatabasePropertiesEnabled, and
		/// OnOKInternal then recomposes the version name before saving.
		/// </summary>
		public string VersionOwner
		{
			get { return _versionOwner; }
			set
			{
				SetProperty(ref _versionOwner, value, () => VersionOwner);
				UpdateGeoDatabasePropertiesEnabled = true;
			}
		}

		public string InitialVersionOwner
		{
			get { return _initialVersionOwner; }
			set { SetProperty(ref _initialVersionOwner, value, () => InitialVersionOwner); }
		}

		public string InitialVersionName
		{
			get { return _initialVersionName; }
			set { SetProperty(ref _initialVersionName, value, () => InitialVersionName); }
		}

		public string InitialSchemaName
		{
			get { return _initialSchemaName; }
			set { SetProperty(ref _initialSchemaName, value, _initialSchemaName1); }
		}

		public string InitialHistoricalMarkerName
		{
			get { return _initialHistoricalMarkerName; }
			set { SetProperty(ref _initialHistoricalMarkerName, value, () => InitialHistoricalMarkerName); }
		}

		/// <summary>
		/// Always notifies and recomputes OK, even when the value is unchanged, and marks the
		/// properties as updated for OnOK.
		/// </summary>
		public string MarkerName
		{
			get { return _markerName; }
			set
			{
				_markerName = value;
				NotifyPropertyChanged(_markerNameOwner);
				UpdateOkEnabled();
				_updateProperties = true;
			}
		}

		/// <summary>
		/// Also marks the properties as updated, so OnOK proceeds with a new time even when
		/// OkEnabled is false.
		/// </summary>
		public DateTime HistoricalTime
		{
			get { return _historicalTime; }
			set
			{
				SetProperty(ref _historicalTime, value, () => HistoricalTime);
				UpdateOkEnabled();
				_updateProperties = true;
			}
		}

		public DateTime InitialHistoricalTime
		{
			get { return _initialHistoricalTime; }
			set { SetProperty(ref _initialHistoricalTime, value, () => InitialHistoricalTime); }
		}

		/// <summary>
		/// Also drives the SupportsHistory field: history is treated as supported only when branch
		/// is not. The field is written directly, so no SupportsHistory notification comes from
		/// here.
		/// </summary>
		public bool SupportsBranch
		{
			get { return _supportsBranch; }
			set
			{
				if (SetProperty(ref _supportsBranch, value, () => SupportsBranch))
				{
					NotifyPropertyChanged(() => SupportsTraditionalAndBranchVersioning);
					NotifyPropertyChanged(() => SupportsBranchButNotTraditionalVersioning);
				}
				_supportsHistory = true;
				if (_supportsBranch)
				{
					_supportsHistory = false;
				}
			}
		}

		public bool SupportsHistory
		{
			get { return _supportsHistory; }
			set { SetProperty(ref _supportsHistory, value, () => SupportsHistory); }
		}

		public bool SupportsVersion
		{
			get { return _supportsVersion; }
			set
			{
				if (SetProperty(ref _supportsVersion, value, () => SupportsVersion))
				{
					NotifyPropertyChanged(() => SupportsTraditionalAndBranchVersioning);
					NotifyPropertyChanged(() => SupportsBranchButNotTraditionalVersioning);
				}
			}
		}

		/// <summary>
		/// Both combined flags read the two backing fields, so either setter raises notifications
		/// for both.
		/// </summary>
		public bool SupportsTraditionalAndBranchVersioning
		{
			get { return _supportsVersion && _supportsBranch; }
		}

		public bool SupportsBranchButNotTraditionalVersioning
		{
			get { return !_supportsVersion && _supportsBranch; }
		}

		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}

		public bool IsCancel
		{
			get { return _isCancel; }
			set { SetProperty(ref _isCancel, value, () => IsCancel); }
		}

		public bool IsVersionNameUpdated
		{
			get { return _isVersionNameUpdated; }
			set { SetProperty(ref _isVersionNameUpdated, value, () => IsVersionNameUpdated); }
		}

		/// <summary>
		/// A non-empty name rebuilds the version and marker lists for that schema and reads its
		/// branch support. An empty name only clears the selection state.
		/// </summary>
		public string SchemaName
		{
			get { return _schemaName; }
			set
			{
				_schemaName = value;
				NotifyPropertyChanged("SchemaName");
				if (_schemaName.Length > 0)
				{
					UpdateVersionList(_schemaName);
					// Relies on the name having been added to _schemaSupportsBranch by
					// ProcessInstanceList. A name not in the dictionary makes the indexer throw.
					SupportsBranch = _schemaSupportsBranch[_schemaName];
				}
				// Assigns the same collection instance back to itself, after UpdateVersionList has
				// refilled it in place.
				VersionCollection = _versionCollection;
				UpdateOkEnabled();
				_updateProperties = true;
			}
		}

		public bool OkEnabled
		{
			get { return _okEnabled; }

			set
			{
				SetProperty(ref _okEnabled, value, () => OkEnabled);
			}
		}

		public bool RefreshConnection { get; private set; }

		/// <summary>
		/// Branch support for each schema, keyed by instance name, filled by ProcessInstanceList
		/// and read by the SchemaName setter.
		/// </summary>
		private Dictionary<string, bool> _schemaSupportsBranch = new Dictionary<string, bool>();

		public bool GotGeoDatabaseConnectionProperties
		{
			get { return _gotGeoDatabaseConnectionProperties; }
			set { SetProperty(ref _gotGeoDatabaseConnectionProperties, value, () => GotGeoDatabaseConnectionProperties); }
		}

		private ObservableCollection<string> _schemaList = new ObservableCollection<string>();
		public ObservableCollection<string> GeoDatabaseSchema
		{
			get { return _schemaList; }
		}

		private ObservableCollection<string> _historicalMarkerList = new ObservableCollection<string>();
		public ObservableCollection<string> HistoricalMarkerList
		{
			get { return _historicalMarkerList; }
		}
		/// <summary>
		/// A binding property to let the view know when a property change has been made to one of the toggle geodatabase connection property entries
		/// </summary>
		public bool UpdateGeoDatabasePropertiesEnabled
		{
			get { return _geoDatabasePropertyChanged; }
			set { SetProperty(ref _geoDatabasePropertyChanged, value, () => UpdateGeoDatabasePropertiesEnabled); }
		}

		public bool ListSchemaEnabled
		{
			get { return _canListSchema; }
			set { SetProperty(ref _canListSchema, value, () => ListSchemaEnabled); }
		}

		public bool HistoricalMarkersEnabled
		{
			get { return _historicalMarkersEnabled; }
			set { SetProperty(ref _historicalMarkersEnabled, value, () => HistoricalMarkersEnabled); }
		}

		public bool HistoricalSpecificTimeEnabled
		{
			get { return _historicalSpecificTimeEnabled; }
			set { SetProperty(ref _historicalSpecificTimeEnabled, value, () => HistoricalSpecificTimeEnabled); }
		}

		public bool HistoricalCurrentTimeEnabled
		{
			get { return _historicalCurrentTimeEnabled; }
			set { SetProperty(ref _historicalCurrentTimeEnabled, value, () => HistoricalCurrentTimeEnabled); }
		}

		public bool VersionListEnabled
		{
			get { return _canListVersion; }
			set { SetProperty(ref _canListVersion, value, () => VersionListEnabled); }
		}

		public bool IsEnabled
		{
			get { return _isEnabled; }
			set { SetProperty(ref _isEnabled, value, () => IsEnabled); }
		}

		public bool IsOracleSchemaInstance
		{
			get { return _isOracleSchemaInstance; }
			set { SetProperty(ref _isOracleSchemaInstance, value, () => IsOracleSchemaInstance); }
		}

		/// <summary>
		/// FailedConnection follows the message: true for any non-empty text, false for empty. A
		/// null value would fail on Length.
		/// </summary>
		public string ErrorMessage
		{
			get { return _errorMessage; }
			set
			{
				SetProperty(ref _errorMessage, value, () => ErrorMessage);
				if (value.Length > 0)
				{
					FailedConnection = true;
				}
				else
				{
					FailedConnection = false;
				}
			}
		}

		public bool LoadingTraditional
		{
			get { return _loadingTraditional; }
			set
			{
				if (SetProperty(ref _loadingTraditional, value, () => LoadingTraditional))
				{
					NotifyPropertyChanged(() => IsTraditionalButtonEnabled);
					NotifyPropertyChanged(() => IsBranchButtonEnabled);
					NotifyPropertyChanged(() => IsHistoricalButtonEnabled);
				}
			}
		}

		public bool LoadingBranch
		{
			get { return _loadingBranch; }
			set
			{
				if (SetProperty(ref _loadingBranch, value, () => LoadingBranch))
				{
					NotifyPropertyChanged(() => IsTraditionalButtonEnabled);
					NotifyPropertyChanged(() => IsBranchButtonEnabled);
					NotifyPropertyChanged(() => IsHistoricalButtonEnabled);
				}
			}
		}

		public bool LoadingHistorical
		{
			get { return _loadingHistorical; }
			set
			{
				if (SetProperty(ref _loadingHistorical, value, () => LoadingHistorical))
				{
					NotifyPropertyChanged(() => IsTraditionalButtonEnabled);
					NotifyPropertyChanged(() => IsBranchButtonEnabled);
					NotifyPropertyChanged(() => IsHistoricalButtonEnabled);
				}
			}
		}

		/// <summary>
		/// All three mode buttons share one rule: each is disabled while any of the three loads is
		/// running.
		/// </summary>
		public bool IsTraditionalButtonEnabled
		{
			get { return !LoadingTraditional && !LoadingBranch && !LoadingHistorical; }
		}

		public bool IsBranchButtonEnabled
		{
			get { return !LoadingTraditional && !LoadingBranch && !LoadingHistorical; }
		}

		public bool IsHistoricalButtonEnabled
		{
			get { return !LoadingTraditional && !LoadingBranch && !LoadingHistorical; }
		}

		public bool IsLoading
		{
			get { return _isLoading; }
			private set { SetProperty(ref _isLoading, value, () => IsLoading); }
		}

		public bool FailedConnection
		{
			get { return _failedConnection; }
			private set { SetProperty(ref _failedConnection, value, () => FailedConnection); }
		}

		public ObservableCollection<string> VersionOwners
		{
			get { return this._versionOwners; }
		}

		public string NullItemString
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// After a change, the filtered list is rebuilt and the last real selection is sought in it
		/// by exact, case-sensitive name and owner. If it is absent, SelectedVersion keeps its old
		/// value.
		/// </summary>
		public string VersionNameFilter
		{
			get { return _versionNameFilter; }
			set
			{
				if (SetProperty(ref _versionNameFilter, value, () => VersionNameFilter))
				{
					PopulateFilteredVersionCollection();
					if (_preFilteredSelectedVersion != null)
					{
						foreach (VersionClass version in this._filteredVersionCollection)
						{
							if (version.Name.Equals(this._preFilteredSelectedVersion.Name) && version.Owner.Equals(this._preFilteredSelectedVersion.Owner))
							{
								this.SelectedVersion = version;
								break;
							}
						}
					}
				}
			}
		}

		public string VersionOwnerFilter
		{
			get { return _versionOwnerFilter; }
			set
			{
				if (SetProperty(ref _versionOwnerFilter, value, () => VersionOwnerFilter))
				{
					PopulateFilteredVersionCollection();
					if (_preFilteredSelectedVersion != null)
					{
						foreach (VersionClass version in this._filteredVersionCollection)
						{
							if (version.Name.Equals(this._preFilteredSelectedVersion.Name) && version.Owner.Equals(this._preFilteredSelectedVersion.Owner))
							{
								this.SelectedVersion = version;
								break;
							}
						}
					}
				}
			}
		}
		#endregion //Public Properties


		#region Private Methods

		/// <summary>
		/// Reads the properties of an existing connection file and feeds them through the same
		/// parsing as the array path.
		/// </summary>
		private async Task GetDatabaseConnectionProperties(string connectionPath)
		{
			this.ProcessConnectionParameters(await DependencyContainer.GetDatabaseConnectionPropertiesAsync(connectionPath));
		}

		/// <summary>
		/// Processes the specified connection parameters for a geodatabase.
		/// </summary>
		/// <param name="connectionPropertiesArray">An array of connection parameters.</param>
		private void ProcessConnectionParameters(string[] connectionPropertiesArray)
		{
			// A null array leaves every field as it was.
			if (connectionPropertiesArray == null)
			{
				return;
			}

			// The dictionary lookups below use the exact upper-case keys shown, so the conversion
			// must keep those spellings.
			var connectionPropertiesDictionary = DatabaseConnectionUtil.ConvertDatabaseConnectionPropertiesArraytToDictionary(connectionPropertiesArray);
			DatabasePlatform = DatabaseConnectionUtil.GetDatabasePlatform(connectionPropertiesArray);

			if (connectionPropertiesDictionary.ContainsKey("INSTANCE"))
			{
				var value = connectionPropertiesDictionary["INSTANCE"];
				DBMSInstance = value;
			}
			// DB_CONNECTION_PROPERTIES takes precedence, so SERVER is used only when it is absent.
			if (connectionPropertiesDictionary.ContainsKey("DB_CONNECTION_PROPERTIES"))
			{
				var value = connectionPropertiesDictionary["DB_CONNECTION_PROPERTIES"];
				Server = value;
			}
			else if (connectionPropertiesDictionary.ContainsKey("SERVER"))
			{
				var value = connectionPropertiesDictionary["SERVER"];
				Server = value;
			}
			// Maps the mode string to a code: DBMS to 1, the three AZURE_ACTIVE_DIRECTORY variants
			// to 3, 6 and 7, and any other value to 2.
			if (connectionPropertiesDictionary.ContainsKey("AUTHENTICATION_MODE"))
			{
				var authenticationType = connectionPropertiesDictionary["AUTHENTICATION_MODE"];
				if (authenticationType.Equals("DBMS"))
					AuthenticationType = 1;
				else if (authenticationType.Equals("AZURE_ACTIVE_DIRECTORY"))
					AuthenticationType = 3;
				else if (authenticationType.Equals("AZURE_ACTIVE_DIRECTORY_PASSWORD"))
					AuthenticationType = 6;
				else if (authenticationType.Equals("AZURE_ACTIVE_DIRECTORY_INTEGRATED"))
					AuthenticationType = 7;
				else
					AuthenticationType = 2;
			}
			if (connectionPropertiesDictionary.ContainsKey("DATABASE"))
			{
				var value = connectionPropertiesDictionary["DATABASE"];
				DatabaseName = value;
			}

			// Only one version source applies, in this order: the application options after a
			// reset, then VERSION, then BRANCH, then HISTORICAL_NAME, then HISTORICAL_TIMESTAMP.
			// The field is set directly, so no fetch starts here.
			if (_useVersioningOptions)
			{
				_selectedVersionType = ApplicationOptions.VersioningOptions.IsTraditional ? DatabaseConnectionServiceContract.GDBVersionType.Version : DatabaseConnectionServiceContract.GDBVersionType.Branch;
			}
			else if (connectionPropertiesDictionary.ContainsKey("VERSION"))
			{
				var value = connectionPropertiesDictionary["VERSION"];
				VersionName = value;
				// The mode is written directly. The two notifications after the chain update the
				// view without running the setter's reload.
				_selectedVersionType = DatabaseConnectionServiceContract.GDBVersionType.Version;

				// Retain info on the version owner and name until we have an instance list.
				if (!_isInitialized && _versionSetInFile == null)
				{
					// A VERSION value such as "sde.DEFAULT" splits at its dots into Owner "sde"
					// and Name "DEFAULT". Only the first two parts are kept.
					_versionSetInFile = new VersionClass()
					{
						Owner = VersionName.Split('.')[0],
						Name = VersionName.Split('.')[1]
					};
				}
			}
			else if (connectionPropertiesDictionary.ContainsKey("BRANCH"))
			{
				var value = connectionPropertiesDictionary["BRANCH"];
				VersionName = value;
				_selectedVersionType = DatabaseConnectionServiceContract.GDBVersionType.Branch;
			}
			else if (connectionPropertiesDictionary.ContainsKey("HISTORICAL_NAME"))
			{
				var value = connectionPropertiesDictionary["HISTORICAL_NAME"];
				ProjectHistoricalMarker = value;
				VersionName = value;
				_selectedVersionType = DatabaseConnectionServiceContract.GDBVersionType.Historical;
				HistoricalVersionByName = true;
			}
			else if (connectionPropertiesDictionary.ContainsKey("HISTORICAL_TIMESTAMP"))
			{
				var value = connectionPropertiesDictionary["HISTORICAL_TIMESTAMP"];
				if (value != null)
				{
					ProjectHistoricalTime = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
					VersionName = value;
					_selectedVersionType = DatabaseConnectionServiceContract.GDBVersionType.HistoricalSpecificTime;
					HistoricalVersionByName = false;
				}
			}

			// Raised for every path, because _selectedVersionType may have changed without going
			// through its setter.
			NotifyPropertyChanged(() => SelectedVersionType);
			NotifyPropertyChanged(() => IsBranchVersioning);

			if (connectionPropertiesDictionary.ContainsKey("PROJECT_INSTANCE"))
			{
				var value = connectionPropertiesDictionary["PROJECT_INSTANCE"];
				ProjectInstance = value;
			}
			if (connectionPropertiesDictionary.ContainsKey("USER"))
			{
				var value = connectionPropertiesDictionary["USER"];
				UserName = value;
				// SaveCredential follows the user name here, and a PASSWORD entry below can
				// override it.
				if ((UserName != null) && (UserName.Length > 0))
				{
					SaveCredential = true;
				}
				else
				{
					SaveCredential = false;
				}
			}
			// Plain PASSWORD values go through PasswordDecodeDecrypt. When ENCRYPTED_PASSWORD is
			// also present, it is applied after this one and its value is what remains.
			if (connectionPropertiesDictionary.ContainsKey("PASSWORD"))
			{
				var value = _serverConnectionManager.PasswordDecodeDecrypt(connectionPropertiesDictionary["PASSWORD"]);
				UserPassword.Clear();
				UserPassword = DatabaseConnectionManager.ToSecureString(value);
				// With a PASSWORD entry, the password length decides SaveCredential, so an empty
				// password turns it off even when a user name was given.
				if ((UserPassword != null) && (UserPassword.Length > 0))
				{
					SaveCredential = true;
				}
				else
				{
					SaveCredential = false;
				}
			}
			// This does not touch SaveCredential, so an encrypted password alone keeps whatever
			// the USER check set.
			if (connectionPropertiesDictionary.ContainsKey("ENCRYPTED_PASSWORD"))
			{
				var value = _serverConnectionManager.PasswordDecrypt(connectionPropertiesDictionary["ENCRYPTED_PASSWORD"]);
				UserPassword.Clear();
				UserPassword = DatabaseConnectionManager.ToSecureString(value);
			}
			// For the three Azure codes (3, 6 and 7), any ";SDEAZUREAD" suffix is cut from the
			// instance. For example, "host1;SDEAZUREAD" becomes "host1".
			if (AuthenticationType == 3
				|| AuthenticationType == 6
				|| AuthenticationType == 7)
			{
				if (!string.IsNullOrWhiteSpace(_dbmsInstance))
				{
					// The cut happens only when the marker is found past position 0. A string that
					// starts with it is left as is.
					int index = _dbmsInstance.IndexOf(";SDEAZUREAD");
					if (index > 0)
					{
						DBMSInstance = _dbmsInstance.Remove(index);
					}
				}
			}
		}

		/// <summary>
		/// This function obtains the geodatabase versions.
		/// </summary>
		/// <param name="versionType">The version type.</param>
		private async Task GetGeoDatabaseVersionsList(long versionType)
		{
			// Raises one loading flag for the requested mode, then either fetches or reuses the
			// cache, and always lowers all three flags at the end.
			try
			{
				if (versionType == (long)DatabaseConnectionServiceContract.GDBVersionType.Version)
				{
					this.LoadingTraditional = true;
				}
				else if (versionType == (long)DatabaseConnectionServiceContract.GDBVersionType.Branch)
				{
					this.LoadingBranch = true;
				}
				else
				{
					this.LoadingHistorical = true;
				}

				// Version and Branch always query again. Historical modes reuse the cache and
				// query only when nothing is cached.
				if (_instanceList == null || this.LoadingTraditional || this.LoadingBranch)
				{
					string versionName = this._versionName;

					// Traditional and branch requests send an empty version name. Only historical
					// requests pass the current _versionName.
					if (this.LoadingTraditional || this.LoadingBranch)
					{
						if (!this.LoadingHistorical)
						{
							versionName = "";
						}
					}

					_instanceList = await DependencyContainer.GetGeoDatabaseConnectionPropertiesArrayWithConnectionInfoAsync(_databasePlatform,
						_databaseName, _server, _userName, _userPassword, _authenticationType, versionType, versionName, _dbmsInstance);
					// A fresh fetch marks the next ProcessInstanceList as an initial run, so it
					// clears and rebuilds everything.
					_isInitialRun = true;
				}

				// When the cache was reused after an earlier run, the lists stay as they are and
				// only the OK state is recomputed.
				if (_isInitialRun)
				{
					_versionCollection.Clear();
				}
				else
				{
					this.UpdateOkEnabled();
					return;
				}

				this.ProcessInstanceList(_instanceList);
			}
			catch (Exception ex)
			{
				// This also catches the exception that ProcessInstanceList throws when it leaves
				// an ErrorMessage, so that message simply stays set.
				this.ErrorMessage = ex.Message;
			}
			finally
			{
				// All three flags are lowered, whichever one was raised, so the mode buttons are
				// enabled again even after a failure.
				this.LoadingTraditional = false;
				this.LoadingBranch = false;
				this.LoadingHistorical = false;
			}
		}


		/// <summary>
		/// Process the specified instance list
		/// </summary>
		/// <param name="instanceList">A list containing instances</param>
		private void ProcessInstanceList(IDatabaseInstanceListInterop[] instanceList)
		{
			if (instanceList == null)
			{
				return;
			}

			// Turns the instance records into schema, version, owner and marker lists and picks
			// the defaults. On an initial run it also sets the mode and the baseline values.
			var instanceCount = 0;
			var index = 0;
			instanceCount = instanceList.Count();
			// The schema selector is enabled only when there is more than one instance and the
			// platform passes CanListSchema.
			if (instanceCount > 1)
			{
				if (CanListSchema())
				{
					ListSchemaEnabled = true;
				}
			}

			// Matching ignores case. If several names match, the last one wins, and if none match,
			// the previous position is kept.
			for (var i = 0; i < instanceCount; i++)
			{
				if (String.Compare(instanceList[i].GetDatabaseInstance(), ProjectInstance, StringComparison.CurrentCultureIgnoreCase) == 0)
				{
					_currentInstancePosition = i;
				}
			}

			// Guards the SelectedVersionType assignments below so that they do not start a new
			// fetch.
			_settingOptionInternally = true;
			// On a rebuild that is not an initial run, the current mode simply becomes the
			// baseline.
			if (!_isInitialRun)
			{
				_initialVersionType = _selectedVersionType;
			}
			else
			{
				if (instanceCount > 0)
				{
					// The first record's type code picks the mode: 0 gives Version, 1 gives a
					// historical mode (by marker name or by time, per HistoricalVersionByName), 2
					// gives Branch. Any other code leaves the mode unchanged.
					switch (instanceList[0].GetVersionType())
					{
						case 0: // version
							SelectedVersionType = DatabaseConnectionServiceContract.GDBVersionType.Version;
							break;
						case 1: // historical
							if (HistoricalVersionByName)
							{
								SelectedVersionType = DatabaseConnectionServiceContract.GDBVersionType.Historical;
							}
							else
							{
								SelectedVersionType = DatabaseConnectionServiceContract.GDBVersionType.HistoricalSpecificTime;
							}
							break;
						case 2:  // branch
							SelectedVersionType = DatabaseConnectionServiceContract.GDBVersionType.Branch;
							break;
					}
				}

				// After a change made by the user, the old baseline is kept, so UpdateOkEnabled
				// still sees a different mode and enables OK.
				if (!_ignoreVersionTypeUpdate)
				{
					_initialVersionType = _selectedVersionType;
				}
			}
			_settingOptionInternally = false;

			// Versions are rebuilt only on an initial run. The list is read from the current
			// instance, although the null check looks at the first one.
			if (instanceCount > 0 && (instanceList[0].GetVersionList() != null) && (_isInitialRun))
			{
				var versionCount = instanceList[_currentInstancePosition].GetVersionList().Count();
				// Build list of versions.
				var _preOrderedVersionCollection = new ObservableCollection<VersionClass>();
				// The version names and default flags are parallel arrays: entry i of the default
				// flags belongs to version string i.
				var versionPtr = instanceList[_currentInstancePosition].GetVersionList();
				var isDefaultVersion = instanceList[_currentInstancePosition].GetIsDefaultVersion();
				for (var i = 0; i < versionCount; i++)
				{
					// Parse the version and owner from the version string. We need to exclude versions if they don't start with an owner.
					index = versionPtr[i].LastIndexOf(_charDot);
					// The split is at the last dot. "a.b.c" gives owner "a.b" and name "c".
					// Strings with no dot, or with only a leading dot, are skipped.
					if (index > 0)
					{
						var vName = versionPtr[i].Remove(0, index + 1);
						var vOwner = versionPtr[i].Remove(index, (versionPtr[i].Length - index));

						var isDefaultValue = isDefaultVersion[i];

						_preOrderedVersionCollection.Add(new VersionClass { Name = vName, Owner = vOwner, IsDefault = isDefaultValue, ParentVM = this, IsSelected = false });

						// Owners are gathered, without duplicates and ignoring case, only outside
						// branch mode. They are never removed here, so they add up across
						// rebuilds.
						if (SelectedVersionType != DatabaseConnectionServiceContract.GDBVersionType.Branch)
						{
							if (!VersionOwners.Contains(vOwner, StringComparer.CurrentCultureIgnoreCase))
							{
								VersionOwners.Add(vOwner);
							}
						}
					}
				}
				// order by
				IEnumerable<VersionClass> _orderedVersionCollection;
				// Outside branch mode, default versions come first, then the rest sorted by name
				// and then owner. In branch mode only the default entries are kept.
				if (SelectedVersionType != DatabaseConnectionServiceContract.GDBVersionType.Branch)
				{
					_orderedVersionCollection = _preOrderedVersionCollection
					   .OrderByDescending(a => a.IsDefault)
					   .ThenBy(a => a.Name)
					   .ThenBy(a => a.Owner);
				}
				else
				{
					_orderedVersionCollection = _preOrderedVersionCollection
					   .Where(a => a.IsDefault == 1);
				}

				this._versionCollection.Clear();
				var versionCounter = 0;
				foreach (var item in _orderedVersionCollection)
				{
					this._versionCollection.Add(item);
					// Because defaults sort first, this records the position of the last default
					// entry, which is 0 when there is a single default.
					if (item.IsDefault == 1)
					{
						if ((_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Version) || (_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Branch))
						{
							_defaultVersionPosition = versionCounter;
						}
					}
					++versionCounter;
				}
			}

			// Setting an empty schema name clears the selection without running UpdateVersionList,
			// because that setter acts only on non-empty names.
			_schemaList.Clear();
			SchemaName = String.Empty;
			for (var i = 0; i < instanceCount; i++)
			{
				this._schemaList.Add(instanceList[i].GetDatabaseInstance());
				// Each instance name is also recorded with its branch support, which the
				// SchemaName setter reads later.
				_schemaSupportsBranch[instanceList[i].GetDatabaseInstance()] = instanceList[i].GetSupportsBranch();
			}

			// Until a project marker has been found, the time controls start at the project time.
			// After that, only the initial time is reset, to today.
			if (!_hasProjectHistoricalMarker)
			{
				HistoricalTime = InitialHistoricalTime = ProjectHistoricalTime;
			}
			else
			{
				InitialHistoricalTime = DateTime.Today;
			}

			// Markers are rebuilt only on an initial run. The current selection is the project
			// marker when one is found, and the default marker otherwise.
			if (instanceCount > 0 && (instanceList[0].GetHistoricalVersionList() != null) && (_isInitialRun))
			{
				var markerCount = instanceList[_currentInstancePosition].GetHistoricalVersionList().Count();

				MarkerName = string.Empty;
				var markerListPtr = instanceList[_currentInstancePosition].GetHistoricalVersionList();
				var isDefaultHistorical = instanceList[_currentInstancePosition].GetIsDefaultHistoricalVersion();
				_historicalMarkerList.Clear();

				for (var i = 0; i < markerCount; i++)
				{
					this._historicalMarkerList.Add(markerListPtr[i]);
					if (isDefaultHistorical[i] == 1)
					{
						_defaultHistoricalMarkerPosition = i;
					}
					// In multi-schema mode, a marker counts as the project's marker only when the
					// selected schema also equals ProjectInstance.
					if (IsOracleSchemaInstance)
					{
						if ((markerListPtr[i] == ProjectHistoricalMarker) && (SchemaName == ProjectInstance))
						{
							_currentHistoricalMarkerPosition = i;
							_hasProjectHistoricalMarker = true;
						}
					}
					else
					{
						if (markerListPtr[i] == ProjectHistoricalMarker)
						{
							_currentHistoricalMarkerPosition = i;
							_hasProjectHistoricalMarker = true;
						}
					}
				}

				// Without a project marker, the default marker is selected and the initial name
				// stays empty, so any marker later counts as an edit.
				if (!_hasProjectHistoricalMarker)
				{
					_currentHistoricalMarkerPosition = _defaultHistoricalMarkerPosition;
					InitialHistoricalMarkerName = string.Empty;
				}

				// Indexes the marker list without a range check, unlike UpdateVersionList, so an
				// empty marker list throws here and the caller catches it.
				MarkerName = _historicalMarkerList[_currentHistoricalMarkerPosition];

				if (_hasProjectHistoricalMarker)
				{
					InitialHistoricalMarkerName = MarkerName;
				}
			}

			// History and traditional support are read from the first instance only.
			if (instanceCount > 0)
			{
				SupportsHistory = instanceList[0].GetSupportsHistoricalVersion();
				SupportsVersion = instanceList[0].GetSupportsVersion();
			}

			// With several instances, assigning SchemaName rebuilds that schema's lists and branch
			// support. IsOracleSchemaInstance is set afterwards, so that rebuild still sees the
			// previous mode.
			if (instanceCount > 1)
			{
				SchemaName = _schemaList[_currentInstancePosition];
				IsOracleSchemaInstance = true;
			}
			else if (instanceCount == 1)
			{
				// With a single instance, its branch support is applied directly, because no
				// schema name is assigned.
				SupportsBranch = instanceList[0].GetSupportsBranch();
				IsOracleSchemaInstance = false;
			}

			GotGeoDatabaseConnectionProperties = true;
			// The default version's position is the starting selection, unless the connection
			// named a version below.
			SelectedIndex = _defaultVersionPosition;

			if (_versionCollection.Count > 0)
			{
				// In Version mode with a version from the file, that version is sought, ignoring
				// case, and moved to the front. An empty file name falls back to the default
				// entry.
				if (_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Version && _versionSetInFile != null)
				{
					VersionClass versionToSelect = _versionCollection[_defaultVersionPosition];

					if (!string.IsNullOrEmpty(_versionSetInFile.Name))
					{
						versionToSelect = _versionSetInFile;
					}

					// IndexOf(null) gives -1 when FirstOrDefault finds nothing, which the next
					// branch handles.
					int index_match =
						_versionCollection.IndexOf(
							_versionCollection.FirstOrDefault(
								v => string.Equals(v.Owner, versionToSelect.Owner, StringComparison.CurrentCultureIgnoreCase)
									 && string.Equals(v.Name, versionToSelect.Name, StringComparison.CurrentCultureIgnoreCase)));

					// When there is no match, the message is kept (which makes the method throw at
					// the end) and the entry at SelectedIndex, the default, is used.
					if (index_match == -1)
					{
						this.ErrorMessage = $"Version not found [{versionToSelect.Owner}.{versionToSelect.Name}].";
						versionToSelect = _versionCollection.ElementAt(SelectedIndex);
					}
					else
					{
						// Moving the match to index 0 makes the SelectedIndex of 0 below point at
						// it.
						versionToSelect = this._versionCollection[index_match];
						this._versionCollection.RemoveAt(index_match);
						this._versionCollection.Insert(0, versionToSelect);
					}

					// Both paths select index 0. After the move, that is either the matched
					// version or the first entry.
					SelectedIndex = 0;
				}

				SelectedVersion = _versionCollection[SelectedIndex];
				VersionName = _versionCollection[SelectedIndex].Name;
				VersionOwner = _versionCollection[SelectedIndex].Owner;
			}

			// The values chosen on the first build become the baseline that UpdateOkEnabled
			// compares against.
			if (_isInitialRun)
			{
				InitialVersionName = VersionName;
				InitialVersionOwner = VersionOwner;
				InitialSchemaName = SchemaName;
			}

			_isInitialRun = false;

			// Enables the controls for the final mode. This repeats the setter's logic, because
			// internal assignments may have bypassed it or left it unchanged.
			if ((_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Version) || (_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Branch))
			{
				VersionListEnabled = true;
				HistoricalMarkersEnabled = HistoricalSpecificTimeEnabled = HistoricalCurrentTimeEnabled = false;
			}
			else if (_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Historical)
			{
				HistoricalSpecificTimeEnabled = VersionListEnabled = false;
				HistoricalCurrentTimeEnabled = HistoricalMarkersEnabled = true;
			}
			else
			{
				HistoricalMarkersEnabled = VersionListEnabled = false;
				HistoricalSpecificTimeEnabled = true;
			}

			PopulateFilteredVersionCollection();
			UpdateOkEnabled();

			// Surfaces a recorded message, such as "version not found", as an exception to the
			// caller. The selections above are already in place.
			if (!string.IsNullOrEmpty(ErrorMessage))
			{
				throw new Exception(ErrorMessage);
			}
		}


		/// <summary>
		/// Populate the Filtered Version Collection.
		/// </summary>
		private void PopulateFilteredVersionCollection()
		{
			// The full list is shown in branch mode, when there are one or no versions, or when
			// both filters are empty.
			if (IsBranchVersioning || (this._versionCollection?.Count <= 1) || (string.IsNullOrEmpty(VersionNameFilter) && string.IsNullOrEmpty(VersionOwnerFilter)))
			{
				this._filteredVersionCollection = new ObservableCollection<VersionClass>(_versionCollection);
			}
			else if (string.IsNullOrEmpty(VersionNameFilter))
			{
				// The owner filter needs a whole match, ignoring case. For example, "SDE" keeps
				// owner "sde" but not "sde2".
				this._filteredVersionCollection = new ObservableCollection<VersionClass>(_versionCollection.Where(vc => vc.Owner.Equals(VersionOwnerFilter, StringComparison.CurrentCultureIgnoreCase)));
			}
			else if (string.IsNullOrEmpty(VersionOwnerFilter))
			{
				// The name filter is a substring match that ignores case. For example, "def" keeps
				// "DEFAULT".
				this._filteredVersionCollection = new ObservableCollection<VersionClass>(_versionCollection.Where(vc => vc.Name.Contains(VersionNameFilter, StringComparison.CurrentCultureIgnoreCase)));
			}
			else if (!string.IsNullOrEmpty(VersionNameFilter) && !string.IsNullOrEmpty(VersionOwnerFilter))
			{
				this._filteredVersionCollection = new ObservableCollection<VersionClass>(_versionCollection.Where(vc => vc.Name.Contains(VersionNameFilter, StringComparison.CurrentCultureIgnoreCase) && vc.Owner.Equals(VersionOwnerFilter, StringComparison.CurrentCultureIgnoreCase)));
			}
			// The field was replaced directly, so the notification is raised here by name.
			this.NotifyPropertyChanged(nameof(FilteredVersionCollection));
		}

		/// <summary>
		/// Builds a fresh list of instance names from the cache, or an empty list when nothing is
		/// cached. It does not touch GeoDatabaseSchema.
		/// </summary>
		private ObservableCollection<string> GetSchemaList()
		{
			ObservableCollection<string> schemaList = new ObservableCollection<string>();
			if (_instanceList != null)
			{
				int instanceCount = 0;
				instanceCount = _instanceList.Count();
				for (int i = 0; i < instanceCount; i++)
				{
					schemaList.Add(_instanceList[i].GetDatabaseInstance());
				}
			}
			return schemaList;
		}

		/// <summary>
		/// Only an exact, case-sensitive platform string enables the schema list.
		/// </summary>
		private bool CanListSchema()
		{
			if (DatabasePlatform.Equals("Oracle"))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Rebuilds the marker and version lists for one schema from the cache. It expects
		/// currentSchema to match a cached instance name exactly, with case, and does nothing when
		/// nothing is cached.
		/// </summary>
		private void UpdateVersionList(string currentSchema)
		{
			_versionCollection.Clear();
			if (_instanceList != null)
			{
				var instanceCount = 0;
				var versionCount = 0;
				var index = 0;
				var _instanceCounter = -1;
				instanceCount = _instanceList.Count();
				// Takes the first instance whose name matches exactly.
				for (var instanceCounter = 0; instanceCounter < instanceCount; instanceCounter++)
				{
					if (_instanceList[instanceCounter].GetDatabaseInstance() == currentSchema)
					{
						_instanceCounter = instanceCounter;
						break;
					}
				}

				// The marker time is reset to the project time whenever the schema changes.
				HistoricalTime = ProjectHistoricalTime;
				if (_instanceList[_instanceCounter].GetHistoricalVersionList() != null)
				{
					var markerCount = _instanceList[_instanceCounter].GetHistoricalVersionList().Count();

					MarkerName = string.Empty;
					var markerListPtr = _instanceList[_instanceCounter].GetHistoricalVersionList();
					var isDefaultHistorical = _instanceList[_instanceCounter].GetIsDefaultHistoricalVersion();
					_historicalMarkerList.Clear();

					for (var i = 0; i < markerCount; i++)
					{
						if(IsOracleSchemaInstance)
						{
							this._historicalMarkerList.Add(markerListPtr[i]);
							if (isDefaultHistorical[i] == 1)
							{
								_defaultHistoricalMarkerPosition = i;
							}
							if ((markerListPtr[i] == ProjectHistoricalMarker) && (SchemaName == ProjectInstance))
							{
								_currentHistoricalMarkerPosition = i;
								_hasProjectHistoricalMarker = true;
							}
						}
						else
						{
							this._historicalMarkerList.Add(markerListPtr[i]);
							if (isDefaultHistorical[i] == 1)
							{
								_defaultHistoricalMarkerPosition = i;
							}
							if (markerListPtr[i] == ProjectHistoricalMarker)
							{
								_currentHistoricalMarkerPosition = i;
								_hasProjectHistoricalMarker = true;
							}
						}
					}

					if (!_hasProjectHistoricalMarker)
					{
						_currentHistoricalMarkerPosition = _defaultHistoricalMarkerPosition;
					}

					// The position is forced back into range, so a position left over from another
					// schema cannot index past this marker list.
					if (_currentHistoricalMarkerPosition < 0 || _currentHistoricalMarkerPosition >= markerCount)
					{
						_currentHistoricalMarkerPosition = 0;
					}

					MarkerName = _historicalMarkerList[_currentHistoricalMarkerPosition];
				}


				// Unlike ProcessInstanceList, this assumes the instance has a version list and
				// does not check for null.
				versionCount = _instanceList[_instanceCounter].GetVersionList().Count();
				// Build list of versions.
				var _preOrderedVersionCollection = new ObservableCollection<VersionClass>();
				var versionPtr = _instanceList[_instanceCounter].GetVersionList();
				var isDefaultVersion = _instanceList[_instanceCounter].GetIsDefaultVersion();

				for (var i = 0; i < versionCount; i++)
				{
					// Parse the version and owner from the version string. We need to exclude versions if they don't start with an owner.
					index = versionPtr[i].LastIndexOf(_charDot);
					if (index > 0)
					{
						var vName = versionPtr[i].Remove(0, index + 1);
						var vOwner = versionPtr[i].Remove(index, (versionPtr[i].Length - index));

						var isDefaultValue = isDefaultVersion[i];

						_preOrderedVersionCollection.Add(new VersionClass { Name = vName, Owner = vOwner, IsDefault = isDefaultValue, ParentVM = this, IsSelected = false });
						// Each default entry immediately becomes the current version name and
						// owner, and the properties are marked as updated for OnOK.
						if (isDefaultValue == 1)
						{
							VersionName = vName;
							VersionOwner = vOwner;
							this._updateProperties = true;
						}

						// As in ProcessInstanceList, owners are added only outside branch mode and
						// accumulate.
						if (SelectedVersionType != DatabaseConnectionServiceContract.GDBVersionType.Branch)
						{
							if (!VersionOwners.Contains(vOwner, StringComparer.CurrentCultureIgnoreCase))
							{
								VersionOwners.Add(vOwner);
							}
						}
					}
				}


				// order by
				IEnumerable<VersionClass> _orderedVersionCollection;

				// The same ordering as ProcessInstanceList: defaults first, then by name and
				// owner, or only the defaults in branch mode.
				if (SelectedVersionType != DatabaseConnectionServiceContract.GDBVersionType.Branch)
				{
					_orderedVersionCollection = _preOrderedVersionCollection
							.OrderByDescending(a => a.IsDefault)
							.ThenBy(a => a.Name)
							.ThenBy(a => a.Owner);
				}
				else
				{
					_orderedVersionCollection = _preOrderedVersionCollection
							.Where(a => a.IsDefault == 1);
				}

				this._versionCollection.Clear();
				var versionCounter = 0;
				foreach (VersionClass item in _orderedVersionCollection)
				{
					this._versionCollection.Add(item);
					if (item.IsDefault == 1)
					{
						if ((_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Version) ||
							(_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Branch))
						{
							_defaultVersionPosition = versionCounter;
							VersionName = item.Name;
							VersionOwner = item.Owner;
						}
					}
					versionCounter++;
				}

				PopulateFilteredVersionCollection();
				// The position is forced to 0 when it is negative in historical mode.
				// SelectedIndex changes, but SelectedVersion is left for the caller to set.
				if ((_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Historical) && (_defaultVersionPosition < 0))
				{
					_defaultVersionPosition = 0;
				}
				SelectedIndex = _defaultVersionPosition;
			}
		}

		/// <summary>
		/// Recomputes OK from the current mode and selection. It may also sync VersionName and
		/// VersionOwner to the selection, and then calls the optional callback.
		/// </summary>
		private void UpdateOkEnabled()
		{
			// OK starts false, so any path that does not set it to true leaves it disabled.
			OkEnabled = false;
			// Returns early, without calling the callback, only when the selection or marker is
			// missing, the schema name is null, and multi-schema mode is on.
			if (SelectedVersion == null || MarkerName == null)
			{
				if (SchemaName == null)
				{
					if (IsOracleSchemaInstance)
					{
						OkEnabled = false;
						return;
					}
				}
			}

			// For a version list, OK needs a selection. Without one, it is enabled only if the
			// mode differs from the baseline.
			if ((_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Version) || (_selectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Branch))
			{
				if (SelectedVersion != null)
				{
					// A difference between the current names and the selection, a difference from
					// the initial names, or a changed mode can copy the selection into VersionName
					// and VersionOwner.
					if (!VersionName.Equals(SelectedVersion.Name) || (!VersionOwner.Equals(SelectedVersion.Owner)) ||
						(!VersionName.Equals(InitialVersionName)) || (!VersionOwner.Equals(InitialVersionOwner)) || (_initialVersionType != _selectedVersionType))
					{
						// In multi-schema mode, a changed schema also counts as an edit. In
						// single-instance mode, a changed mode counts instead.
						if (IsOracleSchemaInstance)
						{
							if (!InitialVersionName.Equals(SelectedVersion.Name) || (!InitialVersionOwner.Equals(SelectedVersion.Owner)) || !SchemaName.Equals(InitialSchemaName))
							{
								VersionName = SelectedVersion.Name;
								VersionOwner = SelectedVersion.Owner;
							}
						}
						else
						{
							if (!InitialVersionName.Equals(SelectedVersion.Name) || (!InitialVersionOwner.Equals(SelectedVersion.Owner)) || (_initialVersionType != _selectedVersionType))
							{
								VersionName = SelectedVersion.Name;
								VersionOwner = SelectedVersion.Owner;
							}
						}
					}
					// Any non-null selection enables OK, whether or not the names were copied.
					OkEnabled = true;
				}
				else
				{
					// With no selection, switching to a different mode is still a valid change to
					// save.
					if (_initialVersionType != _selectedVersionType)
					{
						OkEnabled = true;
					}
					else
					{
						OkEnabled = false;
					}
				}
			}
			else if ((SelectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Historical) ||
				(SelectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.HistoricalSpecificTime) ||
				(SelectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.HistoricalCurrentTime))
			{
				// Historical modes always enable OK, because a marker or time always has a value.
				OkEnabled = true;
			}

			// call the action in the callback
			if (_okValidateButtonsEnabledCallback != null)
				this._okValidateButtonsEnabledCallback.Invoke(null);
		}

		#endregion //Private methods

		#region Public Methods

		/// <summary>
		/// Builds the string the saved connection uses for the mode: the marker name, a time in
		/// invariant general format, or "owner.name". For example, owner "sde" and name "DEFAULT"
		/// give "sde.DEFAULT". The same string is written into VersionName.
		/// </summary>
		public string GetArchiveMarkerTimeOrVersionName()
		{
			if ((this.SelectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.Historical))
			{
				this.VersionName = this.MarkerName;
			}
			else if ((this.SelectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.HistoricalSpecificTime))
			{
				this.VersionName = this.HistoricalTime.ToString("G", System.Globalization.CultureInfo.InvariantCulture);
			}
			else if ((this.SelectedVersionType == DatabaseConnectionServiceContract.GDBVersionType.HistoricalCurrentTime))
			{
				this.HistoricalTime = System.DateTime.Now;
				this.VersionName = this.HistoricalTime.ToString("G", System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				// The owner is put in front of the current VersionName, so calling this twice in
				// Version or Branch mode adds the owner again.
				string versionName = this.VersionOwner + "." + this.VersionName;
				this.VersionName = versionName;
			}

			return _versionName;
		}

		/// <summary>
		/// Entry point for loading from a property array. It parses the array, then fetches for the
		/// parsed mode, and always finishes by marking the model initialized.
		/// </summary>
		public async Task OnGetGeoDatabaseVersionsListWithConnectionProperties(string[] connectionPropertiesArray)
		{
			this.OkEnabled = false;

			try
			{
				ProcessConnectionParameters(connectionPropertiesArray);
				await GetGeoDatabaseVersionsList((long)this._selectedVersionType);
			}
			catch (Exception ex)
			{
				this.ErrorMessage = ex.Message;
			}
			finally
			{
				// IsInitialized turns true before OK is recomputed, and IsInitializing turns false
				// last, so the view sees loading end only after the OK state is final.
				IsInitialized = true;
				UpdateOkEnabled();
				IsInitializing = false;
			}
		}

		/// <summary>
		/// Rebuilds the schema names from the cache but returns nothing, leaving GeoDatabaseSchema
		/// unchanged.
		/// </summary>
		public void OnSchemaDropdownList()
		{
			this.GetSchemaList();
		}

		/// <summary>
		/// Saves only when an edit flag is set or OK is enabled, and otherwise returns null without
		/// saving. A true result sets RefreshConnection.
		/// </summary>
		public async Task<bool?> OnOK()
		{
			// _updateProperties lets changes to the marker, time or schema reach the save even
			// when UpdateOkEnabled left OK disabled.
			if (this._updateProperties || this.OkEnabled)
			{
				var result = await this.OnOKInternal();
				this._updateProperties = false;
				// The field is set directly, so IsCancel does not notify the view here. This
				// happens after any attempt, even a failed one.
				_isCancel = false;
				if (result == true)
				{
					RefreshConnection = true;
				}
				return result;
			}
			return null;
		}

		/// <summary>
		/// Writes the connection into the project and replaces _connectionFileName with the
		/// returned path. It returns true on success, and null with ErrorMessage set on failure.
		/// </summary>
		internal async Task<bool?> OnOKInternal()
		{
			// The version string is recomposed only after VersionOwner has been assigned, which is
			// what raises this flag.
			if (UpdateGeoDatabasePropertiesEnabled)
			{
				this.GetArchiveMarkerTimeOrVersionName();
			}
			IsLoading = true;
			bool? result = true;
			try
			{
				// The current mode, version string and schema are passed as they are, so all of
				// them must be final before this call.
				_connectionFileName = await DependencyContainer.AddDatabaseConnectionAsync(Project.Current.GetID(),
				  _databasePlatform, _databaseName, _server, _userName, _userPassword, _authenticationType,
				  _selectedVersionType, _historicalVersionByName, _versionName, _schemaName, _connectionFileName, 0, _saveCredential, DatabaseConnectionFileLocation.Project, false);
			}
			catch (Exception ex)
			{
				this.ErrorMessage = ex.Message;
				// Null, not false, marks a failure, matching the null that OnOK returns when it
				// skips saving.
				result = null;
			}
			finally
			{
				IsLoading = false;
			}
			return result;

		}

		/// <summary>
		/// Sets HistoricalTime from the database clock, parsed in the invariant culture. An empty
		/// path does nothing, and failures only set ErrorMessage.
		/// </summary>
		internal async Task GetDatabaseTime(string connectionPath)
		{
			if (!string.IsNullOrEmpty(connectionPath))
			{
				try
				{
					HistoricalTime = Convert.ToDateTime(await DatabaseConnectionManager.GetDatabaseTimeAsync(connectionPath), CultureInfo.InvariantCulture);
				}
				catch (Exception ex)
				{
					this.ErrorMessage = ex.Message;
				}
			}
		}
		/// <summary>
		/// Setting both filters to null makes the filtered list show everything again, and the
		/// previous selection is sought in it.
		/// </summary>
		public void OnClearFilters()
		{
			this.VersionNameFilter = null;
			this.VersionOwnerFilter = null;
		}

		#endregion //Public Methods
	}
}
