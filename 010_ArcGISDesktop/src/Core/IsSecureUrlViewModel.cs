/*
 * View model for a confirmation dialog that shows the message from an IsSecureURLInfo and sets
 * DialogResult to true when the yes command runs.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Input;


namespace ArcGIS.Desktop.Core
{
  internal class IsSecureURLViewModel : ViewModelBase
  {
    /// <summary>
    /// Stays null unless yes is pressed, because only OnYesPressed sets it here.
    /// </summary>
    private bool? _dialogResult;
    private string _message = string.Empty;
    private RelayCommand _onYesPressedCmd;

    /// <summary>
    /// Message is taken from the info's message.
    /// </summary>
    public IsSecureURLViewModel(IsSecureURLInfo info)
    {
      _message = info.message;
      // The can-execute delegate always returns true, so the command is always enabled.
      _onYesPressedCmd = new RelayCommand(() => { OnYesPressed(); }, () => true);
    }

    /// <summary>
    /// The command is disconnected from the finalizer, which runs on the finalizer thread at a time
    /// set by garbage collection.
    /// </summary>
    ~IsSecureURLViewModel()
    {
      _onYesPressedCmd.Disconnect();
    }

    public string Message
    {
      get { return _message; }
      set
      {
        SetProperty(ref _message, value, () => Message);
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

    public ICommand OnYesPressedCmd
    {
      get { return _onYesPressedCmd; }
    }

    private void OnYesPressed()
    {
      DialogResult = true;
    }
  }
}
