using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Static helpers that turn settings and CIM objects into XML or binary payloads and back; most
  /// swallow failures and return an empty or null result instead of throwing.
  /// </summary>
  internal static class SerializeExtensions
  {
    private const int MaxXMLSerializationOnUILength = 4096;

    /// <summary>
    /// Returns null when serialization throws and an empty string when it yields null, so callers
    /// can tell a failure from nothing to write.
    /// </summary>
    public static string Serialize(object o)
    {
      try
      {
        return XmlUtil.SerializeCartoXObject(o) ?? "";
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Serializes any type using a DataContractSerializer
    /// </summary>
    /// <typeparam name="T">Type to serialize.</typeparam>
    /// <param name="obj">Object to serialize.</param>
    /// <param name="knownTypes">Collection of known types/subtypes that can be contained within T.</param>
    /// <returns>xml string</returns>
    public static string SerializeDataContract<T>(T obj, IEnumerable<Type> knownTypes = null)
    {
      // Any failure, including an unknown subtype not listed in knownTypes, yields an empty string
      // rather than an exception.
      try
      {
        var dcs = new DataContractSerializer(typeof(T), knownTypes);
        using (var memStream = new MemoryStream())
        {
          dcs.WriteObject(memStream, obj);
          // Rewinds to the start after writing, otherwise ReadToEnd would return nothing.
          memStream.Seek(0, SeekOrigin.Begin);
          return new StreamReader(memStream).ReadToEnd();
        }
      }
      catch (Exception)
      {
        return "";
      }
    }

    /// <summary>
    /// Deserializes any type using a DataContractSerializer
    /// </summary>
    /// <typeparam name="T">Type to deserialize.</typeparam>
    /// <param name="xml">Xml string containing object to deserialize.</param>
    /// <param name="knownTypes">Collection of known types/subtypes that can be contained within T.</param>
    /// <returns>Deserialized object or default if deserialization fails.</returns>
    public static T DeserializeDataContract<T>(string xml, IEnumerable<Type> knownTypes = null)
    {
      // A null xml makes GetBytes throw, which is caught here, so null input also gives
      // default(T).
      try
      {
        var dcs = new DataContractSerializer(typeof(T), knownTypes);
        using (var memStream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
        {
          return (T)dcs.ReadObject(memStream);
        }
      }
      catch (Exception)
      {
        return default(T);
      }
    }

    /// <summary>
    /// Binary serializes a CIM object
    /// </summary>
    /// <param name="cimObject">CIM Object</param>
    /// <returns>CIMPayload (byte array [] ) </returns>
    public static ICIMPayload BinarySerialize(CIMObject cimObject)
    {
      // Returns null on failure so callers must check the payload before use.
      try
      {
        return NetworkAnalysisTransportationModule.CoreInternal.CIMPayloadUtil.Serialize(cimObject, CIMPayloadFormat.Binary);
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// Binary serializes an array of CIM objects
    /// </summary>
    /// <param name="cimObjectArray">array of CIM Objects</param>
    /// <returns>CIMPayload (byte array [] ) </returns>
    public static ICIMPayload BinarySerialize(CIMObject[] cimObjectArray)
    {
      try
      {
        return NetworkAnalysisTransportationModule.CoreInternal.CIMPayloadUtil.SerializeArray(cimObjectArray, CIMPayloadFormat.Binary);
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// Deserializes CIM payload (byte[]) into a CIM object
    /// </summary>
    /// <typeparam name="T">CIM Object Type</typeparam>
    /// <param name="payload">binary serialized array of bytes</param>
    /// <returns>CIM Object</returns>
    public static T Deserialize<T>(ICIMPayload payload) where T : CIMObject
    {
      // Unlike the other helpers this does not catch, so a bad payload throws to the caller.
      return NetworkAnalysisTransportationModule.CoreInternal.CIMPayloadUtil.Deserialize<T>(payload);
    }

    /// <summary>
    /// Deserializes a cim object from xml
    /// </summary>
    /// <typeparam name="T">type to serialize to</typeparam>
    /// <param name="s">string containing xml serialized object</param>
    /// <returns>Deserialized object or default if the string is empty.</returns>
    public static T DeserializeXML<T>(string s) where T : class
    {
      // Null or empty text yields null without calling the parser; parse errors are not caught
      // here.
      if (!String.IsNullOrEmpty(s))
      {
        return XmlUtil.DeserializeXMLEx<T>(s, false);
      }
      return null;
    }

    /// <summary>
    /// Same empty-input rule as DeserializeXML: null or empty gives null rather than an empty
    /// array.
    /// </summary>
    public static T[] DeserializeCIMArray<T>(string s) where T : class
    {
      if (!String.IsNullOrEmpty(s))
      {
        return XmlUtil.DeserializeCIMArray<T>(s);
      }
      return null;
    }
  }
}
