/*
 * Holds one link chart relationship and moves it between XML, JSON and a binary stream. Its fields
 * are an id, a name, the ids and backing fields of the source and target entities, nested drawing
 * and labeling objects, an expanded flag, a key type and three more string fields. Each public
 * setter stores its value and raises a property-changed notification keyed by that field's XML
 * element name, while every read path writes the private fields directly. All three formats let
 * the base CIMObject handle its own part first and then visit these fields in a fixed order, and
 * the binary pair depends on that order matching exactly.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{

	#region CIMLinkChartRelationship

    
    // Warning: Don't change this class as changes will be lost when regenerated.
    [DataContract]
    public partial class CIMLinkChartRelationship : CIMObject
    {
        /// <summary>
        /// Initializes the new instance.
        /// </summary>
        public CIMLinkChartRelationship()
        {
        }

        /// <summary>
        /// Type tag that Serialize writes ahead of the binary payload when writeCLSID is true; it
        /// is static and hidden with new, so this class writes its own tag rather than the base's.
        /// </summary>
        internal new static Guid CLSID { get; } = new Guid("77f4e757-5854-4c97-80eb-c85b8a00008d");


        #region _xml_elements
        /// <summary>
        /// XML element names, also passed to RaisePropertyChanged, so changing one alters both the
        /// XML tag read and written and the name that change listeners receive.
        /// </summary>
        private const string _xml_element_ID = @"ID";
        private const string _xml_element_Name = @"Name";
        private const string _xml_element_SourceEntityId = @"SourceEntityId";
        private const string _xml_element_SourceEntityBackingField = @"SourceEntityBackingField";
        private const string _xml_element_TargetEntityId = @"TargetEntityId";
        private const string _xml_element_TargetEntityBackingField = @"TargetEntityBackingField";
        private const string _xml_element_DrawingInfo = @"DrawingInfo";
        private const string _xml_element_LabelingInfo = @"LabelingInfo";
        private const string _xml_element_Expanded = @"Expanded";
        private const string _xml_element_KeyType = @"KeyType";
        private const string _xml_element_MapMemberURI = @"MapMemberURI";
        private const string _xml_element_SourceEntityKeyField = @"SourceEntityKeyField";
        private const string _xml_element_TargetEntityKeyField = @"TargetEntityKeyField";
        #endregion
	    
        #region properties
        /// <summary>
        /// Every string field starts as null, and the two nested objects below also start as null;
        /// nothing in this class fills them in, so each serializer is handed null values whenever a
        /// field was never set.
        /// </summary>
        private string _iD = default(string);
        /// <summary>
        /// The unique id of the link.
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
                // Raised on every assignment, even when the new value equals the old one, because
                // the setter does not compare before notifying.
                RaisePropertyChanged(_xml_element_ID);
            }
        }
        private string _name = default(string);
        /// <summary>
        /// The materialized name of the relationship class that defines this relationship like CostRelationship.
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
        private string _sourceEntityId = default(string);
        /// <summary>
        /// The id of the source entity of the link.
        /// </summary>
        public string SourceEntityId
        {
            get
            {
                return _sourceEntityId;
            }
            set
            {
                _sourceEntityId = value;
                RaisePropertyChanged(_xml_element_SourceEntityId);
            }
        }
        private string _sourceEntityBackingField = default(string);
        /// <summary>
        /// Backing field for the source entity.
        /// </summary>
        public string SourceEntityBackingField
        {
            get
            {
                return _sourceEntityBackingField;
            }
            set
            {
                _sourceEntityBackingField = value;
                RaisePropertyChanged(_xml_element_SourceEntityBackingField);
            }
        }
        private string _targetEntityId = default(string);
        /// <summary>
        /// The id of the target entity of the links source entity id.
        /// </summary>
        public string TargetEntityId
        {
            get
            {
                return _targetEntityId;
            }
            set
            {
                _targetEntityId = value;
                RaisePropertyChanged(_xml_element_TargetEntityId);
            }
        }
        private string _targetEntityBackingField = default(string);
        /// <summary>
        /// Backing field for the target entity.
        /// </summary>
        public string TargetEntityBackingField
        {
            get
            {
                return _targetEntityBackingField;
            }
            set
            {
                _targetEntityBackingField = value;
                RaisePropertyChanged(_xml_element_TargetEntityBackingField);
            }
        }
        /// <summary>
        /// The getter hands back the stored reference itself, so changes made through it are not
        /// announced by this class; only replacing the whole object goes through
        /// RaisePropertyChanged.
        /// </summary>
        private CIMLinkChartLinkDrawingInfo _drawingInfo = default(CIMLinkChartLinkDrawingInfo);
        /// <summary>
        /// Drawing info for this link.
        /// </summary>
        public CIMLinkChartLinkDrawingInfo DrawingInfo
        {
            get
            {
                return _drawingInfo;
            }
            set
            {
                _drawingInfo = value;
                RaisePropertyChanged(_xml_element_DrawingInfo);
            }
        }
        private CIMLinkChartLinkLabelingInfo _labelingInfo = default(CIMLinkChartLinkLabelingInfo);
        /// <summary>
        /// Labeling info for this link.
        /// </summary>
        public CIMLinkChartLinkLabelingInfo LabelingInfo
        {
            get
            {
                return _labelingInfo;
            }
            set
            {
                _labelingInfo = value;
                RaisePropertyChanged(_xml_element_LabelingInfo);
            }
        }
        /// <summary>
        /// Defaults to false; JSON writes it through the overload that takes an explicit false and
        /// the settings, and binary stores it through the variant-bool helper rather than a plain
        /// byte.
        /// </summary>
        private bool _expanded = default(bool);
        /// <summary>
        /// When true, the link chart renderer expands the connecting entity underneath the individual parent entities, when those are stacked together.
        /// </summary>
        public bool Expanded
        {
            get
            {
                return _expanded;
            }
            set
            {
                _expanded = value;
                RaisePropertyChanged(_xml_element_Expanded);
            }
        }
        /// <summary>
        /// The default of an enum is whichever member has the underlying value 0. JSON stores the
        /// member name and binary stores its Int32 value, so renaming a member breaks saved JSON
        /// and renumbering one breaks saved binary.
        /// </summary>
        private LinkChartRelationshipKeyType _keyType = default(LinkChartRelationshipKeyType);
        /// <summary>
        /// Indicates whether the source and target entities are related by a node (Bio node or a composite) using membership node definition id and member type id or by a key within the entities. 
        /// Deprecated at ArcGIS Pro 3.1. The node.NodeDefinitionId and ConstituentNode[0].GraphEntity.TypeID will be used for Node type of link.
        /// </summary>
        public LinkChartRelationshipKeyType KeyType
        {
            get
            {
                return _keyType;
            }
            set
            {
                _keyType = value;
                RaisePropertyChanged(_xml_element_KeyType);
            }
        }
        /// <summary>
        /// This and the two key-field strings after it are still read and written in all three
        /// formats like the other fields, so removing one shifts the binary layout of everything
        /// after it.
        /// </summary>
        private string _mapMemberURI = default(string);
        /// <summary>
        /// Deprecated at ArcGIS Pro 3.1. The node.NodeDefinitionId and ConstituentNode[0].MemberTypeID will be used as MapMemberURI of link.
        /// </summary>
        public string MapMemberURI
        {
            get
            {
                return _mapMemberURI;
            }
            set
            {
                _mapMemberURI = value;
                RaisePropertyChanged(_xml_element_MapMemberURI);
            }
        }
        private string _sourceEntityKeyField = default(string);
        /// <summary>
        /// Deprecated at ArcGIS Pro 3.1. The node.NodeDefinitionId and ConstituentNode[SourceNodeIndex].MemberTypeID will be used as Source KeyField.
        /// </summary>
        public string SourceEntityKeyField
        {
            get
            {
                return _sourceEntityKeyField;
            }
            set
            {
                _sourceEntityKeyField = value;
                RaisePropertyChanged(_xml_element_SourceEntityKeyField);
            }
        }
        private string _targetEntityKeyField = default(string);
        /// <summary>
        /// Deprecated at ArcGIS Pro 3.1. The node.NodeDefinitionId and ConstituentNode[TargetNodeIndex].MemberTypeID will be used as Target KeyField.
        /// </summary>
        public string TargetEntityKeyField
        {
            get
            {
                return _targetEntityKeyField;
            }
            set
            {
                _targetEntityKeyField = value;
                RaisePropertyChanged(_xml_element_TargetEntityKeyField);
            }
        }
        #endregion

        #region Overrides

        #region xml serialization
        /// <summary>
        /// Reads the XML elements onto the CIM properties.
        /// </summary>
        /// <param name="reader">The XML stream.</param>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // The base class gets the first look at each element, so a name here that matched a
            // base element would be consumed by the base and never reach these checks.
            if (base.ReadXmlElement(reader))
                return true;
            // Matching uses exact, case-sensitive string equality on reader.Name, so the order of
            // elements in the XML does not matter. Fields are assigned directly instead of through
            // the properties, so reading XML raises no property-changed notifications.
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
            if (reader.Name == _xml_element_SourceEntityId)
            {
                _sourceEntityId = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_SourceEntityBackingField)
            {
                _sourceEntityBackingField = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_TargetEntityId)
            {
                _targetEntityId = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_TargetEntityBackingField)
            {
                _targetEntityBackingField = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_DrawingInfo)
            {
                // Nested objects are read through ReadCIMElement with the concrete type given,
                // unlike the scalar ReadBasicElement calls around it.
                _drawingInfo = reader.ReadCIMElement<CIMLinkChartLinkDrawingInfo>();
                return true;
            }
            if (reader.Name == _xml_element_LabelingInfo)
            {
                _labelingInfo = reader.ReadCIMElement<CIMLinkChartLinkLabelingInfo>();
                return true;
            }
            if (reader.Name == _xml_element_Expanded)
            {
                _expanded = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_KeyType)
            {
                _keyType = reader.ReadBasicElement<LinkChartRelationshipKeyType>();
                return true;
            }
            if (reader.Name == _xml_element_MapMemberURI)
            {
                _mapMemberURI = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_SourceEntityKeyField)
            {
                _sourceEntityKeyField = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_TargetEntityKeyField)
            {
                _targetEntityKeyField = reader.ReadBasicElement<string>();
                return true;
            }
            // False tells the caller that this element belongs to neither this class nor its base,
            // leaving the caller to decide what to do with it.
            return false;
        }

        /// <summary>
        /// Writes the objects attributes and elements to the given XML stream.
        /// </summary>
        /// <param name="writer">The XML stream.</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            // Base elements come first, then this class's in declaration order; the reader above
            // matches by name, so the output order can change without breaking reading.
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_ID, _iD, false);
            writer.WriteElement(_xml_element_Name, _name, false);
            writer.WriteElement(_xml_element_SourceEntityId, _sourceEntityId, false);
            writer.WriteElement(_xml_element_SourceEntityBackingField, _sourceEntityBackingField, false);
            writer.WriteElement(_xml_element_TargetEntityId, _targetEntityId, false);
            writer.WriteElement(_xml_element_TargetEntityBackingField, _targetEntityBackingField, false);
            writer.WriteElement(_xml_element_DrawingInfo, _drawingInfo, false);
            writer.WriteElement(_xml_element_LabelingInfo, _labelingInfo, false);
            writer.WriteElement(_xml_element_Expanded, _expanded, false);
            writer.WriteElement(_xml_element_KeyType, _keyType, false);
            writer.WriteElement(_xml_element_MapMemberURI, _mapMemberURI, false);
            writer.WriteElement(_xml_element_SourceEntityKeyField, _sourceEntityKeyField, false);
            writer.WriteElement(_xml_element_TargetEntityKeyField, _targetEntityKeyField, false);

        }
        #endregion

        #region json serialization
        /// <summary>
        /// JSON key names, keyed to the same constants on write and read. The id key is spelled iD,
        /// with a lower i and an upper D, not a plain camel-case id.
        /// </summary>
        private const string _json_property_iD = "iD"; //Serialized name of the 'ID' property
        private const string _json_property_name = "name"; //Serialized name of the 'Name' property
        private const string _json_property_sourceEntityId = "sourceEntityId"; //Serialized name of the 'SourceEntityId' property
        private const string _json_property_sourceEntityBackingField = "sourceEntityBackingField"; //Serialized name of the 'SourceEntityBackingField' property
        private const string _json_property_targetEntityId = "targetEntityId"; //Serialized name of the 'TargetEntityId' property
        private const string _json_property_targetEntityBackingField = "targetEntityBackingField"; //Serialized name of the 'TargetEntityBackingField' property
        private const string _json_property_drawingInfo = "drawingInfo"; //Serialized name of the 'DrawingInfo' property
        private const string _json_property_labelingInfo = "labelingInfo"; //Serialized name of the 'LabelingInfo' property
        private const string _json_property_expanded = "expanded"; //Serialized name of the 'Expanded' property
        private const string _json_property_keyType = "keyType"; //Serialized name of the 'KeyType' property
        private const string _json_property_mapMemberURI = "mapMemberURI"; //Serialized name of the 'MapMemberURI' property
        private const string _json_property_sourceEntityKeyField = "sourceEntityKeyField"; //Serialized name of the 'SourceEntityKeyField' property
        private const string _json_property_targetEntityKeyField = "targetEntityKeyField"; //Serialized name of the 'TargetEntityKeyField' property

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // String members pass true as the third argument, while the bool below uses the
            // overload that takes false together with settings.
            jObject.AddValueProperty(_json_property_iD, _iD, true);
            jObject.AddValueProperty(_json_property_name, _name, true);
            jObject.AddValueProperty(_json_property_sourceEntityId, _sourceEntityId, true);
            jObject.AddValueProperty(_json_property_sourceEntityBackingField, _sourceEntityBackingField, true);
            jObject.AddValueProperty(_json_property_targetEntityId, _targetEntityId, true);
            jObject.AddValueProperty(_json_property_targetEntityBackingField, _targetEntityBackingField, true);
            // Nested objects are written through AddCIMObjectProperty with the caller's settings,
            // so the same options reach their own serialization.
            jObject.AddCIMObjectProperty(_json_property_drawingInfo, _drawingInfo, settings);
            jObject.AddCIMObjectProperty(_json_property_labelingInfo, _labelingInfo, settings);
            jObject.AddValueProperty(_json_property_expanded, _expanded, false, settings);
            // The enum is stored as its member name through a direct index assignment, so this key
            // is set on every serialization no matter what the settings say.
            jObject[_json_property_keyType] = _keyType.ToString();
            jObject.AddValueProperty(_json_property_mapMemberURI, _mapMemberURI, true);
            jObject.AddValueProperty(_json_property_sourceEntityKeyField, _sourceEntityKeyField, true);
            jObject.AddValueProperty(_json_property_targetEntityKeyField, _targetEntityKeyField, true);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            // Each TrySet call takes the field by ref and is keyed by the same constant used when
            // writing, so a document written by Serialize reads back into the same fields.
            // Assignment bypasses the setters, so no change notifications fire.
            jObject.TrySetSimpleMember<string>(_json_property_iD, ref _iD);
            jObject.TrySetSimpleMember<string>(_json_property_name, ref _name);
            jObject.TrySetSimpleMember<string>(_json_property_sourceEntityId, ref _sourceEntityId);
            jObject.TrySetSimpleMember<string>(_json_property_sourceEntityBackingField, ref _sourceEntityBackingField);
            jObject.TrySetSimpleMember<string>(_json_property_targetEntityId, ref _targetEntityId);
            jObject.TrySetSimpleMember<string>(_json_property_targetEntityBackingField, ref _targetEntityBackingField);
            jObject.TrySetCIMObjectMember<CIMLinkChartLinkDrawingInfo>(_json_property_drawingInfo, ref _drawingInfo, settings);
            jObject.TrySetCIMObjectMember<CIMLinkChartLinkLabelingInfo>(_json_property_labelingInfo, ref _labelingInfo, settings);
            jObject.TrySetSimpleMember<bool>(_json_property_expanded, ref _expanded);
            // The enum is read back by name through TrySetEnumMember, the counterpart of the
            // ToString call in Serialize.
            jObject.TrySetEnumMember<LinkChartRelationshipKeyType>(_json_property_keyType, ref _keyType);
            jObject.TrySetSimpleMember<string>(_json_property_mapMemberURI, ref _mapMemberURI);
            jObject.TrySetSimpleMember<string>(_json_property_sourceEntityKeyField, ref _sourceEntityKeyField);
            jObject.TrySetSimpleMember<string>(_json_property_targetEntityKeyField, ref _targetEntityKeyField);
        }
        /// <summary>
        /// Converts from the Json string to the object
        /// </summary>
        public static new CIMLinkChartRelationship FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // Static and marked new so that calling it on this class returns this concrete type
            // rather than the base type's result.
            return JsonUtils.FromJson<CIMLinkChartRelationship>(json, settings);
        }

        /// <summary>
        /// Converts the CIMLinkChartRelationship to Json
        /// </summary>
        /// <returns>a Json string of this object</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
        {
            // Settings are passed straight through to JsonUtils, and null is the default when none
            // are given.
            return JsonUtils.ToJson(this, settings);
        }
		
		/// <summary>
        /// Creates a deep copy of the CIMLinkChartRelationship
        /// </summary>
        /// <returns>a clone of this CIMLinkChartRelationship</returns>
		public new CIMLinkChartRelationship Clone()
        {
	    // Returns the concrete type and hides the base Clone with new; a caller holding the object
	    // typed as CIMObject reaches the base Clone instead, because hiding is resolved by the
	    // static type.
	    return ProJsonUtils.Clone<CIMLinkChartRelationship>(this);
		}
        #endregion



        #region binary serialization
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            // No GUID is read here, even though the matching Serialize writes the CLSID first, so
            // the caller must already have consumed that tag and chosen this type. Reads must
            // follow exactly the order Serialize writes, because the stream carries no field
            // names.
            base.Deserialize(reader);
            _iD = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _sourceEntityId = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _sourceEntityBackingField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _targetEntityId = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _targetEntityBackingField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // The as cast yields null instead of throwing when the stored object is of some other
            // type, so a mismatched payload leaves the nested field empty.
            _drawingInfo = BinaryUtil.ReadCIMObject(reader) as CIMLinkChartLinkDrawingInfo;
            _labelingInfo = BinaryUtil.ReadCIMObject(reader) as CIMLinkChartLinkLabelingInfo;
            _expanded = BinaryUtil.ReadVariantBool(reader, true);
            // The raw Int32 is cast straight to the enum; a number with no matching member is
            // still accepted and kept as that number.
            _keyType = (LinkChartRelationshipKeyType)reader.ReadInt32();
            _mapMemberURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _sourceEntityKeyField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _targetEntityKeyField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes a tag: base is called with false, so each object
            // carries exactly one CLSID, this class's, and never the base's as well.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);
            // Strings use the CharacterCount size type here and in Deserialize; the two must
            // agree, or every field after the first string is read at the wrong offset.
            BinaryUtil.WriteString(_iD, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_sourceEntityId, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_sourceEntityBackingField, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_targetEntityId, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_targetEntityBackingField, writer, BinaryUtil.StringSizeType.CharacterCount);
            // Nested objects are written through WriteCIMObject, the counterpart of the
            // ReadCIMObject calls in Deserialize.
            BinaryUtil.WriteCIMObject(_drawingInfo, writer);
            BinaryUtil.WriteCIMObject(_labelingInfo, writer);
            BinaryUtil.WriteVariantBool(_expanded, writer);
            // Convert.ToInt32 stores the enum's numeric value, matching the ReadInt32 and cast in
            // Deserialize.
            writer.Write(Convert.ToInt32(_keyType));
            BinaryUtil.WriteString(_mapMemberURI, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_sourceEntityKeyField, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_targetEntityKeyField, writer, BinaryUtil.StringSizeType.CharacterCount);
        }
        #endregion

        #endregion

    }

	#endregion

}
