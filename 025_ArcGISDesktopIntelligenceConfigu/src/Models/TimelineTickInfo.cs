using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
  /// <summary>
  /// Timeline tick item.
  /// </summary>
  internal sealed class TimelineTickInfo
  {
    #region public properties
    /// <summary>
    /// TickDateTime is fixed at construction, while IsMajor and Label may change later. Label stays
    /// null until assigned.
    /// </summary>
    public DateTime TickDateTime { get; private set; }
    public bool IsMajor { get; set; }
    public string Label { get; set; }
    #endregion

    /// <summary>
    /// Instance constructor
    /// </summary>
    /// <param name="datetime">Date of the tick item</param>
    /// <param name="isMajor">Indicator if the tick item if major type</param>
    public TimelineTickInfo(DateTime datetime, bool isMajor = false)
    {
      TickDateTime = datetime;
      IsMajor = isMajor;
    }
  }
}
