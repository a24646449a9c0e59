using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary><para>Class that holds two timestamps, a minimum and maximum.</para></summary>
  public class CIMKGTimeWindow : CIMObject
  {
    #region Private members
    private const string _xml_element_MinTime = "MinTime";
    private const string _xml_element_MaxTime = "MaxTime";
    private const string _json_property_minTime = "minTime";
    private const string _json_property_maxTime = "maxTime";

    /// <summary>
    /// Both bounds may be null. Nothing here checks that MinTime is not later than MaxTime.
    /// </summary>
    private TimestampOffset _minTime;
    private TimestampOffset _maxTime;
    #endregion

    /// <summary>
    /// The oldest timestamp that the knowledge graph analysis(es) should consider.
    /// </summary>
    public TimestampOffset MinTime
    {
      get
      {
        return this._minTime;
      }
      set
      {
        this._minTime = value;
        this.RaisePropertyChanged(_xml_element_MinTime);
      }
    }

    /// <summary>
    /// The newest timestamp that the knowledge graph analysis(es) should consider.
    /// </summary>
    public TimestampOffset MaxTime
    {
      get
      {
        return this._maxTime;
      }
      set
      {
        this._maxTime = value;
        this.RaisePropertyChanged(_xml_element_MaxTime);
      }
    }

    /// <summary>
    ///<para>Reads the XML element.</para>
    ///</summary>
    ///<param name="reader"><para>The name of the XML file.</para></param>
    ///<returns>
    ///<para>bool</para>
    ///</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_MinTime)
      {
        // TimestampOffset is read as an external element rather than a CIM element. Its XML shape
        // is therefore defined outside this class.
        this._minTime = reader.ReadExternalElement<TimestampOffset>(); 
        return true;
      }

      if (reader.Name == _xml_element_MaxTime)
      {
        this._maxTime = reader.ReadExternalElement<TimestampOffset>(); 
        return true;
      }

      return false;
    }

    /// <summary>
    ///<para>Writes the element values to the XML File.</para>
    ///</summary>
    ///<param name="writer"><para>The name of the XML file.</para></param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // MinTime is written before MaxTime. This matches the binary order in Serialize and
      // Deserialize below.
      writer.WriteElement(_xml_element_MinTime, this._minTime);
      writer.WriteElement(_xml_element_MaxTime, this._maxTime);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_minTime, this._minTime, settings);
      jObject.AddCIMObjectProperty(_json_property_maxTime, this._maxTime, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_minTime, ref this._minTime, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_maxTime, ref this._maxTime, settings);
    }

    /// <summary>
    ///<para>Creates an instance of a CIM object from JSON.</para>
    ///</summary>
    public static CIMKGTimeWindow FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMKGTimeWindow>(json, settings);
    }

    /// <summary>
    ///<para>Converts a CIM object to its JSON string representation.</para>
    ///</summary>
    ///<param name="settings"><para>The settings to apply when converting to JSON.</para></param>
    ///<returns>
    ///<para>The JSON string.</para>
    ///</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    ///<para>Makes a deep copy of the CIM object. Note that this differs from a default copy made by memberwise closing.</para>
    ///</summary>
    ///<returns>
    ///<para>A copy of the current CIM object.</para>
    ///</returns>
    public CIMKGTimeWindow Clone()
    {
      // This is a deep copy made by a serialization round trip. The copy does not share the
      // TimestampOffset instances with the source.
      return ProJsonUtils.Clone<CIMKGTimeWindow>(this);
    }

    /// <summary>
    /// Type marker written at the head of the binary stream when writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("321124f3-8113-4106-bf9a-fe9d8b1f6239"); // {321124f3-8113-4106-bf9a-fe9d8b1f6239}

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The as cast leaves the bound null if the stream holds no object or one of another type.
      this._minTime = BinaryUtil.ReadCIMObject(reader) as TimestampOffset; 
      this._maxTime = BinaryUtil.ReadCIMObject(reader) as TimestampOffset; 
    }

    /// <summary>
    /// The two bounds are written min first, then max. Deserialize must read them in that same
    /// order.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(this._minTime, writer);
      BinaryUtil.WriteCIMObject(this._maxTime, writer);
    }
  }
}
