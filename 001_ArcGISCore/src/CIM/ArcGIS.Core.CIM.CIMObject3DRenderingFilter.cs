using System;
/*
 *
 *
 *  GENERATED CODE--DO NOT MODIFY - Re-run GenAPIs to update
 *
 *
 */
using System.Linq;
using ArcGIS.Core.Data; // enums
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using ProCoreCIM = ArcGIS.Core.CIM;
using ProCoreInternalCIM = ArcGIS.Core.Internal.CIM;
using ArcGIS.Core;
using ArcGIS.Core.Internal.CIM;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM definition for the 3D rendering filter.
  /// </summary>
  public class CIMObject3DRenderingFilter : ProCoreCIM.CIMObject
  {
    #region XML element names
    /// <summary>
    /// The XML element names double as the property-change names; the JSON names below use a
    /// lower-case first letter, so the id is stored as "iD".
    /// </summary>
    private const string _xml_element_ID = "ID";
    private const string _xml_element_Name = "Name";
    private const string _xml_element_Description = "Description";
    private const string _xml_element_FilterBlocks = "FilterBlocks";
    private const string _xml_element_AuthoringInfo = "AuthoringInfo";
    #endregion

    #region JSON Property names
    private const string _json_property_iD = "iD";
    private const string _json_property_name = "name";
    private const string _json_property_description = "description";
    private const string _json_property_filterBlocks = "filterBlocks";
    private const string _json_property_authoringInfo = "authoringInfo";
    #endregion

    #region Private members
    private string _iD;
    private string _name;
    private string _description;
    private ProCoreCIM.CIMObject3DRenderingFilterBlock[] _filterBlocks;
    private ProCoreCIM.CIMObject3DRenderingFilterAuthoringInfo _authoringInfo;
    #endregion

    #region Constructors

    /// <summary>
    /// Creates a CIMObject3DRenderingFilter class with its default constructor
    /// </summary>
    public CIMObject3DRenderingFilter() { }

    /// <summary>
    /// The class identifier used for binary serialization.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("C85B0BA4-C428-44B8-8F6C-94BD86EB4C90");

    #endregion

    #region Member properties with property changed events
    /// <summary>
    /// Indicates the filter id.
    /// </summary>
    public string ID
      {
      get
        {
        return _iD;
        }
      set
        {
        _iD = value;
        RaisePropertyChanged(_xml_element_ID);
        }
      }

    /// <summary>
    /// Indicates the filter name.
    /// </summary>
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
    /// Indicates the filter description.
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
    /// Indicates the array of filter blocks.
    /// </summary>
    public ProCoreCIM.CIMObject3DRenderingFilterBlock[] FilterBlocks
      {
      get
        {
        return _filterBlocks;
        }
      set
        {
        // The array is stored as the caller's reference, not a copy, so changing its elements
        // later changes this filter without any notification.
        _filterBlocks = value;
        RaisePropertyChanged(_xml_element_FilterBlocks);
        }
      }

    /// <summary>
    /// Indicates an object that holds the authoring information for the filter object.
    /// </summary>
    public ProCoreCIM.CIMObject3DRenderingFilterAuthoringInfo AuthoringInfo
      {
      get
        {
        return _authoringInfo;
        }
      set
        {
        _authoringInfo = value;
        RaisePropertyChanged(_xml_element_AuthoringInfo);
        }
      }
#endregion

    #region Serialization/Deserialization

    /// <summary>Called when [read XML element].</summary>
    /// <param name="reader"><see cref="XmlReader" />, positioned at the start of the "element" named. The <see cref="Name" /> property of the <see cref="reader" /> should contain the element name
    /// to determine whether the element stored at this position is a native element that should be read by this method.
    /// If this method cannot read the element specified by the current reader position, it should forward the request to its base class implementation.</param>
    /// <returns>
    ///   <c>true</c> if the element at the current reader position was read, <c>false</c> otherwise.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
        {
      // Base elements are matched first, so a base element with the same name is not read here.
      if (base.ReadXmlElement(reader))
            {
          return true;
            }
        if (reader.Name == _xml_element_ID)
      {
        _iD = reader.ReadBasicElement<string>();
        return true;
      }
        if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
        if (reader.Name == _xml_element_Description)
      {
        _description = reader.ReadBasicElement<string>();
        return true;
      }
        if (reader.Name == _xml_element_FilterBlocks)
      {
        // The filter blocks are read as one array element that holds its children, and the whole
        // array replaces the current one.
        _filterBlocks = reader.ReadCIMArrayElement<ProCoreCIM.CIMObject3DRenderingFilterBlock>();
        return true;
      }
        if (reader.Name == _xml_element_AuthoringInfo)
      {
        _authoringInfo = reader.ReadCIMElement<ProCoreCIM.CIMObject3DRenderingFilterAuthoringInfo>();
        return true;
      }
      // Returning false passes an unrecognised element back to the caller.
      return false;
        }

    /// <summary>Called when [write XML elements].</summary>
    /// <param name="writer">The <see cref="XmlWriter" /> where the data is written. At this point the current
    /// element will be the element to which all elements in this object belong.
    /// To write out this element, implementers or <see cref="ArcGIS.Core.CIM.CIMObject"/> classes should create
    /// a <see cref="System.Xml.XmlElement"/> and set the current element using the
    /// <see cref="System.Xml.XmlWriter" />.
    /// If this method is overridden at some point in the class hierarchy, the derived <see
    /// cref="ArcGIS.Core.CIM.CIMObject"/> should call the base implementation.</param>
    protected override void WriteXmlElements(XmlWriter writer)
        {
      base.WriteXmlElements(writer);
        writer.WriteElement<string>(_xml_element_ID, _iD);
        writer.WriteElement<string>(_xml_element_Name, _name);
        writer.WriteElement<string>(_xml_element_Description, _description);
        // The filter blocks are written as a single array element, in array order.
        writer.WriteArrayElement<ProCoreCIM.CIMObject3DRenderingFilterBlock>(_xml_element_FilterBlocks, _filterBlocks);
        writer.WriteElement<ProCoreCIM.CIMObject3DRenderingFilterAuthoringInfo>(_xml_element_AuthoringInfo, _authoringInfo);
        }

    /// <summary>Called when [serialize].</summary>
    /// <param name="jObject">The <see cref="JObject" /> where the data is written.
    /// If this method is overridden at some point in the class hierarchy, the derived <see
    /// cref="ArcGIS.Core.CIM.CIMObject"/> should call the base implementation.</param>
    /// <param name="settings">The settings to control the serialization.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_iD, _iD);
      jObject.AddValueProperty(_json_property_name, _name);
      jObject.AddValueProperty(_json_property_description, _description);
      jObject.AddCIMObjectArrayProperty(_json_property_filterBlocks, _filterBlocks, settings);
      jObject.AddCIMObjectProperty(_json_property_authoringInfo, _authoringInfo, settings);
    }

    /// <summary>Called when [deserialize].</summary>
    /// <param name="jObject">The <see cref="JObject" /> where the data is read.
    /// If this method is overridden at some point in the class hierarchy, the derived <see
    /// cref="ArcGIS.Core.CIM.CIMObject"/> should call the base implementation.</param>
    /// <param name="settings">The settings to control the deserialization.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember<string>(_json_property_iD, ref _iD);
      jObject.TrySetSimpleMember<string>(_json_property_name, ref _name);
      jObject.TrySetSimpleMember<string>(_json_property_description, ref _description);
      // The block array and the authoring info change only when their properties are present in
      // the JSON; otherwise the current values stay.
      jObject.TrySetCIMObjectArrayMember<ProCoreCIM.CIMObject3DRenderingFilterBlock>(_json_property_filterBlocks, ref _filterBlocks, settings);
      jObject.TrySetCIMObjectMember<ProCoreCIM.CIMObject3DRenderingFilterAuthoringInfo>(_json_property_authoringInfo, ref _authoringInfo, settings);
    }

    /// <summary>Converts the JSON string to a CIMObject3DRenderingFilter instance.</summary>
    /// <param name="json">The JSON string representation of a CIMObject3DRenderingFilter class.</param>
    /// <param name="settings">The settings to control the deserialization.</param>
    /// <returns>CIMObject3DRenderingFilter instance deserialized from the given JSON string.</returns>
    public static CIMObject3DRenderingFilter FromJson(string json, JsonDeserializationSettings settings = null) {
      return JsonUtils.FromJson<CIMObject3DRenderingFilter>(json, settings);
    }

    /// <summary>Converts this CIMObject3DRenderingFilter instance to its JSON string representation.</summary>
    /// <param name="settings">The settings to control the serialization.</param>
    /// <returns>JSON string representation of this CIMObject3DRenderingFilter instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null) {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>Return a copy of this CIMObject3DRenderingFilter instance.</summary>
    /// <returns>Copy of this CIMObject3DRenderingFilter instance.</returns>
    public CIMObject3DRenderingFilter Clone() {
      // The clone is produced by serializing, so the array and nested objects are new instances,
      // not shared references.
      return ProJsonUtils.Clone(this);
    }

    /// <summary>This class has specific binary serialization logic -Deserialize can only be called during native construction.</summary>
    /// <param name="reader">The System.IO.BinaryReader.</param>
    internal override void Deserialize(System.IO.BinaryReader reader) {
      // Read order must match Serialize exactly: base fields, then id, name, description, blocks
      // and authoring info. The binary stream has no field names to recover from a mismatch.
      base.Deserialize(reader);
      _iD = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The array is filled through a ref argument rather than an assignment, so the helper
      // decides the resulting array, including when no blocks were stored.
      BinaryUtil.ReadCIMObjectArray<ProCoreCIM.CIMObject3DRenderingFilterBlock>(ref _filterBlocks, reader);
      // A stored object of another type becomes null through the "as" cast.
      _authoringInfo = BinaryUtil.ReadCIMObject(reader) as ProCoreCIM.CIMObject3DRenderingFilterAuthoringInfo;
    }

    /// <summary>This class has specific binary serialization logic -Serialize can only called during native construction.</summary>
    /// <param name="writer">The System.IO.BinaryWriter.</param>
    /// <param name="writeCLSID">true to write the CLSID.</param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
      // The identifier goes only at the start of the outermost object; the base is called with
      // false so no second identifier is written.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_iD, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObjectArray<ProCoreCIM.CIMObject3DRenderingFilterBlock>(_filterBlocks, writer);
      BinaryUtil.WriteCIMObject(_authoringInfo, writer);
    }

    #endregion
  }
}
