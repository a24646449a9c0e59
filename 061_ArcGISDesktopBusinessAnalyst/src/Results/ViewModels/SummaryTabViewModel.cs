namespace ArcGIS.Desktop.BusinessAnalyst.Results.ViewModels
{
  /// <summary>
  /// The results pane's summary tab: its page of cards tells which chart (type and card) the mouse is on.
  /// </summary>
  public class SummaryTabViewModel : ChartsTabViewModel
  {
    private string _activeChartType;
    private int _activeCardIndex = -1;

    public string ActiveChartType
    {
      get => _activeChartType;
      private set => SetProperty(ref _activeChartType, value);
    }

    public int ActiveCardIndex
    {
      get => _activeCardIndex;
      private set => SetProperty(ref _activeCardIndex, value);
    }

    public void OnActiveChartChanged(string chartType, int cardIdx)
    {
      ActiveChartType = chartType;
      ActiveCardIndex = cardIdx;
    }
  }
}
