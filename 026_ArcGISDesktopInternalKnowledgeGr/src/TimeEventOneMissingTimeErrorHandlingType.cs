/*
 * The first three options and their caption tokens match the no-time handling enum at the same
 * values 0 to 2, and MakePunctualEvent follows at 3.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum TimeEventOneMissingTimeErrorHandlingType
  {
    [LocalizedCaption(Token = "Ffp_TimeEventErrorHandlingOptionError")]
    Error,
    [LocalizedCaption(Token = "Ffp_TimeEventErrorHandlingOptionExclude")]
    Exclude,
    [LocalizedCaption(Token = "Ffp_TimeEventErrorHandlingOptionMakeNonEvent")]
    MakeNonEvent,
    [LocalizedCaption(Token = "Ffp_TimeEventErrorHandlingOptionMakePunctualEvent")]
    MakePunctualEvent,
  }
}
