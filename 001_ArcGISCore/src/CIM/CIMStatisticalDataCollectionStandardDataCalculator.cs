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
  /// A CIMStatisticalDataCollectionStandardDataCalculator is used to implement a statistical data collection calculator from standard tables.
  /// </summary>
  public class CIMStatisticalDataCollectionStandardDataCalculator : CIMStatisticalDataCollectionCalculator
  {
    /// <summary>
    /// The XML element names also serve as the property-changed names raised by the setters.
    /// </summary>
    private const string _xml_element_DatasetID = "DatasetID";
    private const string _xml_element_Variables = "Variables";
    private const string _json_property_datasetID = "datasetID";
    private const string _json_property_variables = "variables";

    /// <summary>
    /// The CLSID for this object.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(651864141, (short)8831, (short)18590, (byte)186, (byte)241, (byte)47, (byte)32, (byte)169, (byte)226, (byte)133, (byte)16);

    /// <summary>
    /// The dataset ID.
    /// </summary>
    private string _datasetID = default(string);
    public string DatasetID
    {
      get
      {
        return _datasetID;
      }
      set
      {
        _datasetID = value;
        // Raised after assignment so handlers observe the new dataset ID.
        RaisePropertyChanged(_xml_element_DatasetID);
      }
    }

    /// <summary>
    /// The variables.
    /// </summary>
    private CIMStatisticalDataCollectionStandardVariable[] _variables = null;
    public CIMStatisticalDataCollectionStandardVariable[] Variables
    {
      get
      {
        return _variables;
      }
      set
      {
        _variables = value;
        RaisePropertyChanged(_xml_element_Variables);
      }
    }

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      else if (reader.Name == _xml_element_DatasetID)
      {
        // Set on the field, bypassing the setter, so deserializing raises no change notification.
        _datasetID = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_Variables)
      {
        _variables = reader.ReadCIMArrayElement<CIMStatisticalDataCollectionStandardVariable>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // DatasetID is written before Variables; the binary format depends on the same order.
      writer.WriteElement<string>(_xml_element_DatasetID, _datasetID, false);
      writer.WriteArrayElement<CIMStatisticalDataCollectionStandardVariable>(_xml_element_Variables, _variables, false);
    }

    /// <summary>
    /// Serialize to JSON.
    /// </summary>
    /// <param name="jObject">Output JSON object.</param>
    /// <param name="settings">Optional settings.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The datasetID property is added even when the value is null.
      jObject.AddValueProperty(_json_property_datasetID, _datasetID, true);
      jObject.AddCIMObjectArrayProperty(_json_property_variables, _variables, settings);
    }

    /// <summary>
    /// Deserialize from JSON.
    /// </summary>
    /// <param name="jObject">Input JSON object.</param>
    /// <param name="settings">Optional settings.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // TrySet leaves _datasetID unchanged when the property is absent from the JSON.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_datasetID, ref _datasetID);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_variables, ref _variables, settings);
    }

    /// <summary>
    /// Deserialize CIMStatisticalDataCollectionStandardDataCalculator from its JSON representation.
    /// </summary>
    /// <param name="json">Input JSON.</param>
    /// <param name="settings">Optional settings.</param>
    /// <returns>Deserialized object.</returns>
    public static CIMStatisticalDataCollectionStandardDataCalculator FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMStatisticalDataCollectionStandardDataCalculator>(json, settings);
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

    public CIMStatisticalDataCollectionStandardDataCalculator Clone()
    {
      // Clone round-trips through serialization, giving the copy its own Variables array.
      return ProJsonUtils.Clone(this);
    }

    /// <summary>
    /// Deserialize.
    /// </summary>
    /// <param name="reader">The reader object.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      // Read order must match Serialize: base fields, then the dataset ID as a character-counted
      // string, then the variables array.
      base.Deserialize(reader);
      this._datasetID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.ReadCIMObjectArray(ref this._variables, reader);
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
        // The CLSID is written once by the outermost caller; the base call passes false to avoid a
        // second GUID.
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      // Length is stored as a character count, so Deserialize must read it with the same size
      // type.
      BinaryUtil.WriteString(this._datasetID, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObjectArray(_variables, writer);
    }
  }
}
