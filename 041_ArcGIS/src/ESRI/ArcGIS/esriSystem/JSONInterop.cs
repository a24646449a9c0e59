// The engine's JSON object and array classes (COM classes of its system library) that this part's module creates:
// their interfaces stand in src\ServiceContracts\ServicesConstants.cs (namespace braroZo). The engine is not present
// here; the class identities below are this program's own, so creating one outside the engine fails as any COM class
// that is not registered.
using System.Runtime.InteropServices;

namespace braroZo
{
  [ComImport, Guid("4C917C9C-34F4-4C5E-A0D9-F02E44D7371F"), CoClass(typeof(JSONObjectClass))]
  public interface JSONObject : IJSONObjectEx
  {
  }

  [ComImport, Guid("1CECF77E-FDCC-40C9-BB61-48A8444DDB43"), ClassInterface(ClassInterfaceType.None)]
  public class JSONObjectClass
  {
  }

  [ComImport, Guid("E0611400-0000-4000-8000-000000000005"), CoClass(typeof(ArrayClass))]
  public interface Array : IArray
  {
  }

  [ComImport, Guid("8F2B6061-AB00-11D2-87F4-0000F8751720"), ClassInterface(ClassInterfaceType.None)]
  public class ArrayClass
  {
  }

  [ComImport, Guid("E0611400-0000-4000-8000-000000000006"), CoClass(typeof(StrArrayClass))]
  public interface StrArray : IStringArray
  {
  }

  [ComImport, Guid("E0611400-0000-4000-8000-000000000007"), ClassInterface(ClassInterfaceType.None)]
  public class StrArrayClass
  {
  }

  [ComImport, Guid("2F6193B6-132D-4340-A6D9-6CC4CC3D8A99"), CoClass(typeof(JSONArrayClass))]
  public interface JSONArray : IJSONArray
  {
  }

  [ComImport, Guid("92EF43B4-6BBC-451D-9FAE-AD6047F7049C"), ClassInterface(ClassInterfaceType.None)]
  public class JSONArrayClass
  {
  }
}
