using System;
using System.Linq;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	///Project Item.
	/// <para>Language: C# (.net framework 4.6+)</para>
	/// </summary>
	public  class CIMProjectItem: CIMObject
	{		
		#region Private Fields

		private const string _xml_element_Alias = "Alias";
		private const string _xml_element_ID = "ID";
		private const string _xml_element_CatalogPath = "CatalogPath";
		private const string _xml_element_PathHint = "PathHint";
		private const string _xml_element_ItemType = "ItemType";
		private const string _xml_element_Name = "Name";
		private const string _xml_element_PropertiesXML = "PropertiesXML";
		private const string _xml_element_SourceURI = "SourceURI";
		private const string _xml_element_SourceModifiedTime = "SourceModifiedTime";
		private const string _xml_element_ConsolidatePath = "ConsolidatePath";
		private const string _xml_element_ConsolidationResources = "ConsolidationResources";
		private const string _xml_element_PathSaveRelative = "PathSaveRelative";
		private const string _xml_element_MetadataURI = "MetadataURI";

		private const string _json_property_alias = "alias";
		private const string _json_property_iD = "iD";
		private const string _json_property_catalogPath = "catalogPath";
		private const string _json_property_pathHint = "pathHint";
		private const string _json_property_itemType = "itemType";
		private const string _json_property_name = "name";
		private const string _json_property_propertiesXML = "propertiesXML";
		private const string _json_property_sourceURI = "sourceURI";
		private const string _json_property_sourceModifiedTime = "sourceModifiedTime";
		private const string _json_property_consolidatePath = "consolidatePath";
		private const string _json_property_consolidationResources = "consolidationResources";
		private const string _json_property_pathSaveRelative = "pathSaveRelative";
		private const string _json_property_metadataURI = "metadataURI";

		private string _alias;
		private string _iD;
		private string _catalogPath;
		private string _pathHint;
		private string _itemType;
		private string _name;
		private string _propertiesXML;
		private string _sourceURI;
		private TimeInstant _sourceModifiedTime;
		private bool _consolidatePath;
		private string[] _consolidationResources;
		private bool _pathSaveRelative;
		private string _metadataURI;
		
		#endregion Private Fields

		#region Public Properties

		/// <summary>
		///Gets or sets the alias.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public string Alias
		{
			get { return _alias; }
			set
			{
				_alias = value;
				// Each setter passes the XML element name as the changed property name, so
				// listeners see names like "Alias", not the field name.
				RaisePropertyChanged(_xml_element_Alias);
			}
		}

		/// <summary>
		///Gets or sets the unique ID for this project item.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public string ID
		{
			get { return _iD; }
			set
			{
				_iD = value;
				RaisePropertyChanged(_xml_element_ID);
			}
		}

		/// <summary>
		///Gets or sets the catalog path.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public string CatalogPath
		{
			get { return _catalogPath; }
			set
			{
				_catalogPath = value;
				RaisePropertyChanged(_xml_element_CatalogPath);
			}
		}

		/// <summary>
		///Gets or sets the path hint.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public string PathHint
		{
			get { return _pathHint; }
			set
			{
				_pathHint = value;
				RaisePropertyChanged(_xml_element_PathHint);
			}
		}

		/// <summary>
		///Gets or sets the type of the item.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public string ItemType
		{
			get { return _itemType; }
			set
			{
				_itemType = value;
				RaisePropertyChanged(_xml_element_ItemType);
			}
		}

		/// <summary>
		///Gets or sets the name.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}

		/// <summary>
		///Gets or sets the properties XML.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public string PropertiesXML
		{
			get { return _propertiesXML; }
			set
			{
				_propertiesXML = value;
				RaisePropertyChanged(_xml_element_PropertiesXML);
			}
		}

		/// <summary>
		///Gets or sets the source URI.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public string SourceURI
		{
			get { return _sourceURI; }
			set
			{
				_sourceURI = value;
				RaisePropertyChanged(_xml_element_SourceURI);
			}
		}

		/// <summary>
		///Gets or sets the source modified time.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public TimeInstant SourceModifiedTime
		{
			get { return _sourceModifiedTime; }
			set
			{
				_sourceModifiedTime = value;
				RaisePropertyChanged(_xml_element_SourceModifiedTime);
			}
		}

		/// <summary>
		///Gets or sets a value indicating whether [consolidate path].
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public bool ConsolidatePath
		{
			get { return _consolidatePath; }
			set
			{
				_consolidatePath = value;
				RaisePropertyChanged(_xml_element_ConsolidatePath);
			}
		}

		/// <summary>
		///Gets or sets the consolidation resources.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public string[] ConsolidationResources
		{
			get { return _consolidationResources; }
			set
			{
				_consolidationResources = value;
				RaisePropertyChanged(_xml_element_ConsolidationResources);
			}
		}

		/// <summary>
		///Gets or sets a value indicating whether [path save relative].
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public bool PathSaveRelative
		{
			get { return _pathSaveRelative; }
			set
			{
				_pathSaveRelative = value;
				RaisePropertyChanged(_xml_element_PathSaveRelative);
			}
		}

		/// <summary>
		///Gets or sets the metadata URI.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public string MetadataURI
		{
			get { return _metadataURI; }
			set
			{
				_metadataURI = value;
				RaisePropertyChanged(_xml_element_MetadataURI);
			}
		}
		#endregion Public Properties

		#region Overrides
		/// <summary>
		///Reads a property of this instance when deserializing from CIM XML.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		/// <returns>Success.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element, so a name it already handles
			// is never read here.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Alias)
			{ 
				_alias = reader.ReadBasicElement<String>();
				return true;
			}

			if (reader.Name == _xml_element_ID)
			{ 
				_iD = reader.ReadBasicElement<String>();
				return true;
			}

			if (reader.Name == _xml_element_CatalogPath)
			{ 
				_catalogPath = reader.ReadBasicElement<String>();
				return true;
			}

			if (reader.Name == _xml_element_PathHint)
			{ 
				_pathHint = reader.ReadBasicElement<String>();
				return true;
			}

			if (reader.Name == _xml_element_ItemType)
			{ 
				_itemType = reader.ReadBasicElement<String>();
				return true;
			}

			if (reader.Name == _xml_element_Name)
			{ 
				_name = reader.ReadBasicElement<String>();
				return true;
			}

			if (reader.Name == _xml_element_PropertiesXML)
			{ 
				_propertiesXML = reader.ReadBasicElement<String>();
				return true;
			}

			if (reader.Name == _xml_element_SourceURI)
			{ 
				_sourceURI = reader.ReadBasicElement<String>();
				return true;
			}

			if (reader.Name == _xml_element_SourceModifiedTime)
			{ 
				// The time is a nested object rather than plain text, so it is read with the
				// external element reader.
				_sourceModifiedTime = reader.ReadExternalElement<TimeInstant>();
				return true;
			}

			if (reader.Name == _xml_element_ConsolidatePath)
			{ 
				_consolidatePath = reader.ReadBasicElement<Boolean>();
				return true;
			}

			if (reader.Name == _xml_element_ConsolidationResources)
			{ 
				// Reads the whole list of resource strings in one step from the one element.
				_consolidationResources = reader.ReadCIMSimpleArrayElement<String>();
				return true;
			}

			if (reader.Name == _xml_element_PathSaveRelative)
			{ 
				_pathSaveRelative = reader.ReadBasicElement<Boolean>();
				return true;
			}

			if (reader.Name == _xml_element_MetadataURI)
			{ 
				_metadataURI = reader.ReadBasicElement<String>();
				return true;
			}
			// False tells the caller that the element belongs to neither this class nor its base.
			return false;
		}

		/// <summary>
		///Writes the properties of this instance to CIM XML.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, so the output holds inherited elements before this
			// class's own.
			base.WriteXmlElements(writer);
			writer.WriteElement<String>(_xml_element_Alias, _alias, false);
			writer.WriteElement<String>(_xml_element_ID, _iD, false);
			writer.WriteElement<String>(_xml_element_CatalogPath, _catalogPath, false);
			writer.WriteElement<String>(_xml_element_PathHint, _pathHint, false);
			writer.WriteElement<String>(_xml_element_ItemType, _itemType, false);
			writer.WriteElement<String>(_xml_element_Name, _name, false);
			writer.WriteElement<String>(_xml_element_PropertiesXML, _propertiesXML, false);
			writer.WriteElement<String>(_xml_element_SourceURI, _sourceURI, false);
			writer.WriteElement<TimeInstant>(_xml_element_SourceModifiedTime, _sourceModifiedTime, false);
			writer.WriteElement<Boolean>(_xml_element_ConsolidatePath, _consolidatePath, false);
			writer.WriteArrayElement<String>(_xml_element_ConsolidationResources, _consolidationResources, false);
			writer.WriteElement<Boolean>(_xml_element_PathSaveRelative, _pathSaveRelative, false);
			writer.WriteElement<String>(_xml_element_MetadataURI, _metadataURI, false);
		}
		#endregion Overrides

		#region Internal Members
	
		/// <summary>
		///Serializes this object to the specified JObject.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		/// <param name="jObject">[Required] The JObject to serialize to.</param>
		/// <param name="settings">Json serialization settings controlling output format.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings) 
		{ 
			// String fields pass true and the two flags pass false with settings, so strings and
			// flags may be treated differently when written out; the key names must stay as the
			// JSON property constants for Deserialize to find them.
			base.Serialize(jObject, settings); 
			jObject.AddValueProperty(_json_property_alias, _alias, true); 
			jObject.AddValueProperty(_json_property_iD, _iD, true); 
			jObject.AddValueProperty(_json_property_catalogPath, _catalogPath, true); 
			jObject.AddValueProperty(_json_property_pathHint, _pathHint, true); 
			jObject.AddValueProperty(_json_property_itemType, _itemType, true); 
			jObject.AddValueProperty(_json_property_name, _name, true); 
			jObject.AddValueProperty(_json_property_propertiesXML, _propertiesXML, true); 
			jObject.AddValueProperty(_json_property_sourceURI, _sourceURI, true); 
			jObject.AddCIMObjectProperty(_json_property_sourceModifiedTime, _sourceModifiedTime, settings); 
			jObject.AddValueProperty(_json_property_consolidatePath, _consolidatePath, false, settings); 
			jObject.AddSimpleArrayProperty(_json_property_consolidationResources, _consolidationResources); 
			jObject.AddValueProperty(_json_property_pathSaveRelative, _pathSaveRelative, false, settings); 
			jObject.AddValueProperty(_json_property_metadataURI, _metadataURI, true); 
		}

		/// <summary>
		///Deserializes from the specified JObject.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		/// <param name="jObject">[Required] The JObject to deserialize from.</param>
		/// <param name="settings">Json deserialization settings controlling input format.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) 
		{ 
			// Each TrySet call changes a field only when its key is present, so keys missing from
			// the JSON leave the field at its prior value.
			base.Deserialize(jObject, settings); 
			jObject.TrySetSimpleMember<string>(_json_property_alias, ref _alias); 
			jObject.TrySetSimpleMember<string>(_json_property_iD, ref _iD); 
			jObject.TrySetSimpleMember<string>(_json_property_catalogPath, ref _catalogPath); 
			jObject.TrySetSimpleMember<string>(_json_property_pathHint, ref _pathHint); 
			jObject.TrySetSimpleMember<string>(_json_property_itemType, ref _itemType); 
			jObject.TrySetSimpleMember<string>(_json_property_name, ref _name); 
			jObject.TrySetSimpleMember<string>(_json_property_propertiesXML, ref _propertiesXML); 
			jObject.TrySetSimpleMember<string>(_json_property_sourceURI, ref _sourceURI); 
			jObject.TrySetCIMObjectMember<TimeInstant>(_json_property_sourceModifiedTime, ref _sourceModifiedTime, settings); 
			jObject.TrySetSimpleMember<bool>(_json_property_consolidatePath, ref _consolidatePath); 
			jObject.TrySetSimpleArrayMember<string>(_json_property_consolidationResources, ref _consolidationResources); 
			jObject.TrySetSimpleMember<bool>(_json_property_pathSaveRelative, ref _pathSaveRelative); 
			jObject.TrySetSimpleMember<string>(_json_property_metadataURI, ref _metadataURI); 
		}
 
