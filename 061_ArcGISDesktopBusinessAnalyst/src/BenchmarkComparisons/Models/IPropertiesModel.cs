/*
 * Properties model contract: it exposes the data collection provider and, through its base, the
 * services manager, loads a feature class from a path into an input dataset, loads CIM benchmark
 * comparisons properties from a layer item as a Task, and creates the neighboring geographies
 * model.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.Model;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.Services.Interfaces;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.Models
{
  internal interface IPropertiesModel : IServicesManagerProvider
  {
    IDataCollectionProvider DataCollectionProvider { get; }
    InputDatasetBase TryLoadFeatureClass(string featureClassPath);
    Task<CIMBABenchmarkComparisonsProperties> LoadCIMPropertiesFromFeatureLayer(InputDatasetBase layerItem);
    INeighboringGeographiesModel CreateNeighboringGeographiesModel();
  }
}
