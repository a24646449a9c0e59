/*
 * Holds one entry in a report page preview list: a thumbnail that raises change notification when
 * replaced, plus a page URI and a tooltip that are set from the constructor.
 */
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
  internal class ReportPreviewItem : ViewModelBase
  {
    private ImageSource _thumbnail;

    public ReportPreviewItem(ImageSource thumbnail, string pageURI, string tooltip)
    {
      _thumbnail = thumbnail;
      PageURI = pageURI;
      Tooltip = tooltip;
    }

    public ImageSource Thumbnail
    {
      get
      {
        return _thumbnail;
      }
      set
      {
        SetProperty(ref _thumbnail, value, () => Thumbnail);
      }
    }
    public string PageURI { get; set; }

    public string Tooltip { get; set; }

  }
}
