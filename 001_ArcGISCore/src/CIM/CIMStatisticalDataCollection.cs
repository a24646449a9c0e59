/*
 * Stores the metadata of a statistical data collection and carries it through XML, JSON and binary
 * forms. The metadata covers a name, two descriptions, keyword, country and category lists, an
 * author, creation and revision times, calculators, data vintage and an icon. Each property setter
 * stores the value in its backing field and raises a change notification named by the XML element
 * constant. The readers assign the backing fields directly instead of going through the setters.
 * Every reader and writer first delegates to the base class and then handles the members in one
 * fixed order. The binary reader must consume fields in exactly the order the binary writer emits
 * them.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public  class CIMStatisticalDataCollection: CIMObject
	{
		#region Members

		/// <summary>
		/// Type identifier that the binary Serialize writes at the start of this object's data when
		/// writeCLSID is true, so changing it changes every binary stream produced afterwards.
		/// </summary>
		static internal Guid CLSID { get; } = new Guid(2943966809u, 3219, 20283, 163, 57, 173, 126, 200, 120, 70, 73);

		/// <summary>
		/// The value is stored as given, null included, and the notification uses the XML element
		/// name "Name", not the JSON name "name".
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

		public string ShortDescription
		{
			get { return _shortDescription; }
			set 
			{
				_shortDescription = value; 
				RaisePropertyChanged(_xml_element_ShortDescription);
			}
		}

		public string LongDescription
		{
			get { return _longDescription; }
			set 
			{
				_longDescription = value; 
				RaisePropertyChanged(_xml_element_LongDescription);
			}
		}

		/// <summary>
		/// The array reference is stored, not copied, so later changes the caller makes to its
		/// elements show through here without raising any notification.
		/// </summary>
		public string[] Keywords
		{
			get { return _keywords; }
			set 
			{
				_keywords = value; 
				RaisePropertyChanged(_xml_element_Keywords);
			}
		}

		public string[] Countries
		{
			get { return _countries; }
			set 
			{
				_countries = value; 
				RaisePropertyChanged(_xml_element_Countries);
			}
		}

		public string[] Categories
		{
			get { return _categories; }
			set 
			{
				_categories = value; 
				RaisePropertyChanged(_xml_element_Categories);
			}
		}

		public string Author
		{
			get { return _author; }
			set 
			{
				_author = value; 
				RaisePropertyChanged(_xml_element_Author);
			}
		}

		/// <summary>
		/// TimeInstant is a reference type here, since its field is initialised to null and read
		/// with as, so the getter hands out the stored object itself.
		/// </summary>
		public ArcGIS.Core.CIM.TimeInstant CreationDate
		{
			get { return _creationDate; }
			set 
			{
				_creationDate = value; 
				RaisePropertyChanged(_xml_element_CreationDate);
			}
		}

		public ArcGIS.Core.CIM.TimeInstant LastRevisionDate
		{
			get { return _lastRevisionDate; }
			set 
			{
				_lastRevisionDate = value; 
				RaisePropertyChanged(_xml_element_LastRevisionDate);
			}
		}

		/// <summary>
		/// Items are typed as the abstract calculator base, and concrete items such as the
		/// feature-layer calculator derive from it. As with the other arrays, the reference is kept
		/// rather than copied.
		/// </summary>
		public ArcGIS.Core.CIM.CIMStatisticalDataCollectionCalculator[] Calculators
		{
			get { return _calculators; }
			set 
			{
				_calculators = value; 
				RaisePropertyChanged(_xml_element_Calculators);
			}
		}

		public string DataVintage
		{
			get { return _dataVintage; }
			set 
			{
				_dataVintage = value; 
				RaisePropertyChanged(_xml_element_DataVintage);
			}
		}

		public string DataVintageDescription
		{
			get { return _dataVintageDescription; }
			set 
			{
				_dataVintageDescription = value; 
				RaisePropertyChanged(_xml_element_DataVintageDescription);
			}
		}

		public string Icon
		{
			get { return _icon; }
			set 
			{
				_icon = value; 
				RaisePropertyChanged(_xml_element_Icon);
			}
		}
 
		#endregion

		#region XML Serialization
		/// <summary>
		/// Returns true when the current element was consumed, either by the base class or by one
		/// of the exact, case-sensitive name checks below, and false to leave it unhandled for the
		/// caller. A repeated element overwrites the earlier value, and members whose element is
		/// absent keep whatever value they already held.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base-class elements are tried first, so a base element sharing a name with one here
			// would be taken by the base.
			if (base.ReadXmlElement(reader)) return true;
			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ShortDescription)
			{
				_shortDescription = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_LongDescription)
			{
				_longDescription = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Keywords)
			{
				// The three string lists use the simple-array reader, while Calculators uses the
				// CIM array reader because its items are CIM objects rather than plain values.
				_keywords = XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Countries)
			{
				_countries = XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Categories)
			{
				_categories = XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Author)
			{
				_author = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_CreationDate)
			{
				// Both time values go through ReadExternalElement, unlike the CIM objects that
				// other types in this document read with ReadCIMElement.
				_creationDate = reader.ReadExternalElement<ArcGIS.Core.CIM.TimeInstant>();
				return true;
			}
			if (reader.Name == _xml_element_LastRevisionDate)
			{
				_lastRevisionDate = reader.ReadExternalElement<ArcGIS.Core.CIM.TimeInstant>();
				return true;
			}
			if (reader.Name == _xml_element_Calculators)
			{
				_calculators = XmlReaderExtensions.ReadCIMArrayElement<CIMStatisticalDataCollectionCalculator>(reader);
				return true;
			}
			if (reader.Name == _xml_element_DataVintage)
			{
				_dataVintage = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_DataVintageDescription)
			{
				_dataVintageDescription = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Icon)
			{
				_icon = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		} 

		/// <summary>
		/// Writes the base elements first and then every member in declaration order. That order
		/// fixes the element order in the output, while ReadXmlElement dispatches by name and
		/// accepts the elements in any order.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Name, _name);

			writer.WriteElement(_xml_element_ShortDescription, _shortDescription);

			writer.WriteElement(_xml_element_LongDescription, _longDescription);

			XmlWriterExtensions.WriteArrayElement(writer, _xml_element_Keywords, _keywords);

			XmlWriterExtensions.WriteArrayElement(writer, _xml_element_Countries, _countries);

			XmlWriterExtensions.WriteArrayElement(writer, _xml_element_Categories, _categories);

			writer.WriteElement(_xml_element_Author, _author);

			writer.WriteElement(_xml_element_CreationDate, _creationDate);

			writer.WriteElement(_xml_element_LastRevisionDate, _lastRevisionDate);

			XmlWriterExtensions.WriteArrayElement(writer, _xml_element_Calculators, _calculators);

			writer.WriteElement(_xml_element_DataVintage, _dataVintage);

			writer.WriteElement(_xml_element_DataVintageDescription, _dataVintageDescription);

			writer.WriteElement(_xml_element_Icon, _icon);
		}
		#endregion

		#region Json Serialization
		/// <summary>
		/// These names double as the property names passed to RaisePropertyChanged, so renaming one
		/// changes both the XML tag and the notification name.
		/// </summary>
		private const string _xml_element_Name = "Name";
		private const string _xml_element_ShortDescription = "ShortDescription";
		private const string _xml_element_LongDescription = "LongDescription";
		private const string _xml_element_Keywords = "Keywords";
		private const string _xml_element_Countries = "Countries";
		private const string _xml_element_Categories = "Categories";
		private const string _xml_element_Author = "Author";
		private const string _xml_element_CreationDate = "CreationDate";
		private const string _xml_element_LastRevisionDate = "LastRevisionDate";
		private const string _xml_element_Calculators = "Calculators";
		private const string _xml_element_DataVintage = "DataVintage";
		private const string _xml_element_DataVintageDescription = "DataVintageDescription";
		private const string _xml_element_Icon = "Icon";

		/// <summary>
		/// JSON names are the camel-case forms of the XML names and are used only by the two JSON
		/// methods below.
		/// </summary>
		private const string _json_property_name = "name";
		private const string _json_property_shortDescription = "shortDescription";
		private const string _json_property_longDescription = "longDescription";
		private const string _json_property_keywords = "keywords";
		private const string _json_property_countries = "countries";
		private const string _json_property_categories = "categories";
		private const string _json_property_author = "author";
		private const string _json_property_creationDate = "creationDate";
		private const string _json_property_lastRevisionDate = "lastRevisionDate";
		private const string _json_property_calculators = "calculators";
		private const string _json_property_dataVintage = "dataVintage";
		private const string _json_property_dataVintageDescription = "dataVintageDescription";
		private const string _json_property_icon = "icon";

		/// <summary>
		/// Adds the base properties, then one property per member. Strings go through
		/// AddValueProperty with its flag set to true, and string arrays use the simple-array
		/// helper. The time values and calculators use the CIM object helpers, which are handed the
		/// settings for these nested objects.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_name, _name, true);

			jObject.AddValueProperty(_json_property_shortDescription, _shortDescription, true);

			jObject.AddValueProperty(_json_property_longDescription, _longDescription, true);

			jObject.AddSimpleArrayProperty(_json_property_keywords, _keywords);

			jObject.AddSimpleArrayProperty(_json_property_countries, _countries);

			jObject.AddSimpleArrayProperty(_json_property_categories, _categories);

			jObject.AddValueProperty(_json_property_author, _author, true);

			jObject.AddCIMObjectProperty(_json_property_creationDate, _creationDate, settings);

			jObject.AddCIMObjectProperty(_json_property_lastRevisionDate, _lastRevisionDate, settings);

			jObject.AddCIMObjectArrayProperty(_json_property_calculators, _calculators, settings);

			jObject.AddValueProperty(_json_property_dataVintage, _dataVintage, true);

			jObject.AddValueProperty(_json_property_dataVintageDescription, _dataVintageDescription, true);

			jObject.AddValueProperty(_json_property_icon, _icon, true);

		}

		/// <summary>
		/// Each TrySet call writes through ref straight into the backing field, so values loaded
		/// from JSON raise no change notifications.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);

			jObject.TrySetSimpleMember(_json_property_shortDescription, ref _shortDescription);

			jObject.TrySetSimpleMember(_json_property_longDescription, ref _longDescription);

			jObject.TrySetSimpleArrayMember(_json_property_keywords, ref _keywords);

			jObject.TrySetSimpleArrayMember(_json_property_countries, ref _countries);

			jObject.TrySetSimpleArrayMember(_json_property_categories, ref _categories);

			jObject.TrySetSimpleMember(_json_property_author, ref _author);

			jObject.TrySetCIMObjectMember(_json_property_creationDate, ref _creationDate, settings);

			jObject.TrySetCIMObjectMember(_json_property_lastRevisionDate, ref _lastRevisionDate, settings);

			jObject.TrySetCIMObjectArrayMember(_json_property_calculators, ref _calculators, settings);

			jObject.TrySetSimpleMember(_json_property_dataVintage, ref _dataVintage);

			jObject.TrySetSimpleMember(_json_property_dataVintageDescription, ref _dataVintageDescription);

			jObject.TrySetSimpleMember(_json_property_icon, ref _icon);

		}

		/// <summary>Create a CIMStatisticalDataCollection from a Json string</summary>
		/// <param name='json'>A Json string that represents a CIMStatisticalDataCollection.</param>
		/// <param name='settings'>Optional deserialization settings.</param>
		public static new CIMStatisticalDataCollection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// The new modifier hides the base FromJson, so this call returns a
			// CIMStatisticalDataCollection without a cast.
			return JsonUtils.FromJson<CIMStatisticalDataCollection>(json, settings);
		}

		/// <summary>Returns a Json string that represents the CIMStatisticalDataCollection.</summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>Creates a copy of the CIMStatisticalDataCollection object.</summary>
		public new CIMStatisticalDataCollection Clone()
		{
			// Because Clone is hidden with new rather than overridden, calling it through a
			// CIMObject-typed reference runs the base method, not this one.
			return (CIMStatisticalDataCollection)ProJsonUtils.Clone<CIMStatisticalDataCollection>(this);
		}

		#endregion

		#region Binary Serialization

		/// <summary>
		/// Reads the base part, then the members in exactly the order the binary Serialize writes
		/// them. The stream carries no field names, so reordering, adding or removing a field on
		/// one side only misreads every value after it. The identifier that Serialize may write
		/// first is not read here.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Strings are stored with a character-count size prefix, and the writer uses the same
			// size type.
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_shortDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_longDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_keywords = BinaryUtil.ReadStringArray(reader);
			_countries = BinaryUtil.ReadStringArray(reader);
			_categories = BinaryUtil.ReadStringArray(reader);
			_author = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The as operator yields null instead of throwing if the object read is not a
			// TimeInstant.
			_creationDate = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.TimeInstant;
			_lastRevisionDate = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.TimeInstant;
			// The array is filled through ref, unlike the other members, which are assigned from a
			// return value.
			BinaryUtil.ReadCIMObjectArray(ref _calculators, reader);
			_dataVintage = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_dataVintageDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_icon = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Writes CLSID only when writeCLSID is true, then the base data with the flag set to
		/// false, then the members in the order Deserialize expects.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID=true)
		{
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_shortDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_longDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteSimpleArray(_keywords, writer);
			BinaryUtil.WriteSimpleArray(_countries, writer);
			BinaryUtil.WriteSimpleArray(_categories, writer);
			BinaryUtil.WriteString(_author, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_creationDate, writer);
			BinaryUtil.WriteCIMObject(_lastRevisionDate, writer);
			BinaryUtil.WriteCIMObjectArray(_calculators, writer);
			BinaryUtil.WriteString(_dataVintage, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_dataVintageDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_icon, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion

		#region Private Properties

		/// <summary>
		/// All backing fields start null, and every serializer reads and writes them directly
		/// rather than through the properties.
		/// </summary>
		private string _name = null;
		private string _shortDescription = null;
		private string _longDescription = null;
		private string[] _keywords = null;
		private string[] _countries = null;
		private string[] _categories = null;
		private string _author = null;
		private ArcGIS.Core.CIM.TimeInstant _creationDate = null;
		private ArcGIS.Core.CIM.TimeInstant _lastRevisionDate = null;
		private ArcGIS.Core.CIM.CIMStatisticalDataCollectionCalculator[] _calculators = null;
		private string _dataVintage = null;
		private string _dataVintageDescription = null;
		private string _icon = null;

		#endregion
	}

}