/// <summary>
///Deserializes a JSON string into a CIMProjectItem instance.
/// <para>Language: C# (.net framework 4.6+)</para>
/// </summary>
/// <param name="json">A JSON string.</param>
/// <param name="settings">Json deserialization settings controlling input format.</param>
/// <returns>A new CIMProjectItem instance .</returns>
public static CIMProjectItem FromJson(string json, JsonDeserializationSettings settings = null)
			{
				return JsonUtils.FromJson<CIMProjectItem>(json, settings);
			}

/// <summary>
///Returns a JSON string of this instance.
/// <para>Language: C# (.net framework 4.6+)</para>
/// </summary>
/// <param name="settings">Json serialization settings controlling output format.</param>
/// <returns>A JSON string representation of this instance.</returns>
public override string ToJson(JsonSerializationSettings settings = null)
			{
				return JsonUtils.ToJson(this, settings);
			}

/// <summary>
///Returns a new instance that is clone of this instance.
/// <para>Language: C# (.net framework 4.6+)</para>
/// </summary>
/// <returns>The clone.</returns>
public CIMProjectItem Clone()
			{
				// The copy is made by going through JSON, so only what Serialize writes and
				// Deserialize reads is carried over.
				return ProJsonUtils.Clone<CIMProjectItem>(this);
			}
		#endregion Internal Members

		#region Binary Serialization

		/// <summary>
		/// The binary layout has no field tags, so this order must match Serialize exactly; reading
		/// a field out of place shifts every later field.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_alias = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_iD = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_catalogPath = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_pathHint = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_itemType = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_name = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_propertiesXML = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_sourceURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			// The "as" cast leaves the field null when the stored object is missing or is not a
			// TimeInstant, rather than throwing.
			_sourceModifiedTime = reader.ReadCIMObject() as TimeInstant;
			_consolidatePath = reader.ReadVariantBool(true);
			_consolidationResources = reader.ReadStringArray();
			_pathSaveRelative = reader.ReadVariantBool(true);
			_metadataURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// A field added, removed or moved here must get the same change in Deserialize, or older
		/// and newer streams stop reading correctly.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the type GUID; the base call passes false so the
			// stream holds one GUID per object, not one per class level.
			if(writeCLSID)
			BinaryUtil.WriteGuid(CIMProjectItem.CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_alias, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_iD, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_catalogPath, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_pathHint, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_itemType, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_propertiesXML, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_sourceURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Written as a whole nested object, with its own type GUID, so the reader can rebuild
			// it with ReadCIMObject.
			BinaryUtil.WriteCIMObject(_sourceModifiedTime, writer);
			BinaryUtil.WriteVariantBool(_consolidatePath, writer);
			// The array is written with its own length so the reader knows where the next field
			// starts.
			BinaryUtil.WriteSimpleArray(_consolidationResources, writer);
			BinaryUtil.WriteVariantBool(_pathSaveRelative, writer);
			BinaryUtil.WriteString(_metadataURI, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// This GUID tags the type in the binary stream, so changing it makes existing binary data
		/// unreadable as this class.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(3380518175u, 33525, 19250, 178, 50, 84, 214, 160, 184, 151, 81);

		#endregion Binary Serialization
	}
}
