/*
 * Models a connection property whose value is picked from a list fetched from the connection model
 * once the properties it depends on are complete. CheckEnabled must run first: it empties the
 * list, asks the model whether the resource can be derived, and sets the state to Ready or
 * Waiting, keeping the given properties only when Ready. LoadDerived then reports the
 * incomplete-properties error, or fetches, sorts and shows the values, or does nothing if they are
 * already loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Catalog
{
  internal class DerivedProperty : ConnectionPropertyBase
  {
    /// <summary>
    /// Waiting lasts until CheckEnabled finds the inputs complete, Ready means a fetch is allowed,
    /// and Loaded follows a successful fetch. Only CheckEnabled moves the state back from Loaded.
    /// </summary>
    private enum DerivedStatus
    {
      Waiting,
      Ready,
      Loaded
    }

    public bool _isLoading = false;
    public bool _isDropDownOpen = false;
    private bool _isEnabled = true;

    private DerivedStatus _status;
    public string _derivedLabel = string.Empty;
    private string _derivedVal = string.Empty;
    private string _derivedParent = string.Empty;
    private ObservableCollection<string> _derivedValues = new ObservableCollection<string>();
    private string _derivedErrorMessage = string.Empty;
    private string _incompletePropertiesError = string.Empty;
    private string _resource = string.Empty;
    /// <summary>
    /// Holds the properties from the last CheckEnabled call that found the resource derivable, and
    /// is what LoadDerived sends to the model. It is replaced with an empty dictionary while
    /// Waiting.
    /// </summary>
    private IDictionary<string, ConnectionPropertyBase> _connectionPropertyDictionary = new Dictionary<string, ConnectionPropertyBase>();
    private IDatabaseConnectionModelContainer _connectionModel;

    public DerivedProperty(IDatabaseConnectionModelContainer connectionModel, DerivedPropertyInfo d, bool isEnabled = true)
    {
      _connectionModel = connectionModel;
      if (d != null)
      {
        DerivedLabel = d.Key;
        _incompletePropertiesError = d.IncompletePropertiesError;
        _resource = d.Resource;
        DerivedVal = d.DefaultValue;
        DerivedParent = d.DerivedParent;
      }
      Status = DerivedStatus.Waiting;
      IsEnabled = isEnabled;
    }

    public override bool HasValue
    {
      get { return !IsRequired || !string.IsNullOrEmpty(_derivedVal); }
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

    public bool IsLoading
    {
      // when IsLoading == true, ShowLoadButton should be false
      // else, it should be true
      private set
      {
        _isLoading = value;
        NotifyPropertyChanged(() => IsLoading);
        NotifyPropertyChanged(() => ShowLoadButton);
      }
      get { return _isLoading; }
    }

    public bool IsDropDownOpen
    {
      get { return _isDropDownOpen; }
      set
      {
        _isDropDownOpen = value;
        NotifyPropertyChanged(() => IsDropDownOpen);
      }
    }

    public bool ShowLoadButton
    {
      get { return !IsLoading; }
    }

    public string DerivedLabel
    {
      get { return _derivedLabel; }
      private set
      {
        _derivedLabel = value ?? string.Empty;
        NotifyPropertyChanged(() => DerivedLabel);
      }
    }

    public string DerivedVal
    {
      get { return _derivedVal; }
      set
      {
        _derivedVal = value ?? string.Empty;
        NotifyPropertyChanged(() => DerivedVal);
      }
    }

    public string DerivedParent
    {
      get { return _derivedParent; }
      set
      {
        _derivedParent = value ?? string.Empty;
        NotifyPropertyChanged(() => DerivedParent);
      }
    }

    public ObservableCollection<string> DerivedValues
    {
      get { return _derivedValues; }
      private set
      {
        _derivedValues = value ?? new ObservableCollection<string>();
        NotifyPropertyChanged(() => DerivedValues);
      }
    }

    public string DerivedErrorMessage
    {
      get { return _derivedErrorMessage; }
      private set
      {
        _derivedErrorMessage = value ?? string.Empty;
        NotifyPropertyChanged(() => DerivedErrorMessage);
        NotifyPropertyChanged(() => IsDerivedError);
      }
    }

    public bool IsDerivedError
    {
      get { return !string.IsNullOrEmpty(_derivedErrorMessage); }
    }

    private DerivedStatus Status
    {
      get { return _status; }
      set
      {
        if (_status == value) return;
        _status = value;
        NotifyPropertyChanged(() => Status);
      }
    }

    /// <summary>
    /// The status always ends as Ready or Waiting, so a Loaded list is discarded and must be
    /// fetched again, while the chosen value survives.
    /// </summary>
    public void CheckEnabled(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
        var value = _derivedVal;
        DerivedValues = new ObservableCollection<string>(); // empty the derived values, they may no longer be valid
        DerivedVal = value; // Keep the derived value, but NOTIFYPROPERTYCHANGE needs to get thrown

        if (_connectionModel.IsDerivedEnabled(_resource, connectionProperties)) {
            Status = DerivedStatus.Ready;
            _connectionPropertyDictionary = connectionProperties ?? new Dictionary<string, ConnectionPropertyBase>();
        } else {
            Status = DerivedStatus.Waiting;
            _connectionPropertyDictionary = new Dictionary<string, ConnectionPropertyBase>();
        }
    }

    /// <summary>
    /// A failed fetch leaves the status Ready so the next call retries. The exception message is
    /// shown and IsLoading is reset either way. A null result becomes an empty list through the
    /// DerivedValues setter and still counts as Loaded.
    /// </summary>
    public async Task LoadDerived()
    {
      if (_status == DerivedStatus.Loaded) return;
      // The drop-down is closed before loading and reopened only on success, so it opens onto the
      // filled list.
      IsDropDownOpen = false;
      if (_status == DerivedStatus.Waiting)
      {
        DerivedErrorMessage = _incompletePropertiesError;
        return;
      }

      IsLoading = true;
      try
      {
        var vals = await _connectionModel.LoadDerived(_resource, _connectionPropertyDictionary);
        DerivedValues = vals != null ? new ObservableCollection<string>(vals.OrderBy(s => s)) : null;
        Status = DerivedStatus.Loaded;
        DerivedErrorMessage = string.Empty;
        IsDropDownOpen = true;

      }
      catch (Exception ex)
      {
        DerivedErrorMessage = ex.Message;
      }
      IsLoading = false;
    }
  }
}
