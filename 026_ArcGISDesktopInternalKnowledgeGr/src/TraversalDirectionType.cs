/*
 * Traversal directions Any, Forward and Backward with localized caption tokens; Any is 0 and so
 * the default.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum TraversalDirectionType
  {
    [LocalizedCaption(Token = "Ffp_TraversalDirectionAny")]
    Any,
    [LocalizedCaption(Token = "Ffp_TraversalDirectionForward")]
    Forward,
    [LocalizedCaption(Token = "Ffp_TraversalDirectionBackward")]
    Backward,
  }
}
