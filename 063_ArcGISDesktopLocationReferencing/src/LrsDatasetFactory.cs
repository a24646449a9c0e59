using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>Gives the LRS dataset of a geodatabase: the LRS feature classes it holds, opened by name.</summary>
  internal sealed class LrsDatasetFactory
  {
    internal static LrsDatasetFactory Instance { get; } = new LrsDatasetFactory();

    private LrsDatasetFactory()
    {
    }

    /// <summary>The LRS dataset of the geodatabase; null for no geodatabase.</summary>
    internal ILrsDataset GetDataset(Geodatabase geodatabase)
    {
      return geodatabase == null ? null : new GeodatabaseLrsDataset(geodatabase);
    }

    private sealed class GeodatabaseLrsDataset : ILrsDataset
    {
      private readonly Geodatabase _geodatabase;

      internal GeodatabaseLrsDataset(Geodatabase geodatabase)
      {
        _geodatabase = geodatabase;
      }

      /// <summary>
      /// The feature class of the name in the same owner's schema as the given feature class (the
      /// name as given when it is qualified already); null when it does not open.
      /// </summary>
      public FeatureClass OpenFeatureClass(string featureClassName, FeatureClass featureClass)
      {
        if (string.IsNullOrEmpty(featureClassName))
          return null;
        string name = featureClassName.Contains(".") ? featureClassName : featureClass.GetUserSchemaPrefix() + featureClassName;
        try
        {
          return _geodatabase.OpenDataset<FeatureClass>(name);
        }
        catch (GeodatabaseException)
        {
          return null;
        }
      }
    }
  }
}
