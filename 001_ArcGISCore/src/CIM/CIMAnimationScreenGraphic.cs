using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  public class CIMAnimationScreenGraphic : CIMObject
  {
    #region XML element names

    private const string _xml_element_Graphic = @"Graphic";
    private const string _xml_element_Alias = @"Alias";
    private const string _xml_element_Keyframes = @"Keyframes";

    #endregion XML element names

    #region JSON property names

    private const string _json_property_graphic = @"graphic";
    private const string _json_property_alias = @"alias";
    private const string _json_property_keyframes = @"keyframes";

    #endregion JSON property names

    #region Members

    private CIMGraphic _graphic;
    private string _alias;
    private CIMAnimationScreenGraphicKeyframe[] _keyframes;

    #endregion Members

    #region Properties

    /// <summary>
    /// Gets or sets the graphic object on screen graphics.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The currently supported graphic object is limited to unformatted text graphic.
    /// </para>
    /// </remarks>
    /// <value>
    /// cim:CIMGraphic - A base class for point, line, polygon, and text graphics.
    /// </value>
    public CIMGraphic Graphic
    {
      get { return _graphic; }
      set
      {
        _graphic = value;
        // Notifies with the XML element name, so listeners see "Graphic", "Alias" or "Keyframes"
        // rather than the JSON names.
        RaisePropertyChanged(_xml_element_Graphic);
      }
    }

    /// <summary>
    /// Gets or sets the name of the animation screen graphic.
    /// </summary>
    /// <value>
    /// A string that represents the name.
    /// </value>
    public string Alias
    {
      get { return _alias; }
      set
      {
        _alias = value;
        RaisePropertyChanged(_xml_element_Alias);
      }
    }

    /// <summary>
    /// Gets or sets the animation keyframes for a screen graphic.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This field is to track the collection of screen graphic keyframes with unique timestamps.
    /// </para>
    /// </remarks>
    /// <value>CIMAnimationScreenGraphicKeyframe[] - An array of CIMAnimationScreenGraphicKeyframes.</value>
    public CIMAnimationScreenGraphicKeyframe[] Keyframes
    {
      get { return _keyframes; }
      set
      {
        _keyframes = value;
        RaisePropertyChanged(_xml_element_Keyframes);
      }
    }

    /// <summary>
    /// Identifies this type in binary streams. Changing it makes previously written data unreadable
    /// as this type.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("03564652-7756-41AE-AB85-23290D831540");

    #endregion Properties

    #region XML serialization

    /// <summary>
    /// Returns true only when the element belongs to this class or a base class, so the caller can
    /// skip unknown elements.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // delegate to base class first
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Graphic)
      {
        // Assigns the field directly, so loading raises no property-changed notifications.
        _graphic = reader.ReadCIMElement<CIMGraphic>();
        return true;
      }

      if (reader.Name == _xml_element_Alias)
      {
        _alias = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Keyframes)
      {
        _keyframes = reader.ReadCIMArrayElement<CIMAnimationScreenGraphicKeyframe>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      // write base element
      base.WriteXmlElements(writer);

      // write out all props/fields

      writer.WriteElement(_xml_element_Graphic, _graphic);
      writer.WriteElement(_xml_element_Alias, _alias);
      writer.WriteArrayElement(_xml_element_Keyframes, _keyframes);
    }

    #endregion XML serialization

    #region JSON serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // write base element
      base.Serialize(jObject, settings);


      jObject.AddCIMObjectProperty(_json_property_graphic, _graphic, settings);
      // The true flag is passed for the alias only, the one plain value written here.
      jObject.AddValueProperty(_json_property_alias, _alias, true);
      jObject.AddCIMObjectArrayProperty(_json_property_keyframes, _keyframes, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // read base element
      base.Deserialize(jObject, settings);

      //read all props/fields
      jObject.TrySetCIMObjectMember(_json_property_graphic, ref _graphic, settings);
      // Only members present in the JSON are assigned; missing ones keep their current values.
      jObject.TrySetSimpleMember<string>(_json_property_alias, ref _alias);
      jObject.TrySetCIMObjectArrayMember(_json_property_keyframes, ref _keyframes, settings);
    }

    public static CIMAnimationScreenGraphic FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMAnimationScreenGraphic>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion JSON serialization

    #region Clone
    /// <summary>
    /// Creates a deep copy of this CIMAnimationScreenGraphic object.
    /// </summary>
    /// <returns>CIMAnimationScreenGraphic - the cloned <see cref="CIMAnimationScreenGraphic"/> object.</returns>
    public CIMAnimationScreenGraphic Clone()
    {
      // The copy is made through a serialization round trip, so only fields that are serialized
      // reach the clone.
      return ProJsonUtils.Clone(this);
    }
    #endregion

    #region Binary serialization

    /// <summary>
    /// Reads in the same order Serialize writes. The type's CLSID has already been consumed by the
    /// caller that chose this type, so reading starts at the base fields.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // A stored object that is not a CIMGraphic becomes null here instead of throwing.
      _graphic = BinaryUtil.ReadCIMObject(reader) as CIMGraphic;
      // Uses the same character-count length prefix as the writer; the two size types must agree
      // or the following keyframes are misread.
      _alias = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.ReadCIMObjectArray(ref _keyframes, reader);
    }

    /// <summary>
    /// The field order here must match Deserialize(BinaryReader) exactly: base fields, graphic,
    /// alias, keyframes. Reordering either side breaks reading of existing binary data.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // The CLSID is written only once, by the outermost type; passing false stops the base class
      // from writing its own identifier in front of these fields.
      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObject(_graphic, writer);
      BinaryUtil.WriteString(_alias, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObjectArray(_keyframes, writer);
    }

    #endregion Binary serialization
  }
}
