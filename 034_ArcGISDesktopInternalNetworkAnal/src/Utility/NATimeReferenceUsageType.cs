/*
 * Whether times are local or UTC; 0 is undefined.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal enum NATimeReferenceUsageType
  {
    Undefined = 0,
    Local = 1,
    UTC = 2
  }
}
