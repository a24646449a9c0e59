using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.GPControls.QuickReports.ReportSelection
{
  /// <summary>
  /// One value of a geoprocessing parameter's list of choices (a report template: its id and name),
  /// whether it is chosen, and whether its name holds the list's current filter text.
  /// </summary>
  internal class GPValueChoice : PropertyChangedBase
  {
    private bool _isSelected;
    private string _filter = string.Empty;

    public GPValueChoice(string value, string name, bool isSelected = false)
    {
      Value = value;
      Name = name;
      _isSelected = isSelected;
    }

    public string Value { get; }

    public string Name { get; }

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value, nameof(IsSelected));
    }

    public void SetFilter(string filter)
    {
      _filter = filter ?? string.Empty;
    }

    /// <summary>An empty filter matches every value; otherwise the name holds it, whatever the case.</summary>
    public bool IsMatch()
    {
      return _filter.Length == 0 || (Name ?? string.Empty).IndexOf(_filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
    }
  }
}
