/*
 * Which time inputs a time reference setting targets.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal enum NATimeReferenceTargetCategoryType
  {
    AllTimeInputs = 0,
    ArriveDepartTimeProps = 1,
    IndependentInputDateTimeFields = 2
  }
}
