using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Holds the fieldname and sort direction.
  /// </summary>  
  [CIMDefinitionCodeGen(), ClassInterface(ClassInterfaceType.None), Guid(ClassGuids.CIMFeatureSortInfo)]
  public class CIMFeatureSortInfo : CIMObject
  {
    #region Constructors
    /// <summary>
    /// Constructs a new instance of a <see cref="CIMFeatureSortInfo"/> object.
    /// </summary>
    public CIMFeatureSortInfo() { }
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the field name property.
    /// </summary>
    /// <value>
    /// The name of the table's field.
    /// </value>
    public string FieldName
    {
      get { return _fieldName; }
      set
      {
        _fieldName = value;
        RaisePropertyChanged(_xml_element_FieldName);
      }
    }
    private string _fieldName;

    /// <summary>
    /// Gets or sets the sort direction property.
    /// </summary>
    /// <value>
    /// The sort order direction.
    /// </value>
    public ArcGIS.Core.CIM.SortOrderType SortDirection
    {
      get { return _sortDirection; }
      set
      {
        _sortDirection = value;
        RaisePropertyChanged(_xml_element_SortDirection);
      }
    }
    private SortOrderType _sortDirection;

    #endregion Properties

    #region ReadXml
    private const string _xml_element_FieldName = "FieldName";
    private const string _xml_element_SortDirection = "SortDirection";

    /// <summary>
    /// Reads the xml element.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>
    /// <c>true</c> if reader knew the element; otherwise <c>false</c>
    /// </returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // The base reader is asked first, so an element name shared with the base class is always
      // consumed there, never here.
      if (reader.Name == _xml_element_FieldName)
      {
        _fieldName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_SortDirection)
      {
        _sortDirection = reader.ReadBasicElement<SortOrderType>();
        return true;
      }
      return false;
    }
    #endregion ReadXml

    #region WriteXml
    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_FieldName, _fieldName, false);
      writer.WriteElement(_xml_element_SortDirection, _sortDirection, false);
    }
    #endregion WriteXml

    #region Json Serialization

    private const string _json_property_fieldName = "fieldName";
    private const string _json_property_sortDirection = "sortDirection";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_fieldName, _fieldName, true);
      // The enum goes out as its name rather than its number, so renaming a SortOrderType member
      // changes the JSON and breaks reading older files.
      jObject[_json_property_sortDirection] = _sortDirection.ToString();
    }

    #endregion Json Serialization

    #region Json Deserialization

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember<string>(_json_property_fieldName, ref _fieldName);
      jObject.TrySetEnumMember<SortOrderType>(_json_property_sortDirection, ref _sortDirection);
    }

    /// <summary>
    /// Create an object from the JSON string provided.
    /// </summary>
    /// <param name="json">The JSON string representing the object.</param>
    /// <param name="settings">(Optional) The settings.</param>
    /// <returns>An instances of the object.</returns>
    public new static CIMFeatureSortInfo FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFeatureSortInfo>(json, settings);
    }

    /// <summary>
    /// Serialize the element instance to JSON.
    /// </summary>
    /// <param name="settings">(Optional) The serialization settings.</param>
    /// <returns>The element instance as JSON.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }
    #endregion JSon Deserialization

    #region Duplicating
    /// <summary>
    /// Create a deep copy (clone) of this instance.
    /// </summary>
    public new CIMFeatureSortInfo Clone()
    {
      // The copy is made through a JSON round trip, so only members that Serialize and Deserialize
      // handle survive cloning.
      return ProJsonUtils.Clone<CIMFeatureSortInfo>(this);
    }
    #endregion

    #region Binary Deserialization

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete(ObsoleteMessages.MethodIsForInternalUseDoNotCallDirectly)]
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Fields are read in exactly the order Serialize writes them: field name first, then the
      // direction as a 32-bit integer.
      _fieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The integer is cast without a range check, so a value outside SortOrderType is kept as is.
      _sortDirection = (SortOrderType)reader.ReadInt32();
    }
    #endregion Binary Deserialization

    #region Persistence Type 
    static internal Guid CLSID { get; } = new Guid(3768498231, 64381, 17673, 181, 58, 100, 133, 40, 87, 220, 149);
    #endregion Persistence Type
    #region Binary Serialization
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete(ObsoleteMessages.MethodIsForInternalUseDoNotCallDirectly)]
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The class identifier is written only at the outermost level; the base call passes false so
      // ancestors do not write their own.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      BinaryUtil.WriteString(_fieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(Convert.ToInt32(_sortDirection));
    }
    #endregion Binary Serialization
  }
}
