using System;
using ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.ViewModels.Variables;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;

namespace ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.ViewModels
{
  /// <summary>
  /// The country switcher's root view model: the data browser's root over the model of the browsed
  /// source, with the view models of the countries its pages list.
  /// </summary>
  internal class CountrySwitcherViewModel : DataBrowserViewModel
  {
    public CountrySwitcherViewModel(Func<IDataBrowserModel> createModel)
      : base(createModel)
    {
    }

    public VariableManagerViewModel VariableManagerViewModel { get; } = new VariableManagerViewModel();
  }
}
