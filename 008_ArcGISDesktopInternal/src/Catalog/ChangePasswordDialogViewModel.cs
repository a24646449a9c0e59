using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Input;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The view model of the change password dialog (ChangePasswordDialogView) that the database
  /// connection manager shows when a database asks for a new password: the connection it is for,
  /// the old password to repeat and the new one to confirm. OK is enabled while the old password
  /// matches and the new one is entered twice alike.
  /// </summary>
  internal class ChangePasswordDialogViewModel : ViewModelBase
  {
    private bool? _dialogResult;
    private bool _okEnabled;
    private string _databasePlatform = string.Empty;
    private string _databaseName = string.Empty;
    private string _dbmsInstance = string.Empty;
    private string _authenticationType = string.Empty;
    private string _userName = string.Empty;
    private string _passwordMessage = string.Empty;
    private string _isDatabaseNameLabelVisibile = "Collapsed";
    private string _isDatabaseNameVisibile = "Collapsed";
    private bool _oldPasswordEnabled;
    private bool _newPasswordEnabled;
    private bool _confirmNewPasswordEnabled;

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    public bool OKEnabled
    {
      get { return _okEnabled; }
      set { SetProperty(ref _okEnabled, value, () => OKEnabled); }
    }

    public string DatabasePlatform
    {
      get { return _databasePlatform; }
      set { SetProperty(ref _databasePlatform, value, () => DatabasePlatform); }
    }

    public string DatabaseName
    {
      get { return _databaseName; }
      set { SetProperty(ref _databaseName, value, () => DatabaseName); }
    }

    public string DBMSInstance
    {
      get { return _dbmsInstance; }
      set { SetProperty(ref _dbmsInstance, value, () => DBMSInstance); }
    }

    public string AuthenticationType
    {
      get { return _authenticationType; }
      set { SetProperty(ref _authenticationType, value, () => AuthenticationType); }
    }

    public string UserName
    {
      get { return _userName; }
      set { SetProperty(ref _userName, value, () => UserName); }
    }

    public string PasswordMessage
    {
      get { return _passwordMessage; }
      set { SetProperty(ref _passwordMessage, value, () => PasswordMessage); }
    }

    /// <summary>The visibility of the database name's label, by name ("Collapsed" or another value).</summary>
    public string IsDatabaseNameLabelVisibile
    {
      get { return _isDatabaseNameLabelVisibile; }
      set { SetProperty(ref _isDatabaseNameLabelVisibile, value, () => IsDatabaseNameLabelVisibile); }
    }

    public string IsDatabaseNameVisibile
    {
      get { return _isDatabaseNameVisibile; }
      set { SetProperty(ref _isDatabaseNameVisibile, value, () => IsDatabaseNameVisibile); }
    }

    public bool OldPasswordEnabled
    {
      get { return _oldPasswordEnabled; }
      set { SetProperty(ref _oldPasswordEnabled, value, () => OldPasswordEnabled); }
    }

    public bool NewPasswordEnabled
    {
      get { return _newPasswordEnabled; }
      set { SetProperty(ref _newPasswordEnabled, value, () => NewPasswordEnabled); }
    }

    public bool ConfirmNewPasswordEnabled
    {
      get { return _confirmNewPasswordEnabled; }
      set { SetProperty(ref _confirmNewPasswordEnabled, value, () => ConfirmNewPasswordEnabled); }
    }

    /// <summary>The password that the connection has now.</summary>
    public SecureString UserPassword { get; set; } = new SecureString();

    /// <summary>The old password as typed; each change sets the OK state again.</summary>
    public SecureString OldPassword
    {
      get { return _oldPassword; }
      set { _oldPassword = value; SetOKStatus(); }
    }
    private SecureString _oldPassword = new SecureString();

    public SecureString NewPassword
    {
      get { return _newPassword; }
      set { _newPassword = value; SetOKStatus(); }
    }
    private SecureString _newPassword = new SecureString();

    public SecureString ConfirmNewPassword
    {
      get { return _confirmNewPassword; }
      set { _confirmNewPassword = value; SetOKStatus(); }
    }
    private SecureString _confirmNewPassword = new SecureString();

    public ICommand OnOK => new RelayCommand(() => DialogResult = true, () => OKEnabled);

    public ICommand OnCancel => new RelayCommand(() => DialogResult = false);

    /// <summary>The old password as typed is the connection's password.</summary>
    public bool IsOldPasswordEqual() => AreEqual(OldPassword, UserPassword);

    /// <summary>The new password is confirmed alike.</summary>
    public bool IsNewPasswordEqual() => AreEqual(NewPassword, ConfirmNewPassword);

    public bool IsNewPasswordReady() => NewPassword != null && NewPassword.Length > 0;

    public bool IsConfirmNewPasswordReady() => ConfirmNewPassword != null && ConfirmNewPassword.Length > 0;

    /// <summary>OK is enabled while the old password matches and the new one is entered twice alike.</summary>
    public void SetOKStatus()
    {
      OKEnabled = IsOldPasswordEqual() && IsNewPasswordReady() && IsConfirmNewPasswordReady() && IsNewPasswordEqual();
    }

    private static bool AreEqual(SecureString first, SecureString second)
    {
      return string.Equals(ToPlain(first), ToPlain(second), StringComparison.Ordinal);
    }

    private static string ToPlain(SecureString value)
    {
      if (value == null || value.Length == 0)
        return string.Empty;
      IntPtr bstr = Marshal.SecureStringToBSTR(value);
      try
      {
        return Marshal.PtrToStringBSTR(bstr);
      }
      finally
      {
        Marshal.ZeroFreeBSTR(bstr);
      }
    }
  }
}
