/*
 * Describes a KML data connection: a KML URI plus an array of CIMStringMap custom parameters. It
 * extends CIMDataConnection and adds these two fields to each format the base handles. XML and
 * JSON write the parameters before the URI, while the binary pair writes the URI first, and
 * Serialize and Deserialize must keep that order. Setters raise change notifications named after
 * the XML elements, and the readers assign fields directly without notifying.
 */
using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A KML data-source connection.
  /// </summary>
  public class CIMKMLDataConnection : CIMDataConnection
  {
    #region XML element names
    private const string _xml_element_CustomParameters = "CustomParameters";
    /// <summary>
    /// The XML element name is "KMLURI", but its JSON counterpart lowercases only the first letter
    /// to "kMLURI", so the two keys differ in more than the first letter.
    /// </summary>
    private const string _xml_element_KMLURI = "KMLURI";
    #endregion
    #region JSON property names
    private const string _json_property_customParameters = "customParameters";
    private const string _json_property_kMLURI = "kMLURI";
    #endregion
    #region Private variables

    private CIMStringMap[] _customParameters;
    private string _kMLURI;
    #endregion

    #region Properties

    public CIMStringMap[] CustomParameters
    {
      get
      {
        // This returns the stored array, so editing its entries in place raises no notification.
        return _customParameters;
      }
      set
      {
        _customParameters = value;
        RaisePropertyChanged(_xml_element_CustomParameters);
      }
    }

    /// <summary>
    ///  Gets or sets the URI of the KML source.
    /// </summary>
    public string KMLURI
    {
      get
      {
        return _kMLURI;
      }
      set
      {
        _kMLURI = value;
        RaisePropertyChanged(_xml_element_KMLURI);
      }
    }
    #endregion

    /// <summary>
    /// Reads XML element
    /// </summary>
    /// <param name="reader">System.Xml.XmlReader used to read XML</param>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_CustomParameters)
      {
        // The parameters are read as an array of nested CIM elements, unlike the simple string
        // arrays used elsewhere.
        _customParameters = reader.ReadCIMArrayElement<CIMStringMap>();
        return true;
      }

      if (reader.Name == _xml_element_KMLURI)
      {
        _kMLURI = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Writes XML element
    /// </summary>
    /// <param name="writer">System.Xml.XmlWriter used to write XML</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
			// Reading dispatches by element name, so the element order here does not matter for
			// XML.
			writer.WriteArrayElement<CIMStringMap>(_xml_element_CustomParameters, _customParameters);
			writer.WriteElement(_xml_element_KMLURI, _kMLURI);
    }

    #region Json serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Each CIMStringMap entry is serialized as a CIM object, and settings is passed through so
      // nested objects use the same options.
      jObject.AddCIMObjectArrayProperty(_json_property_customParameters, _customParameters, settings);
			jObject.AddValueProperty(_json_property_kMLURI, _kMLURI, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectArrayMember(_json_property_customParameters, ref _customParameters, settings);
      // The URI is passed by reference so the helper can overwrite it in place.
      jObject.TrySetSimpleMember(_json_property_kMLURI, ref _kMLURI);
    }

    /// <summary>
    /// Reads a CIMKMLDataConnection from a JSON string
    /// </summary>
    /// <param name="json">JSON string containing a CIMKMLDataConnection.</param>
    /// <param name="settings">The settings.</param>
    /// <returns></returns>
    public static new CIMKMLDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMKMLDataConnection>(json, settings);
    }

    /// <summary>
    /// Serializes CIMKMLDataConnection to Json string
    /// </summary>
    /// <param name="settings"></param>
    /// <returns></returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Clones a CIMKMLDataConnection
    /// </summary>
    /// <returns></returns>
    public new CIMKMLDataConnection Clone()
    {
      // `new` hides the base Clone, so only a CIMKMLDataConnection-typed reference reaches this
      // version.
      return ProJsonUtils.Clone<CIMKMLDataConnection>(this);
    }

    #endregion
    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // The binary layout is the URI as a character-counted string, then the parameter array. This
      // is the reverse of the XML and JSON order and must match Serialize.
      _kMLURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The array is filled through a reference parameter rather than a return value.
      BinaryUtil.ReadCIMObjectArray(ref _customParameters, reader);

    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The identifier is written only when writeCLSID is true, and the base is given false.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

			BinaryUtil.WriteString(this._kMLURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObjectArray(this._customParameters, writer);
    }

    /// <summary>
    /// A fixed, get-only static identifier for this class in binary streams.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(1039080563U, 4725, 19879, 147, 2, 37, 170, 250, 154, 178, 13);

    #endregion
  }
}
