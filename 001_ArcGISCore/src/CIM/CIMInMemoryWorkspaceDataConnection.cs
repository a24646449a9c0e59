/*
 * Stores one path string as a data connection and converts it to and from XML, JSON and a binary
 * stream. Every reader and writer delegates the inherited members to the base class before
 * handling this string. The binary writer can put the class CLSID in front of the data, and its
 * base call is told not to, so at most one GUID precedes the fields. The binary reader then
 * expects the base data followed by a character-counted string.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
 public class CIMInMemoryWorkspaceDataConnection : CIMDataConnection
 {
  #region Constructor  
  #endregion Constructor

  #region Private Constants
  private const string _xml_element_BinaryReferencePath = "BinaryReferencePath";
  private const string _json_property_binaryReferencePath = "binaryReferencePath";
  #endregion Private Constants

  #region Fields
  /// <summary>
  /// Null until it is set through the property or filled by one of the deserializers.
  /// </summary>
  private string _binaryReferencePath = null;
  #endregion Fields

  #region Public Properties

        internal new static Guid CLSID { get; } = new Guid(2623441278, 64485, 16875, 180, 15, 103, 86, 157, 5, 11, 124);

        public string BinaryReferencePath
  {
   get
   {
    return this._binaryReferencePath;
   }

   set
   {
    this._binaryReferencePath = value;
    // The notice uses the XML element name "BinaryReferencePath" as the property name.
    RaisePropertyChanged(_xml_element_BinaryReferencePath);
   }
  }
  #endregion Public Properties

  #region Public Methods

  protected override bool ReadXmlElement(System.Xml.XmlReader reader)
  {
   // Inherited elements are tried on the base first, and a match there ends the call before this
   // class compares names.
   if (base.ReadXmlElement(reader))
    return true;

   if (reader.Name == _xml_element_BinaryReferencePath)
   {
    this._binaryReferencePath = reader.ReadBasicElement<string>();
    return true;
   }
   // False means the current element belongs to neither this class nor its base, leaving the
   // caller to decide what to do with it.
   return false;
  }

  protected override void WriteXmlElements(System.Xml.XmlWriter writer)
  {
   base.WriteXmlElements(writer);
   // The base elements are written before this one, which is the same order the reader sees them
   // in.
   writer.WriteElement(_xml_element_BinaryReferencePath, this._binaryReferencePath);
  }
  #endregion Public Methods

  #region Constructors
  #endregion Constructors

  #region Internal members

  /// <summary>
  /// default constructor
  /// </summary>
  public CIMInMemoryWorkspaceDataConnection() : base()
  {
  }

  //Serialize
  internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
  {
   base.Serialize(jObject, settings);

   jObject.AddValueProperty(_json_property_binaryReferencePath, _binaryReferencePath, true);

  }

  //Deserialize
  internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
  {
   base.Deserialize(jObject, settings);

   // The helper receives the field by reference and assigns it directly.
   jObject.TrySetSimpleMember(_json_property_binaryReferencePath, ref _binaryReferencePath);

  }

  public static CIMInMemoryWorkspaceDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
  {
   return JsonUtils.FromJson<CIMInMemoryWorkspaceDataConnection>(json, settings);
  }

  public override string ToJson(JsonSerializationSettings settings = null)
  {
   return JsonUtils.ToJson(this, settings);
  }

  public CIMInMemoryWorkspaceDataConnection Clone()
  {
   // Cloning goes through the JSON helper, so whatever the JSON methods leave out is also missing
   // from the copy.
   return ProJsonUtils.Clone<CIMInMemoryWorkspaceDataConnection>(this);
  }

  #region de/serialization
  internal override void Deserialize(BinaryReader reader)
  {
   base.Deserialize(reader);

   // Binary data is positional: this string must be read right after the base members, just as
   // Serialize writes it.
   this._binaryReferencePath = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
  }

  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
  {
   if (writeCLSID)
   {
    // The CLSID comes first in the stream, but only when writeCLSID is true.
    BinaryUtil.WriteGuid(CLSID, writer);
   }

   // False keeps the base from writing a second GUID inside this object's data.
   base.Serialize(writer, false);

   // The size marker is a character count, and the reader above must use the same StringSizeType
   // to get the string back.
   BinaryUtil.WriteString(this._binaryReferencePath, writer, BinaryUtil.StringSizeType.CharacterCount);
  }
  #endregion de/serialization

  #endregion Internal members
 }
}
