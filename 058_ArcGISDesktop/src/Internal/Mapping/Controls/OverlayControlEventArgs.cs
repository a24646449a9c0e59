using System;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>The control laid over a view or taken away from it (see View.OverlayControlChanged).</summary>
  public class OverlayControlEventArgs : EventArgs
  {
    public OverlayControlEventArgs(Control control, bool add, bool reinitialize)
    {
      Control = control;
      Add = add;
      Reinitialize = reinitialize;
    }

    /// <summary>The control (a time or range slider control).</summary>
    public Control Control { get; }

    /// <summary>True when the control is laid over the view, false when it is taken away.</summary>
    public bool Add { get; }

    /// <summary>True when the control is shown again with its settings read anew.</summary>
    public bool Reinitialize { get; }
  }
}
