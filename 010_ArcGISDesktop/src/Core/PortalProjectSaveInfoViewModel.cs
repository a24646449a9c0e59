/*
 * Holds one portal project save record for data binding: a save ID, the saving user's ID and name,
 * the save time and the machine name as text, plus checked and enabled flags. Every setter goes
 * through the base class's SetProperty with the property's own name, so a view bound to this
 * object is told which property changed.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core
{
  internal class PortalProjectSaveInfoViewModel : ViewModelBase
  {
    public PortalProjectSaveInfoViewModel() : base()
    {

    }

    /// <summary>
    /// Both flags start false, so a new item is unchecked and disabled until a caller sets them.
    /// </summary>
    private bool _isChecked = false;
    public bool IsChecked
    {
      get
      {
        return _isChecked;
      }
      set
      {
        SetProperty(ref _isChecked, value, nameof(IsChecked));
      }
    }

    private bool _isEnabled = false;
    public bool IsEnabled
    {
      get
      {
        return _isEnabled;
      }
      set
      {
        SetProperty(ref _isEnabled, value, nameof(IsEnabled));
      }
    }

    /// <summary>
    /// The string fields below all start null until set, so any view bound to them must handle null
    /// text.
    /// </summary>
    private string _saveID = null;
    public string SaveID
    {
      get
      {
        return _saveID;
      }
      set
      {
        SetProperty(ref _saveID, value, nameof(SaveID));
      }
    }

    private string _userID = null;
    public string UserID
    {
      get
      {
        return _userID;
      }
      set
      {
        SetProperty(ref _userID, value, nameof(UserID));
      }
    }

    private string _userName = null;
    public string UserName
    {
      get
      {
        return _userName;
      }
      set
      {
        SetProperty(ref _userName, value, nameof(UserName));
      }
    }

    /// <summary>
    /// The time is kept as a string, so nothing here parses or formats it.
    /// </summary>
    private string _saveTime = null;
    public string SaveTime
    {
      get
      {
        return _saveTime;
      }
      set
      {
        SetProperty(ref _saveTime, value, nameof(SaveTime));
      }
    }

    private string _machineName = null;
    public string MachineName
    {
      get
      {
        return _machineName;
      }
      set
      {
        SetProperty(ref _machineName, value, nameof(MachineName));
      }
    }

  }
}
