using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary><para>Class that specifies a graph element&apos;s type and geometry type. Derived classes hold a definition of the supplied attributes in the form of a property and an index (see CIMKGTypeProperty and CIMKGTypeIndex).</para></summary>
  public abstract class CIMKGType : CIMObject
  {
    #region Private members
    private const string _xml_element_TypeName = "TypeName";
    private const string _xml_element_GeometryType = "GeometryType";
    private const string _xml_element_Properties = "Properties";
    private const string _xml_element_Indexes = "Indexes";
    private const string _xml_element_ColorInfo = "ColorInfo";
    private const string _json_property_typeName = "typeName";
    private const string _json_property_geometryType = "geometryType";
    private const string _json_property_properties = "properties";
    private const string _json_property_indexes = "indexes";
    private const string _json_property_colorInfo = "colorInfo";

    private string _typeName;
    private mitaDorType _geometryType;
    /// <summary>
    /// The arrays may be null; no empty array is substituted. The array helpers on each path decide
    /// how null and empty are told apart.
    /// </summary>
    private CIMKGTypeProperty[] _properties;
    private CIMKGTypeIndex[] _indexes;
    private CIMKGColorInfo _colorInfo;
    #endregion

    /// <summary>
    /// The type name.
    /// </summary>
    public string TypeName
    {
      get
      {
        return this._typeName;
      }
      set
      {
        this._typeName = value;
        this.RaisePropertyChanged(_xml_element_TypeName);
      }
    }

    /// <summary>
    /// The geometry type.
    /// </summary>
    public mitaDorType GeometryType
    {
      get
      {
        return this._geometryType;
      }
      set
      {
        this._geometryType = value;
        this.RaisePropertyChanged(_xml_element_GeometryType);
      }
    }

    /// <summary>
    /// An array of the properties available on this knowledge graph graph element type.
    /// </summary>
    public CIMKGTypeProperty[] Properties
    {
      get
      {
        return this._properties;
      }
      set
      {
        this._properties = value;
        this.RaisePropertyChanged(_xml_element_Properties);
      }
    }

    /// <summary>
    /// An array of the property indexes on the knowledge graph graph element type.
    /// </summary>
    public CIMKGTypeIndex[] Indexes
    {
      get
      {
        return this._indexes;
      }
      set
      {
        this._indexes = value;
        this.RaisePropertyChanged(_xml_element_Indexes);
      }
    }

    /// <summary>
    /// The color information for these graph element types.
    /// </summary>
    public CIMKGColorInfo ColorInfo
    {
      get
      {
        return this._colorInfo;
      }
      set
      {
        this._colorInfo = value;
        this.RaisePropertyChanged(_xml_element_ColorInfo);
      }
    }

    /// <summary>
    ///<para>Reads the XML element.</para>
    ///</summary>
    ///<param name="reader"><para>The name of the XML file.</para></param>
    ///<returns>
    ///<para>bool</para>
    ///</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_TypeName)
      {
        this._typeName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_GeometryType)
      {
        this._geometryType = reader.ReadBasicElement<mitaDorType>();
        return true;
      }

      if (reader.Name == _xml_element_Properties)
      {
        // Replaces the whole array rather than appending to it. A repeated Properties element
        // keeps only the last one read.
        this._properties = reader.ReadCIMArrayElement<CIMKGTypeProperty>(); 
        return true;
      }

      if (reader.Name == _xml_element_Indexes)
      {
        this._indexes = reader.ReadCIMArrayElement<CIMKGTypeIndex>(); 
        return true;
      }

      if (reader.Name == _xml_element_ColorInfo)
      {
        this._colorInfo = reader.ReadCIMElement<CIMKGColorInfo>(); 
        return true;
      }

      return false;
    }

    /// <summary>
    ///<para>Writes the element values to the XML File.</para>
    ///</summary>
    ///<param name="writer"><para>The name of the XML file.</para></param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_TypeName, this._typeName);
      writer.WriteElement(_xml_element_GeometryType, this._geometryType);
      // Properties are written before Indexes. The binary path keeps the same order and must stay
      // in step.
      writer.WriteArrayElement(_xml_element_Properties, this._properties);
      writer.WriteArrayElement(_xml_element_Indexes, this._indexes);
      writer.WriteElement(_xml_element_ColorInfo, this._colorInfo);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_typeName, this._typeName, true);
      // The geometry type is stored by name. Renaming an mitaDorType member breaks saved
      // JSON.
      jObject[_json_property_geometryType] = this._geometryType.ToString();
      jObject.AddCIMObjectArrayProperty(_json_property_properties, this._properties, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_indexes, this._indexes, settings);
      jObject.AddCIMObjectProperty(_json_property_colorInfo, this._colorInfo, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_typeName, ref this._typeName);
      JsonUtils.TrySetEnumMember(jObject, _json_property_geometryType, ref this._geometryType);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_properties, ref this._properties, settings);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_indexes, ref this._indexes, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_colorInfo, ref this._colorInfo, settings);
    }

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The order is name, geometry type, properties, indexes, color info. It must match Serialize
      // exactly, and subclasses read their own fields only after this.
      this._typeName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      this._geometryType = (mitaDorType)reader.ReadInt32();
      // Fills the array through ref, so the helper sets the field itself, including to null or an
      // empty array.
      BinaryUtil.ReadCIMObjectArray<CIMKGTypeProperty>(ref this._properties, reader);
      BinaryUtil.ReadCIMObjectArray<CIMKGTypeIndex>(ref this._indexes, reader);
      this._colorInfo = BinaryUtil.ReadCIMObject(reader) as CIMKGColorInfo; 
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Always passes false. The type marker, if any, must already be in the stream before this
      // point.
      base.Serialize(writer, false);
      BinaryUtil.WriteString(this._typeName, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(Convert.ToInt32(this._geometryType));
      BinaryUtil.WriteCIMObjectArray(this._properties, writer);
      BinaryUtil.WriteCIMObjectArray(this._indexes, writer);
      BinaryUtil.WriteCIMObject(this._colorInfo, writer);
    }
  }
}
