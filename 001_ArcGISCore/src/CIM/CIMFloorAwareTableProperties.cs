using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Floor Aware Feature Table Definition
  /// </summary>  
  [CIMDefinitionCodeGen(),ClassInterface(ClassInterfaceType.None), Guid(ClassGuids.CIMFloorAwareTableProperties)]
  public class CIMFloorAwareTableProperties : CIMObject
  {
    #region Constructors
    /// <summary>
    /// Constructs a new instance of a <see cref="CIMFloorAwareTableProperties"/> object.
    /// </summary>
    public CIMFloorAwareTableProperties() { }
    #endregion
    #region Properties
    /// <summary>
    /// Gets or sets the floor filter rank property.
    /// </summary>
    /// <value>
    /// Rank to be used when floor filtering is applied.
    /// </value>
    public ArcGIS.Core.CIM.FloorFilterRank FloorFilterRank
    {
      get { return _floorFilterRank; }
      set
      {
        _floorFilterRank = value;
        RaisePropertyChanged(_xml_element_FloorFilterRank);
      }
    }
    /// <summary>
    /// Without an explicit value this is the enum's zero value, and the same holds for ZFiltering,
    /// which defaults to false.
    /// </summary>
    private FloorFilterRank _floorFilterRank;

    /// <summary>
    /// Gets or sets the floor field property.
    /// </summary>
    /// <value>
    /// Name of the floor field.
    /// </value>
    public string FloorField
    {
      get { return _floorField; }
      set
      {
        _floorField = value;
        RaisePropertyChanged(_xml_element_FloorField);
      }
    }
    private string _floorField;

    /// <summary>
    /// Gets or sets the z filtering property.
    /// </summary>
    /// <value>
    /// A Boolean value that specifies whether or not to use Z values for floor filtering.
    /// </value>
    public bool ZFiltering
    {
      get { return _zFiltering; }
      set
      {
        _zFiltering = value;
        RaisePropertyChanged(_xml_element_ZFiltering);
      }
    }
    private bool _zFiltering;

    #endregion Properties

    #region ReadXml
    private const string _xml_element_FloorFilterRank = "FloorFilterRank";
    private const string _xml_element_FloorField = "FloorField";
    private const string _xml_element_ZFiltering = "ZFiltering";

    /// <summary>
    /// Reads the xml element.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>
    /// <c>true</c> if reader knew the element; otherwise <c>false</c>
    /// </returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Each element name is checked in turn; the first match reads the value and reports the
      // element as handled.
      if (reader.Name == _xml_element_FloorFilterRank)
      {
        _floorFilterRank = reader.ReadBasicElement<FloorFilterRank>();
        return true;
      }
      if (reader.Name == _xml_element_FloorField)
      {
        _floorField = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ZFiltering)
      {
        _zFiltering = reader.ReadBasicElement<bool>();
        return true;
      }
      return false;
    }
    #endregion ReadXml

    #region WriteXml
    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_FloorFilterRank, _floorFilterRank, false);
      writer.WriteElement(_xml_element_FloorField, _floorField, false);
      writer.WriteElement(_xml_element_ZFiltering, _zFiltering, false);
    }
    #endregion WriteXml

    #region Json Serialization

    private const string _json_property_floorFilterRank = "floorFilterRank";
    private const string _json_property_floorField = "floorField";
    private const string _json_property_zFiltering = "zFiltering";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The rank is written by name, while the binary form below stores its number, so a member
      // must keep both its name and its value.
      jObject[_json_property_floorFilterRank] = _floorFilterRank.ToString();
      // The string passes true and the bool below passes false as the third argument, the same
      // split as in the feature table.
      jObject.AddValueProperty(_json_property_floorField, _floorField, true);
      jObject.AddValueProperty(_json_property_zFiltering, _zFiltering, false, settings);
    }

    #endregion Json Serialization

    #region Json Deserialization

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetEnumMember<FloorFilterRank>(_json_property_floorFilterRank, ref _floorFilterRank);
      jObject.TrySetSimpleMember<string>(_json_property_floorField, ref _floorField);
      // A missing zFiltering member leaves the current value in place, which is false on a new
      // instance.
      jObject.TrySetSimpleMember<bool>(_json_property_zFiltering, ref _zFiltering);
    }

    /// <summary>
    /// Create an object from the JSON string provided.
    /// </summary>
    /// <param name="json">The JSON string representing the object.</param>
    /// <param name="settings">(Optional) The settings.</param>
    /// <returns>An instances of the object.</returns>
    public new static CIMFloorAwareTableProperties FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFloorAwareTableProperties>(json, settings);
    }

    /// <summary>
    /// Serialize the element instance to JSON.
    /// </summary>
    /// <param name="settings">(Optional) The serialization settings.</param>
    /// <returns>The element instance as JSON.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }
    #endregion JSon Deserialization

    #region Duplicating
    /// <summary>
    /// Create a deep copy (clone) of this instance.
    /// </summary>
    public new CIMFloorAwareTableProperties Clone()
    {
      // Cloning goes through JSON, so a rank that cannot be written by name would not copy
      // correctly.
      return ProJsonUtils.Clone<CIMFloorAwareTableProperties>(this);
    }
    #endregion

    #region Binary Deserialization

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete(ObsoleteMessages.MethodIsForInternalUseDoNotCallDirectly)]
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The order here must match Serialize: rank, then field name, then the Z filtering flag.
      _floorFilterRank = (FloorFilterRank)reader.ReadInt32();
      _floorField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // Read as a variant bool to match the WriteVariantBool call in Serialize.
      _zFiltering = BinaryUtil.ReadVariantBool(reader, true);
    }
    #endregion Binary Deserialization

    #region Persistence Type 
    static internal Guid CLSID { get; } = new Guid(1655654631, 36670, 18063, 129, 23, 247, 34, 31, 246, 112, 201);
    #endregion Persistence Type
    #region Binary Serialization
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete(ObsoleteMessages.MethodIsForInternalUseDoNotCallDirectly)]
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // The rank goes out through Convert.ToInt32, as a 32-bit integer, which is the width
      // ReadInt32 expects.
      writer.Write(Convert.ToInt32(_floorFilterRank));
      BinaryUtil.WriteString(_floorField, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_zFiltering, writer);
    }
    #endregion Binary Serialization
  }
}
