using System;
using System.IO;
using System.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.Runtime.InteropServices;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Events;
using ArcGIS.Shared.Internal;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Defines the parameters used for filtering voxels by scalar values.
  /// </summary>
  public class CIMVoxelValueFilter : CIMVoxelFilter
  {
    #region fields

    private const string _xml_element_Values = "Values";
    private const string _xml_element_Mode = "Mode";


    private const string _json_property_values = "values";
    private const string _json_property_mode = "mode";

    private double[] _values;
    private VoxelValueFilterMode _mode;

    #endregion

    #region properties

    /// <summary>
    /// Property to get/set the values used to define the filtering criteria.
    /// </summary>
    public double[] Values
    {
      get
      {
        return _values;
      }
      set
      {
        // The array is kept by reference; changing its elements in place raises no notification.
        _values = value;
        // Notifications use the XML element names, so listeners see "Values" and "Mode" as the
        // changed property names.
        RaisePropertyChanged(_xml_element_Values);
      }
    }

    /// <summary>
    /// Property to get/set the type of filtering to be performed.
    /// </summary>
    public VoxelValueFilterMode Mode
    {
      get
      {
        return _mode;
      }
      set
      {
        _mode = value;
        RaisePropertyChanged(_xml_element_Mode);
      }
    }

    /// <summary>
    /// Identifies this type in binary streams; changing it stops earlier binary data from being
    /// recognized as this type.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(3063581110u, 21866, 19223, 179, 65, 34, 49, 121, 16, 15, 115);

    #endregion

    #region XML Serialization

    /// <summary>
    /// Provides CIM type-specific deserialization of an XML element.
    /// </summary>
    /// <param name="reader">The reader to deserialize from.</param>
    /// <returns>True if the current element was successfully deserialized.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base-class elements are tried first; only elements the base does not recognize fall
      // through to this type's own names.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Values)
      {
        // Setting fields directly during reading raises no property-change notifications.
        _values = reader.ReadCIMSimpleArrayElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Mode)
      {
        _mode = reader.ReadBasicElement<VoxelValueFilterMode>();
        return true;
      }

      // Returning false leaves the element to the caller.
      return false;
    }
    /// <summary>
    /// Provides CIM type-specific serialization to an XML element.
    /// </summary>
    /// <param name="writer">The writer to serialize to.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      
      writer.WriteArrayElement(_xml_element_Values, _values, false);
      writer.WriteElement(_xml_element_Mode, _mode, false);
    }

    #endregion

    #region JSON serialization

    /// <summary>
    /// Provides CIM type-specific serialization to a CIM JSON message.
    /// </summary>
    /// <param name="jObject">The JSON object to serialize to.</param>
    /// <param name="settings">JSON serialization settings.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddSimpleArrayProperty(_json_property_values, _values);
      // JSON stores the mode by its name rather than its number, so renaming an enum member breaks
      // existing JSON while renumbering does not.
      jObject[_json_property_mode] = _mode.ToString();
    }

    /// <summary>
    /// Provides CIM type-specific deserialization from a CIM JSON message.
    /// </summary>
    /// <param name="jObject">The JSON object to deserialize from.</param>
    /// <param name="settings">JSON deserialization settings.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Values and mode keep their current contents when their members are absent from the JSON.
      jObject.TrySetSimpleArrayMember(_json_property_values, ref _values);
      jObject.TrySetEnumMember<VoxelValueFilterMode>(_json_property_mode, ref _mode);

    }

    /// <summary>
    /// Deserializes an instance of a CIMVoxelValueFilter from JSON.
    /// </summary>
    /// <param name="json">The JSON text.</param>
    /// <param name="settings">JSON deserialization settings.</param>
    /// <returns>A new instance of a CIMVoxelValueFilter with the data populated from JSON. Returns null if the json could not be deserialized.</returns>
    public static CIMVoxelValueFilter FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMVoxelValueFilter>(json, settings);
    }

    /// <summary>
    /// Converts this instance of CIMVoxelValueFilter to its JSON representation.
    /// </summary>
    /// <param name="settings">The JSON serialization settings.</param>
    /// <returns>The JSON representation.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion

    #region Clone & Equals

    /// <summary>
    /// Create a copy of this CIMVoxelValueFilter object.
    /// </summary>
    /// <returns>A clone of this CIMVoxelValueFilter object.</returns>
    public CIMVoxelValueFilter Clone()
    {
        // Copying goes through JSON, so only state that the JSON serializer writes survives into
        // the clone.
        return ProJsonUtils.Clone(this);
    }

    #endregion

    #region Binary serialization

    /// <inheritdoc cref="CIMVoxelFilter.Deserialize(System.IO.BinaryReader)"/>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Binary fields are read positionally, so this order (base fields, values, mode) must match
      // Serialize exactly; inserting or reordering a field breaks every stream written before.
      _values = BinaryUtil.ReadDoubleArray(reader);
      // The mode travels as its underlying integer, so renumbering enum members changes the
      // meaning of stored data, while renaming them does not.
      _mode = (VoxelValueFilterMode)reader.ReadInt32();
    }

    /// <inheritdoc cref="CIMVoxelFilter.Serialize(System.IO.BinaryWriter, System.Boolean)"/>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The type's identifier is written only when this object heads the stream; the base is
      // always told not to write its own, so exactly one identifier precedes the fields.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      BinaryUtil.WriteSimpleArray(_values, writer);
      writer.Write((int)_mode);
    }

    #endregion
  }
}
