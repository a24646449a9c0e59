/*
 * Converts objects to and from JSON text through DataContractJsonSerializer, using UTF-8 for the
 * bytes passed between the serializer and the string.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace ArcGIS.Core.Internal.CIM
{
  public static class JSON
  {
    /// <summary>
    /// A null object yields an empty string rather than the JSON null literal; the serializer is
    /// built for typeof(T), the compile-time type argument, not the object's runtime type.
    /// </summary>
    public static string Serialize<T>(T inputT) where T : class
    {
      if (inputT == null) return String.Empty;
      String outputJSon = String.Empty;
      try
      {
        using (MemoryStream memoryStream = new MemoryStream())
        {
          DataContractJsonSerializer dataContractJsonSerialize = new DataContractJsonSerializer(typeof(T));
          dataContractJsonSerialize.WriteObject(memoryStream, inputT);
          memoryStream.Position = 0;
          outputJSon = Encoding.UTF8.GetString(memoryStream.ToArray());
        }
      }
      catch (Exception ex) { throw ex; }
      return outputJSon;
    }
    public static T Deserialize<T>(string jsonText) where T : class
    {
      // Null or empty text returns null, since T is constrained to a class, and no serializer is
      // created.
      if (string.IsNullOrEmpty(jsonText))
        return default(T);
      T T1;
      T1 = default(T);
      try
      {
        using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonText)))
        {
          DataContractJsonSerializer dataContractJsonSerialize = new DataContractJsonSerializer(typeof(T));
          T1 = (T)dataContractJsonSerialize.ReadObject(memoryStream);
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
      return T1;
    }
  }
}
