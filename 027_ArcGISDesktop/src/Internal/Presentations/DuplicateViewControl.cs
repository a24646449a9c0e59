using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// Stand-in for the presenter window's second copy of the presentation view. The native viewer draws
  /// the copy of the view into the control's window, and that engine does not run here: the control keeps
  /// the view and the viewer control it copies and shows nothing of its own.
  /// </summary>
  internal class DuplicateViewControl : ContentControl
  {
    public DuplicateViewControl(View view)
    {
      View = view;
    }

    /// <summary>The view shown again.</summary>
    public View View { get; private set; }

    /// <summary>The control that hosts the view's viewer in the presenting window.</summary>
    public ViewerControl ViewerControl { get; set; }

    /// <summary>Whether the presenter window is the active window (the copy then takes the keys).</summary>
    public bool IsActive { get; private set; }

    public void OnActivated() => IsActive = true;

    public void OnDeactivated() => IsActive = false;

    /// <summary>Lets go of the view: the copy is made again when a view is attached next.</summary>
    public void Destroy()
    {
      IsActive = false;
      ViewerControl = null;
      View = null;
    }
  }
}
