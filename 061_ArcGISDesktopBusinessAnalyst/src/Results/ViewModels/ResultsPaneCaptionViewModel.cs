using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.Results.ViewModels
{
  /// <summary>
  /// One tab of the results pane: its caption and the view model that the tab shows.
  /// </summary>
  public class ResultsPaneCaptionViewModel : PropertyChangedBase
  {
    public ResultsPaneCaptionViewModel(string caption, object content)
    {
      Caption = caption;
      Content = content;
    }

    public string Caption { get; }

    public object Content { get; }
  }
}
