/*
 * Describes a form element that lists the utility network association types editable for a
 * feature, together with a label, a description and the names of expressions that decide whether
 * the element is editable and visible. The five fields travel through XML, JSON and a binary
 * stream. Each path calls the base class first, then handles the array followed by the four
 * strings. XML reading matches elements by name, but the binary pair reads strictly by position,
 * so Serialize and Deserialize must keep the same field order and the same string size type.
 */
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A form element representing editable association types available for a feature.
  /// </summary>
  public class CIMFormUtilityNetworkAssociationsElement : CIMFormElement
  {
    /// <summary>
    /// Type identifier that is emitted before the binary payload when Serialize runs with
    /// writeCLSID true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(0x7891eb75, 0x4b17, 0x43ec, 0xb9, 0x35, 0xea, 0x28, 0x12, 0x23, 0xe6, 0xc9);

    private const string _xml_element_AssociationTypes = "AssociationTypes";
    private const string _xml_element_Description = "Description";
    private const string _xml_element_EditableExpressionName = "EditableExpressionName";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_VisibilityExpressionName = "VisibilityExpressionName";
    /// <summary>
    /// The association array is held by reference. Replacing it through the setter raises a
    /// notification, but changing an element of the existing array does not.
    /// </summary>
    private CIMPopupUtilityNetworkAssociation[] _associationTypes;
    private string _description;
    /// <summary>
    /// Only expression names are stored. Nothing in this class checks that a named expression
    /// exists.
    /// </summary>
    private string _editableExpressionName;
    private string _label;
    private string _visibilityExpressionName;

    /// <summary>
    /// Structure for an association.
    /// </summary>
    public CIMPopupUtilityNetworkAssociation[] AssociationTypes
    {
      get
      {
        return _associationTypes;
      }
      set
      {
        _associationTypes = value;
        RaisePropertyChanged(_xml_element_AssociationTypes);
      }
    }

    /// <summary>
    /// Description applied when the form element is rendered in the tab.
    /// </summary>
    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        _description = value;
        RaisePropertyChanged(_xml_element_Description);
      }
    }

    /// <summary>
    /// Gets and sets the expression name to determine if this element is editable.
    /// </summary>
    public string EditableExpressionName
    {
      get
      {
        return _editableExpressionName;
      }
      set
      {
        _editableExpressionName = value;
        RaisePropertyChanged(_xml_element_EditableExpressionName);
      }
    }

    /// <summary>
    /// Label used for this element when displayed in a tab.
    /// </summary>
    public string Label
    {
      get
      {
        return _label;
      }
      set
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }

    /// <summary>
    /// Gets and sets the expression name to determine if this element is visible.
    /// </summary>
    public string VisibilityExpressionName
    {
      get
      {
        return _visibilityExpressionName;
      }
      set
      {
        _visibilityExpressionName = value;
        RaisePropertyChanged(_xml_element_VisibilityExpressionName);
      }
    }

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Inherited elements are tried first. A name matching none of the five below falls through
      // to false, leaving every field unchanged.
      if (base.ReadXmlElement(reader)) { return true; }

      if (reader.Name == _xml_element_AssociationTypes)
      {
        // The result replaces the whole field, so if AssociationTypes appears twice only the last
        // one read is kept. The same holds for each string element below.
        _associationTypes = XmlReaderExtensions.ReadCIMArrayElement<CIMPopupUtilityNetworkAssociation>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Description)
      {
        _description = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_EditableExpressionName)
      {
        _editableExpressionName = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Label)
      {
        _label = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_VisibilityExpressionName)
      {
        _visibilityExpressionName = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Elements are written in name order: the array, then Description, EditableExpressionName,
      // Label and VisibilityExpressionName. The reader above matches by name and does not depend
      // on this order.
      XmlWriterExtensions.WriteArrayElement<CIMPopupUtilityNetworkAssociation>(writer, _xml_element_AssociationTypes, _associationTypes, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Description, _description, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_EditableExpressionName, _editableExpressionName, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Label, _label, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_VisibilityExpressionName, _visibilityExpressionName, false);
    }

    #region Json

    private const string _json_property_associationTypes = "associationTypes";
    private const string _json_property_description = "description";
    private const string _json_property_editableExpressionName = "editableExpressionName";
    private const string _json_property_label = "label";
    private const string _json_property_visibilityExpressionName = "visibilityExpressionName";

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Associations are written as an array of CIM objects with the settings passed through. The
      // four strings use AddValueProperty with true and no settings.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_associationTypes, _associationTypes, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_description, _description, true);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_editableExpressionName, _editableExpressionName, true);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_label, _label, true);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_visibilityExpressionName, _visibilityExpressionName, true);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // The array helper takes the settings because each element is itself a CIM object. The
      // string helpers take only the key and the field.
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMPopupUtilityNetworkAssociation>(jObject, _json_property_associationTypes, ref _associationTypes, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_description, ref _description);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_editableExpressionName, ref _editableExpressionName);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_label, ref _label);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_visibilityExpressionName, ref _visibilityExpressionName);
    }

    /// <summary>
    /// Create a CIMFormUtilityNetworkAssociationsElement from a json string.
    /// </summary>
    /// <param name="json">A json string.</param>
    /// <param name="settings">(optional) The CIM deserialization settings. If the settings parameter is not specified, the released version defaults will be used.</param>
    /// <returns>A CIMFormUtilityNetworkAssociationsElement object.</returns>
    public static CIMFormUtilityNetworkAssociationsElement FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMFormUtilityNetworkAssociationsElement>(json, settings);
    }

    /// <summary>
    /// Returns a json string containing the CIMFormUtilityNetworkAssociationsElement object.
    /// </summary>
    /// <param name="settings">(optional) The CIM serialization settings. If the settings parameter is not specified, the released version defaults will be used.</param>
    /// <returns>A json string containing the CIMFormUtilityNetworkAssociationsElement object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this CIMFormUtilityNetworkAssociationsElement.
    /// </summary>
    /// <returns>A clone of this CIMFormUtilityNetworkAssociationsElement</returns>
    public CIMFormUtilityNetworkAssociationsElement Clone()
    {
      return ProJsonUtils.Clone<CIMFormUtilityNetworkAssociationsElement>(this);
    }

    #endregion

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // ReadCIMObjectArray assigns the field through ref rather than returning a value. It must
      // run before the strings because WriteCIMObjectArray is the first thing written after the
      // base data.
      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMPopupUtilityNetworkAssociation>(ref _associationTypes, reader);
      // Each string is read with CharacterCount, the same size type WriteString uses for the
      // matching field in Serialize. Both sides must keep using the same size type for every
      // string.
      _description = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _editableExpressionName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _label = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _visibilityExpressionName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID is written only when this is the outermost call; the base receives false so no
      // second identifier follows.
      if (writeCLSID) { ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer); }

      base.Serialize(writer, false);

      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMPopupUtilityNetworkAssociation>(_associationTypes, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_description, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_editableExpressionName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_label, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // VisibilityExpressionName is the last value written, matching the last value read in
      // Deserialize.
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_visibilityExpressionName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }
  }
}
