/*
 * Builds a GPOperation tagged CreateTopology whose only parameter, out_name, is set from the name
 * given to the constructor, with false as its third argument.
 */
using System.Collections.Generic;

using ArcGIS.Desktop.Internal.Core.Geoprocessing;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.RelationshipRules
{
  internal class RelationshipRuleOperation : GPOperation
  {
    private const string CreateTopologyTag = "CreateTopology";

    private const string TopologyNameTag = "out_name";

    public RelationshipRuleOperation(string name)
      : base(CreateTopologyTag)
    {
      this.SetParameters(new List<IGPOperationParameter>
      {
        new GPOperationParameter(TopologyNameTag, name, false)
      });
    }
  }
}
