/*
 * Holds the editable user name, password and save flag for the proxy credentials dialog. They are
 * seeded from a ProxyCredentialsInfo, and an OK command sets DialogResult to true; the caller
 * reads the properties back after the dialog closes.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Input;

namespace ArcGIS.Desktop.Core
{
  internal class ProxyCredentialsViewModel : ViewModelBase
  {
    private string _userName;
    private string _password;
    private bool _saveUserNamePassword;

    /// <summary>
    /// Stays null unless OK is pressed, because only OnOkPressed sets it here; the caller treats
    /// null the same as false.
    /// </summary>
    private bool? _dialogResult;
    private RelayCommand _onOkPressedCmd;

    public ProxyCredentialsViewModel(ProxyCredentialsInfo info)
    {

      // Setting these through the properties raises change notifications before any view is bound.
      this.UserName = info.userName;
      this.Password = info.password;
      this.SaveUserNamePassword = info.SaveUserPassword;

      // The can-execute delegate always returns true, so OK is always enabled.
      _onOkPressedCmd = new RelayCommand(() => { OnOkPressed(); }, () => true);      
    }

    /// <summary>
    /// The command is disconnected from the finalizer, which runs at a time set by garbage
    /// collection.
    /// </summary>
    ~ProxyCredentialsViewModel()
    {
      _onOkPressedCmd.Disconnect();      
    }

    public string UserName
    {
      get { return _userName; }
      set
      {
        SetProperty(ref _userName, value, () => UserName);
      }
    }

    public string Password
    {
      get { return _password; }
      set
      {
        SetProperty(ref _password, value, () => Password);
      }
    }

    public bool SaveUserNamePassword
    {
      get { return _saveUserNamePassword; }
      set
      {
        SetProperty(ref _saveUserNamePassword, value, () => SaveUserNamePassword);
      }
    }

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }

    public ICommand OnOKPressedCmd
    {
      get { return _onOkPressedCmd; }
    }

    private void OnOkPressed()
    {
      this.DialogResult = true;
    }
  }
}
