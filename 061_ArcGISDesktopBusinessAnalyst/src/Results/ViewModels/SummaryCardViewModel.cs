using System.Windows.Media;

namespace ArcGIS.Desktop.BusinessAnalyst.Results.ViewModels
{
  /// <summary>
  /// One summary card of the results pane: its picture and its title.
  /// </summary>
  public abstract class SummaryCardViewModel
  {
    protected SummaryCardViewModel(ImageSource image, string title)
    {
      Image = image;
      Title = title;
    }

    public ImageSource Image { get; }

    public string Title { get; }
  }
}
