/*
 * Network element kinds: junction, edge or turn; 0 is undefined.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{ 
  internal enum NDElementType
  {
    Undefined = 0,
    Junction = 1,
    Edge = 2,
    Turn = 3
  }
}
