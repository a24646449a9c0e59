using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// This represents a part of a Group Editing Template
  /// </summary>
  public class CIMGroupEditingTemplatePart : CIMObject
  {
    #region Xml property names
    /// <summary>
    /// These XML element names double as the names passed to RaisePropertyChanged, so each one has
    /// to stay equal to its property name.
    /// </summary>
    private const string _xml_element_LayerURI = "LayerURI";
    private const string _xml_element_Name = "Name";
    private const string _xml_element_TransformationID = "TransformationID";
    private const string _xml_element_Options = "Options";
    #endregion

    #region Private Members
    private string _layerURI;
    private string _name;
    private string _transformationID;
    /// <summary>
    /// Stays null until it is set or read. Null is kept as null rather than replaced by an empty
    /// dictionary.
    /// </summary>
    private Dictionary<string, object> _options;
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the URI to the workspace and Table/Class for this GroupEditingTemplatePart.
    /// </summary>
    /// <value>
    /// The URI to the workspace and Table/Class for this GroupEditingTemplatePart.
    /// </value>
    public string LayerURI
    {
      get
      {
        return _layerURI;
      }
      set
      {
        _layerURI = value;
        RaisePropertyChanged(_xml_element_LayerURI);
      }
    }

    /// <summary>
    /// Gets or sets the name used in the Editor's Create Features pane.
    /// </summary>
    /// <value>
    /// The string name used in the Editor's Create Features pane.
    /// </value>
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    /// <summary>
    /// Gets or sets the creation time transformation used after an edit sketch is completed.
    /// </summary>
    /// <value>
    /// A string representing the creation time transformation used to create a new feature from a sketch.
    /// </value>
    public string TransformationID
    {
      get
      {
        return _transformationID;
      }
      set
      {
        _transformationID = value;
        RaisePropertyChanged(_xml_element_TransformationID);
      }
    }

    /// <summary>
    /// Gets or sets the pairs of Name and Value to be applied to each new Feature when an edit sketch is completed.
    /// </summary>
    /// <value>
    /// A Dictionary of Name and Value pairs to be applied when a new Feature is created from an edit sketch.
    /// </value>
    public IDictionary<string, object> Options
    {
      get
      {
        return _options;
      }
      set
      {
        // The incoming dictionary is copied, so later changes to the caller's dictionary do not
        // reach this part. The getter, however, hands out the stored dictionary itself. Edits made
        // through it change this object without raising PropertyChanged.
        _options = (value == null) ? null : new Dictionary<string, object>(value);
        RaisePropertyChanged(_xml_element_Options);
      }
    }
    #endregion

    #region Read/Write
    #region ReadXmlElement
    /// <summary>
    /// Returns true when the current element was consumed. The base class is tried first, and false
    /// leaves the element to the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_LayerURI)
      {
        _layerURI = reader.ReadBasicElement<string>();
        return true;
      }
      else
      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      else
      if (reader.Name == _xml_element_TransformationID)
      {
        _transformationID = reader.ReadBasicElement<string>();
        return true;
      }
      else
      if (reader.Name == _xml_element_Options)
      {
        _options = reader.ReadCIMPropertySetElement();
        return true;
      }

      return false;
    }
    #endregion

    #region WriteXmlElements
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_LayerURI, _layerURI, false);
      writer.WriteElement(_xml_element_Name, _name, false);
      writer.WriteElement(_xml_element_TransformationID, _transformationID, false);
      writer.WritePropertySet(_xml_element_Options, _options, false);
    }
    #endregion
    #endregion

    #region JSON
    #region Json property names
    /// <summary>
    /// These are stored JSON member names. Renaming one drops that value when existing JSON is
    /// loaded.
    /// </summary>
    private const string _json_property_layerURI = "layerURI";
    private const string _json_property_name = "name";
    private const string _json_property_transformationID = "transformationID";
    private const string _json_property_options = "options";
    #endregion

    #region Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_layerURI, _layerURI,true);
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_transformationID, _transformationID, true);
      jObject.AddDictionaryProperty(_json_property_options, _options, settings);
    }
    #endregion

    #region Deserialization
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_layerURI, ref _layerURI);
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetSimpleMember(_json_property_transformationID, ref _transformationID);
      jObject.TrySetDictionaryMember(_json_property_options, ref _options, settings);
    }
    #endregion

    #region ToJson/FromJson
    public static new CIMGroupEditingTemplatePart FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMGroupEditingTemplatePart>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// The clone comes from a JSON round trip. Options therefore holds whatever the JSON dictionary
    /// conversion produces, not the original value objects.
    /// </summary>
    public new CIMGroupEditingTemplatePart Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion
    #endregion

    #region Binary
    #region Internal
    /// <summary>
    /// This identifier is written ahead of the binary payload to name the concrete type. Changing
    /// it makes previously stored parts unreadable as this class.
    /// </summary>
    internal new static Guid CLSID { get; } = new Guid("488be856-d4f6-4f3e-af5b-3b5d52da83aa");
    #endregion

    #region Deserialization
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Reads happen in the same order as Serialize(BinaryWriter): layer URI, name, transformation
      // ID, options.
      _layerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _transformationID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _options = BinaryUtil.ReadPropertySet(reader);
    }
    #endregion

    #region Serialization
    /// <summary>
    /// Fields are matched by position, not name. The string and property-set order here must stay
    /// identical to Deserialize(BinaryReader).
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, writeCLSID: false);

      BinaryUtil.WriteString(_layerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_transformationID, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WritePropertySet(_options, writer);
    }
    #endregion
    #endregion
  }
}
