/*
 * Wraps an integer interval with a display name and a tooltip as a bindable item. Each property
 * raises change notification through SetProperty, ToString supplies the display name for list
 * display, and Equals compares items by Interval alone.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// A selectable interval with its display name and tooltip
  /// </summary>
  internal class DateInterval : ViewModelBase
  {
    #region Private Variables
    private string _displayName;
    private string _toolTip;
    private int _interval = 1;
    #endregion

    #region Constructor
    internal DateInterval(int interval, string displayName, string tooltip)
    {
      // Negative intervals are replaced by 1, while zero passes through unchanged.
      if (interval < 0)
      {
        interval = 1;
      }

      Interval = interval;
      DisplayName = displayName;
      Tooltip = tooltip;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Two items with the same Interval but different names or tooltips count as equal.
    /// </summary>
    public bool Equals(DateInterval other)
    {
      return this.Interval == other.Interval;
    }

    public override string ToString()
    {
      return this.DisplayName;
    }
    #endregion

    #region Properties

    ///<summary>The interval value</summary>
    public int Interval
    {
      get { return _interval; }
      set { SetProperty(ref _interval, value, () => Interval); }
    }

    ///<summary>The display name</summary>
    public string DisplayName
    {
      get { return _displayName; }
      set { SetProperty(ref _displayName, value, () => DisplayName); }
    }

    ///<summary>The tooltip</summary>
    public string Tooltip
    {
      get { return _toolTip; }
      set { SetProperty(ref _toolTip, value, () => Tooltip); }
    }

    #endregion
  }
}
