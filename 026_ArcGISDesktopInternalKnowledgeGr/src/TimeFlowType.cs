/*
 * Time flow choices Forward, Backward and Unconstrained, each with a localized caption; Forward is
 * 0 and the default.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum TimeFlowType
  {
    [LocalizedCaption(Token = "Ffp_TimeFlowForwardCaption")]
    Forward,
    [LocalizedCaption(Token = "Ffp_TimeFlowBackwardCaption")]
    Backward,
    [LocalizedCaption(Token = "Ffp_TimeFlowUnconstrainedCaption")]
    Unconstrained,
  }
}
