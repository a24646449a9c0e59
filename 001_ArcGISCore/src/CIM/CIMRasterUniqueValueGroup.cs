/*
 * Gathers a set of raster unique-value classes under a heading. The colorizer holds an array of
 * these groups. The group stores only the class array and the heading string, and carries them
 * through XML, JSON and binary forms after the CIMObject base members. Every reader and writer
 * handles the classes before the heading, and the binary pair must keep that order.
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
  /// The attribute GUID and the CLSID property hold the same value. The binary Serialize writes
  /// CLSID as the type tag, so keep the two identical.
  /// </summary>
  [CLSIDAttribute("68BECAD0-5DBA-4163-9C04-8789FB07F74B")]
  public class CIMRasterUniqueValueGroup : CIMObject
  {
    #region Variables
    /// <summary>
    /// These names are also passed to RaisePropertyChanged and equal the property names.
    /// </summary>
    private const string _xml_element_Classes = "Classes";
    private const string _xml_element_Heading = "Heading";

    private CIMRasterUniqueValueClass[] _classes;
    private string _heading;

    internal static Guid CLSID { get; } = new Guid("68BECAD0-5DBA-4163-9C04-8789FB07F74B");
    #endregion

    #region Properties
    /// <summary>
    /// The setter stores the caller's array reference. Changing its elements afterwards raises no
    /// notification.
    /// </summary>
    public CIMRasterUniqueValueClass[] Classes
    {
      get { return _classes; }
      set { _classes = value; RaisePropertyChanged(_xml_element_Classes); }
    }
    public string Heading
    {
      get { return _heading; }
      set { _heading = value; RaisePropertyChanged(_xml_element_Heading); }
    }
    #endregion

    #region Xml Methods

    /// <summary>
    /// The base class handles its elements first, and then the two members are matched by name in
    /// any order. Assigning the class array replaces any classes already held. It returns false for
    /// an unknown name.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Classes)
      {
        _classes = reader.ReadCIMArrayElement<CIMRasterUniqueValueClass>();
        return true;
      }
      if (reader.Name == _xml_element_Heading)
      {
        _heading = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Writes the classes, then the heading, after the base elements. Reading matches by name, so
    /// this order matters only for the written document.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement(_xml_element_Classes, _classes, false);
      writer.WriteElement(_xml_element_Heading, _heading, false);
    }

    #endregion

    #region JSON Methods
    private const string _json_property_classes = "classes";
    private const string _json_property_heading = "heading";
    /// <summary>
    /// Classes use the object-array helper because each entry is a CIMRasterUniqueValueClass. The
    /// heading passes true like the other string properties in these classes.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // call base impl
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_classes, _classes, settings);
      jObject.AddValueProperty(_json_property_heading, _heading, true);
    }

    /// <summary>
    /// Reads the same two property names that Serialize writes, filling both fields by ref.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // call base impl
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_classes, ref _classes, settings);
      jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
    }

    #endregion JSON Methods

    #region Methods
    public static CIMRasterUniqueValueGroup FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMRasterUniqueValueGroup>(json, settings);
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
    public CIMRasterUniqueValueGroup Clone()
    {
      return ProJsonUtils.Clone<CIMRasterUniqueValueGroup>(this);
    }
    #endregion Methods

    #region Binary Methods
    /// <summary>
    /// Reads the class array, then the heading, the same order Serialize writes them. No GUID is
    /// read here, so the stream must be past any CLSID that Serialize wrote.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      BinaryUtil.ReadCIMObjectArray(ref _classes, reader);
      _heading = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// An optional type GUID comes first, and the base receives false so that it is not asked to
    /// write one. Keep the two writes in the order Deserialize reads them.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObjectArray(_classes, writer);
      BinaryUtil.WriteString(_heading, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion Binary Methods
  }

}
