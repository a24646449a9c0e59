using System.Xml;
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A CIMStatisticalDataCollectionScriptCalculator is used to implement a statistical data collection calculator from scripts.
  /// </summary>
  public class CIMStatisticalDataCollectionScriptCalculator : CIMStatisticalDataCollectionCalculator
  {
    /// <summary>
    /// The XML element name doubles as the property-changed name raised by the Scripts setter, so
    /// renaming it changes both.
    /// </summary>
    private const string _xml_element_Scripts = "Scripts";
    private const string _json_property_scripts = "scripts";

    /// <summary>
    /// The CLSID for this object.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(2770057010U, (ushort)46997, (ushort)19790, (byte)142, (byte)112, (byte)159, (byte)216, (byte)200, (byte)105, (byte)141, (byte)116);

    /// <summary>
    /// The script calculators.
    /// </summary>
    private CIMStatisticalDataCollectionField[] _scripts = null;
    /// <summary>
    /// A null array is the default and is passed through unchanged to every serializer below.
    /// </summary>
    public CIMStatisticalDataCollectionField[] Scripts
    {
      get
      {
        return _scripts;
      }
      set
      {
        _scripts = value;
        // Raised after the field is assigned, so listeners reading Scripts see the new array.
        RaisePropertyChanged(_xml_element_Scripts);
      }
    }

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are tried first; only an element the base does not claim is matched against
      // Scripts.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      else if (reader.Name == _xml_element_Scripts)
      {
        // Assigns the field directly, so reading XML raises no property-changed notification.
        _scripts = reader.ReadCIMArrayElement<CIMStatisticalDataCollectionField>();
        return true;
      }

      // False tells the caller the element belongs to no known member.
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Written after the base elements, matching the order in which ReadXmlElement defers to the
      // base.
      writer.WriteArrayElement<CIMStatisticalDataCollectionField>(_xml_element_Scripts, _scripts, false);
    }

    /// <summary>
    /// Serialize to JSON.
    /// </summary>
    /// <param name="jObject">Output JSON object.</param>
    /// <param name="settings">Optional settings.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectArrayProperty(_json_property_scripts, _scripts, settings);
    }

    /// <summary>
    /// Deserialize from JSON.
    /// </summary>
    /// <param name="jObject">Input JSON object.</param>
    /// <param name="settings">Optional settings.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_scripts, ref _scripts, settings);
    }

    /// <summary>
    /// Deserialize CIMStatisticalDataCollectionScriptCalculator from its JSON representation.
    /// </summary>
    /// <param name="json">Input JSON.</param>
    /// <param name="settings">Optional settings.</param>
    /// <returns>Deserialized object.</returns>
    public static CIMStatisticalDataCollectionScriptCalculator FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMStatisticalDataCollectionScriptCalculator>(json, settings);
    }

    /// <summary>
    /// Serialize as JSON.
    /// </summary>
    /// <param name="settings">Optional settings.</param>
    /// <returns>JSON representation.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMStatisticalDataCollectionScriptCalculator Clone()
    {
      // Clone goes through a serialization round trip, so the copy holds its own Scripts array
      // rather than sharing this one.
      return ProJsonUtils.Clone(this);
    }

    /// <summary>
    /// Deserialize.
    /// </summary>
    /// <param name="reader">The reader object.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      // The binary layout is positional: base fields first, then the scripts array, mirroring
      // Serialize exactly.
      base.Deserialize(reader);
      BinaryUtil.ReadCIMObjectArray(ref this._scripts, reader);
    }

    /// <summary>
    /// Serialize.
    /// </summary>
    /// <param name="writer">The writer object.</param>
    /// <param name="writeCLSID">If true, write the CLSID.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        // Only the outermost call writes the CLSID; the base is called with false so no second
        // GUID lands in the stream.
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObjectArray(_scripts, writer);
    }
  }
}
