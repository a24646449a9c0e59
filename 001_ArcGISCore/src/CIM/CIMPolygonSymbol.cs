/*
 * Extends the multi-layer symbol with one setting, the angle alignment, and carries it through
 * every persistence path of the base class: XML elements, JSON properties and a binary stream.
 * Each reader and writer handles the inherited state first and the alignment after it, so the read
 * and write sides of each format must keep that same order. A new instance starts with the
 * alignment set to Map.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  ///<summary> A multi-layer polygon symbol. Symbol aggregate with a polygon geometry.  </summary>
  ///<remarks> <para>This class extends <see cref="ArcGIS.Core.CIM.CIMMultiLayerSymbol">CIMMultiLayerSymbol</see>.</para></remarks>
  public class CIMPolygonSymbol : CIMMultiLayerSymbol
  {
    /// <summary>
    /// Only the most-derived Serialize writes this identifier ahead of the fields, so a reader of
    /// the stream can tell which class to build.
    /// </summary>
    internal new static Guid CLSID { get; } = new Guid("73d1f01a-32e3-43c9-9c45-cb4827abf997");

    private const string _xml_element_AngleAlignment = "AngleAlignment";
    
    private const string _json_property_angleAlignment = "angleAlignment";

    private AngleAlignment _angleAlignment = Core.CIM.AngleAlignment.Map;

    ///<summary>The way in which an angle rotation is aligned. </summary>
    public AngleAlignment AngleAlignment
    {
      get { return _angleAlignment; }
      set
      {
        _angleAlignment = value;
        // The notice carries the XML element name, which is spelled the same as the property name.
        RaisePropertyChanged(_xml_element_AngleAlignment);
      }
    }



    #region auto-generated code

    /// <summary>
    /// Returns true when the base or this class consumed the current element; false leaves the
    /// element to the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_AngleAlignment)
      {
        _angleAlignment = reader.ReadBasicElement<AngleAlignment>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement<AngleAlignment>(_xml_element_AngleAlignment, _angleAlignment);
    }

    #region JSON Serialization Methods

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The enum goes into JSON as its member name, not its number.
      jObject[_json_property_angleAlignment] = _angleAlignment.ToString();

    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // The field is passed by ref so the helper assigns it in place.
      jObject.TrySetEnumMember(_json_property_angleAlignment, ref _angleAlignment);
    }

    #endregion

    #region JSON Serialization Helper Methods

    /// <summary> 
    /// Deserializes an instance from JSON.
    /// </summary>
    public static CIMPolygonSymbol FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMPolygonSymbol>(json, settings);
    }

    /// <summary> 
    /// Serializes the instance to JSON.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary> 
    /// Creates a clone of the instance.
    /// </summary>
    public new CIMPolygonSymbol Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The cast takes any integer, so a stored number with no named member still loads, as an
      // unnamed enum value.
      _angleAlignment = (AngleAlignment)reader.ReadInt32();
    }


    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      // The base gets false so that only this class's GUID comes before the data. A top-level
      // write of a polygon symbol therefore emits this GUID, then the base fields, then the
      // alignment as four bytes.
      base.Serialize(writer, false);

      writer.Write(Convert.ToInt32(_angleAlignment));
    }

    #endregion

  }
}
