/*
 * Navigation position rule: first, last or custom; 0 is None.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal enum NavigatePosRule
  {
    None = 0,
    First = 1,
    Last = 2,
    Custom = 3
  }
}
