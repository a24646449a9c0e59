/*
 * Holds a single dataset string as a data connection and moves it between the object and XML, JSON
 * and a binary stream. Each read and write method handles the inherited members through the base
 * class first and then adds the one string. The XML, JSON and binary forms each use their own
 * element name, property name or position. Only the binary form starts with the class's own CLSID,
 * and only when the caller asks for it.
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
 public class CIMInMemoryDatasetDataConnection : CIMDataConnection
 {
  #region Constructor  
  #endregion Constructor

  #region Private Constants
  private const string _xml_element_Dataset = "Dataset";
  private const string _json_property_dataset = "dataset";
  #endregion Private Constants

  #region Fields
  /// <summary>
  /// Starts as null and keeps that value until a setter or one of the readers assigns it.
  /// </summary>
  private string _dataset = null;
  #endregion Fields

  #region Public Properties
        internal new static Guid CLSID { get; } = new Guid(2114964625, 21771, 18010, 158, 168, 28, 64, 168, 109, 208, 31);

        public string Dataset
  {
   get
   {
    return this._dataset;
   }

   set
   {
    this._dataset = value;
    // The change notice carries the XML element name, so listeners see "Dataset" rather than the
    // JSON spelling.
    RaisePropertyChanged(_xml_element_Dataset);
   }
  }
  #endregion Public Properties

  #region Public Methods

  protected override bool ReadXmlElement(System.Xml.XmlReader reader)
  {
   // The base class is asked first, so inherited elements are claimed before this class checks its
   // own name.
   if (base.ReadXmlElement(reader))
    return true;

   if (reader.Name == _xml_element_Dataset)
   {
    this._dataset = reader.ReadBasicElement<string>();
    return true;
   }
   // Returning false tells the caller that neither this class nor its base recognized the element.
   return false;
  }

  protected override void WriteXmlElements(System.Xml.XmlWriter writer)
  {
   base.WriteXmlElements(writer);
   writer.WriteElement(_xml_element_Dataset, this._dataset);
  }
  #endregion Public Methods

  #region Constructors
  #endregion Constructors

  #region Internal members

  /// <summary>
  /// default constructor
  /// </summary>
  public CIMInMemoryDatasetDataConnection() : base()
  {
  }

  //Serialize
  internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
  {
   base.Serialize(jObject, settings);

   jObject.AddValueProperty(_json_property_dataset, _dataset, true);

  }

  //Deserialize
  internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
  {
   base.Deserialize(jObject, settings);

   // The field is passed by reference so the helper can assign it in place.
   jObject.TrySetSimpleMember(_json_property_dataset, ref _dataset);

  }

  public static CIMInMemoryDatasetDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
  {
   return JsonUtils.FromJson<CIMInMemoryDatasetDataConnection>(json, settings);
  }

  public override string ToJson(JsonSerializationSettings settings = null)
  {
   return JsonUtils.ToJson(this, settings);
  }

  public CIMInMemoryDatasetDataConnection Clone()
  {
   // The copy is made through the JSON helper, so it carries exactly the members that the JSON
   // methods write and read.
   return ProJsonUtils.Clone<CIMInMemoryDatasetDataConnection>(this);
  }

  #region de/serialization
  internal override void Deserialize(BinaryReader reader)
  {
   base.Deserialize(reader);

   // The binary form has no tags, so this read must follow the base data in the same position that
   // Serialize writes it.
   this._dataset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
  }

  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
  {
   // The GUID is written only by the outermost call, which lets a reader pick the concrete type
   // before the members.
   if (writeCLSID)
   {
    BinaryUtil.WriteGuid(CLSID, writer);
   }

   // Passing false stops the base class from writing its own CLSID, so the stream holds a single
   // type GUID ahead of the members.
   base.Serialize(writer, false);

   BinaryUtil.WriteString(this._dataset, writer, BinaryUtil.StringSizeType.CharacterCount);
  }
  #endregion de/serialization

  #endregion Internal members
 }
}
