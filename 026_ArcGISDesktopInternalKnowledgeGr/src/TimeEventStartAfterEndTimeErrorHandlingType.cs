/*
 * Options for a start time after the end time; Error, Exclude and MakeNonEvent match the other
 * handling enums at 0 to 2, followed by minimum punctual, maximum punctual and durative event
 * options at 3 to 5.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum TimeEventStartAfterEndTimeErrorHandlingType
  {
    [LocalizedCaption(Token = "Ffp_TimeEventErrorHandlingOptionError")]
    Error,
    [LocalizedCaption(Token = "Ffp_TimeEventErrorHandlingOptionExclude")]
    Exclude,
    [LocalizedCaption(Token = "Ffp_TimeEventErrorHandlingOptionMakeNonEvent")]
    MakeNonEvent,
    [LocalizedCaption(Token = "Ffp_TimeEventErrorHandlingOptionMakeMinPunctualEvent")]
    MakeMinPunctualEvent,
    [LocalizedCaption(Token = "Ffp_TimeEventErrorHandlingOptionMakeMaxPunctualEvent")]
    MakeMaxPunctualEvent,
    [LocalizedCaption(Token = "Ffp_TimeEventErrorHandlingOptionMakeDurativeEvent")]
    MakeDurativeEvent,
  }
}
