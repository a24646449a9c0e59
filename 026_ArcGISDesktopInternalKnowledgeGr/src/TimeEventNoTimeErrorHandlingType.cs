/*
 * Options for an event with no time: Error, Exclude or MakeNonEvent, at values 0 to 2, each with a
 * localized caption.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum TimeEventNoTimeErrorHandlingType
  {
    [LocalizedCaption(Token = "Ffp_TimeEventErrorHandlingOptionError")]
    Error,
    [LocalizedCaption(Token = "Ffp_TimeEventErrorHandlingOptionExclude")]
    Exclude,
    [LocalizedCaption(Token = "Ffp_TimeEventErrorHandlingOptionMakeNonEvent")]
    MakeNonEvent,
  }
}
