/*
 * Builds a data model for one geography level; the services manager comes from the base interface.
 */
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.Model;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.Models
{
  using ServiceContracts = global::ServiceContracts;
  internal interface INeighboringGeographiesModel : IServicesManagerProvider
  {
    IGeographyLevelInfoDataModel CreateGeographyLevelInfoDataModel(ServiceContracts.GeographyLevelInfo geographyLevelInfo);
  }
}
