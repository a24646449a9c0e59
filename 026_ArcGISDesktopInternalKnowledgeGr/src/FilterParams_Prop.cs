/*
 * Property filter parameters: both constructors mark the instance as FilterParamsType.Property,
 * and Clone copies through the base copy constructor.
 */
using ArcGIS.Desktop.KnowledgeGraph;

#nullable enable

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class FilterParams_Prop : AbstractFilterParams_Prop
  {
    public FilterParams_Prop()
    {
      Type = FilterParamsType.Property;
    }

    public FilterParams_Prop(FilterParams_Prop rhs) : base(rhs)
    {
      Type = FilterParamsType.Property;
    }

    public override FilterParams Clone()
    {
      return new FilterParams_Prop(this);
    }
  }
}
