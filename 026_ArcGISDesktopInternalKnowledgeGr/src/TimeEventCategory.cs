/*
 * Event categories None, Durative and Punctual, each with a localized caption; None is 0 and the
 * default.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum TimeEventCategory
  {
    [LocalizedCaption(Token = "Ffp_NoneCaption")]
    None,
    [LocalizedCaption(Token = "Ffp_DurativeCaption")]
    Durative,
    [LocalizedCaption(Token = "Ffp_PunctualCaption")]
    Punctual,
  }
}
