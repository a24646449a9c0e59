/*
 * Backs a dialog where the user picks one event from a list. The list constructor copies the
 * events into an observable collection, whose setter preselects the first one, and sets the title
 * and window size. The OK command only sets DialogResult to true, through SetProperty, which
 * raises a change notification. The finalizer disconnects that command.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal class SelectEventViewModel : ViewModelBase
  {

    public SelectEventViewModel() { }

    public SelectEventViewModel(List<Event> events)
    {
      // Assigning through the property rather than the field also runs the setter's selection
      // step; an empty list leaves SelectedEvent null.
      Events = new ObservableCollection<Event>(events);

      DialogTitle = SelectEventViewRes.Title;

      WindowHeight = 250;
      WindowWidth = 600;

      _onOkPressedCmd = new RelayCommand(() => { OnOkPressed(); }, () => { return true; }, true, false);
    }

    ~SelectEventViewModel()
    {
      // The parameterless constructor never creates the command, hence the null check.
      _onOkPressedCmd?.Disconnect();
    }

    public string DialogTitle {
      get => _dialogTitle;
      set => SetProperty(ref _dialogTitle, value, () => DialogTitle);
    }

    public ObservableCollection<Event> Events
    {
      get => _events; 
      set 
      {
        SetProperty(ref _events, value, () => Events);
        SelectedEvent = _events.FirstOrDefault();
      }
    }

    public Event SelectedEvent
    {
      get => _selectedEvent;
      set => SetProperty(ref _selectedEvent, value, () => SelectedEvent);
    }

    public double WindowHeight
    {
      get => _windowHeight;
      // Plain assignment without SetProperty, so changes raise no notification.
      set => _windowHeight = value;
    }

    public double WindowWidth
    {
      get => _windowWidth;
      set => _windowWidth = value;
    }

    public string Message { 
      get => _message;
      set => SetProperty(ref _message, value, () => Message);
    }

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }
    public System.Windows.Input.ICommand OnOkPressedCmd
    {
      get
      {
        return _onOkPressedCmd;
      }
    }

    private void OnOkPressed()
    {
      // Nothing in this class sets DialogResult to false.
      DialogResult = true;
    }

    #region private members
    private bool? _dialogResult;
    private RelayCommand _onOkPressedCmd;
    private string _dialogTitle;
    private ObservableCollection<Event> _events;
    private Event _selectedEvent;
    private double _windowHeight;
    private double _windowWidth;
    private string _message = string.Empty;

    #endregion
  }
}
