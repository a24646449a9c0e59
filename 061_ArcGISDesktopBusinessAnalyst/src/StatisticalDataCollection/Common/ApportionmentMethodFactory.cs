using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common
{
  /// <summary>
  /// The apportionment methods that a statistical data collection's fields may use.
  /// </summary>
  internal static class ApportionmentMethodFactory
  {
    /// <summary>
    /// The method new fields get for the dataset: geometric apportionment, the one that needs no
    /// settlement points of the dataset and so holds for every dataset.
    /// </summary>
    public static string GetDefaultDatasetApportionmentMethod(string baDatasetId)
    {
      return SDCXFactory.GeomApportionmentMethod;
    }

    /// <summary>
    /// The methods a field of the collection's calculator may take: geometric apportionment and
    /// those its fields already use, each once.
    /// </summary>
    public static IEnumerable<string> GetSDCXApportionmentMethods(string sdcxPath, CIMStatisticalDataCollectionFeatureLayerCalculator calculator)
    {
      return new[] { GetDefaultDatasetApportionmentMethod(calculator?.DatasetID) }
        .Concat((calculator?.Fields ?? new CIMStatisticalDataCollectionField[0]).Select(field => field.ApportionmentMethod))
        .Where(method => !string.IsNullOrEmpty(method))
        .Distinct();
    }
  }
}
