using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// JSON forms of the classes marked as data contracts, through the data contract JSON serializer.
  /// </summary>
  internal static class DataContractJsonSerializerUtils
  {
    internal static T Deserialize<T>(string json) where T : class
    {
      if (string.IsNullOrEmpty(json))
        return null;
      using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
        return new DataContractJsonSerializer(typeof(T)).ReadObject(stream) as T;
    }

    internal static string Serialize<T>(T value)
    {
      using (var stream = new MemoryStream())
      {
        new DataContractJsonSerializer(typeof(T)).WriteObject(stream, value);
        return Encoding.UTF8.GetString(stream.ToArray());
      }
    }
  }
}
