using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
  /// <summary>
  /// An alert raised by a condition for one group of object ids. An alert repeats another when both
  /// come from the same condition (GUID) and hold the same ids.
  /// </summary>
  public class AlertRecord : PropertyChangedBase, IEquatable<AlertRecord>
  {
    private DateTime _timeStamp;
    private int _count = 1;
    private bool _isSelected;

    public ConditionRecord ConditionRecord { get; set; }

    public GroupOID GroupOID { get; set; }

    public DateTime TimeStamp
    {
      get => _timeStamp;
      set => SetProperty(ref _timeStamp, value);
    }

    /// <summary>
    /// How often the alert was raised.
    /// </summary>
    public int Count
    {
      get => _count;
      set => SetProperty(ref _count, value);
    }

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value);
    }

    public bool Equals(AlertRecord other)
    {
      if (other is null)
        return false;

      return ConditionRecord?.GUID == other.ConditionRecord?.GUID
        && (GroupOID?.Equals(other.GroupOID) ?? other.GroupOID is null);
    }

    public override bool Equals(object obj) => Equals(obj as AlertRecord);

    public override int GetHashCode() => ConditionRecord?.GUID?.GetHashCode() ?? 0;
  }
}
