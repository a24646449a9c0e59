using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Core.Authentication;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    ///  ViewModel for the ServerCredentials control.  This UI prompts user to enter Server userName and password.
    /// </summary>
    internal class ServiceCredentialsViewModel : ViewModelBase
    {
        #region Public Properties

        /// <summary>
        /// Shared instance of the OAuth connection manager.
        /// </summary>
        private static OAuthConnectionManager ElraVoOAuthManager { get => OAuthConnectionManager.Current; }

        /// <summary>
        /// Handle to the Authentication dropdown ComboBox current selection.
        /// </summary>
        private ServiceAuthenticationOption _selectedAuthentication;
        /// <summary>
        /// Starts as null until InitializeAuthenticationOptions runs. It returns early when no
        /// OAuth connections are saved, and in that case the selection stays null.
        /// </summary>
        public ServiceAuthenticationOption SelectedAuthentication
        {
            get => _selectedAuthentication;
            set => SetProperty(ref _selectedAuthentication, value, () => SelectedAuthentication);
        }

        /// <summary>
        /// Variable to hold the ability to allow the user to press the OK button.
        /// </summary>
        private bool _isOKEnabled = true;
        public bool IsOKEnabled
        {
            get => _isOKEnabled;
            set => SetProperty(ref _isOKEnabled, value, () => IsOKEnabled);
        }

        /// <summary>
        /// Variable to hold the service URL userName.
        /// </summary>
        private string _userName;
        public string UserName
        {
            get => _userName;
            set
            {
                // Edits only re-enable OK after the constructor has run. Setting the initial
                // values does not count as a user change.
                if (SetProperty(ref _userName, value, () => UserName))
                {
                    if (_initialized)
                        IsOKEnabled = true;
                }
            }
        }

        /// <summary>
        /// Variable to hold the variable assigned to the service URL password.
        /// </summary>
        private string _password;
        public string Password
        {
            get => _password;
            set
            {
                if (SetProperty(ref _password, value, () => Password))
                {
                    if (_initialized)
                        IsOKEnabled = true;
                }
            }
        }

        /// <summary>
        /// Variable to hold the variable assigned to the service URL.
        /// </summary>
        private string _url;
        public string URL
        {
            get => _url;
            set => SetProperty(ref _url, value, () => URL);
        }

        /// <summary>
        /// Variable to hold the variable assigned to the service URL checkbox.
        /// </summary>
        private bool _saveUserNamePassword;
        public bool SaveUserNamePassword
        {
            get => _saveUserNamePassword;
            set
            {
                if (SetProperty(ref _saveUserNamePassword, value, () => SaveUserNamePassword))
                {
                    if (_initialized)
                        IsOKEnabled = true;
                }
            }
        }

        /// <summary>
        /// Used to return the value of the dialog box when it is closed.
        /// </summary>
        private bool? _dialogResult = new Nullable<bool>();
        public bool? DialogResult
        {
            get => _dialogResult;
            set => SetProperty(ref _dialogResult, value, () => DialogResult);
        }

        /// <summary>
        /// Variable to hold the ability to determine if supports custom authentication.
        /// </summary>
        private bool _supportsCustomAuthentication;
        public bool SupportsCustomAuthentication
        {
            get => _supportsCustomAuthentication;
            private set => SetProperty(ref _supportsCustomAuthentication, value, () => SupportsCustomAuthentication);
        }
        #endregion Public Properties


        #region Private Members

        /// <summary>
        /// Whether the constructor has finished setting the initial values.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// ICommand implementation to packages and fires an event indicating the Ok button was pressed.
        /// </summary>
        RelayCommand _OKCommand;

        /// <summary>
        /// ICommand implementation to packages and fires an event indicating the Connect button was pressed.
        /// </summary>
        RelayCommand _oAuthSignInCommand;

        /// <summary>
        /// Cache of the Authentication Options.
        /// </summary>
        private ObservableCollection<ServiceAuthenticationOption> _authenticationOptions = new ObservableCollection<ServiceAuthenticationOption>();

        /// <summary>
        /// Options to serialize/deserialize JSON OAuth connections.
        /// </summary>
        private readonly JsonSerializerOptions _oAuthConnectionSerializerOptions = new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase };
        #endregion Private Members

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="info"></param>
        public ServiceCredentialsViewModel(ServiceCredentialsInfo info)
        {
            // SaveUserNamePassword is assigned before _initialized is set, so the initial value
            // does not trigger the IsOKEnabled update.
            URL = info.url;
            SaveUserNamePassword = info.SaveUserPassword;
            SupportsCustomAuthentication = info.supportsCustomAuthentication;
            // From here on, changes to the user name, password or save flag count as user edits.
            _initialized = true;
            // Instantiate Ok ICommand
            _OKCommand = new RelayCommand(() =>
                    {
                        OnOK();
                    }, () => { return true; });

            // Instantiate OAuth sign in ICommand
            _oAuthSignInCommand = new RelayCommand(() =>
                    {
                        OnOAuthSignIn();
                    }, () => { return true; });

            // Initialization of the AuthenticationOptions
            InitializeAuthenticationOptions();
        }
        #endregion Constructor

        /// <summary>
        /// Destructor will disconnect ICommands.
        /// </summary>
        ~ServiceCredentialsViewModel()
        {
            // The finalizer runs on the finalizer thread and assumes both commands were created,
            // which the constructor always does.
            _OKCommand.Disconnect();
            _oAuthSignInCommand.Disconnect();
        }

        /// <summary>
        /// Initialization routine for the AuthenticationOptions and SelectedAuthentication properties.
        /// </summary>
        private void InitializeAuthenticationOptions()
        {
            // Always add Basic Option.
            AuthenticationOptions = new ObservableCollection<ServiceAuthenticationOption>(new[] { BasicOption.Instance });

            // Check if there are any saved OAuth connections, they are listed as a JSON string.
            string oAuthConns = ElraVoOAuthManager.OAuthManagerService.ListOAuthConns();
            // When no connections are saved, only Basic is offered. SelectedAuthentication is not
            // set on this path.
            if (string.IsNullOrWhiteSpace(oAuthConns))
            {
                return;
            }

            // A malformed or unsupported connection list is ignored, and the dialog falls back to
            // Basic.
            try
            {
                // Go through saved OAuthOptions and add to AuthenticationOptions.
                var oAuthConnections = JsonSerializer.Deserialize<List<OAuthOption>>(oAuthConns, _oAuthConnectionSerializerOptions);
                // Deserialize returns null for the JSON literal "null". The loop would then throw
                // a NullReferenceException, and the catches below do not handle it.
                foreach (var oAuthOption in oAuthConnections)
                {
                    AuthenticationOptions.Add(oAuthOption);
                }
            }
            catch (JsonException)
            {
                //Ignore, let the default of Basic Option be the UI choice.
            }
            catch (NotSupportedException)
            {
                //Ignore
            }

            // Set the default as BasicOption
            SelectedAuthentication = BasicOption.Instance;
        }

        /// <summary>
        /// Selects the matching AuthenticationOption.
        /// </summary>
        /// <param name="uniqueId">The unique id to match to, if empty then use safe basic authentication.</param>
        private void SelectAuthenticationOption(string uniqueId)
        {
            // An empty list is rebuilt first, so Basic is always there to fall back on.
            if (AuthenticationOptions.Count < 1)
            {
                InitializeAuthenticationOptions();
            }

            if (!string.IsNullOrEmpty(uniqueId))
            {
                // Now lookup uniqueId in AuthenticationOptions and make it the SelectedAuthentication.
                foreach (var item in AuthenticationOptions)
                {
                    // Ignore Basic Option
                    if (item is OAuthOption option)
                    {
                        // Only OAuth entries are compared. Basic has no unique id.
                        if (option.UniqueId == uniqueId)
                        {
                            SelectedAuthentication = item;
                            // The first match wins, so duplicate ids resolve to the earliest
                            // entry.
                            return;
                        }
                    }
                }
            }

            // Default to Basic
            SelectedAuthentication = BasicOption.Instance;
        }

        /// <summary>
        /// Invokes the associated ICommand to invoke the OK button UI.
        /// </summary>
        public ICommand ONOKCmd => _OKCommand;

        /// <summary>
        /// The method that is called by the ICommand.  Here is where the Ok button event is packaged up and fired.
        /// </summary>
        public void OnOK()
        {
            // nothing to do here
            if (!IsOKEnabled)
                return;

            // Set the return value to indicate success
            DialogResult = true;
        }

        #region ComboBox Authentication Options

        /// <summary>
        /// List of authentication options.
        /// </summary>
        public ObservableCollection<ServiceAuthenticationOption> AuthenticationOptions
        {
            // The whole collection is replaced when the options are rebuilt. The view is told
            // about this through the property change, not through collection change events.
            get => _authenticationOptions;

            private set => SetProperty(ref _authenticationOptions, value, () => AuthenticationOptions);
        }

        /// <summary>
        /// Invokes the associated ICommand to invoke the OAuthSignIn button UI.
        /// </summary>
        public ICommand OnOAuthSignInCmd => _oAuthSignInCommand;

        /// <summary>
        /// The method that is called by the ICommand.  Signs in with the selected OAuth connection.
        /// </summary>
        public void OnOAuthSignIn()
        {
            // Attempt to Sign In
            if (SelectedAuthentication.AuthType != AuthenticationType.OAuth2)
            {
                // With Basic selected there is nothing to sign in to. This also throws if
                // SelectedAuthentication is null.
                return;
            }

            var oAuthManager = ElraVoOAuthManager.OAuthManagerService;
            string signInError = string.Empty;
            // An empty or whitespace result means the sign-in failed or was cancelled. signInError
            // is filled by the service but is not used here.
            string jsonOAuthConnection = oAuthManager.OAuthSignIn(SelectedAuthentication.Name, ref signInError);

            if (string.IsNullOrWhiteSpace(jsonOAuthConnection)) // Error or canceled
            {
                return;
            }

            try
            {
                var oAuthConnection = JsonSerializer.Deserialize<OAuthOption>(jsonOAuthConnection, _oAuthConnectionSerializerOptions);
                // A connection that parses but is not signed in falls through to the exception
                // below, just as a parse failure does.
                if (oAuthConnection.IsSignedIn)
                {
                    // Update the AuthenticationOptions with any OAuth changes and select the current connection;
                    InitializeAuthenticationOptions();
                    // The list is rebuilt so that the connection just signed in appears with its
                    // current state. Then it is selected by its UniqueId, or Basic if the id is
                    // not found.
                    SelectAuthenticationOption(oAuthConnection.UniqueId);
                    return;
                }
            }
            catch (JsonException)
            {
                // Reported as a failed sign in below
            }
            catch (NotSupportedException)
            {
                // Reported as a failed sign in below
            }
            // Thrown to the caller of the command. Cancellation returns earlier and does not reach
            // this point.
            throw new Exception("Unable to sign in for Connection " + SelectedAuthentication.Name);
        }
        #endregion
    }
}
