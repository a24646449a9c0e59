/*
 * Wraps geoprocessing tool calls as GPOperation objects. Each constructor passes a tool tag to the
 * base class and then hands SetParameters a list of name/value parameters keyed by the tool's
 * parameter names.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Core.Geoprocessing;

namespace ArcGIS.Desktop.Catalog.Geodatabase.RelationshipRules
{
    internal class RelationshipRuleOperation : GPOperation
    {
        private const string CreateTopologyTag = "CreateTopology";
        private const string TopologyNameTag = "out_name";

        public RelationshipRuleOperation(string name) : base(CreateTopologyTag)
        {
            SetParameters(new List<IGPOperationParameter>
            {
                new GPOperationParameter(TopologyNameTag, name)
            });
        }
    }

  internal class RemoveRuleFromRelationshipClassOperation : GPOperation
  {
    private const string RemoveRuleFromRelationshipClassTag = "RemoveRuleFromRelationshipClass";
    private const string OriginSubtypeTag = "origin_subtype";
    private const string DestinationSubtypeTag = "destination_subtype";
    private const string RemoveAllTag = "remove_all";

    /// <summary>
    /// All three values are forwarded unchanged as strings in this order, so removeAll arrives as
    /// text and any conversion from a flag is left to the caller.
    /// </summary>
    public RemoveRuleFromRelationshipClassOperation(string originSubtype, string destinationSubtype, string removeAll) : base(RemoveRuleFromRelationshipClassTag)
    {
      SetParameters(new List<IGPOperationParameter>
      {
        new GPOperationParameter(OriginSubtypeTag, originSubtype),
        new GPOperationParameter(DestinationSubtypeTag, destinationSubtype),
        new GPOperationParameter(RemoveAllTag, removeAll)
      });
    }
  }
}
