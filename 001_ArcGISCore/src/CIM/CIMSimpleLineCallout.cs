using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
  ///<summary> Describes a simple line callout. A simple line callout consists of a leader line with a line marker at one end and a text symbol positioned near the other end. </summary>
  ///<remarks> <para>This class extends <see cref="ArcGIS.Core.CIM.CIMCallout">CIMCallout</see>.</para></remarks>
  public class CIMSimpleLineCallout : CIMCallout
  {
    /// <summary>
    /// Binary type tag; a change here stops saved callouts from loading as this class.
    /// </summary>
    internal new static Guid CLSID { get; } = new Guid("e3110175-4568-49c3-aedb-21fa41641fb8");

    private const string _xml_element_LineSymbol = "LineSymbol";
    private const string _xml_element_AutoSnap = "AutoSnap";

    private const string _json_property_lineSymbol = "lineSymbol";
    private const string _json_property_autoSnap = "autoSnap";

    /// <summary>
    /// AutoSnap defaults to true, and the JSON and binary paths use that same default, so input
    /// that omits it gives true.
    /// </summary>
    private bool _autoSnap = true;
    private CIMLineSymbol _lineSymbol;

    ///<summary> The line symbol that is drawn as the callout leader. </summary>
    public CIMLineSymbol LineSymbol
    {
      get { return _lineSymbol; }
      set
      {
        _lineSymbol = value;
        RaisePropertyChanged(_xml_element_LineSymbol);
      }
    }

    ///<summary> If true the leader line will auto snap to the text. </summary>
    public bool AutoSnap
    {
      get { return _autoSnap; }
      set
      {
        _autoSnap = value;
        RaisePropertyChanged(_xml_element_AutoSnap);
      }
    }



    #region auto-generated code

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_LineSymbol)
      {
        // The leader symbol is read as a whole nested CIM object; null stays null.
        _lineSymbol = reader.ReadCIMElement<CIMLineSymbol>();
        return true;
      }
      else if (reader.Name == _xml_element_AutoSnap)
      {
        _autoSnap = reader.ReadBasicElement<bool>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement<CIMLineSymbol>(_xml_element_LineSymbol, _lineSymbol);
      writer.WriteElement<bool>(_xml_element_AutoSnap, _autoSnap);
    }

    #region JSON Serialization Methods

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_lineSymbol, _lineSymbol, settings);
      // True is passed as the default value, matching the field initializer, so the stored form of
      // the default does not change what a reader gets back.
      jObject.AddValueProperty(_json_property_autoSnap, _autoSnap, true, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectMember<CIMLineSymbol>(_json_property_lineSymbol, ref _lineSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_autoSnap, ref _autoSnap);
    }

    #endregion

    #region JSON Serialization Helper Methods

    /// <summary> 
    /// Deserializes an instance from JSON.
    /// </summary>
    public static CIMSimpleLineCallout FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMSimpleLineCallout>(json, settings);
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
    public new CIMSimpleLineCallout Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // A stored object of another type becomes null through the as-cast instead of throwing.
      _lineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMLineSymbol;
      // Reads a variant boolean with true as the fallback, matching the field default.
      _autoSnap = BinaryUtil.ReadVariantBool(reader, true);
    }


    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      base.Serialize(writer, false);

      // The nested symbol writes its own type tag, which is what lets ReadCIMObject rebuild it.
      BinaryUtil.WriteCIMObject(_lineSymbol, writer);
      BinaryUtil.WriteVariantBool(_autoSnap, writer);
    }

    #endregion

  }
}
