/*
 * Abstract base for text graphics that holds the text, a placement geometry, leader objects and an
 * IsLightweight flag. All four are persisted to XML, JSON and binary after the base graphic's
 * data. Setting Shape through its property clears IsLightweight; otherwise the flag changes only
 * when a reader restores it from stored data. CIMTextGraphic derives from this, adds no fields,
 * and frames these members with its class id in the binary form.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;

using ArcGIS.Core.Geometry;

using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Base class for CIM objects that render text on a map view or a <see cref="Graphic"/> overlay.
  /// </summary>
  public abstract class CIMTextGraphicBase : CIMGraphic
  {
    #region Private Constants
    private const string _xml_element_IsLightweight = "IsLightweight";
    private const string _xml_element_Text = "Text";
    private const string _xml_element_Shape = "Shape";
    private const string _xml_element_Leaders = "Leaders";
    private const string _json_property_isLightweight = "isLightweight";
    private const string _json_property_text = "text";
    private const string _json_property_shape = "shape";
    private const string _json_property_leaders = "leaders";
    #endregion

    #region Private Fields
    /// <summary>
    /// This class has no property for the flag. Only the readers set it, and the Shape setter
    /// clears it.
    /// </summary>
    private bool _isLightweight;
    private string _text;
    /// <summary>
    /// Typed as the general Geometry class rather than a specific shape type.
    /// </summary>
    private Geometry.Geometry _shape;
    private CIMLeader[] _leaders;
    #endregion

    #region Public Properties
    /// <summary>
    /// The text.
    /// </summary>
    public string Text
    {
      get { return _text; }
      set
      {
        _text = value;
        RaisePropertyChanged(_xml_element_Text);
      }
    }

    /// <summary>
    /// The geometry of the text.
    /// </summary>
    public Geometry.Geometry Shape
    {
      get { return _shape; }
      set
      {
        _shape = value;
        // Assigning a shape marks the graphic as not lightweight; the Text and Leaders setters
        // leave the flag unchanged.
        _isLightweight = false;
        RaisePropertyChanged(_xml_element_Shape);
      }
    }

    /// <summary>
    /// The text leaders.
    /// </summary>
    public CIMLeader[] Leaders
    {
      get { return _leaders; }
      set
      {
        _leaders = value;
        RaisePropertyChanged(_xml_element_Leaders);
      }
    }
    #endregion

    #region CIMObject Overrides
    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are claimed first, so these checks see only names the base did not handle.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_IsLightweight)
      {
        _isLightweight = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Text)
      {
        _text = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Shape)
      {
        // The XML reader is asked for the general Geometry type, matching the field.
        _shape = reader.ReadGeometryElement<Geometry.Geometry>();
        return true;
      }

      if (reader.Name == _xml_element_Leaders)
      {
        // Leaders are read as an array of CIM objects, unlike the plain value arrays used for
        // simple numbers.
        _leaders = reader.ReadCIMArrayElement<CIMLeader>();
        return true;
      }

      // False hands the element back as unrecognised by this class chain.
      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first, followed by the flag, text, shape and leaders.
      base.WriteXmlElements(writer);
      writer.WriteElement<bool>(_xml_element_IsLightweight, _isLightweight, false);
      writer.WriteElement<string>(_xml_element_Text, _text, false);
      writer.WriteGeometryElement<Geometry.Geometry>(_xml_element_Shape, _shape, false);
      writer.WriteArrayElement<CIMLeader>(_xml_element_Leaders, _leaders, false);
    }

    /// <exclude />
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The flag passes false as its default-value argument, matching the field's starting value.
      jObject.AddValueProperty(_json_property_isLightweight, _isLightweight, false, settings);
      jObject.AddValueProperty(_json_property_text, _text, true);
      jObject.AddExternalObjectProperty(_json_property_shape, _shape, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_leaders, _leaders, settings);
    }

    /// <exclude />
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each helper writes through ref straight into the field, so reading JSON raises no change
      // notifications.
      jObject.TrySetSimpleMember(_json_property_isLightweight, ref _isLightweight);
      jObject.TrySetSimpleMember(_json_property_text, ref _text);
      jObject.TrySetExternalObjectMember(_json_property_shape, ref _shape);
      jObject.TrySetCIMObjectArrayMember(_json_property_leaders, ref _leaders, settings);
    }
    #endregion

    #region Implement IPersistableInternal

    /// <summary>
    /// Reads in the same order Serialize writes: base data, flag, text with a character-count
    /// prefix, shape, then leaders. Reordering either side misaligns every later field.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // The flag is read with ReadVariantBool and a true second argument, paired with
      // WriteVariantBool on the writing side.
      _isLightweight = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      _text = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Internal.CIM.BinaryUtil.ReadGeometry(ref _shape, reader);
      Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _leaders, reader);
    }

    /// <summary>
    /// No class id is written here, since this class is abstract and its concrete subclass writes
    /// the id before calling down.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // False is passed so the base does not add a second class id in the middle of the stream.
      base.Serialize(writer, false);
      Internal.CIM.BinaryUtil.WriteVariantBool(_isLightweight, writer);
      Internal.CIM.BinaryUtil.WriteString(_text, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Internal.CIM.BinaryUtil.WriteGeometry(_shape, writer);
      Internal.CIM.BinaryUtil.WriteCIMObjectArray(_leaders, writer);
    }
    #endregion Implement IPersistableInternal

  }
}
