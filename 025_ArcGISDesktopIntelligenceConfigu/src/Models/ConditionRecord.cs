using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
  /// <summary>
  /// A condition: a named script tool with its parameter values, kept in the project settings. The
  /// GUID identifies it; schedules refer to it by that GUID.
  /// </summary>
  public class ConditionRecord : Framework.Contracts.PropertyChangedBase
  {
    private string _name;
    private bool _isSelected;
    private bool _isRunning;
    private bool _isExpanded;

    public string GUID { get; set; } = Guid.NewGuid().ToString();

    public string Name
    {
      get => _name;
      set => SetProperty(ref _name, value);
    }

    public ScriptToolInfo ConditionToolInfo { get; set; }

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value);
    }

    public bool IsRunning
    {
      get => _isRunning;
      set => SetProperty(ref _isRunning, value);
    }

    public bool IsExpanded
    {
      get => _isExpanded;
      set => SetProperty(ref _isExpanded, value);
    }
  }
}
