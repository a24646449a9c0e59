/*
 * Provenance-property filter parameters that build the base property condition against a
 * provenance record linked to the filtered object, and carry a display string through copies.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.KnowledgeGraph;

#nullable enable

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class FilterParams_ProvProp : AbstractFilterParams_Prop
  {
    public FilterParams_ProvProp()
    {
      Type = FilterParamsType.ProvenanceProperty;
    }

    public FilterParams_ProvProp(FilterParams_ProvProp rhs) : base(rhs)
    {
      Type = FilterParamsType.ProvenanceProperty;
      // Clone goes through this constructor, so the display value survives copying.
      TagDisplayValue = rhs.TagDisplayValue;
    }

    public string? TagDisplayValue { get; set; }

    public override FilterParams Clone()
    {
      return new FilterParams_ProvProp(this);
    }

    public override HashSet<string> GetAllObjectTypes(ObjectTypeKind kind, IReadOnlyCollection<string> typeUniverse)
    {
      // Ignores kind: every type in the supplied universe qualifies.
      return typeUniverse.ToHashSet();
    }

    public override string MakeWhereExpressionForType(FilterParams.WhereExpressionInput_FP wei)
    {
      // Ties the object to its provenance record by id, then applies the base condition to the
      // provenance variable with the caller's operator.
      return $"id(`{wei.CypherVariableName}`) = `{wei.CypherProvenanceVariableName}`.`{DataModelHelper.GetProvenancePropertyName(wei.DataConnection, ProvenancePropertyNameEnum.InstanceId)}` AND " +
             base.MakeWhereExpressionForType(new FilterParams.WhereExpressionInput_FP(wei.Type, wei.CypherProvenanceVariableName, wei.Op, null, wei.DataConnection));
    }

    public string MakeWhereExpressionForExclusion(FilterParams.WhereExpressionInput_FP wei)
    {
      // Restricts provenance records to type wei.Type and always uses Equal, ignoring wei.Op.
      return $"`{wei.CypherProvenanceVariableName}`.`{DataModelHelper.GetProvenancePropertyName(wei.DataConnection, ProvenancePropertyNameEnum.TypeName)}` = '{wei.Type}' AND " +
             base.MakeWhereExpressionForType(new FilterParams.WhereExpressionInput_FP(wei.Type, wei.CypherProvenanceVariableName, FilterOperator.Equal, null, wei.DataConnection));
    }
  }
}
