/*
 * Holds the chosen authentication type and the credential inputs for a database connection, with
 * one set of fields per type, all exposed as change-notifying properties for binding. The selected
 * AuthType string is compared with resource strings to decide which type is active. Each
 * credential setter ignores writes unless its own type is active, and changing AuthType first
 * clears credentials and then raises notifications for the type flags. HasValue reports whether
 * the active type's required inputs are filled in. Key files are browsed for and read through an
 * IFileContainer, and a per-user registry value can switch off saving of DBMS and key-pair
 * credentials.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Input;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Catalog
{
  internal class AuthenticationProperty : ConnectionPropertyBase
  {
    private bool _isEnabled = true;
    private ObservableCollection<string> _authTypes = new ObservableCollection<string>();
    private string _authType = string.Empty;
    private string _dbmsUsername = string.Empty;
    private SecureString _dbmsPassword = new SecureString();
    private bool _saveCredentials = true;
    /// <summary>
    /// Read once in the constructor. When true, SaveCredentials starts false, the SaveCredentials
    /// and SaveKeyPairPWCredentials setters refuse changes, and both Show...SaveCredentials flags
    /// stay false.
    /// </summary>
    private bool _saveCredentialsDisabledInRegistry;
    private SecureString _refreshToken = new SecureString();
    private SecureString _keyFileContents = new SecureString();
    private SecureString _keyFilePasscode = new SecureString();
    /// <summary>
    /// IsKeyFileContentsEncrypted searches the loaded key text for this marker without regard to
    /// case. When it is found, HasValue also requires a key passcode.
    /// </summary>
    private const string _keyFileEncryptedText = "BEGIN ENCRYPTED PRIVATE KEY";
    private bool _saveKeyPairPWCredentials = true;
    private string _microsoftEntraMFAUsername = string.Empty;
    private bool _saveMicrosoftEntraMFACredentials = true;
    private string _microsoftEntraPWUsername = string.Empty;
    private SecureString _microsoftEntraPWPassword = new SecureString();
    private bool _saveMicrosoftEntraPWCredentials = true;
    private string _browserSSOUsername = string.Empty;
    private bool _saveBrowserSSOCredentials = true;
    private string _snowflakeAuthenticator = string.Empty;
    private string _dbUser = string.Empty;
    private string _accessKeyID = string.Empty;
    private SecureString _secretAccessKey = new SecureString();
    private string _noSQLDBUsername = string.Empty;
    private SecureString _noSQLDBPassword = new SecureString();
    private bool _saveNoSQLDBBasicCredentials = true;
    private string _noSQLAPIKey = string.Empty;
    private bool _saveNoSQLAPIKeyCredentials = true;
    private string _serviceAuthErrorMessage = string.Empty;
    private string _keyPairAuthErrorMessage = string.Empty;
    /// <summary>
    /// Replaced in the constructor by the injected container when one is given. Every dialog,
    /// existence check and file read for key files goes through it.
    /// </summary>
    private IFileContainer _fileContainer = new FileContainer();

    /// <summary>
    /// When a is null, the type list and AuthType keep their empty defaults and isEnabled is not
    /// applied, so IsEnabled remains true.
    /// </summary>
    public AuthenticationProperty(AuthenticationPropertyInfo a, bool isEnabled = true, IFileContainer fileContainer = null)
    {
      if (a != null)
      {
        AuthTypes = a.AuthTypes;
        AuthType = a.DefaultValue;
        IsEnabled = isEnabled;
      }
      // A null fileContainer falls back to a new FileContainer, so _fileContainer is never null
      // after construction.
      _fileContainer = fileContainer ?? new FileContainer();
      // This runs after AuthType is set, so the ClearCredentials call made by that setter still
      // sees the flag as false and may set _saveCredentials to true. Forcing it to false on the
      // next line is what keeps saving off.
      _saveCredentialsDisabledInRegistry = CheckRegistryForCredentialSaveDisabledSetting ();
      if (_saveCredentialsDisabledInRegistry)
        _saveCredentials = false;
    }

    /// <summary>
    /// A property that is not required always counts as filled. Otherwise the first type flag that
    /// matches decides. OS, Entra integrated and browser SSO need nothing, and the other types need
    /// their text or secret fields non-empty. SecureString inputs are checked by Length only, and
    /// an AuthType that matches no flag yields false.
    /// </summary>
    public override bool HasValue
    {
      get
      {
        if (!IsRequired) return true;
        if (IsDBMSAuthentication)
          return !string.IsNullOrEmpty(_dbmsUsername) &&
                 _dbmsPassword.Length > 0;
        if (IsOSAuthentication)
          return true;
        if (IsServiceAuthentication)
          return _keyFileContents.Length > 0;
        if (IsUserAuthentication)
          return _refreshToken.Length > 0;
        if (IsMicrosoftEntraMFA)
          return !string.IsNullOrEmpty(_microsoftEntraMFAUsername);
        if (IsMicrosoftEntraPW)
          return !string.IsNullOrEmpty(_microsoftEntraPWUsername) &&
                 _microsoftEntraPWPassword.Length > 0;
        if (IsMicrosoftEntraINT)
          return true;
        if (IsBrowserSSOAuthentication)
          return true;
        // Key pair needs a username and key contents, and needs a passcode only when the key text
        // holds the encrypted marker. Example: with a username set, a key containing the marker
        // and an empty passcode, the result is false.
        if (IsKeyPairAuthentication)
        {
          if (IsKeyFileContentsEncrypted)
            return !string.IsNullOrEmpty(_dbmsUsername) &&
                    _keyFileContents.Length > 0 &&
                    _keyFilePasscode.Length > 0;
          else
            return !string.IsNullOrEmpty(_dbmsUsername) &&
                    _keyFileContents.Length > 0;
        }
        if (IsAWSIAM)
          return !string.IsNullOrEmpty(_dbUser) &&
                 !string.IsNullOrEmpty(_accessKeyID) &&
                 _secretAccessKey.Length > 0;
        if (IsNoSQLDBBasicAuthentication)
          return !string.IsNullOrEmpty(_noSQLDBUsername) &&
                 _noSQLDBPassword.Length > 0;
        if (IsNoSQLAPIKeyService)
          return !string.IsNullOrEmpty(_noSQLAPIKey);
        return false;
      }
    }

    public override bool IsEnabled
    {
      get { return _isEnabled; }
      set
      {
        if (_isEnabled == value) return;
        _isEnabled = value;
        NotifyPropertyChanged(() => IsEnabled);
      }
    }

    /// <summary>
    /// Three different type strings share the username and password fields, so all three count as
    /// DBMS authentication here and in HasValue.
    /// </summary>
    public bool IsDBMSAuthentication
    {
      get { return string.Equals(_authType, DatabaseConnectionViewRes.DBAuthentication) ||
                   string.Equals(_authType, DatabaseConnectionViewRes.UserAuthentication) ||
                   string.Equals(_authType, DatabaseConnectionViewRes.RedshiftStandardAuthentication); }
    }

    public bool IsOSAuthentication
    {
      get { return string.Equals(_authType, DatabaseConnectionViewRes.OSAuthentication); }
    }

    public bool IsUserAuthentication
    {
      get { return string.Equals(_authType, DatabaseConnectionViewRes.BigQueryUserAuthentication); }
    }

    public bool IsServiceAuthentication
    {
      get { return string.Equals(_authType, DatabaseConnectionViewRes.BigQueryServiceAuthentication); }
    }

    public bool IsMicrosoftEntraMFA
    {
      get { return string.Equals(_authType, DatabaseConnectionViewRes.MicrosoftEntraMFAAuthentication); }
    }

    public bool IsMicrosoftEntraPW
    {
      get { return string.Equals(_authType, DatabaseConnectionViewRes.MicrosoftEntraPasswordAuthentication); }
    }

    public bool IsMicrosoftEntraINT
    {
      get { return string.Equals(_authType, DatabaseConnectionViewRes.MicrosoftEntraIntegratedAuthentication); }
    }

    public bool IsNoSQLDBBasicAuthentication
    {
      get { return string.Equals(_authType, DatabaseConnectionViewRes.NoSQLDatabaseBasicAuthentication); }
    }

    public bool IsBrowserSSOAuthentication
    {
      get { return string.Equals(_authType, DatabaseConnectionViewRes.BrowserBasedSSO); }
    }
    
    public bool IsKeyPairAuthentication
    {
      get { return string.Equals(_authType, DatabaseConnectionViewRes.KeyPairAuthentication); }
    }

    public bool IsAWSIAM
    {
      get { return string.Equals(_authType, DatabaseConnectionViewRes.IAM); }
    }

    public bool IsNoSQLAPIKeyService
    {
      get { return string.Equals(_authType, DatabaseConnectionViewRes.APIKeyService); }
    }

    public ObservableCollection<string> AuthTypes
    {
      get { return _authTypes; }
      private set
      {
        _authTypes = value ?? new ObservableCollection<string>();
        NotifyPropertyChanged(() => AuthTypes);
      }
    }

    /// <summary>
    /// No equality check is made, so assigning the current value again also clears that type's
    /// inputs.
    /// </summary>
    public string AuthType
    {
      get { return _authType; }
      set
      {
        // Credentials are cleared before _authType changes, so the guarded setters inside
        // ClearCredentials still see the old type. They reset the fields of the type being left,
        // and fields of other types keep their values.
        ClearCredentials();

        _authType = value;
        NotifyPropertyChanged(() => AuthType);
        // Each flag and Show... property computed from _authType is raised again so that bound
        // views re-evaluate which inputs to show.
        NotifyPropertyChanged(() => IsDBMSAuthentication);
        NotifyPropertyChanged(() => ShowDBMSSaveCredentials);
        NotifyPropertyChanged(() => IsUserAuthentication);
        NotifyPropertyChanged(() => IsServiceAuthentication);
        NotifyPropertyChanged(() => IsMicrosoftEntraMFA);
        NotifyPropertyChanged(() => IsMicrosoftEntraPW);
        NotifyPropertyChanged(() => IsMicrosoftEntraINT);
        NotifyPropertyChanged(() => IsBrowserSSOAuthentication);
        NotifyPropertyChanged(() => IsAWSIAM);
        NotifyPropertyChanged(() => IsNoSQLDBBasicAuthentication);
        NotifyPropertyChanged(() => IsKeyPairAuthentication);
        NotifyPropertyChanged(() => ShowKeyPairSaveCredentials);
        NotifyPropertyChanged(() => IsKeyFileContentsEncrypted);
        NotifyPropertyChanged(() => IsNoSQLAPIKeyService);
      }
    }

    public string DBMSUsername
    {
      get { return _dbmsUsername; }
      set
      {
        // Writes are accepted under DBMS or key-pair authentication, and null is stored as an
        // empty string so IsNullOrEmpty checks stay meaningful.
        if (!IsDBMSAuthentication && !IsKeyPairAuthentication) return;

        _dbmsUsername = value ?? string.Empty;
        NotifyPropertyChanged(() => DBMSUsername);
      }
    }

    public SecureString DBMSPassword
    {
      get { return _dbmsPassword; }
      set
      {
        if (!IsDBMSAuthentication) return;

        // Null is replaced by a fresh empty SecureString, so the Length checks in HasValue never
        // meet null. The same pattern holds for every SecureString setter in this class.
        _dbmsPassword = value ?? new SecureString();
        NotifyPropertyChanged(() => DBMSPassword);
      }
    }

    public bool ShowDBMSSaveCredentials
    {
      get
      {
        return (!_saveCredentialsDisabledInRegistry) && IsDBMSAuthentication && IsEnabled;
      }
    }

    /// <summary>
    /// The setter drops writes unless DBMS authentication is active and the registry allows saving.
    /// Once the constructor has forced this to false because of the registry, it cannot be turned
    /// back on.
    /// </summary>
    public bool SaveCredentials
    {
      get { return _saveCredentials; }
      set
      {
        if (!IsDBMSAuthentication || _saveCredentialsDisabledInRegistry) return;

        _saveCredentials = value;
        NotifyPropertyChanged(() => SaveCredentials);
      }
    }

    public SecureString RefreshToken
    {
      get { return _refreshToken; }
      set
      {
        if (!IsUserAuthentication) return;

        _refreshToken = value ?? new SecureString();
        NotifyPropertyChanged(() => RefreshToken);
      }
    }

    /// <summary>
    /// This value is shared by service and key-pair authentication. IsKeyFileContentsEncrypted is
    /// raised too because it is computed from these contents.
    /// </summary>
    public SecureString KeyFileContents
    {
      get { return _keyFileContents; }
      set
      {
        if (!IsServiceAuthentication && !IsKeyPairAuthentication) return;

        _keyFileContents = value ?? new SecureString();
        NotifyPropertyChanged(() => KeyFileContents);
        NotifyPropertyChanged(() => IsKeyFileContentsEncrypted);
      }
    }

    public SecureString KeyFilePasscode
    {
      get { return _keyFilePasscode; }
      set
      {
        if (!IsKeyPairAuthentication) return;

        _keyFilePasscode = value ?? new SecureString();
        NotifyPropertyChanged(() => KeyFilePasscode);
      }
    }

    /// <summary>
    /// Copies the secure contents into an unmanaged BSTR, converts that to a managed string for the
    /// case-insensitive search, and zeroes and frees the BSTR in finally even if the search throws.
    /// Empty contents give an empty string and therefore false.
    /// </summary>
    public bool IsKeyFileContentsEncrypted
    {
      get 
      {
        IntPtr pwValue = Marshal.SecureStringToBSTR(_keyFileContents);
        try
        {
          return Marshal.PtrToStringBSTR(pwValue).Contains(_keyFileEncryptedText, StringComparison.InvariantCultureIgnoreCase);
        }
        finally
        {
          Marshal.ZeroFreeBSTR(pwValue);
        }
      }
    }

    public bool ShowKeyPairSaveCredentials
    {
      get
      {
        return (!_saveCredentialsDisabledInRegistry) && IsKeyPairAuthentication && IsEnabled;
      }
    }

    /// <summary>
    /// Like SaveCredentials, this flag is locked when the registry disables saving, in addition to
    /// requiring key-pair authentication.
    /// </summary>
    public bool SaveKeyPairPWCredentials
    {
      get { return _saveKeyPairPWCredentials; }
      set
      {
        if (!IsKeyPairAuthentication || _saveCredentialsDisabledInRegistry) return;

        _saveKeyPairPWCredentials = value;
        NotifyPropertyChanged(() => SaveKeyPairPWCredentials);
      }
    }

    public string MicrosoftEntraMFAUsername
    {
      get { return _microsoftEntraMFAUsername; }
      set
      {
        if (!IsMicrosoftEntraMFA) return;

        _microsoftEntraMFAUsername = value ?? string.Empty;
        NotifyPropertyChanged(() => MicrosoftEntraMFAUsername);
      }
    }

    /// <summary>
    /// This flag and the other Entra, browser SSO and NoSQL save flags are gated only by their own
    /// type, not by the registry setting.
    /// </summary>
    public bool SaveMicrosoftEntraMFACredentials
    {
      get { return _saveMicrosoftEntraMFACredentials; }
      set
      {
        if (!IsMicrosoftEntraMFA) return;

        _saveMicrosoftEntraMFACredentials = value;
        NotifyPropertyChanged(() => SaveMicrosoftEntraMFACredentials);
      }
    }

    public string MicrosoftEntraPWUsername
    {
      get { return _microsoftEntraPWUsername; }
      set
      {
        if (!IsMicrosoftEntraPW) return;

        _microsoftEntraPWUsername = value ?? string.Empty;
        NotifyPropertyChanged(() => MicrosoftEntraPWUsername);
      }
    }

    public SecureString MicrosoftEntraPWPassword
    {
      get { return _microsoftEntraPWPassword; }
      set
      {
        if (!IsMicrosoftEntraPW) return;

        _microsoftEntraPWPassword = value ?? new SecureString();
        NotifyPropertyChanged(() => MicrosoftEntraPWPassword);
      }
    }

    public bool SaveMicrosoftEntraPWCredentials
    {
      get { return _saveMicrosoftEntraPWCredentials; }
      set
      {
        if (!IsMicrosoftEntraPW) return;

        _saveMicrosoftEntraPWCredentials = value;
        NotifyPropertyChanged(() => SaveMicrosoftEntraPWCredentials);
      }
    }

    public string BrowserSSOUsername
    {
      get { return _browserSSOUsername; }
      set
      {
        if (!IsBrowserSSOAuthentication) return;

        _browserSSOUsername = value ?? string.Empty;
        NotifyPropertyChanged(() => BrowserSSOUsername);
      }
    }

    public bool SaveBrowserSSOCredentials
    {
      get { return _saveBrowserSSOCredentials; }
      set
      {
        if (!IsBrowserSSOAuthentication) return;

        _saveBrowserSSOCredentials = value;
        NotifyPropertyChanged(() => SaveBrowserSSOCredentials);
      }
    }

    /// <summary>
    /// Accepted under browser SSO or key-pair authentication. ClearCredentials never resets it, so
    /// its value carries across type changes.
    /// </summary>
    public string SnowflakeAuthenticator
    {
      get { return _snowflakeAuthenticator; }
      set
      {
        if (!IsBrowserSSOAuthentication && !IsKeyPairAuthentication) return;

        _snowflakeAuthenticator = value ?? string.Empty;
        NotifyPropertyChanged(() => SnowflakeAuthenticator);
      }
    }

    public string DbUser
    {
      get { return _dbUser; }
      set
      {
        if (!IsAWSIAM) return;

        _dbUser = value ?? string.Empty;
        NotifyPropertyChanged(() => DbUser);
      }
    }

    public string AccessKeyID
    {
      get { return _accessKeyID; }
      set
      {
        if (!IsAWSIAM) return;

        _accessKeyID = value ?? string.Empty;
        NotifyPropertyChanged(() => AccessKeyID);
      }
    }

    public SecureString SecretAccessKey
    {
      get { return _secretAccessKey; }
      set
      {
        if (!IsAWSIAM) return;

        _secretAccessKey = value ?? new SecureString();
        NotifyPropertyChanged(() => SecretAccessKey);
      }
    }

    public string NoSQLDBUsername
    {
      get { return _noSQLDBUsername; }
      set
      {
        if (!IsNoSQLDBBasicAuthentication) return;

        _noSQLDBUsername = value ?? string.Empty;
        NotifyPropertyChanged(() => NoSQLDBUsername);
      }
    }

    public SecureString NoSQLDBPassword
    {
      get { return _noSQLDBPassword; }
      set
      {
        if (!IsNoSQLDBBasicAuthentication) return;

        _noSQLDBPassword = value ?? new SecureString();
        NotifyPropertyChanged(() => NoSQLDBPassword);
      }
    }

    public bool SaveNoSQLDBBasicCredentials
    {
      get { return _saveNoSQLDBBasicCredentials; }
      set
      {
        if (!IsNoSQLDBBasicAuthentication) return;

        _saveNoSQLDBBasicCredentials = value;
        NotifyPropertyChanged(() => SaveNoSQLDBBasicCredentials);
      }
    }

    public string NoSQLAPIKey
    {
      get { return _noSQLAPIKey; }
      set
      {
        if (!IsNoSQLAPIKeyService) return;

        _noSQLAPIKey = value ?? string.Empty;
        NotifyPropertyChanged(() => NoSQLAPIKey);
      }
    }

    public bool SaveNoSQLAPIKeyCredentials
    {
      get { return _saveNoSQLAPIKeyCredentials; }
      set
      {
        if (!IsNoSQLAPIKeyService) return;

        _saveNoSQLAPIKeyCredentials = value;
        NotifyPropertyChanged(() => SaveNoSQLAPIKeyCredentials);
      }
    }

    /// <summary>
    /// A new RelayCommand is built on each get and can always execute. BrowseKeyFile itself returns
    /// early for any type other than service or key pair.
    /// </summary>
    public ICommand OnBrowseKeyFile
    {
      get { return new RelayCommand(() => BrowseKeyFile(), () => true); }
    }

    /// <summary>
    /// Writes are dropped unless service authentication is active. IsServiceAuthError is raised
    /// with it because it reads the same field.
    /// </summary>
    public string ServiceAuthErrorMessage
    {
      get { return _serviceAuthErrorMessage; }
      private set
      {
        if (!IsServiceAuthentication) return;

        _serviceAuthErrorMessage = value ?? string.Empty;
        NotifyPropertyChanged(() => ServiceAuthErrorMessage);
        NotifyPropertyChanged(() => IsServiceAuthError);
      }
    }

    public bool IsServiceAuthError
    {
      get { return !string.IsNullOrEmpty(_serviceAuthErrorMessage); }
    }

    /// <summary>
    /// Writes are dropped unless key-pair authentication is active, mirroring
    /// ServiceAuthErrorMessage.
    /// </summary>
    public string KeyPairAuthErrorMessage
    {
      get { return _keyPairAuthErrorMessage; }
      private set
      {
        if (!IsKeyPairAuthentication) return;

        _keyPairAuthErrorMessage = value ?? string.Empty;
        NotifyPropertyChanged(() => KeyPairAuthErrorMessage);
        NotifyPropertyChanged(() => IsKeyPairAuthError);
      }
    }

    public bool IsKeyPairAuthError
    {
      get { return !string.IsNullOrEmpty(_keyPairAuthErrorMessage); }
    }

    /// <summary>
    /// Resets go through the public setters rather than the fields, so each one raises its
    /// notification and is skipped when its type guard fails. Save flags return to true, except
    /// that SaveCredentials and SaveKeyPairPWCredentials stay unchanged when the registry disables
    /// saving.
    /// </summary>
    private void ClearCredentials()
    {
      DBMSUsername = string.Empty;
      DBMSPassword = new SecureString();
      SaveCredentials = true;
      RefreshToken = new SecureString();
      KeyFileContents = new SecureString();
      ServiceAuthErrorMessage = string.Empty;
      MicrosoftEntraMFAUsername = string.Empty;
      SaveMicrosoftEntraMFACredentials = true;
      MicrosoftEntraPWUsername = string.Empty;
      MicrosoftEntraPWPassword = new SecureString();
      SaveMicrosoftEntraPWCredentials = true;
      BrowserSSOUsername = string.Empty;
      SaveBrowserSSOCredentials = true;
      DBMSUsername = string.Empty;
      KeyFileContents = new SecureString();
      KeyFilePasscode = new SecureString();
      SaveKeyPairPWCredentials = true;
      KeyPairAuthErrorMessage = string.Empty;
      DbUser = string.Empty;
      AccessKeyID = string.Empty;
      SecretAccessKey = new SecureString();
      NoSQLDBUsername = string.Empty;
      NoSQLDBPassword = new SecureString();
      SaveNoSQLDBBasicCredentials = true;
      NoSQLAPIKey = string.Empty;
      SaveNoSQLAPIKeyCredentials = true;
    }

    /// <summary>
    /// Shows the open dialog through the file container with a filter chosen by the active type. A
    /// false result or an empty file name leaves the current key contents untouched.
    /// </summary>
    private void BrowseKeyFile()
    {
      if (!IsServiceAuthentication && !IsKeyPairAuthentication) return;

      var openFileDialog = new OpenFileDialog
      {
        Title = DatabaseConnectionViewRes.DatabasePropertiesSelectKeyFileTitle,
        DefaultExt = string.Empty
      };
      if (IsServiceAuthentication)
        openFileDialog.Filter = "JSON Files|*.json";
      else if (IsKeyPairAuthentication)
        openFileDialog.Filter = "PICO-8 Files|*.p8";

      var result = _fileContainer.ShowFileDialog(openFileDialog);
      if (result == false || openFileDialog.FileName.Length == 0)
        return;

      // Service keys are wrapped in a prefix and braces, while key-pair keys keep their lines
      // joined with newlines.
      if(IsServiceAuthentication)
        KeyFileContents = GetKeyFileContent(openFileDialog.FileName);
      else if (IsKeyPairAuthentication)
        KeyFileContents = GetKeyFileContentSnowflake(openFileDialog.FileName);
    }

    /// <summary>
    /// Builds the text from the prefix KeyFile={, then all lines concatenated with no separator,
    /// then }}. For example, lines { and "a":1} give KeyFile={{"a":1}}}. A blank name or a missing
    /// file returns an empty SecureString, and a read failure stores the exception message and also
    /// returns empty, which leaves HasValue false.
    /// </summary>
    private SecureString GetKeyFileContent(string keyFileName)
    {
      var keyFileContents = new SecureString();

      var fileContentString = "KeyFile={";

      if (string.IsNullOrWhiteSpace(keyFileName))
        return keyFileContents;

      if (!_fileContainer.Exists(keyFileName))
        return keyFileContents;

      try
      {
        var fileLines = _fileContainer.ReadAllLines(keyFileName);
        // This is cleared only after a read succeeds, so an earlier error stays visible if a later
        // call exits on a blank name or a missing file.
        ServiceAuthErrorMessage = string.Empty;

        foreach (var line in fileLines)
        {
          fileContentString += line;
        }
        fileContentString += "}}";
      }
      catch (Exception e)
      {
        ServiceAuthErrorMessage = e.Message;
        return keyFileContents;
      }

      // Characters are appended one at a time because SecureString cannot be built directly from a
      // managed string.
      foreach (var c in fileContentString)
      {
        keyFileContents.AppendChar(c);
      }

      return keyFileContents;
    }

    /// <summary>
    /// Uses the same checks and error handling as GetKeyFileContent, but errors go to
    /// KeyPairAuthErrorMessage. The result is each line followed by a newline with no wrapping, so
    /// a three-line file yields its lines plus three newline characters.
    /// </summary>
    private SecureString GetKeyFileContentSnowflake(string keyFileName)
    {
      var keyFileContents = new SecureString();

      var fileContentString = "";

      if (string.IsNullOrWhiteSpace(keyFileName))
        return keyFileContents;

      if (!_fileContainer.Exists(keyFileName))
        return keyFileContents;

      try
      {
        var fileLines = _fileContainer.ReadAllLines(keyFileName);
        KeyPairAuthErrorMessage = string.Empty;

        foreach (var line in fileLines)
        {
          fileContentString += line + "\n";
        }
      }
      catch (Exception e)
      {
        KeyPairAuthErrorMessage = e.Message;
        return keyFileContents;
      }

      foreach (var c in fileContentString)
      {
        keyFileContents.AppendChar(c);
      }

      return keyFileContents;
    }
    
    /// <summary>
    /// Opens the Settings key for the current product ID under the current-user hive, and a missing
    /// key or value means saving is allowed. Any value that converts to an integer above zero
    /// disables saving, so 1 disables it and 0 does not. A value that cannot be converted makes
    /// Convert.ToInt32 throw out of the constructor.
    /// </summary>
    private bool CheckRegistryForCredentialSaveDisabledSetting()
    {
      using (var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + @"\Settings\"))
      {
        if (key != null)
        {
          var valueSetting = key.GetValue(@"DisableUsernamePasswordCheckBox");
          key.Close();
          if ((valueSetting != null) && (System.Convert.ToInt32(valueSetting) > 0))
          {
            return true;
          }
        }
      }
      return false;
    }
  }
}
