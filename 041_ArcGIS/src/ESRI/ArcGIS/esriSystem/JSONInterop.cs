// The engine's JSON object and array (COM classes of its system library) as this part's code calls them:
// plain interop declarations of the members called. The engine is not present here; the identities below
// are this program's own, so creating one outside the engine fails as any COM class that is not registered.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
  [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [Guid("5E646F58-433D-4EC3-8A5D-A66A24852838")]
  public interface IJSONObject
  {
    void Add(string name, object value);
    void AddLong(string name, int value);
    string ToJSONString(object writerProperties);
  }

  /// <summary>The JSON object that also reads itself from a JSON string.</summary>
  [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [Guid("B9F02C97-CAA5-4FBB-AC6E-213396522965")]
  public interface IJSONObjectEx : IJSONObject
  {
    void ParseString(string json);
  }

  [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [Guid("BC1A10F5-412B-4F48-95CA-BD7E618C1E5D")]
  public interface IJSONArray
  {
    void AddJSONObject(IJSONObject jsonObject);
    string ToJSONString(object writerProperties);
  }

  /// <summary>An engine object that writes itself to, and reads itself from, a JSON object.</summary>
  [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [Guid("45269697-0830-43F2-AD02-DB1CAFAC26EE")]
  public interface IJSONObjectSerialize
  {
    void SerializeJSONObject(object serializeProperties, IJSONObject jsonObject);
    void DeserializeJSONObject(object deserializeProperties, IJSONObject jsonObject);
  }

  [ComImport, Guid("4C917C9C-34F4-4C5E-A0D9-F02E44D7371F"), CoClass(typeof(JSONObjectClass))]
  public interface JSONObject : IJSONObjectEx
  {
  }

  [ComImport, Guid("1CECF77E-FDCC-40C9-BB61-48A8444DDB43"), ClassInterface(ClassInterfaceType.None)]
  public class JSONObjectClass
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
