/*
 * A bindable record for one project-save entry. Each property keeps its own backing field and
 * raises change notification through SetProperty when assigned.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core
{
  public class PortalProjectSaveInfoViewModel : ViewModelBase
  {
    /// <summary>
    /// All fields start at their defaults: both flags false and every string null until set.
    /// </summary>
    public PortalProjectSaveInfoViewModel()
    {}

    /// <summary>
    /// Bound state for the entry's check and enable toggles; SetProperty notifies only on
    /// assignment through the property.
    /// </summary>
    public bool IsChecked
    {
      get { return _isChecked; }
      set
      {
        SetProperty(ref _isChecked, value, () => IsChecked);
      }
    }
    private bool _isChecked;

    public bool IsEnabled
    {
      get { return _isEnabled; }
      set
      {
        SetProperty(ref _isEnabled, value, () => IsEnabled);
      }
    }
    private bool _isEnabled;

    public string SaveID
    {
      get { return _saveID; }
      set
      {
        SetProperty(ref _saveID, value, () => SaveID);
      }
    }
    private string _saveID;

    public string UserID
    {
      get { return _userID; }
      set
      {
        SetProperty(ref _userID, value, () => UserID);
      }
    }
    private string _userID;

    public string UserName
    {
      get { return _userName; }
      set
      {
        SetProperty(ref _userName, value, () => UserName);
      }
    }
    private string _userName;

    /// <summary>
    /// The save time is stored as text, so no parsing or formatting happens here and the caller
    /// supplies the display string.
    /// </summary>
    public string SaveTime
    {
      get { return _saveTime; }
      set
      {
        SetProperty(ref _saveTime, value, () => SaveTime);
      }
    }
    private string _saveTime;

    public string MachineName
    {
      get { return _machineName; }
      set
      {
        SetProperty(ref _machineName, value, () => MachineName);
      }
    }
    private string _machineName;
  }
}
