/*
 * Accepts a feature layer or standalone table that takes part in at least one relationship class,
 * queried by the current project's ID and the member's URI; other resource types, a null URI or
 * any exception give false.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using static ArcGIS.Desktop.DataReviewer.DataReviewerModule;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class RelationshipMapMemberFilter : ReviewerRuleResourceFilter
  {
    protected override async Task<bool> CanAddImpl(object objResource)
    {
      try
      {
        var projectId = Project.Current.GetInternal().ID;
        // Each case returns as soon as its query completes; a null URI falls through via break to
        // the final false.
        switch (objResource)
        {
          case FeatureLayer featureLayer:
            {
              var layerUri = featureLayer.URI;
              if (layerUri != null)
              {
                var relationships = await MappingInternal.QueryRelationshipClassesFromLayerAsync(projectId, layerUri);
                // Only Item1 counts; null makes the comparison false.
                return relationships.Item1?.Length > 0;
              }

              break;
            }
          case StandaloneTable standaloneTable:
            {
              var standaloneTableUri = standaloneTable.URI;
              if (standaloneTableUri != null)
              {
                var relationships = await MappingInternal.QueryRelationshipClassesFromStandaloneTableAsync(projectId, standaloneTableUri);
                return relationships.Item1?.Length > 0;
              }

              break;
            }
        }

        return false;
      }
      catch (Exception)
      {
        return false;
      }
    }
  }
}
