using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.Results.ViewModels
{
  /// <summary>
  /// A results pane tab whose charts a web page draws: the page tells when it has loaded and which
  /// chart object its selection is on.
  /// </summary>
  public class ChartsTabViewModel : PropertyChangedBase
  {
    private bool _isLoaded;
    private string _selectedObjectID;

    public bool IsLoaded
    {
      get => _isLoaded;
      private set => SetProperty(ref _isLoaded, value);
    }

    public string SelectedObjectID
    {
      get => _selectedObjectID;
      private set => SetProperty(ref _selectedObjectID, value);
    }

    public virtual Task OnLoadCompleted()
    {
      IsLoaded = true;
      return Task.CompletedTask;
    }

    public virtual void OnChartSelectionChanged(string objID)
    {
      SelectedObjectID = objID;
    }
  }
}
