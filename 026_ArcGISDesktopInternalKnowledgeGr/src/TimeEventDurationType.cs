/*
 * Duration units are declared in increasing length, Seconds at 0 through Weeks at 4, so comparing
 * values follows unit size; each has a localized caption.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum TimeEventDurationType
  {
    [LocalizedCaption(Token = "Ffp_SecondsCaption")]
    Seconds,
    [LocalizedCaption(Token = "Ffp_MinutesCaption")]
    Minutes,
    [LocalizedCaption(Token = "Ffp_HoursCaption")]
    Hours,
    [LocalizedCaption(Token = "Ffp_DaysCaption")]
    Days,
    [LocalizedCaption(Token = "Ffp_WeeksCaption")]
    Weeks,
  }
}
