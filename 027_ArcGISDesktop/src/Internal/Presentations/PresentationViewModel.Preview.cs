using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal partial class PresentationViewModel
  {
    /// <summary>
    /// CancelPreview in the form the page change and colour management handlers call it (updateUI): the
    /// preview's and full screen's setters announce the change to the views in any case, so it ends the
    /// preview as CancelPreview(stopPresenting) does.
    /// </summary>
    public Task CancelPreview(bool updateUI, bool stopPresenting = true)
    {
      return CancelPreview(stopPresenting);
    }
  }
}
