using System;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.CountriesMode.ViewModels
{
  /// <summary>
  /// The countries browser that the countries window shows; it tells when a country is chosen.
  /// </summary>
  internal class CountriesBrowserViewModel : PropertyChangedBase, IViewModel
  {
    public event EventHandler CountrySelected;
  }
}
