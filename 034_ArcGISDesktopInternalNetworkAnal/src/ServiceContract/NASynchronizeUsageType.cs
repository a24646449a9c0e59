/*
 * Synchronize usage choices; 0 is Undefined, which is distinct from None at 1.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  public enum NASynchronizeUsageType
  {
    Undefined = 0,
    None = 1,
    CustomDateAndTimeOfDay = 2,    
    Today = 3,
    Now = 4,
    MapDateAndTimeOfDay = 5,
    DayOfWeek = 6
  }
}
