using System.Windows.Forms;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal partial class PresenterWindow
  {
    /// <summary>
    /// The presenter window as the full screen launcher opens it: the speaker works the presentation from
    /// it, so it takes the focus when it opens.
    /// </summary>
    internal PresenterWindow(Screen screen, Screen presentingScreen, PresenterWindowViewModel vm, ViewerControl presentationViewControl)
      : this(screen, presentingScreen, vm, presentationViewControl, true)
    {
    }
  }
}
