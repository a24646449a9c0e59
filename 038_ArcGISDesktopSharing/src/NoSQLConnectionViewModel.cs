/*
 * Backs a dialog that creates or edits a NoSQL data store connection. Every bound property reads
 * and writes through one NoSQLConnectionProperties instance. Each setter raises notifications for
 * itself, its Empty flag and CreateEnabled, so the Create button follows the required fields of
 * the selected provider. Each constructor first calls InternalInitial, which fills the provider
 * list and sets a fresh properties object; it may then replace that object with one deserialized
 * through the service or one passed in. OnCreate serializes the properties, hands them to the data
 * store service and sets DialogResult only on success.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Sharing.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;

namespace ArcGIS.Desktop.Sharing
{
    internal class NoSQLConnectionViewModel : ViewModelBase
    {
        #region Members
        /// <summary>
        /// Filled by InternalInitial, which always adds the "Neo4J" item first; SelectedProvider
        /// falls back to that item.
        /// </summary>
        private readonly ObservableCollection<SelectionItemViewMode> _providerItems = new ObservableCollection<SelectionItemViewMode>();

        private bool _isEditMode = false;
        private bool? _dialogResult = null;

        /// <summary>
        /// Set by the edit constructor or the ConnectionString setter, and possibly rewritten by
        /// the service through ref in OnCreate; it stays null for a new connection.
        /// </summary>
        private string _connectionString = null;


        private NoSQLConnectionProperties _connProperties = null;

        private RelayCommand _onCreateCommand = null;

        #endregion
        #region Properties

        public bool? DialogResult
        {
            get => _dialogResult;
            set => SetProperty(ref _dialogResult, value, () => DialogResult);
        }


        public bool IsEditMode
        {
            get => _isEditMode;
            set => SetProperty(ref _isEditMode, value, () => IsEditMode);
        }

        public string Title
        {
            get { return Resources.NoSQLConnectionTitle; }
        }


        public string ConnectionString
        {
            get => _connectionString;
            set => SetProperty(ref _connectionString, value, () => ConnectionString);
        }


        public NoSQLConnectionProperties ConnProperties
        {
            get
            {
                // Substitutes defaults whenever the field is null, for example when the edit
                // constructor's deserialization yields null or a null object was passed in, so
                // bound properties never see null here.
                if (_connProperties == null)
                {
                    _connProperties = new NoSQLConnectionProperties();
                }
                return _connProperties;
            }

            // Only ConnProperties is raised; the fields that read through this object get no
            // notification of their own.
            set => SetProperty(ref _connProperties, value, () => ConnProperties);
        }

        public bool CreateEnabled
        {
            get
            {
                // "Neo4J" requires URI, user, password and database, and "ArangoDB" requires hosts
                // in place of the URI. For example, "ArangoDB" with Hosts "a,b", a user, a
                // password and a database gives true even when the URI is empty. Any other key
                // gives false.
                return (SelectedProvider.KeyValue == "Neo4J" && !EmptyConnectionURI && !EmptyUserName && !EmptyPassword && !EmptyDatabase)
                    || (SelectedProvider.KeyValue == "ArangoDB" && !EmptyHosts && !EmptyUserName && !EmptyPassword && !EmptyDatabase);
            }
        }

        /// <summary>
        /// UI is for neo4j
        /// </summary>
        public bool ShowNeo4JUI
        {
            get
            {
                return !ShowArangoDBUI;
            }
        }

        /// <summary>
        /// UI is for ArangoDB
        /// </summary>
        public bool ShowArangoDBUI
        {
            get
            {
                return SelectedProvider.KeyValue == "ArangoDB";
            }
        }


        public ObservableCollection<SelectionItemViewMode> ProviderItems
        {
            get
            {
                return _providerItems;
            }
        }

        public SelectionItemViewMode SelectedProvider
        {
            get
            {
                // The selection is found through the stored key, so replacing or deserializing
                // ConnProperties also changes which item is selected.
                var selection = ProviderItems.FirstOrDefault(x => x.KeyValue == ConnProperties.Provider);
                if (selection == null)
                {
                    // An unlisted key, such as "ArangoDB" loaded while that item is not offered,
                    // is overwritten with the first item's key as a side effect of reading. This
                    // relies on ProviderItems being non-empty.
                    ConnProperties.Provider = ProviderItems[0].KeyValue;
                    return ProviderItems[0];
                }
                else
                {
                    return selection;
                }

            }
            set
            {
                ConnProperties.Provider = value.KeyValue;

                // The Show*UI properties and CreateEnabled derive from the provider, so they must
                // be raised along with it.
                NotifyPropertyChanged("SelectedProvider");
                NotifyPropertyChanged("ShowArangoDBUI");
                NotifyPropertyChanged("ShowNeo4JUI");
                NotifyPropertyChanged("CreateEnabled");
            }
        }


        public string FallbackServerAddress
        {
            get
            {
                if (ConnProperties.FallbackServers == null)
                {
                    return "";
                }
                else
                {
                    // Joins without spaces, so the list ["a","b"] shows as "a,b".
                    return string.Join(",", ConnProperties.FallbackServers);
                }
            }
            set
            {
                // Splits on commas without trimming or dropping empty pieces, so " a, b" gives ["
                // a"," b"] and "" gives [""]; a null value throws.
                ConnProperties.FallbackServers = value.Split(',').ToList();
                NotifyPropertyChanged("FallbackServerAddress");
            }
        }

        public string ConnectionURI
        {
            get => ConnProperties.ConnectionURI;
            set
            {
                ConnProperties.ConnectionURI = value;

                NotifyPropertyChanged("ConnectionURI");
                NotifyPropertyChanged("EmptyConnectionURI");
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        public string UserName
        {
            get => ConnProperties.UserName;
            set
            {
                ConnProperties.UserName = value;

                NotifyPropertyChanged("UserName");
                NotifyPropertyChanged("EmptyUserName");
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        public SecureString Password
        {
            // Builds a new SecureString from the stored plain text on every read, which requires
            // ConnProperties.Password to be non-null.
            get => ToSecureString(ConnProperties.Password);
            set
            {
                // The password is kept as plain text in ConnProperties because OnCreate serializes
                // that object into the JSON.
                ConnProperties.Password = SecureStringToString(value);

                NotifyPropertyChanged("Password");
                NotifyPropertyChanged("EmptyPassword");
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        public string Database
        {
            get => ConnProperties.Database;
            set
            {
                ConnProperties.Database = value;

                NotifyPropertyChanged("Database");
                NotifyPropertyChanged("EmptyDatabase");
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        public string Hosts
        {
            get
            {
                if (ConnProperties.Hosts == null)
                {
                    return "";
                }
                else
                {
                    return string.Join(",", ConnProperties.Hosts);
                }
            }
            set
            {
                // Each host is trimmed, so "h1, h2" gives ["h1","h2"]. Empty pieces are kept, so
                // "" gives [""], which joins back to "".
                ConnProperties.Hosts = value.Split(',').Select(h => h.Trim()).ToList();

                NotifyPropertyChanged("Hosts");
                NotifyPropertyChanged("EmptyHosts");
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        public bool UseSSL
        {
            get
            {
                return ConnProperties.UseSSL;
            }
            set
            {
                ConnProperties.UseSSL = value;
                NotifyPropertyChanged("UseSSL");
            }
        }

        public bool EmptyConnectionURI
        {
            get
            {
                // Both null and "" count as empty, because null?.Length > 0 evaluates to false for
                // null.
                return !(ConnectionURI?.Length > 0);
            }
        }

        public bool EmptyUserName
        {
            get
            {
                return !(UserName?.Length > 0);
            }
        }

        public bool EmptyPassword
        {
            get
            {
                // Reading Password allocates a SecureString whose Length equals the length of the
                // stored text.
                return !(Password?.Length > 0);
            }
        }

        public bool EmptyDatabase
        {
            get
            {
                return !(Database?.Length > 0);
            }
        }

        public bool EmptyHosts
        {
            get
            {
                // Tests the joined text rather than the list. For example, input "" gives [""] and
                // is empty, while input "," gives ["",""], joins to "," and is not empty.
                return !(Hosts?.Length > 0);
            }
        }

        #endregion Properties

        public static SecureString ToSecureString(string str)
        {
            var s = new SecureString();
            s.Clear();
            foreach (char c in str)
            {
                s.AppendChar(c);
            }
            return s;
        }

        /// <summary>
        /// The returned BSTR is unmanaged memory, which the caller must free, for example with
        /// Marshal.ZeroFreeBSTR.
        /// </summary>
        public static IntPtr ToIntPtr(SecureString value)
        {
            return Marshal.SecureStringToBSTR(value);
        }


        public static string SecureStringToString(SecureString value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var valuePtr = IntPtr.Zero;
            try
            {
                // Copies the secret into an unmanaged BSTR and then into a managed string.
                valuePtr = Marshal.SecureStringToBSTR(value);
                return Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                // Runs even when the copy throws, zeroing the unmanaged copy before freeing it.
                Marshal.ZeroFreeBSTR(valuePtr);
            }
        }

        public NoSQLConnectionViewModel()
        {
            InternalInitial();

            IsEditMode = false;
        }

        public NoSQLConnectionViewModel(string connectionInfo)
        {
            InternalInitial();

            IsEditMode = true;

            // Assigned to the field directly, so no change notification is raised during
            // construction.
            _connectionString = connectionInfo;
            try
            {
                // The service converts the stored connection string into properties JSON. Any
                // exception is swallowed, which leaves the default properties from InternalInitial
                // in place.
                string propsStr = SharingModule.DataStoreManagerSubService.InitNoSQLProperties(_connectionString);
                _connProperties = JsonConvert.DeserializeObject<NoSQLConnectionProperties>(propsStr);
            }
            catch
            {
                // ignored
            }
        }


        public NoSQLConnectionViewModel(NoSQLConnectionProperties connProperties)
        {
            InternalInitial();

            // IsEditMode keeps its false default, so OnCreate treats these properties as a new
            // connection.
            _connProperties = connProperties;
        }


        private void InternalInitial()
        {
            bool bEnableArangoDB = false;

            string activePortal = SignOn.GetActivePortal();
            SignOn signOn = SharingModule.CoreInternal.GetSignOn();

            // "ArangoDB" is offered only when a sign-on object exists and the active portal
            // reports a version at or above the one compared here; otherwise only "Neo4J" is
            // listed.
            if (signOn != null && signOn.GetPortalVersion(activePortal) >= new System.Version("2023.2"))
            {
                bEnableArangoDB = true;
            }

            // Resets to defaults so that every constructor starts from the same state before it
            // may replace the object.
            _connProperties = new NoSQLConnectionProperties();

            ProviderItems.Add(new SelectionItemViewMode("Neo4J", "Neo4J"));
            if (bEnableArangoDB)
            {
                ProviderItems.Add(new SelectionItemViewMode("ArangoDB", "ArangoDB"));
            }
        }

        public RelayCommand OnCreateCommand
        {
            get
            {
                // Created on first access and cached, so every binding reuses one command
                // instance.
                if (_onCreateCommand == null)
                {
                    _onCreateCommand = new RelayCommand(() => OnCreate(), true);
                }
                return _onCreateCommand;
            }
        }

        /// <summary>
        /// The JSON is passed on as a create when not in edit mode, as an update otherwise; the
        /// service may rewrite _connectionString by ref. Errors are shown and the dialog stays
        /// open.
        /// </summary>
        public void OnCreate()
        {
            try
            {
                // serialize NoSQLConnectionProperties into string
                string propsStr = JsonConvert.SerializeObject(ConnProperties);

                SharingModule.DataStoreManagerSubService.UpdateNoSQLConnectionInfo(!IsEditMode, propsStr, ref _connectionString);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            DialogResult = true;
        }
    }
}
