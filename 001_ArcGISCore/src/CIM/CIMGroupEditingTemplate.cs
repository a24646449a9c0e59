using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// This represents a Group Editing Template
  /// </summary>
  public class CIMGroupEditingTemplate : CIMEditingTemplate
  {
    #region Xml property names
    /// <summary>
    /// These strings are the stored XML element names. They are also passed to
    /// RaisePropertyChanged, which works because each one equals its property name. Renaming either
    /// side breaks stored documents or change notifications.
    /// </summary>
    private const string _xml_element_BaseName = "BaseName";
    private const string _xml_element_BasePart = "BasePart";
    private const string _xml_element_Parts = "Parts";
    private const string _xml_element_CreateUtilityNetworkAssociations = "CreateUtilityNetworkAssociations";
    #endregion

    #region Private Members
    private string _baseName;
    private CIMGroupEditingTemplatePart _basePart;
    private CIMGroupEditingTemplatePart[] _parts;
    /// <summary>
    /// Starts as true, so a new template creates associations unless something assigns false. The
    /// XML and JSON readers only assign this field when its element or member turns up.
    /// </summary>
    private bool _createUtilityNetworkAssociations = true;
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the name of the group template.
    /// </summary>
    /// <value>
    /// The name of the group template.
    /// </value>
    /// <remarks>
    /// In the Editor's Create Features pane, a group template name is listed adjacent to the group template's icon.
    /// </remarks>
    public string BaseName
    {
      get
      {
        return _baseName;
      }
      set
      {
        _baseName = value;
        RaisePropertyChanged(_xml_element_BaseName);
      }
    }

    /// <summary>
    /// Gets or sets the 'base' GroupEditingTemplatePart.
    /// </summary>
    /// <value>
    /// The 'base' GroupEditingTemplatePart.
    /// </value>
    /// <remarks>
    /// For a GroupEditingTemplate, the set of GroupEditingTemplateParts is partitioned into a 'base' and 'add-on' subsets. 
    /// Only one GroupEditingTemplatePart is categorized as the 'base'. 
    /// </remarks>
    public CIMGroupEditingTemplatePart BasePart
    {
      get
      {
        return _basePart;
      }
      set
      {
        _basePart = value;
        RaisePropertyChanged(_xml_element_BasePart);
      }
    }

    /// <summary>
    /// Gets or sets the GroupEditingTemplatePart array.
    /// </summary>
    /// <value>
    /// The GroupEditingTemplatePart array.
    /// </value>
    /// <remarks>
    /// For a GroupEditingTemplate, the set of GroupEditingTemplateParts is partitioned into a 'base' and 'add-on' subsets. 
    /// Zero or more GroupEditingTemplateParts are categorized as 'add-ons'.
    /// </remarks>
    public CIMGroupEditingTemplatePart[] Parts
    {
      get
      {
        return _parts;
      }
      set
      {
        _parts = value;
        RaisePropertyChanged(_xml_element_Parts);
      }
    }

    /// <summary>
    /// Gets or sets a flag indicating whether or not to automatically create any associations with the new features created with the current template.
    /// </summary>
    /// <value>
    /// A flag indicating whether or not to automatically create any associations with the new features created with the current template.
    /// </value>
    /// <remarks>
    /// When an edit sketch is completed, the editor will automatically create new 'connectivity' and 'attachment' associations 
    /// between the features being created and any associatable features when this value is true. 
    /// For example, when creating a new pole, the associations to any selected features (in the case, wires and a transformer) will be persisted 
    /// in the geodatabase's utility network tables.
    /// </remarks>
    public bool CreateUtilityNetworkAssociations
    {
      get
      {
        return _createUtilityNetworkAssociations;
      }
      set
      {
        _createUtilityNetworkAssociations = value;
        RaisePropertyChanged(_xml_element_CreateUtilityNetworkAssociations);
      }
    }
    #endregion

    #region Read/Write
    #region ReadXmlElement
    /// <summary>
    /// Returns true when the current element was consumed. The base gets first pick, so its
    /// elements are never mistaken for this class's, and false tells the caller the element belongs
    /// to neither.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_BaseName)
      {
        _baseName = reader.ReadBasicElement<string>();
        return true;
      }
      else
      if (reader.Name == _xml_element_BasePart)
      {
        _basePart = reader.ReadCIMElement<CIMGroupEditingTemplatePart>();
        return true;
      }
      else
      if (reader.Name == _xml_element_Parts)
      {
        _parts = reader.ReadCIMArrayElement<CIMGroupEditingTemplatePart>();
        return true;
      }
      else
      if (reader.Name == _xml_element_CreateUtilityNetworkAssociations)
      {
        _createUtilityNetworkAssociations = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }
    #endregion

    #region WriteXmlElements
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_BaseName, _baseName, false);
      writer.WriteElement(_xml_element_BasePart, _basePart, false);
      writer.WriteArrayElement(_xml_element_Parts, _parts, false);
      writer.WriteElement(_xml_element_CreateUtilityNetworkAssociations, _createUtilityNetworkAssociations, false);
    }
    #endregion
    #endregion

    #region JSON
    #region Json property names
    /// <summary>
    /// These are stored JSON member names. Changing one makes existing JSON lose that value on
    /// load.
    /// </summary>
    private const string _json_property_baseName = "baseName";
    private const string _json_property_basePart = "basePart";
    private const string _json_property_parts = "parts";
    private const string _json_property_createUtilityNetworkAssociations = "createUtilityNetworkAssociations";    
    #endregion

    #region Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_baseName, _baseName, true);
      jObject.AddCIMObjectProperty(_json_property_basePart, _basePart, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_parts, _parts, settings);
      jObject.AddValueProperty(_json_property_createUtilityNetworkAssociations, _createUtilityNetworkAssociations, true, settings);
    }
    #endregion

    #region Deserialization
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_baseName, ref _baseName);
      jObject.TrySetCIMObjectMember(_json_property_basePart, ref _basePart, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_parts, ref _parts, settings);
      jObject.TrySetSimpleMember(_json_property_createUtilityNetworkAssociations, ref _createUtilityNetworkAssociations);
    }
    #endregion

    #region ToJson/FromJson
    public static new CIMGroupEditingTemplate FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMGroupEditingTemplate>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// The copy is built from a JSON round trip, so only the state that Serialize(JObject) writes
    /// carries over to the clone.
    /// </summary>
    public new CIMGroupEditingTemplate Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion
    #endregion

    #region Binary
    #region Internal
    /// <summary>
    /// This identifier is written ahead of the binary payload to name the concrete type, so it has
    /// to stay fixed for as long as stored data written with it must still load.
    /// </summary>
    internal new static Guid CLSID { get; } = new Guid("4ad35e20-0650-4696-b960-978dde92c3d6");
    #endregion

    #region Deserialization
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Reads happen in the same order as Serialize(BinaryWriter): name, base part, parts, flag.
      _baseName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The "as" cast yields null rather than throwing when the stored object is some other CIM
      // type.
      _basePart = BinaryUtil.ReadCIMObject(reader) as CIMGroupEditingTemplatePart;
      BinaryUtil.ReadCIMObjectArray(ref _parts, reader);
      _createUtilityNetworkAssociations = BinaryUtil.ReadVariantBool(reader);
    }
    #endregion

    #region Serialization
    /// <summary>
    /// The binary layout has no field names. Values are matched by position alone, so this write
    /// order has to mirror Deserialize(BinaryReader) exactly; adding, removing or reordering a
    /// field breaks reading of existing data.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // The base writes its fields with writeCLSID false, so only this type's identifier heads the
      // stream and the base's own identifier is never written in the middle of it.
      base.Serialize(writer, writeCLSID: false);

      BinaryUtil.WriteString(_baseName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_basePart, writer);
      BinaryUtil.WriteCIMObjectArray(_parts, writer);
      BinaryUtil.WriteVariantBool(_createUtilityNetworkAssociations, writer);
    }
    #endregion
    #endregion

  }
}
