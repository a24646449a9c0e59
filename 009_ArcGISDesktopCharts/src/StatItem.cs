using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// One statistic of a profile chart's statistics table: its name (minimum, maximum, mean...),
  /// the series or variable it belongs to, the label that heads the value column, and the value.
  /// </summary>
  internal class StatItem : ViewModelBase
  {
    private string _valueLabel;

    public StatItem(string statName, string name, string valueLabel, string value)
    {
      StatName = statName;
      Name = name;
      _valueLabel = valueLabel;
      Value = value;
    }

    /// <summary>
    /// The dimensional profile's page passes six more values after the value, in every call the same
    /// empty ones ("", "", false, false, null, null); nothing reads them, so they are not kept.
    /// </summary>
    public StatItem(string statName, string name, string valueLabel, string value, params object[] unusedValues)
      : this(statName, name, valueLabel, value)
    {
    }

    public string StatName { get; }

    public string Name { get; }

    /// <summary>The label heading the value column; relabelled in place when the variable's label changes.</summary>
    public string ValueLabel
    {
      get => _valueLabel;
      set => SetProperty(ref _valueLabel, value, () => ValueLabel);
    }

    public string Value { get; }
  }
}
