/*
 * Defines three CIM value objects for knowledge graph settings: an index over named properties, a
 * single typed property with nullability, visibility, edit, domain and default-value settings, and
 * a centrality configuration with relationship importance, cost, multiedge factor and
 * normalization. Each class keeps its state in private fields behind setters that call
 * RaisePropertyChanged with the matching XML element name. The same state moves through three
 * paths: XML element reading and writing, JSON object building and reading, and a positional
 * binary stream that Serialize can prefix with a per-class CLSID. Every path calls the base class
 * before handling the class's own members. The binary reader and writer of each class must handle
 * fields in exactly the same order, because the stream carries no member names.
 */
using System;
using System.ComponentModel;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    // Class to define a CIMKGTypeIndex object.  
    public class CIMKGTypeIndex : CIMObject
    {
        // XML member names.  These are used when serializing and deserializing XML.
        private const string _xml_element_IndexName = "IndexName";
        /// <summary>
        /// Each XML constant is also the name passed to RaisePropertyChanged, and each equals its
        /// public property's name, so renaming a constant changes both the XML element name and the
        /// name reported on change.
        /// </summary>
        private const string _xml_element_IsUnique = "IsUnique";
        private const string _xml_element_IsAscending = "IsAscending";
        private const string _xml_element_PropertyNames = "PropertyNames";

        // Json member names.  These are used when serializing and deserializing Json.
        private const string _json_property_indexName = "indexName";
        /// <summary>
        /// The JSON keys are the camel-case forms of the XML names; these strings are the keys
        /// looked up on reading, so changing one stops JSON written with the old key from being
        /// read into that field.
        /// </summary>
        private const string _json_property_isUnique = "isUnique";
        private const string _json_property_isAscending = "isAscending";
        private const string _json_property_propertyNames = "propertyNames";

        // private storage
        private string _indexName;
        /// <summary>
        /// No initializer, so both flags start false, the C# default; a new index is neither unique
        /// nor ascending until one is set or read.
        /// </summary>
        private bool _isUnique;
        private bool _isAscending;
        /// <summary>
        /// Null until assigned or read; the XML, JSON and binary writers are handed this field as
        /// it stands, including when it is null.
        /// </summary>
        private string[] _propertyNames;

        // public Properties
        public string IndexName
        {
            get { return _indexName; }
            set
            {
                _indexName = value;
                // The setter raises the notification on every assignment, even when the new value
                // equals the old one, and it does no validation.
                RaisePropertyChanged(_xml_element_IndexName);
            }
        }

        public bool IsUnique
        {
            get { return _isUnique; }
            set
            {
                _isUnique = value;
                RaisePropertyChanged(_xml_element_IsUnique);
            }
        }

        public bool IsAscending
        {
            get { return _isAscending; }
            set
            {
                _isAscending = value;
                RaisePropertyChanged(_xml_element_IsAscending);
            }
        }

        public string[] PropertyNames
        {
            get { return _propertyNames; }
            set
            {
                _propertyNames = value;
                // The setter keeps the caller's array reference, so changing that array's elements
                // later changes this object without raising any notification.
                RaisePropertyChanged(_xml_element_PropertyNames);
            }
        }

        // Xml Serialization
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets the first chance at each element; a true result means the base
            // consumed it and the checks below must not run.
            if (base.ReadXmlElement(reader))
                return true;

            // Each branch writes the field directly, not through the property, so reading XML
            // raises no property-change notifications; element names are distinct, so the order of
            // these checks does not matter.
            if (reader.Name == _xml_element_IndexName)
            {
                _indexName = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_IsUnique)
            {
                _isUnique = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_IsAscending)
            {
                _isAscending = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_PropertyNames)
            {
                _propertyNames = reader.ReadCIMSimpleArrayElement<string>();
                return true;
            }

            // False tells the caller that neither this class nor its base recognized the element,
            // leaving the caller to decide what happens to it.
            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            // Base elements are written first, then this class's in a fixed order; ReadXmlElement
            // matches by name, so reading does not depend on that order.
            base.WriteXmlElements(writer);

            writer.WriteElement<string>(_xml_element_IndexName, _indexName);
            writer.WriteElement<bool>(_xml_element_IsUnique, _isUnique);
            writer.WriteElement<bool>(_xml_element_IsAscending, _isAscending);
            // Written with WriteArrayElement and read back in ReadXmlElement with
            // ReadCIMSimpleArrayElement; the two calls must stay paired if the element type
            // changes.
            writer.WriteArrayElement<string>(_xml_element_PropertyNames, _propertyNames);
        }

        // JSON Serialization
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // The string passes true as its third argument while the two booleans pass false
            // together with settings; the booleans' JSON output therefore depends on the settings
            // given to Serialize.
            jObject.AddValueProperty(_json_property_indexName, _indexName, true);
            jObject.AddValueProperty(_json_property_isUnique, _isUnique, false, settings);
            jObject.AddValueProperty(_json_property_isAscending, _isAscending, false, settings);
            jObject.AddSimpleArrayProperty<string>(_json_property_propertyNames, _propertyNames);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // Fields are passed by ref so the helpers write straight into storage; as with XML
            // reading, the setters and their notifications are bypassed.
            jObject.TrySetSimpleMember(_json_property_indexName, ref _indexName);
            jObject.TrySetSimpleMember(_json_property_isUnique, ref _isUnique);
            jObject.TrySetSimpleMember(_json_property_isAscending, ref _isAscending);
            jObject.TrySetSimpleArrayMember(_json_property_propertyNames, ref _propertyNames);
        }

        public static CIMKGTypeIndex FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // Static entry point that passes the text and the settings, null when omitted, to
            // JsonUtils.FromJson for this type.
            return JsonUtils.FromJson<CIMKGTypeIndex>(json, settings);
        }

        public override string ToJson(JsonSerializationSettings settings = null)
        {
            // Passes this instance and the settings, possibly null, to JsonUtils.ToJson.
            return JsonUtils.ToJson(this, settings);
        }
        /// <summary>
        /// Deep clone this instance.
        /// </summary>
        /// <remarks>This performs a deep clone with Json serialization/deserialization.</remarks>
        public CIMKGTypeIndex Clone()
        {
            return ProJsonUtils.Clone<CIMKGTypeIndex>(this);
        }

        // Binary serialization for the CIM stream
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            // Base data is read first, matching Serialize, which writes base data right after the
            // optional CLSID; no GUID is read here, so the reader must already be positioned past
            // it.
            base.Deserialize(reader);
            _indexName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            // The two flags must be read in the order Serialize writes them, unique then
            // ascending; swapping either side would silently exchange their values, for example
            // turning a unique descending index into a non-unique ascending one.
            _isUnique = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
            _isAscending = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
            // ReadStringArray is the reading counterpart of WriteSimpleArray in Serialize; the
            // property names are the last item this class reads, so nothing of this class follows
            // them.
            _propertyNames = (ArcGIS.Core.Internal.CIM.BinaryUtil.ReadStringArray(reader));
        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            // The GUID goes out only when writeCLSID is true, and it then precedes all base and
            // field data.
            if (writeCLSID)
                ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

            // Passes false for the base's writeCLSID parameter, matching Deserialize, which
            // expects base data immediately with no GUID between.
            base.Serialize(writer, false);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_indexName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_isUnique, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_isAscending, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSimpleArray(_propertyNames, writer);
        }

        /// <summary>
        /// Leaves every field at its initial value: null name and array, both flags false.
        /// </summary>
        public CIMKGTypeIndex()
        {
        }

        // CLSID
        private static Guid _CLSID = new Guid(0x64734A07, 0xF76F, 0x46D2, 0xB8, 0xC1, 0x21, 0xD7, 0x7F, 0x79, 0xAB, 0x7B);
        /// <summary>
        /// Serialize writes this GUID in front of the data when asked to; the backing field is
        /// static, so one value is shared by every instance.
        /// </summary>
        internal static Guid CLSID
        {
            get { return _CLSID; }
        }
    }

    // Class to define a CIMKGTypeProperty object.  
    public class CIMKGTypeProperty : CIMObject
    {
        // XML member names.  These are used when serializing and deserializing XML.
        private const string _xml_element_PropertyName = "PropertyName";
        /// <summary>
        /// One element per field, declared in the same order that WriteXmlElements emits them.
        /// </summary>
        private const string _xml_element_PropertyType = "PropertyType";
        private const string _xml_element_AliasName = "AliasName";
        private const string _xml_element_IsNullable = "IsNullable";
        private const string _xml_element_DefaultVisibility = "DefaultVisibility";
        private const string _xml_element_Editable = "Editable";
        private const string _xml_element_DomainName = "DomainName";
        private const string _xml_element_DefaultValue = "DefaultValue";

        // Json member names.  These are used when serializing and deserializing Json.
        private const string _json_property_propertyName = "propertyName";
        private const string _json_property_propertyType = "propertyType";
        private const string _json_property_aliasName = "aliasName";
        private const string _json_property_isNullable = "isNullable";
        private const string _json_property_defaultVisibility = "defaultVisibility";
        private const string _json_property_editable = "editable";
        private const string _json_property_domainName = "domainName";
        private const string _json_property_defaultValue = "defaultValue";

        // private storage
        private string _propertyName;
        /// <summary>
        /// No initializer, so the type starts at esriFieldType's zero value.
        /// </summary>
        private esriFieldType _propertyType;
        private string _aliasName;
        /// <summary>
        /// Nullable, visible and editable all start true; XML reading changes one only when its
        /// element is present, while binary reading always overwrites all three.
        /// </summary>
        private bool _isNullable = true;
        private bool _defaultVisibility = true;
        private bool _editable = true;
        private string _domainName;
        /// <summary>
        /// Untyped: its value passes through the object overloads in XML and JSON and the variant
        /// routines in binary.
        /// </summary>
        private object _defaultValue;

        // public Properties
        public string PropertyName
        {
            get { return _propertyName; }
            set
            {
                _propertyName = value;
                RaisePropertyChanged(_xml_element_PropertyName);
            }
        }

        public esriFieldType PropertyType
        {
            get { return _propertyType; }
            set
            {
                _propertyType = value;
                RaisePropertyChanged(_xml_element_PropertyType);
            }
        }

        public string AliasName
        {
            get { return _aliasName; }
            set
            {
                _aliasName = value;
                RaisePropertyChanged(_xml_element_AliasName);
            }
        }

        public bool IsNullable
        {
            get { return _isNullable; }
            set
            {
                _isNullable = value;
                RaisePropertyChanged(_xml_element_IsNullable);
            }
        }

        public bool DefaultVisibility
        {
            get { return _defaultVisibility; }
            set
            {
                _defaultVisibility = value;
                RaisePropertyChanged(_xml_element_DefaultVisibility);
            }
        }

        public bool Editable
        {
            get { return _editable; }
            set
            {
                _editable = value;
                RaisePropertyChanged(_xml_element_Editable);
            }
        }

        public string DomainName
        {
            get { return _domainName; }
            set
            {
                _domainName = value;
                RaisePropertyChanged(_xml_element_DomainName);
            }
        }

        public object DefaultValue
        {
            get { return _defaultValue; }
            set
            {
                // Any object can be assigned; nothing here checks it against PropertyType or
                // IsNullable.
                _defaultValue = value;
                RaisePropertyChanged(_xml_element_DefaultValue);
            }
        }

        // Xml Serialization
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_PropertyName)
            {
                _propertyName = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_PropertyType)
            {
                // The generic argument is the enum type, so the element is read as an
                // esriFieldType rather than as text.
                _propertyType = reader.ReadBasicElement<esriFieldType>();
                return true;
            }
            if (reader.Name == _xml_element_AliasName)
            {
                _aliasName = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_IsNullable)
            {
                _isNullable = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_DefaultVisibility)
            {
                _defaultVisibility = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_Editable)
            {
                _editable = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_DomainName)
            {
                _domainName = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_DefaultValue)
            {
                // Read with the object type argument, so the stored value's type comes from
                // ReadBasicElement, not from PropertyType.
                _defaultValue = reader.ReadBasicElement<object>();
                return true;
            }

            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            writer.WriteElement<string>(_xml_element_PropertyName, _propertyName);
            writer.WriteElement<esriFieldType>(_xml_element_PropertyType, _propertyType);
            writer.WriteElement<string>(_xml_element_AliasName, _aliasName);
            writer.WriteElement<bool>(_xml_element_IsNullable, _isNullable);
            writer.WriteElement<bool>(_xml_element_DefaultVisibility, _defaultVisibility);
            writer.WriteElement<bool>(_xml_element_Editable, _editable);
            writer.WriteElement<string>(_xml_element_DomainName, _domainName);
            // Written with the object type argument to match the read in ReadXmlElement.
            writer.WriteElement<object>(_xml_element_DefaultValue, _defaultValue);
        }

        // JSON Serialization
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            jObject.AddValueProperty(_json_property_propertyName, _propertyName, true);
            // The enum is set through the indexer as EnumText output, so this key is written on
            // every call; unlike the other members it does not go through AddValueProperty.
            jObject[_json_property_propertyType] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_propertyType);
            jObject.AddValueProperty(_json_property_aliasName, _aliasName, true);
            // The three booleans pass true with settings, where the index class passes false for
            // its booleans.
            jObject.AddValueProperty(_json_property_isNullable, _isNullable, true, settings);
            jObject.AddValueProperty(_json_property_defaultVisibility, _defaultVisibility, true, settings);
            jObject.AddValueProperty(_json_property_editable, _editable, true, settings);
            jObject.AddValueProperty(_json_property_domainName, _domainName, true);
            // AddObjectProperty is paired with TrySetObjectMember in Deserialize for the untyped
            // default value.
            jObject.AddObjectProperty(_json_property_defaultValue, _defaultValue);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_propertyName, ref _propertyName);
            // TrySetEnumMember is the reading counterpart for the key written with EnumText,
            // turning it back into an esriFieldType.
            jObject.TrySetEnumMember<esriFieldType>(_json_property_propertyType, ref _propertyType);
            jObject.TrySetSimpleMember(_json_property_aliasName, ref _aliasName);
            jObject.TrySetSimpleMember(_json_property_isNullable, ref _isNullable);
            jObject.TrySetSimpleMember(_json_property_defaultVisibility, ref _defaultVisibility);
            jObject.TrySetSimpleMember(_json_property_editable, ref _editable);
            jObject.TrySetSimpleMember(_json_property_domainName, ref _domainName);
            jObject.TrySetObjectMember(_json_property_defaultValue, ref _defaultValue);
        }

        public static CIMKGTypeProperty FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMKGTypeProperty>(json, settings);
        }

        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
        /// <summary>
        /// Deep clone this instance.
        /// </summary>
        /// <remarks>This performs a deep clone with Json serialization/deserialization.</remarks>
        public CIMKGTypeProperty Clone()
        {
            return ProJsonUtils.Clone<CIMKGTypeProperty>(this);
        }

        // Binary serialization for the CIM stream
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);
            _propertyName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            // The field type travels as a 32-bit integer cast from the enum, so the numeric values
            // of esriFieldType members are part of the binary format; changing a member's value
            // would change what existing streams decode to.
            _propertyType = (esriFieldType)reader.ReadInt32();
            _aliasName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            _isNullable = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
            _defaultVisibility = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
            _editable = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
            _domainName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            // ReadVariant uses VariantFlags.Default, the same flags WriteVariant receives in
            // Serialize; the flags on both sides must stay equal.
            _defaultValue = (ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariant(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.VariantFlags.Default));
        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_propertyName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            // The explicit int cast picks BinaryWriter.Write(int), 4 bytes, matching ReadInt32 in
            // Deserialize.
            writer.Write((int)_propertyType);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_aliasName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_isNullable, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_defaultVisibility, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_editable, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_domainName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            // The default value is the last item this class writes, so its variant encoding ends
            // the class's data.
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariant(_defaultValue, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.VariantFlags.Default);
        }

        /// <summary>
        /// Leaves the three flags true, the type at its zero value, and the strings and default
        /// value null.
        /// </summary>
        public CIMKGTypeProperty()
        {
        }

        // CLSID
        private static Guid _CLSID = new Guid(0x32EB5C42, 0x4161, 0x4324, 0x89, 0x04, 0x21, 0x15, 0xC5, 0x05, 0xA9, 0x46);
        /// <summary>
        /// Serialize writes this GUID in front of the data when asked to; the backing field is
        /// static and shared.
        /// </summary>
        internal static Guid CLSID
        {
            get { return _CLSID; }
        }
    }

    // Class to define a CIMKnowledgeGraphCentralityConfiguration object.  
    public class CIMKnowledgeGraphCentralityConfiguration : CIMObject
    {
        // XML member names.  These are used when serializing and deserializing XML.
        private const string _xml_element_RelationshipsInterpretation = "RelationshipsInterpretation";
        /// <summary>
        /// Seven elements, one per field, in the order WriteXmlElements emits them.
        /// </summary>
        private const string _xml_element_DefaultRelationshipImportance = "DefaultRelationshipImportance";
        private const string _xml_element_RelationshipImportanceProperty = "RelationshipImportanceProperty";
        private const string _xml_element_DefaultRelationshipCost = "DefaultRelationshipCost";
        private const string _xml_element_RelationshipCostProperty = "RelationshipCostProperty";
        private const string _xml_element_MultiedgeFactor = "MultiedgeFactor";
        private const string _xml_element_Normalization = "Normalization";

        // Json member names.  These are used when serializing and deserializing Json.
        private const string _json_property_relationshipsInterpretation = "relationshipsInterpretation";
        private const string _json_property_defaultRelationshipImportance = "defaultRelationshipImportance";
        private const string _json_property_relationshipImportanceProperty = "relationshipImportanceProperty";
        private const string _json_property_defaultRelationshipCost = "defaultRelationshipCost";
        private const string _json_property_relationshipCostProperty = "relationshipCostProperty";
        private const string _json_property_multiedgeFactor = "multiedgeFactor";
        private const string _json_property_normalization = "normalization";

        // private storage
        private CentralityRelationshipInterpretation _relationshipsInterpretation;
        /// <summary>
        /// Importance, cost and multiedge factor all start at 1, and the JSON writer receives that
        /// same 1d for each of them.
        /// </summary>
        private double _defaultRelationshipImportance = 1d;
        private string _relationshipImportanceProperty;
        private double _defaultRelationshipCost = 1d;
        private string _relationshipCostProperty;
        private double _multiedgeFactor = 1d;
        /// <summary>
        /// No initializer, so normalization and relationships interpretation both start at their
        /// enums' zero values.
        /// </summary>
        private CentralityScoresNormalization _normalization;

        // public Properties
        public CentralityRelationshipInterpretation RelationshipsInterpretation
        {
            get { return _relationshipsInterpretation; }
            set
            {
                _relationshipsInterpretation = value;
                RaisePropertyChanged(_xml_element_RelationshipsInterpretation);
            }
        }

        public double DefaultRelationshipImportance
        {
            get { return _defaultRelationshipImportance; }
            set
            {
                // Any double is accepted, including zero, negative values and NaN; like the other
                // setters, this one does no range check.
                _defaultRelationshipImportance = value;
                RaisePropertyChanged(_xml_element_DefaultRelationshipImportance);
            }
        }

        public string RelationshipImportanceProperty
        {
            get { return _relationshipImportanceProperty; }
            set
            {
                _relationshipImportanceProperty = value;
                RaisePropertyChanged(_xml_element_RelationshipImportanceProperty);
            }
        }

        public double DefaultRelationshipCost
        {
            get { return _defaultRelationshipCost; }
            set
            {
                _defaultRelationshipCost = value;
                RaisePropertyChanged(_xml_element_DefaultRelationshipCost);
            }
        }

        public string RelationshipCostProperty
        {
            get { return _relationshipCostProperty; }
            set
            {
                _relationshipCostProperty = value;
                RaisePropertyChanged(_xml_element_RelationshipCostProperty);
            }
        }

        public double MultiedgeFactor
        {
            get { return _multiedgeFactor; }
            set
            {
                _multiedgeFactor = value;
                RaisePropertyChanged(_xml_element_MultiedgeFactor);
            }
        }

        public CentralityScoresNormalization Normalization
        {
            get { return _normalization; }
            set
            {
                _normalization = value;
                RaisePropertyChanged(_xml_element_Normalization);
            }
        }

        // Xml Serialization
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_RelationshipsInterpretation)
            {
                // The generic argument is the enum type, so the element is read as a
                // CentralityRelationshipInterpretation.
                _relationshipsInterpretation = reader.ReadBasicElement<CentralityRelationshipInterpretation>();
                return true;
            }
            if (reader.Name == _xml_element_DefaultRelationshipImportance)
            {
                _defaultRelationshipImportance = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_RelationshipImportanceProperty)
            {
                _relationshipImportanceProperty = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_DefaultRelationshipCost)
            {
                _defaultRelationshipCost = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_RelationshipCostProperty)
            {
                _relationshipCostProperty = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_MultiedgeFactor)
            {
                _multiedgeFactor = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_Normalization)
            {
                _normalization = reader.ReadBasicElement<CentralityScoresNormalization>();
                return true;
            }

            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            // The WriteElement calls omit type arguments, so the compiler infers them from each
            // field's type; the result matches the explicit arguments used in the other two
            // classes.
            writer.WriteElement(_xml_element_RelationshipsInterpretation, _relationshipsInterpretation);
            writer.WriteElement(_xml_element_DefaultRelationshipImportance, _defaultRelationshipImportance);
            writer.WriteElement(_xml_element_RelationshipImportanceProperty, _relationshipImportanceProperty);
            writer.WriteElement(_xml_element_DefaultRelationshipCost, _defaultRelationshipCost);
            writer.WriteElement(_xml_element_RelationshipCostProperty, _relationshipCostProperty);
            writer.WriteElement(_xml_element_MultiedgeFactor, _multiedgeFactor);
            writer.WriteElement(_xml_element_Normalization, _normalization);
        }

        // JSON Serialization
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // ToString gives the member name, or the number as text when the value is not a
            // defined member; the property class formats its enum with EnumText instead.
            jObject[_json_property_relationshipsInterpretation] = _relationshipsInterpretation.ToString();
            // The 1d argument equals the field's initial value; the same 1d is passed for cost and
            // multiedge factor, which also start at 1.
            jObject.AddValueProperty(_json_property_defaultRelationshipImportance, _defaultRelationshipImportance, 1d, settings);
            jObject.AddValueProperty(_json_property_relationshipImportanceProperty, _relationshipImportanceProperty, true);
            jObject.AddValueProperty(_json_property_defaultRelationshipCost, _defaultRelationshipCost, 1d, settings);
            jObject.AddValueProperty(_json_property_relationshipCostProperty, _relationshipCostProperty, true);
            jObject.AddValueProperty(_json_property_multiedgeFactor, _multiedgeFactor, 1d, settings);
            // Normalization is set through the indexer with ToString like the interpretation, so
            // both enum keys are written on every call.
            jObject[_json_property_normalization] = _normalization.ToString();
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // TrySetEnumMember reads back the text written by ToString for the interpretation;
            // normalization is read the same way at the end.
            jObject.TrySetEnumMember<CentralityRelationshipInterpretation>(_json_property_relationshipsInterpretation, ref _relationshipsInterpretation);
            // The doubles and strings are written by ref straight into their fields, bypassing the
            // setters.
            jObject.TrySetSimpleMember(_json_property_defaultRelationshipImportance, ref _defaultRelationshipImportance);
            jObject.TrySetSimpleMember(_json_property_relationshipImportanceProperty, ref _relationshipImportanceProperty);
            jObject.TrySetSimpleMember(_json_property_defaultRelationshipCost, ref _defaultRelationshipCost);
            jObject.TrySetSimpleMember(_json_property_relationshipCostProperty, ref _relationshipCostProperty);
            jObject.TrySetSimpleMember(_json_property_multiedgeFactor, ref _multiedgeFactor);
            jObject.TrySetEnumMember<CentralityScoresNormalization>(_json_property_normalization, ref _normalization);
        }

        public static CIMKnowledgeGraphCentralityConfiguration FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMKnowledgeGraphCentralityConfiguration>(json, settings);
        }

        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
        /// <summary>
        /// Deep clone this instance.
        /// </summary>
        /// <remarks>This performs a deep clone with Json serialization/deserialization.</remarks>
        public CIMKnowledgeGraphCentralityConfiguration Clone()
        {
            return ProJsonUtils.Clone<CIMKnowledgeGraphCentralityConfiguration>(this);
        }

        // Binary serialization for the CIM stream
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);
            // The layout is int, double, string, double, string, double, int, in exactly the order
            // Serialize writes it; with default values each of the three doubles is read as 8
            // bytes holding 1.0.
            _relationshipsInterpretation = (CentralityRelationshipInterpretation)reader.ReadInt32();
            _defaultRelationshipImportance = reader.ReadDouble();
            _relationshipImportanceProperty = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            _defaultRelationshipCost = reader.ReadDouble();
            _relationshipCostProperty = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            _multiedgeFactor = reader.ReadDouble();
            _normalization = (CentralityScoresNormalization)reader.ReadInt32();
        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);
            writer.Write((int)_relationshipsInterpretation);
            // The (double) casts leave the value unchanged because the fields are already double;
            // BinaryWriter.Write(double) writes 8 bytes, which ReadDouble reads back.
            writer.Write((double)_defaultRelationshipImportance);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_relationshipImportanceProperty, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            writer.Write((double)_defaultRelationshipCost);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_relationshipCostProperty, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            writer.Write((double)_multiedgeFactor);
            // Normalization goes out last as a 4-byte int, matching the final ReadInt32 in
            // Deserialize.
            writer.Write((int)_normalization);
        }

        /// <summary>
        /// Leaves the three doubles at 1, the two property-name strings null, and both enums at
        /// their zero values.
        /// </summary>
        public CIMKnowledgeGraphCentralityConfiguration()
        {
        }

        // CLSID
        private static Guid _CLSID = new Guid(0xF31EE3AA, 0x00BF, 0x4795, 0x9D, 0x60, 0x43, 0x12, 0x24, 0x6D, 0x91, 0x54);
        /// <summary>
        /// Serialize writes this GUID in front of the data when asked to; the backing field is
        /// static and shared by all instances.
        /// </summary>
        internal static Guid CLSID
        {
            get { return _CLSID; }
        }
    }
}
