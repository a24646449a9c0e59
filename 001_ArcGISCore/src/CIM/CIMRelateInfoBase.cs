using System;
using System.Linq;
using System.Xml;

using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;


namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Abstract class providing data members common to both <see cref="CIMRelQueryTableInfo"/>
  /// and <see cref="CIMRelDataConnection"/> instances.
  /// </summary>
  public abstract class CIMRelateInfoBase : CIMObject
  {
      /// <summary>
      /// The XML element names and JSON property names below are the stored keys. Renaming one
      /// stops documents saved earlier from loading that value.
      /// </summary>
      private const string _xml_element_DataConnection = "DataConnection";
      private const string _xml_element_ForeignKey = "ForeignKey";
      private const string _xml_element_PrimaryKey = "PrimaryKey";
      private const string _xml_element_Cardinality = "Cardinality";
      private const string _xml_element_Name = "Name";
      private const string _xml_element_ServiceRelateID = "ServiceRelateID";
      private const string _xml_element_RelatedMapMemberURI = "RelatedMapMemberURI";

      private const string _json_property_dataConnection = "dataConnection";
      private const string _json_property_foreignKey = "foreignKey";
      private const string _json_property_primaryKey = "primaryKey";
      private const string _json_property_cardinality = "cardinality";
      private const string _json_property_name = "name";
      private const string _json_property_serviceRelateID = "serviceRelateID";
      private const string _json_property_relatedMapMemberURI = "relatedMapMemberURI";

      /// <summary>
      /// Initializes a new instance of the <see cref="CIMRelateInfoBase"/> class.
      /// </summary>
    protected CIMRelateInfoBase()
    {  }

      /// <summary>
      /// Use <see cref="DataConnection" /> to specify the connection information for the table.
      ///  Owned by parent <see cref="CIMRelQueryTableDataConnection"/>.
      /// </summary>
      public CIMDataConnection DataConnection
      {
          get => _dataConnection;
          set
          {
              // Every setter stores the value and then raises PropertyChanged. The name it passes
              // is the XML element name, which here is the same as the property name.
              _dataConnection = value;
              RaisePropertyChanged(_xml_element_DataConnection);
          }
      }

      /// <summary>
      /// The foreign key is the field on the origin table that references a unique field (usually an id) on the related table.
      /// This is the field that will be appended to the WHERE clause when the related table is queried.
      /// </summary>
      public string ForeignKey
      {
          get => _foreignKey;
          set
          {
              _foreignKey = value;
              RaisePropertyChanged(_xml_element_ForeignKey);
          }
      }

      /// <summary>
      /// The primary key is the field on the related table that is paired (vai the foreign key) with the relate.
      /// This is the field that will be appended to the WHERE clause when the origin table is queried.
      /// </summary>
      public string PrimaryKey
      {
          get => _primaryKey;
          set
          {
              _primaryKey = value;
              RaisePropertyChanged(_xml_element_PrimaryKey);
          }
      }
    
      /// <summary>
      /// Use <see cref="Cardinality" /> to specify the cardinality of the relationship
      /// (<see cref="esriRelCardinality.esriRelCardinalityOneToOne" />,
      /// <see cref="esriRelCardinality.esriRelCardinalityOneToMany" />, or
      /// <see cref="esriRelCardinality.esriRelCardinalityManyToMany" />).
      /// </summary>
      public esriRelCardinality Cardinality
      {
          get => _cardinality;
          set
          {
              _cardinality = value;
              RaisePropertyChanged(_xml_element_Cardinality);
          }
      }

      /// <summary>
      /// An optional <see cref="Name" /> that users may provide for the relate.
      /// Owned by parent <see cref="CIMRelQueryTableInfo"/>.
      /// </summary>
      public string Name
      {
          get => _name;
          set
          {
              _name = value;
              RaisePropertyChanged(_xml_element_Name);
          }
      }

      /// <summary>
      /// For relates originating from a Query Layer in a SDE Database, this is the relate ID 
      /// (RelID) on that same database (within THE DEX_TABLE that defines the Relates).
      /// 
      /// This RelId is non-zero when the Relate was derived from a Query Layer that 
      /// defines two  spatial tables that are related.
      /// OtherWize, for a relate derived from a  non-spatial attribute tables, this  field will be zero.
      /// </summary>
      public int ServiceRelateID
      {
          get => _serviceRelateID;
          set
          {
              _serviceRelateID = value;
              RaisePropertyChanged(_xml_element_ServiceRelateID);
          }
      }

      /// <summary>
      /// When RelatedMapMemberURI is non-NULL, the related table originates from a Map in a different package.  
      /// This same property for a <see cref="CIMMapTable" />, which must also be non-NULL,
      /// provides the CIM reference to the Map that contains the related table.
      ///
      /// When RelatedMapMemberURI is NULL, then the relates originates from the same
      /// package that contains the map.  This will will be the case for the foreign keys
      /// members of relationship classes and attributed relationships  defined in the 
      /// the same geodatabases.  When this is the case RelatedMapMemberURI will be NULL, 
      /// but the <see cref="CIMRelateInfo.DataConnection" /> will be non-NULL and 
      /// provide the references to the actual table in the related Geodatabases.
      /// </summary>            
      public string RelatedMapMemberURI
      {
          get => _relatedMapMemberURI;
          set
          {
              _relatedMapMemberURI = value;
              RaisePropertyChanged(_xml_element_RelatedMapMemberURI);
          }
      }

      /// <summary>
      /// Gives the base class the first chance at each element. Returning false lets the caller
      /// deal with element names this class does not know. Fields are assigned directly, so loading
      /// raises no PropertyChanged events.
      /// </summary>
      protected override bool ReadXmlElement(XmlReader reader)
      {
          if (base.ReadXmlElement(reader))
              return true;

          if (reader.Name == _xml_element_DataConnection)
          {
              _dataConnection = XmlReaderExtensions.ReadCIMElement<CIMDataConnection>(reader);
              return true;
          }

          if (reader.Name == _xml_element_ForeignKey)
          {
              _foreignKey = XmlReaderExtensions.ReadBasicElement<string>(reader);
              return true;
          }

          if (reader.Name == _xml_element_PrimaryKey)
          {
              _primaryKey = XmlReaderExtensions.ReadBasicElement<string>(reader);
              return true;
          }

          if (reader.Name == _xml_element_Cardinality)
          {
              _cardinality = XmlReaderExtensions.ReadBasicElement<esriRelCardinality>(reader);
              return true;
          }

          if (reader.Name == _xml_element_Name)
          {
              _name = XmlReaderExtensions.ReadBasicElement<string>(reader);
              return true;
          }

          if (reader.Name == _xml_element_ServiceRelateID)
          {
              _serviceRelateID = XmlReaderExtensions.ReadBasicElement<int>(reader);
              return true;
          }

          if (reader.Name == _xml_element_RelatedMapMemberURI)
          {
              _relatedMapMemberURI = XmlReaderExtensions.ReadBasicElement<string>(reader);
              return true;
          }

          return false;
      }

      /// <summary>
      /// Writes the base elements first, then this class's elements in a fixed order.
      /// ReadXmlElement matches elements by name, so it does not depend on this order.
      /// </summary>
      protected override void WriteXmlElements(XmlWriter writer)
      {
          base.WriteXmlElements(writer);
          XmlWriterExtensions.WriteElement(writer, _xml_element_DataConnection, _dataConnection);
          XmlWriterExtensions.WriteElement(writer, _xml_element_ForeignKey, _foreignKey);
          XmlWriterExtensions.WriteElement(writer, _xml_element_PrimaryKey, _primaryKey);
          XmlWriterExtensions.WriteElement(writer, _xml_element_Cardinality, _cardinality);
          XmlWriterExtensions.WriteElement(writer, _xml_element_Name, _name);
          XmlWriterExtensions.WriteElement(writer, _xml_element_ServiceRelateID, _serviceRelateID);
          XmlWriterExtensions.WriteElement(writer, _xml_element_RelatedMapMemberURI, _relatedMapMemberURI);
      }

      internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
      {
          base.Serialize(jObject, settings);
          jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
          jObject.AddValueProperty(_json_property_foreignKey, _foreignKey);
          jObject.AddValueProperty(_json_property_primaryKey, _primaryKey);
          // Cardinality is written as the enum member name, not its number. TrySetEnumMember in
          // Deserialize reads it back by that name.
          jObject[_json_property_cardinality] = _cardinality.ToString();
          jObject.AddValueProperty(_json_property_name, _name);
          // -1 is passed as the default value for this property, matching the initial value of
          // _serviceRelateID.
          jObject.AddValueProperty(_json_property_serviceRelateID, _serviceRelateID, -1, settings);
          jObject.AddValueProperty(_json_property_relatedMapMemberURI, _relatedMapMemberURI);
      }

      /// <summary>
      /// Each member is read with a TrySet call. Only the properties named in the constants above
      /// are read here; the base class reads its own members first.
      /// </summary>
      internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
      {
          base.Deserialize(jObject, settings);                    
          jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
          jObject.TrySetSimpleMember(_json_property_foreignKey, ref _foreignKey);
          jObject.TrySetSimpleMember(_json_property_primaryKey, ref _primaryKey);
          jObject.TrySetEnumMember(_json_property_cardinality, ref _cardinality);
          jObject.TrySetSimpleMember(_json_property_name, ref _name);
          jObject.TrySetSimpleMember(_json_property_serviceRelateID, ref _serviceRelateID);
          jObject.TrySetSimpleMember(_json_property_relatedMapMemberURI, ref _relatedMapMemberURI);
      }

      /// <summary>
      /// Reads the fields in the order Serialize(BinaryWriter) writes them. There are no names or
      /// markers in the stream, so a mismatch in order or width shifts every later field.
      /// </summary>
      internal override void Deserialize(System.IO.BinaryReader reader)
      {
          base.Deserialize(reader);
          // The "as" cast leaves _dataConnection null when the stored object is not a
          // CIMDataConnection, instead of throwing.
          _dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection; 
          _foreignKey = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
          _primaryKey = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
          // Cardinality is stored as its native integer value and mapped back to the managed enum.
          // This must stay the reverse of the translation in Serialize(BinaryWriter).
          _cardinality = (esriRelCardinality)BinaryUtil.TranslateNativeEnumValue(reader.ReadInt32(), typeof(esriRelCardinality));
          _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
          // Read as a plain four-byte integer with no translation, matching
          // writer.Write(_serviceRelateID).
          _serviceRelateID = reader.ReadInt32();            
          _relatedMapMemberURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);               	
      }

	  internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
      {
          // The binary layout is positional: base members first, then these seven fields in
          // exactly this order. Deserialize(BinaryReader) reads them back in the same order, so
          // any field added, removed or reordered here must be changed in both methods at once.
          // The base part is always written with writeCLSID set to false, whatever value this call
          // received.
          base.Serialize(writer, false);        
          BinaryUtil.WriteCIMObject(_dataConnection, writer);
          BinaryUtil.WriteString(_foreignKey, writer, BinaryUtil.StringSizeType.CharacterCount);
          BinaryUtil.WriteString(_primaryKey, writer, BinaryUtil.StringSizeType.CharacterCount);
          // The managed enum value is translated to its native integer before it is written as
          // four bytes.
          writer.Write(BinaryUtil.TranslateManagedEnumValue(Convert.ToInt32(_cardinality), typeof( esriRelCardinality)));
          BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount); 
          writer.Write(_serviceRelateID);
          BinaryUtil.WriteString(_relatedMapMemberURI, writer, BinaryUtil.StringSizeType.CharacterCount);            	
      }


      /// <summary>
      /// A new instance starts as many-to-many until a value is set or loaded.
      /// </summary>
      private esriRelCardinality _cardinality = esriRelCardinality.esriRelCardinalityManyToMany;
      private string _foreignKey;
      private string _primaryKey;
      private string _name;
      /// <summary>
      /// -1 is the starting value, distinct from the zero described for relates built from
      /// non-spatial attribute tables.
      /// </summary>
      private int _serviceRelateID = -1;
      private string _relatedMapMemberURI;
      private CIMDataConnection _dataConnection;

  }
}
