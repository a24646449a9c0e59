using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
  /// <summary>
  /// The configuration's settings kept in the project (as JSON under the module's settings key):
  /// the conditions, the recurrences that run them, and the timelines of older projects that are
  /// converted to map timelines when the project opens.
  /// </summary>
  internal class ICAPProjectSettings : PropertyChangedNotifyErrorBase
  {
    [JsonProperty]
    internal List<TimelineProperties> _projectTimelines = new List<TimelineProperties>();

    public ObservableCollection<ConditionRecord> ConditionsCollection { get; set; } = new ObservableCollection<ConditionRecord>();

    public ObservableCollection<ScheduleRecord> ScheduleCollection { get; set; } = new ObservableCollection<ScheduleRecord>();

    /// <summary>
    /// Makes the settings ready for use once a project is open: settings read from a project
    /// that lacks a collection get an empty one.
    /// </summary>
    internal void Initialize()
    {
      ConditionsCollection ??= new ObservableCollection<ConditionRecord>();
      ScheduleCollection ??= new ObservableCollection<ScheduleRecord>();
      _projectTimelines ??= new List<TimelineProperties>();
    }
  }
}
