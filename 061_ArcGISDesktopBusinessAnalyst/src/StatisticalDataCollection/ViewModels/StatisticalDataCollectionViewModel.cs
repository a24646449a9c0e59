using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Models;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels
{
  /// <summary>
  /// The root view model of the statistical data collection's window.
  /// </summary>
  internal class StatisticalDataCollectionViewModel
  {
    private readonly StatisticalDataCollectionModel _model;

    public StatisticalDataCollectionViewModel(Window window, StatisticalDataCollectionModel model, IDialogService dialogService, Func<string> selectFeatureClass)
    {
      Window = window;
      _model = model;
      DialogService = dialogService;
      SelectFeatureClass = selectFeatureClass;
    }

    public Window Window { get; }

    public IDialogService DialogService { get; }

    /// <summary>
    /// Asks the user for a feature class to add to the collection.
    /// </summary>
    public Func<string> SelectFeatureClass { get; }

    /// <summary>
    /// True when the window opens on the variables page rather than the sources page.
    /// </summary>
    public bool IsVariablesPageSelected { get; private set; }

    public void ShowVariablesPage()
    {
      IsVariablesPageSelected = true;
    }

    public Task LoadSDCAsync(string sdcxPath)
    {
      return _model.LoadAsync(sdcxPath);
    }

    public void SaveSDCX()
    {
      _model.Save();
    }
  }
}
