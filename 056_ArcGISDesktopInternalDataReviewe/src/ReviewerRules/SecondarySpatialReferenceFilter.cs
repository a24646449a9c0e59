/*
 * Accepts a layer whose spatial reference agrees with the primary layer's on both IsGeographic and
 * IsProjected, not on the exact reference; the primary's is fetched once by a task started in the
 * constructor.
 */
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;


namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class SecondarySpatialReferenceFilter : ReviewerRuleResourceFilter
  {
    private readonly Task<SpatialReference> _primarySpatialReferenceTask;

    public SecondarySpatialReferenceFilter(Layer primaryLayer)
    {
      // Binding the method group needs a non-null primaryLayer, so a null one fails in the
      // constructor.
      _primarySpatialReferenceTask = QueuedTask.Run(primaryLayer.GetSpatialReference);
    }

    protected override async Task<bool> CanAddImpl(object objResource)
    {
      var primarySpatialReference = await _primarySpatialReferenceTask;

      var secondaryFeatureLayerHasSameSpatialReference = await QueuedTask.Run(() =>
      {
        if (objResource is Layer featureLayer)
        {
          var spatialRef = featureLayer.GetSpatialReference();
          //To exclude Unknown Spatial Reference
          if (spatialRef is not null && primarySpatialReference is not null)
          {
            if (primarySpatialReference.IsGeographic == spatialRef.IsGeographic &&
              primarySpatialReference.IsProjected == spatialRef.IsProjected)
              return true;
          }
        }
        return false;
      });

      return secondaryFeatureLayerHasSameSpatialReference;
    }
  }
}
