// The engine's travel mode classes (COM classes of its geodatabase library) that the level settings dialog creates:
// their interfaces stand in src\ServiceContracts\ServicesConstants.cs (namespace quaraRel). The engine is not present
// here; the class identities below are this program's own, so creating one outside the engine fails as any COM class
// that is not registered.
using System.Runtime.InteropServices;

namespace quaraRel
{
  [ComImport, Guid("E0611400-0000-4000-8000-000000000008"), CoClass(typeof(NetworkTravelModeClass))]
  public interface NetworkTravelMode : INetworkTravelMode
  {
  }

  [ComImport, Guid("E0611400-0000-4000-8000-000000000009"), ClassInterface(ClassInterfaceType.None)]
  public class NetworkTravelModeClass
  {
  }

  [ComImport, Guid("E0611400-0000-4000-8000-00000000000A"), CoClass(typeof(NetworkTravelModeParameterValueClass))]
  public interface NetworkTravelModeParameterValue : INetworkTravelModeParameterValue
  {
  }

  [ComImport, Guid("E0611400-0000-4000-8000-00000000000B"), ClassInterface(ClassInterfaceType.None)]
  public class NetworkTravelModeParameterValueClass
  {
  }
}
