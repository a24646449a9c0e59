/*
 * Holds one unique-value class of a raster colorizer: a set of value strings with a label,
 * description, color and two flags. It moves that state between the object and three forms: XML
 * elements, JSON properties and a binary stream. In each form the read and write methods first
 * hand off to the CIMObject base and then handle this type's six members. Property setters store
 * the value and raise a change notification, while every reader assigns the fields directly and
 * raises none. The binary reader and writer must keep the same member order.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// The attribute GUID and the CLSID property below hold the same value. The binary Serialize
  /// writes CLSID as the record's type tag, so the two must stay identical.
  /// </summary>
  [CLSIDAttribute("C6A7C156-BAD1-4F20-B6D5-AA955301D712")]
  public class CIMRasterUniqueValueClass : CIMObject
  {
    #region Variables
    /// <summary>
    /// Each of these element names is also the name passed to RaisePropertyChanged and matches its
    /// property's name. Renaming one changes both the XML element and the change notification.
    /// </summary>
    private const string _xml_element_Values = "Values";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_Description = "Description";
    private const string _xml_element_Color = "Color";
    private const string _xml_element_Editable = "Editable";
    private const string _xml_element_Visible = "Visible";

    /// <summary>
    /// Fields without initializers start as null or false. Only _visible, declared in the binary
    /// region, starts as true.
    /// </summary>
    private string[] _values;
    private string _label;
    private string _description;
    private CIMColor _color;
    private bool _editable;

    internal static Guid CLSID { get; } = new Guid("C6A7C156-BAD1-4F20-B6D5-AA955301D712");
    #endregion

    #region Properties
    /// <summary>
    /// The setter stores the caller's array reference. Later changes to that array's elements
    /// therefore change this object without raising a notification.
    /// </summary>
    public string[] Values
    {
      get { return _values; }
      set { _values = value; RaisePropertyChanged(_xml_element_Values); }
    }
    public string Label
    {
      get { return _label; }
      set { _label = value; RaisePropertyChanged(_xml_element_Label); }
    }
    public string Description
    {
      get { return _description; }
      set { _description = value; RaisePropertyChanged(_xml_element_Description); }
    }
    public CIMColor Color
    {
      get { return _color; }
      set { _color = value; RaisePropertyChanged(_xml_element_Color); }
    }
    public bool Editable
    {
      get { return _editable; }
      set { _editable = value; RaisePropertyChanged(_xml_element_Editable); }
    }
    public bool Visible
    {
      get { return _visible; }
      set { _visible = value; RaisePropertyChanged(_xml_element_Visible); }
    }
    #endregion

    #region Xml Methods

    /// <summary>
    /// The base class gets the first chance at each element. Otherwise the method matches
    /// reader.Name against the six element names, reads that element into its field and returns
    /// true. It returns false for a name it does not know. Because it dispatches by name, the
    /// elements may arrive in any order.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Values)
      {
        _values = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Description)
      {
        _description = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Color)
      {
        _color = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_Editable)
      {
        _editable = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_Visible)
      {
        _visible = reader.ReadBasicElement<bool>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// The output order is fixed here, while ReadXmlElement accepts any order. Reordering these
    /// lines changes the written document but not what is read back.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement(_xml_element_Values, _values, false);
      writer.WriteElement(_xml_element_Label, _label, false);
      writer.WriteElement(_xml_element_Description, _description, false);
      writer.WriteElement(_xml_element_Color, _color, false);
      writer.WriteElement(_xml_element_Editable, _editable, false);
      writer.WriteElement(_xml_element_Visible, _visible, false);
    }

    #endregion

    #region JSON Methods
    private const string _json_property_values = "values";
    private const string _json_property_label = "label";
    private const string _json_property_description = "description";
    private const string _json_property_color = "color";
    private const string _json_property_editable = "editable";
    private const string _json_property_visible = "visible";

    /// <summary>
    /// For the two booleans the third argument equals each field's initial value: false for
    /// editable and true for visible.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // call base impl
      base.Serialize(jObject, settings);
      jObject.AddSimpleArrayProperty(_json_property_values, _values);
      jObject.AddValueProperty(_json_property_label, _label, true);
      jObject.AddValueProperty(_json_property_description, _description, true);
      jObject.AddCIMObjectProperty(_json_property_color, _color, settings);
      jObject.AddValueProperty(_json_property_editable, _editable, false, settings);
      jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
    }

    /// <summary>
    /// Reads members by the same names that Serialize writes. Color is assigned from the helper's
    /// return value rather than filled by ref like the other members.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // call base impl
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleArrayMember(_json_property_values, ref _values);
      jObject.TrySetSimpleMember(_json_property_label, ref _label);
      jObject.TrySetSimpleMember(_json_property_description, ref _description);
      _color = jObject.TryGetCIMColorMember(_json_property_color, settings);
      jObject.TrySetSimpleMember(_json_property_editable, ref _editable);
      jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
    }

    #endregion JSON Methods

    #region Methods
    /// <summary>
    /// Builds a new instance from a JSON string through JsonUtils. The settings argument defaults
    /// to null.
    /// </summary>
    public static CIMRasterUniqueValueClass FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMRasterUniqueValueClass>(json, settings);
    }

    /// <summary>
    /// Generates the Json formatted string for this instance.
    /// </summary>
    /// <param name="settings">(optional) The serialization settings.
    /// <see cref="ArcGIS.Core.CIM.JsonSerializationSettings"/></param>
    /// <returns></returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Duplicate this instance.
    /// </summary>
    /// <returns>A clone.</returns>
    public CIMRasterUniqueValueClass Clone()
    {
      return ProJsonUtils.Clone<CIMRasterUniqueValueClass>(this);
    }
    #endregion Methods

    #region Binary Methods
    /// <summary>
    /// This is the only field in the class with a non-default initial value.
    /// </summary>
    private bool _visible = true;

    /// <summary>
    /// Reads the fields in exactly the order Serialize writes them: values, label, description,
    /// color, editable, visible. No GUID is read here, so the stream must already be past any CLSID
    /// that Serialize wrote. The as cast turns a stored object that is not a CIMColor into null
    /// instead of throwing.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _values = BinaryUtil.ReadStringArray(reader);
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _color = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _editable = BinaryUtil.ReadVariantBool(reader, true);
      _visible = BinaryUtil.ReadVariantBool(reader, true);
    }

    /// <summary>
    /// When writeCLSID is true, the type GUID is written before anything else. The base is then
    /// called with false so that it is not asked to write a GUID of its own. Moving any of the
    /// writes below breaks the matching read in Deserialize.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteSimpleArray(_values, writer);
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_color, writer);
      BinaryUtil.WriteVariantBool(_editable, writer);
      BinaryUtil.WriteVariantBool(_visible, writer);
    }

    #endregion Binary Methods
  }
}
