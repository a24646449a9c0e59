using System.Collections.Generic;

using ArcGIS.Desktop.Internal.Core.Geoprocessing;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.RelationshipRules
{
  internal class RemoveRuleFromRelationshipClassOperation : GPOperation
  {
    private const string RemoveRuleFromRelationshipClassTag = "RemoveRuleFromRelationshipClass";

    private const string OriginSubtypeTag = "origin_subtype";

    private const string DestinationSubtypeTag = "destination_subtype";

    private const string RemoveAllTag = "remove_all";

    /// <summary>
    /// The three parameters are sent in the order origin, destination, remove_all. removeAll is
    /// passed through as a string exactly as the caller supplies it, and nothing is parsed or
    /// checked here.
    /// </summary>
    public RemoveRuleFromRelationshipClassOperation(string originSubtype, string destinationSubtype, string removeAll)
      : base(RemoveRuleFromRelationshipClassTag)
    {
      this.SetParameters(new List<IGPOperationParameter>
      {
        new GPOperationParameter(OriginSubtypeTag, originSubtype, false),
        new GPOperationParameter(DestinationSubtypeTag, destinationSubtype, false),
        new GPOperationParameter(RemoveAllTag, removeAll, false)
      });
    }
  }
}
