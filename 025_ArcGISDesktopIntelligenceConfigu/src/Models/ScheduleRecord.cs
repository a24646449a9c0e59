using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
  /// <summary>
  /// A recurrence: runs the conditions whose GUIDs it holds at the rate it gives, while enabled.
  /// </summary>
  public class ScheduleRecord : PropertyChangedNotifyErrorBase
  {
    private string _name;
    private bool _isEnabled;
    private bool _isExpanded;
    private bool _isSelected;
    private RecurrenceRateType _recurrenceType;
    private string _recurrenceRate;
    private RecurrenceUnitType _recurrenceUnit;

    public string Name
    {
      get => _name;
      set => SetProperty(ref _name, value);
    }

    public bool IsEnabled
    {
      get => _isEnabled;
      set => SetProperty(ref _isEnabled, value);
    }

    public bool IsExpanded
    {
      get => _isExpanded;
      set => SetProperty(ref _isExpanded, value);
    }

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value);
    }

    public RecurrenceRateType RecurrenceType
    {
      get => _recurrenceType;
      set => SetProperty(ref _recurrenceType, value);
    }

    public string RecurrenceRate
    {
      get => _recurrenceRate;
      set => SetProperty(ref _recurrenceRate, value);
    }

    public RecurrenceUnitType RecurrenceUnit
    {
      get => _recurrenceUnit;
      set => SetProperty(ref _recurrenceUnit, value);
    }

    /// <summary>
    /// The GUIDs of the conditions that the recurrence runs.
    /// </summary>
    public ObservableCollection<string> ConditionRecordGuidCollection { get; set; } = new ObservableCollection<string>();

    /// <summary>
    /// One entry for each condition of the project, checked when the recurrence runs it; rebuilt
    /// from the conditions, so not saved.
    /// </summary>
    [JsonIgnore]
    public ObservableCollection<ConditionRecordReference> ConditionReferences { get; } = new ObservableCollection<ConditionRecordReference>();
  }

  /// <summary>
  /// A condition as a recurrence lists it.
  /// </summary>
  public class ConditionRecordReference : Framework.Contracts.PropertyChangedBase
  {
    private bool _isChecked;

    public string GUID { get; set; }

    public string Name { get; set; }

    public bool IsChecked
    {
      get => _isChecked;
      set => SetProperty(ref _isChecked, value);
    }
  }
}
