/*
 * One network source: its name, element kind, and whether the system manages it.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal struct NDXBasicSource
  {
    public string Name;
    public NDElementType ElementType;
    public bool IsSystemManaged;
  }
}
