/*
 * Holds an integer value paired with a label, a color, a visibility flag and a description, and
 * converts it to and from XML, JSON and a binary stream. Each property setter stores the new value
 * and raises a change notification named after the matching XML element. The XML, JSON and binary
 * readers assign the backing fields directly, so loading raises no notifications. Every format
 * handles the base class's data first and then this type's fields, and the binary reader must
 * consume fields in exactly the order the binary writer emits them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Voxel color unique value
  /// </summary>
  public class CIMVoxelColorUniqueValue : CIMObject
  {
    #region XML Property element names
    /// <summary>
    /// These element names also serve as the property names passed to RaisePropertyChanged in the
    /// setters, so renaming one changes both the XML element and the notification name.
    /// </summary>
    private const string _xml_element_Value = "Value";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_Color = "Color";
    private const string _xml_element_Visible = "Visible";
    private const string _xml_element_Description = "Description";
    #endregion
    #region JSON Property element names
    /// <summary>
    /// Camel-case names used only by the JSON Serialize and Deserialize overrides; they differ in
    /// case from the XML element names above.
    /// </summary>
    private const string _json_property_value = "value";
    private const string _json_property_label = "label";
    private const string _json_property_color = "color";
    private const string _json_property_visible = "visible";
    private const string _json_property_description = "description";
    #endregion

    #region Properties
    private int _value = default(int);
    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>
    /// The value.
    /// </value>
    public int Value
    {
      get { return this._value; }
      set
      {
        this._value = value;
        RaisePropertyChanged(_xml_element_Value);
      }
    }

    private string _label = default(string);
    /// <summary>
    /// Gets or sets the label.
    /// </summary>
    /// <value>
    /// The label.
    /// </value>
    public string Label
    {
      get { return this._label; }
      set
      {
        this._label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }

    private CIMColor _color = default(CIMColor);
    /// <summary>
    /// Gets or sets the color.
    /// </summary>
    /// <value>
    /// The color.
    /// </value>
    public CIMColor Color
    {
      get { return this._color; }
      set
      {
        this._color = value;
        RaisePropertyChanged(_xml_element_Color);
      }
    }

    /// <summary>
    /// Visible starts as true rather than the type default. The JSON writer and the binary reader
    /// both pass true alongside this field, so all three must change together.
    /// </summary>
    private bool _visible = true;
    /// <summary>
    /// Gets or sets whether this value is visible.
    /// </summary>
    /// <value>
    /// The visibility value.
    /// </value>
    public bool Visible
    {
      get { return this._visible; }
      set
      {
        this._visible = value;
        RaisePropertyChanged(_xml_element_Visible);
      }
    }

    private string _description = default(string);
    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    /// <value>
    /// The description.
    /// </value>
    public string Description
    {
      get { return this._description; }
      set
      {
        this._description = value;
        RaisePropertyChanged(_xml_element_Description);
      }
    }
    #endregion

    #region Xml Serialization
    #region ReadXmlElement
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at the current element; when it consumes it, this
      // method returns true without checking its own names.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_Value)
      {
        this._value = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_Label)
      {
        this._label = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Color)
      {
        this._color = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_Visible)
      {
        this._visible = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_Description)
      {
        this._description = reader.ReadBasicElement<string>();
        return true;
      }

      // Returning false tells the caller that neither this class nor its base recognized the
      // element.
      return false;
    }
    #endregion
    #region WriteXmlElements
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written before this type's own, and the five fields follow in a fixed
      // order.
      base.WriteXmlElements(writer);
      writer.WriteElement<int>(_xml_element_Value, this._value);
      writer.WriteElement<string>(_xml_element_Label, this._label);
      writer.WriteElement<CIMColor>(_xml_element_Color, this._color);
      writer.WriteElement<bool>(_xml_element_Visible, this._visible);
      writer.WriteElement<string>(_xml_element_Description, this._description);
    }
    #endregion
    #endregion

    #region JSON Serialization
    #region Serialize
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Value and Visible pass 0 and true, the same values as their field initializers, to
      // AddValueProperty, while the string properties pass no such value. Keep these arguments in
      // step if a field's initial value changes.
      jObject.AddValueProperty(_json_property_value, this._value, default(int), settings);
      jObject.AddValueProperty(_json_property_label, this._label);
      jObject.AddCIMObjectProperty(_json_property_color, this._color, settings);
      jObject.AddValueProperty(_json_property_visible, this._visible, true, settings);
      jObject.AddValueProperty(_json_property_description, this._description);
    }
    #endregion
    #region Deserialize
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // The simple members are updated through ref, so each call writes straight into its backing
      // field.
      jObject.TrySetSimpleMember<int>(_json_property_value, ref this._value);
      jObject.TrySetSimpleMember<string>(_json_property_label, ref this._label);
      // Unlike the other members, the color field is overwritten with whatever
      // TryGetCIMColorMember returns rather than being updated through ref.
      this._color = jObject.TryGetCIMColorMember(_json_property_color, settings);
      jObject.TrySetSimpleMember<bool>(_json_property_visible, ref this._visible);
      jObject.TrySetSimpleMember<string>(_json_property_description, ref this._description);
    }
    #endregion
    #region From/ToJson
    /// <summary>
    /// Create a <see cref="CIMVoxelColorUniqueValue"/> from the JSON string.
    /// </summary>
    public static CIMVoxelColorUniqueValue FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMVoxelColorUniqueValue>(json, settings);
    }

    /// <summary>
    /// Serializes the CIMVoxelColorUniqueValue to its equivalent JSON representation.
    /// </summary>
    /// <param name="settings">JSON serialization settings</param>
    /// <returns>The JSON string containing the serialized CIMVoxelColorUniqueValue.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a new <see cref="CIMVoxelColorUniqueValue"/> that is a deep clone of the current instance.
    /// </summary>
    /// <returns>A new <see cref="CIMVoxelColorUniqueValue"/> that is a deep clone of the current instance.</returns>
    public CIMVoxelColorUniqueValue Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion
    #endregion

    #region Binary Serialization
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The read order must mirror the binary Serialize method: a 32-bit value, then label, color,
      // visibility and description. For example, swapping the label and color writes there would
      // shift every later read.
      _value = reader.ReadInt32();
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The cast uses as, so an object that is not a CIMColor leaves the field null instead of
      // throwing.
      _color = (BinaryUtil.ReadCIMObject(reader) as CIMColor);
      // True is passed here, the same value as the Visible field's initializer.
      _visible = BinaryUtil.ReadVariantBool(reader, true);
      _description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    #region Type ID
    //    594AB00E-191F-4D14-8346-A0C21ED60F6A, CIMVoxelColorUniqueValue
    internal static Guid CLSID { get; } = new Guid(0x594AB00E, 0x191F, 0x4D14, 0x83, 0x46, 0xA0, 0xC2, 0x1E, 0xD6, 0x0F, 0x6A);
    #endregion

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID is written only when the caller asks for it. The base is then called with false,
      // so at most one GUID precedes this object's data.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      // Each field is written in the same order that the binary Deserialize method reads it back.
      writer.Write(_value);
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_color, writer);
      BinaryUtil.WriteVariantBool(_visible, writer);
      BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
  }
}
