using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using J = Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Object used to store information about how a related database table is published to a map service.
  /// </summary>
  [DataContract(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
  public class CIMDatabaseRelateInfo : CIMObject
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMDatabaseRelateInfo"/> class.
    /// </summary>
    public CIMDatabaseRelateInfo() { }

    #region XmlElements
    /// <summary>
    /// These element names double as the property-changed names raised by the setters, so renaming
    /// one changes both the XML tag and the notification name.
    /// </summary>
    private const string _xml_element_RelationshipClassName = "RelationshipClassName";
    private const string _xml_element_ServiceRelateID = "ServiceRelateID";
    private const string _xml_element_RelatedMapMemberURI = "RelatedMapMemberURI";
    #endregion
    #region JsonProperties
    /// <summary>
    /// JSON names are camel case and separate from the XML names; they must match the DataMember
    /// names for the two paths to agree.
    /// </summary>
    private const string _json_property_relationshipClassName = "relationshipClassName";
    private const string _json_property_serviceRelateID = "serviceRelateID";
    private const string _json_property_relatedMapMemberURI = "relatedMapMemberURI";
    #endregion

    #region Members
    private string _relationshipClassName = default(string);
    /// <summary>
    /// Defaults to -1 rather than 0, and the JSON writer compares against this same -1, so changing
    /// one without the other changes which values are written.
    /// </summary>
    private int _serviceRelateID = (int)-1;
    private string _relatedMapMemberURI = default(string);
    #endregion
    #region Properties
    /// <summary>
    /// Name of the database relationship class.
    /// </summary>
    [DataMember(Name = "relationshipClassName")]
    public string RelationshipClassName
    {
      get
      {
        return _relationshipClassName;
      }
      set
      {
        _relationshipClassName = value;
        // The event carries the XML element name, not the JSON name.
        RaisePropertyChanged(_xml_element_RelationshipClassName);
			}
    }

    /// <summary>
    /// ID of the relate in the service. The default is -1.
    /// </summary>
    [DataMember(Name = "serviceRelateID")]
    public int ServiceRelateID
    {
      get
      {
        return _serviceRelateID;
      }
      set
      {
        _serviceRelateID = value;
        RaisePropertyChanged(_xml_element_ServiceRelateID);
			}
    }

    /// <summary>
    /// URI of the related map member.
    /// </summary>
    [DataMember(Name ="relatedMapMemberURI")]
    public string RelatedMapMemberURI
    {
      get
      {
        return _relatedMapMemberURI;
      }
      set
      {
        _relatedMapMemberURI = value;
        RaisePropertyChanged(_xml_element_RelatedMapMemberURI);
			}
    }
    #endregion

    #region reader
    /// <summary>
    /// Attempt to read the current xml element.
    /// </summary>
    /// <param name="reader">The XmlReader instance.</param>
    /// <returns></returns>
    /// <remarks>
    /// <para>This method will be automatically called by the parent CIMObject read method for each XmlElement read. Overriding methods
    /// should specify any custom element deserialization and return true, or call the base method if not</para>
    /// </remarks>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at every element, so an element name it already
      // handles is never reached here.
      if (base.ReadXmlElement(reader)) return true;

      else if (reader.Name == _xml_element_RelationshipClassName)
      {
        this._relationshipClassName = reader.ReadBasicElement<System.String>();
        return true;
      }
      else if (reader.Name == _xml_element_ServiceRelateID)
      {
        this._serviceRelateID = reader.ReadBasicElement<System.Int32>();
        return true;
      }
      else if (reader.Name == _xml_element_RelatedMapMemberURI)
      {
        this._relatedMapMemberURI = reader.ReadBasicElement<System.String>();
        return true;
      }

      // Returning false lets the caller treat the element as unknown rather than consumed.
      return false;
    }
    #endregion

    #region writer
    /// <summary>
    /// Write member data to XmlWriter
    /// </summary>
    /// <param name="writer">The XmlWriter instance.</param>
		/// <returns></returns>
    /// <remarks>
    /// <para>This method will be automatically called by the parent CIMObject write method.  Overriding methods
    /// should specify any custom element serialization, and then call the base method</para>
    /// </remarks>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first, so this class's elements always follow them in the
      // output.
      base.WriteXmlElements(writer);

      writer.WriteElement<System.String>(_xml_element_RelationshipClassName, this._relationshipClassName);
      writer.WriteElement<System.Int32>(_xml_element_ServiceRelateID, this._serviceRelateID);
      writer.WriteElement<System.String>(_xml_element_RelatedMapMemberURI, this._relatedMapMemberURI);
    }
    #endregion

    #region Json
    /// <summary>
    /// Serializes the object to the specified JSON object.
    /// </summary>
    /// <param name="jObject">The JSON object to which to serialize.</param>
    /// <param name="settings">An optional serialization settings.</param>
    internal override void Serialize(J.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_relationshipClassName, _relationshipClassName, true);
      // Passes -1 as the default so a value equal to the default can be left out depending on the
      // settings; a reader then keeps the field's own -1.
      jObject.AddValueProperty(_json_property_serviceRelateID, _serviceRelateID, (int)-1, settings);
      jObject.AddValueProperty(_json_property_relatedMapMemberURI, _relatedMapMemberURI, true);
		}

    /// <summary>
    /// Deserializes the object from the specified JSON object.
    /// </summary>
    /// <param name="jObject">The JSON object from which to deserialize.</param>
    /// <param name="settings">An optional deserialization settings.</param>
    internal override void Deserialize(J.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // A missing property leaves the field unchanged, so absent members keep their constructor
      // defaults.
      jObject.TrySetSimpleMember<System.String>(_json_property_relationshipClassName, ref _relationshipClassName);
      jObject.TrySetSimpleMember<System.Int32>(_json_property_serviceRelateID, ref _serviceRelateID);
      jObject.TrySetSimpleMember<System.String>(_json_property_relatedMapMemberURI, ref _relatedMapMemberURI);
		}

    /// <summary>
    /// Initializes a new instance of the <see cref="CIMDatabaseRelateInfo"/> class from a JSON string.
    /// </summary>
    /// <param name="json">A JSON string.</param>
    /// <param name="settings">Optional deserialization settings.</param>
    /// <returns>A new instance of <see cref="CIMDatabaseRelateInfo"/>.</returns>
    public static CIMDatabaseRelateInfo FromJson(string json, JsonDeserializationSettings settings = null) =>
      JsonUtils.FromJson<CIMDatabaseRelateInfo>(json, settings);

    /// <summary>
    /// Serializes this instance of CIMDatabaseRelateInfo to a JSON string
    /// </summary>
    /// <param name="settings">Optional serialization settings.</param>
    /// <returns>A JSON string.</returns>
    public override string ToJson(JsonSerializationSettings settings = null) =>
      JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Clones this CIMDatabaseRelateInfo instance.
    /// </summary>
    /// <returns>A clone of this CIMDatabaseRelateInfo instance.</returns>
		public CIMDatabaseRelateInfo Clone() => ProJsonUtils.Clone(this);
		#endregion

		#region BinaryCoding
		/// <summary>
		/// Identifies this type in the binary stream and must stay fixed, or earlier streams will
		/// no longer map to this class.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0x3AEFE00D, 0xB53E, 0x43D0, 0x80, 0x83, 0xB4, 0x52, 0xD2, 0xFA, 0xC4, 0x69);

		/// <summary>
		/// Fields are read in exactly the order Serialize writes them; reordering either side
		/// breaks every stored stream.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _relationshipClassName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _serviceRelateID = reader.ReadInt32();
      _relatedMapMemberURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

    /// <summary>
    /// Only the outermost call writes its CLSID; the base is told not to, so one object carries one
    /// identifier.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      // Strings are prefixed by character count, and the reader must use the same size type.
      BinaryUtil.WriteString(_relationshipClassName, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_serviceRelateID);
      BinaryUtil.WriteString(_relatedMapMemberURI, writer, BinaryUtil.StringSizeType.CharacterCount);
		}
		#endregion

	}
}
