using System;

namespace ArcGIS.Desktop.Layouts.Events
{
  /// <summary>
  /// Type of event to use for 'Arg' event subscription
  /// </summary>
  public enum LayoutViewEventType
  {
    /// <summary>
    /// A layout has become the active view.
    /// </summary>
    Activated,
    /// <summary>
    /// A layout was initialized.
    /// </summary>
    Initialized,
    /// <summary>
    /// The visible extent of a layout has changed.
    /// </summary>
    ExtentChanged,
    /// <summary>
    /// A new graphic was drawn and added to the layout.
    /// </summary>
    DrawingComplete,
    /// <summary>
    /// A layout has lost its <see cref="LayoutViewEventType.Activated"/> status.
    /// </summary>
    Deactivated
  }
}
