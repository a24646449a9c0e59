using System;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// One isosurface: a value with a color, name, id and visibility. The six fields are kept in the
  /// same order in every format, and binary reading depends on it.
  /// </summary>
  public class CIMIsosurface : CIMObject
  {
    #region Member variables
    private string _iD;
    private CIMColor _color;
    private bool _isCustomColor;
    private double _value;
    private string _name;
    /// <summary>
    /// Visible starts out true, so an isosurface with no visibility in its input is shown; all
    /// other fields start at their type defaults.
    /// </summary>
    private bool _visible = true;

    private const string _xml_element_ID = "ID";
    private const string _xml_element_Color = "Color";
    private const string _xml_element_IsCustomColor = "IsCustomColor";
    private const string _xml_element_Value = "Value";
    private const string _xml_element_Name = "Name";
    private const string _xml_element_Visible = "Visible";

    private const string _json_property_iD = "iD";
    private const string _json_property_color = "color";
    private const string _json_property_isCustomColor = "isCustomColor";
    private const string _json_property_value = "value";
    private const string _json_property_name = "name";
    private const string _json_property_visible = "visible";
    #endregion Member variables

    #region Properties

    /// <summary>
    /// Gets or sets the ID.
    /// </summary>
    public string ID
    {
      get { return _iD; }
      set
      {
        _iD = value;
        RaisePropertyChanged(_xml_element_ID);
      }
    }

    /// <summary>
    /// Gets or sets the color.
    /// </summary>
    public CIMColor Color
    {
      get { return _color; }
      set
      {
        _color = value;
        RaisePropertyChanged(_xml_element_Color);
      }
    }

    /// <summary>
    /// Gets or sets whether the color is a custom color.
    /// </summary>
    public bool IsCustomColor
    {
      get { return _isCustomColor; }
      set
      {
        _isCustomColor = value;
        RaisePropertyChanged(_xml_element_IsCustomColor);
      }
    }

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    public double Value
    {
      get { return _value; }
      set
      {
        _value = value;
        RaisePropertyChanged(_xml_element_Value);
      }
    }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    /// <summary>
    /// Gets or sets whether the isosurface is visible.
    /// </summary>
    public bool Visible
    {
      get { return _visible; }
      set
      {
        _visible = value;
        RaisePropertyChanged(_xml_element_Visible);
      }
    }
    #endregion Properties

    #region XML serialization

    /// <summary>
    /// Class id written ahead of the binary payload when writeCLSID is true; changing it breaks
    /// reading of existing binary data.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("{01112875-954b-481c-89f3-866beba0cf9e}");

    /// <summary>
    /// Reads child element data from an XML element.
    /// </summary>
    /// <param name="reader">XML Reader.</param>
    /// <returns><c>True</c> if the child element was successfully read.<c>False</c> otherwise.</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_ID)
      {
        _iD = reader.ReadBasicElement<System.String>();
        return true;
      }
      if (reader.Name == _xml_element_Color)
      {
        // The color is read as a nested CIM object rather than as a simple value.
        _color = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_IsCustomColor)
      {
        _isCustomColor = reader.ReadBasicElement<System.Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_Value)
      {
        _value = reader.ReadBasicElement<System.Double>();
        return true;
      }
      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<System.String>();
        return true;
      }
      if (reader.Name == _xml_element_Visible)
      {
        _visible = reader.ReadBasicElement<System.Boolean>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Writes child element data to an XML writer.
    /// </summary>
    /// <param name="writer">XML Writer.</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ID, _iD, false);
      // The nested color goes out as its own element; a null color is passed to the writer as it
      // stands.
      writer.WriteElement(_xml_element_Color, _color, false);
      writer.WriteElement(_xml_element_IsCustomColor, _isCustomColor, false);
      writer.WriteElement(_xml_element_Value, _value, false);
      writer.WriteElement(_xml_element_Name, _name, false);
      writer.WriteElement(_xml_element_Visible, _visible, false);
    }
    #endregion XML serialization

    #region JSON serialization

    /// <summary>
    /// Serializes the CIMIsosurface object to the specified <see cref="Newtonsoft.Json.Linq.JObject"/>.
    /// </summary>
    /// <param name="jObject"><see cref="Newtonsoft.Json.Linq.JObject"/> to write to.</param>
    /// <param name="settings">Settings when writing to Json.</param>
    /// <remarks>Internal Use Only.</remarks>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_iD, _iD, true);
      // The color is written as a nested object and not through the value path that the other
      // fields use.
      jObject.AddCIMObjectProperty(_json_property_color, _color, settings);
      // The third argument matches each field's default (false, 0, true), presumably to control
      // how default values are written.
      jObject.AddValueProperty(_json_property_isCustomColor, _isCustomColor, false, settings); 
      jObject.AddValueProperty(_json_property_value, _value, 0, settings); 
      jObject.AddValueProperty(_json_property_name, _name, true); 
      jObject.AddValueProperty(_json_property_visible, _visible, true, settings); 
    }

    /// <summary>
    /// Deserializes the specified <paramref name="jObject"/> to this instance of the <see cref="CIMIsosurface"/>.
    /// </summary>
    /// <remarks>Internal Use Only.</remarks>
    /// <param name="jObject"><see cref="Newtonsoft.Json.Linq.JObject"/> to read from.</param>
    /// <param name="settings">Settings when reading from Json.</param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_iD, ref _iD);
      // Unlike the other members, color is assigned outright, so whatever TryGetCIMColorMember
      // returns for a missing property replaces any earlier color.
      _color = jObject.TryGetCIMColorMember(_json_property_color, settings);
      jObject.TrySetSimpleMember(_json_property_isCustomColor, ref _isCustomColor);
      // If "value" is missing, the field keeps its current value, 0 for a new object.
      jObject.TrySetSimpleMember(_json_property_value, ref _value);
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
    }

    /// <summary>
    /// Reads in a JSON string and returns a CIMIsosurface object.
    /// </summary>
    /// <param name="json">The JSON string to be read.</param>
    /// <param name="settings">The <see cref="JsonDeserializationSettings"/>.</param>
    /// <returns>A CIMIsosurface object.</returns>
    public static CIMIsosurface FromJson(String json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMIsosurface>(json, settings);
    }

    /// <summary>
    /// Writes this CIMIsosurface object as JSON.
    /// </summary>
    /// <param name="settings">The <see cref="JsonSerializationSettings"/>.</param>
    /// <returns>The JSON of the CIMIsosurface object.</returns>
    public override String ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion JSON serialization

    /// <summary>
    /// Deep clones the CIMIsosurface object using the JSON serialization.
    /// </summary>
    /// <returns>A deep clone of the CIMIsosurface object</returns>
    public CIMIsosurface Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #region Binary serialization

    /// <summary>
    /// Deserializes the specified <paramref name="reader"/> to this instance of the <see cref="CIMIsosurface"/>.
    /// </summary>
    /// <remarks>Internal Use Only.</remarks>
    /// <param name="reader">Binary reader to read from.</param>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _iD = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The "as" cast gives null when the stored object is not a CIMColor, without throwing.
      _color = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _isCustomColor = BinaryUtil.ReadVariantBool(reader, true);
      // The value is a raw 8-byte double, with no size prefix, read in the same position where
      // Serialize writes it.
      _value = reader.ReadDouble();
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _visible = BinaryUtil.ReadVariantBool(reader, true);
    }

    /// <summary>
    /// Serializes this instance of the <see cref="CIMIsosurface"/> to the specified <paramref name="writer"/>.
    /// </summary>
    /// <param name="writer">Binary writer to write to.</param>
    /// <param name="writeCLSID">Option for external class id writing.</param>
    /// <remarks>Internal Use Only.</remarks>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes a class id, followed by the base fields and then this
      // type's six fields in fixed order.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      BinaryUtil.WriteString(_iD, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_color, writer);
      BinaryUtil.WriteVariantBool(_isCustomColor, writer);
      writer.Write(_value);
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_visible, writer);
    }
    #endregion Binary serialization
  }
}
