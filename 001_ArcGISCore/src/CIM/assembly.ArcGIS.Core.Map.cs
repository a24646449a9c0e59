/*
 * Four CIM model classes describe statistics for data fields. A field-statistics object holds a
 * field name, a treatment enum, an array of statistic values (each a statistic type plus an
 * untyped value) and a preview chart with untyped minimum, maximum and values. A separate column
 * class holds display state: name, frozen, sorted and visible flags, and a sort direction. Each
 * class saves and restores itself as XML, JSON and a binary stream. Each binary Serialize writes
 * the class CLSID only when asked, then the base fields, then its own fields in a fixed order that
 * its Deserialize reads back in the same order. Every public setter raises a change notification
 * named after the property's XML element.
 */
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// The Values array and PreviewChart are nested CIM objects, so the CIM helper methods write
	/// and read them through their own XML, JSON and binary members.
	/// </summary>
	public class CIMDataEngineeringFieldStatistics : ArcGIS.Core.CIM.CIMObject
	{
		/// <summary>
		/// Each XML element name is also the name passed to RaisePropertyChanged by the matching
		/// setter, so renaming a constant changes both the XML element and the notification key.
		/// </summary>
		private const string _xml_element_FieldName = "FieldName";
		private const string _xml_element_TreatFieldAs = "TreatFieldAs";
		private const string _xml_element_Values = "Values";
		private const string _xml_element_PreviewChart = "PreviewChart";
		/// <summary>
		/// The JSON names are separate camelCase constants, so the XML and JSON names can be
		/// changed independently. Renaming one changes the key written to, and looked up in, JSON
		/// text.
		/// </summary>
		private const string _json_property_fieldName = "fieldName";
		private const string _json_property_treatFieldAs = "treatFieldAs";
		private const string _json_property_values = "values";
		private const string _json_property_previewChart = "previewChart";

		private string _fieldName;
		private ArcGIS.Core.CIM.DataEngineeringTreatFieldAsType _treatFieldAs;
		/// <summary>
		/// The array starts as null. Nothing in this class allocates it; it is set only by the
		/// property, XML, JSON or binary reads.
		/// </summary>
		private ArcGIS.Core.CIM.CIMDataEngineeringStatisticValue[] _values;
		private ArcGIS.Core.CIM.CIMDataEngineeringPreviewChart _previewChart;

		/// <summary>
		/// This identifier goes into the binary stream ahead of this class's fields when Serialize
		/// is called with writeCLSID true.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(3511882283u, 8933, 19119, 172, 124, 2, 200, 26, 184, 52, 50);

		/// <summary>
		/// The constructor sets nothing, so the fields keep their defaults: null references, and
		/// TreatFieldAs as whichever enum member has the value zero.
		/// </summary>
		public CIMDataEngineeringFieldStatistics()
		{
		}

		public string FieldName
		{
			get { return _fieldName; }
			// The setter does not compare the new value with the old one. Assigning the same value
			// still raises the notification.
			set
			{
				_fieldName = value;
				RaisePropertyChanged(_xml_element_FieldName);
			}
		}
		public ArcGIS.Core.CIM.DataEngineeringTreatFieldAsType TreatFieldAs
		{
			get { return _treatFieldAs; }
			set
			{
				_treatFieldAs = value;
				RaisePropertyChanged(_xml_element_TreatFieldAs);
			}
		}
		public ArcGIS.Core.CIM.CIMDataEngineeringStatisticValue[] Values
		{
			get { return _values; }
			set
			{
				_values = value;
				RaisePropertyChanged(_xml_element_Values);
			}
		}
		public ArcGIS.Core.CIM.CIMDataEngineeringPreviewChart PreviewChart
		{
			get { return _previewChart; }
			set
			{
				_previewChart = value;
				RaisePropertyChanged(_xml_element_PreviewChart);
			}
		}

		/// <summary>
		/// The base class gets the first chance at each element, so a base element with the same
		/// name wins over these. Names are compared with string ==, which is exact and
		/// case-sensitive. An unknown name returns false, which leaves the element unconsumed.
		/// Fields are assigned directly, bypassing the setters, so reading raises no change
		/// notifications.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_FieldName)
			{
				_fieldName = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_TreatFieldAs)
			{
				_treatFieldAs = XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.DataEngineeringTreatFieldAsType>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Values)
			{
				_values = XmlReaderExtensions.ReadCIMArrayElement<ArcGIS.Core.CIM.CIMDataEngineeringStatisticValue>(reader);
				return true;
			}
			if (reader.Name == _xml_element_PreviewChart)
			{
				_previewChart = XmlReaderExtensions.ReadCIMElement<ArcGIS.Core.CIM.CIMDataEngineeringPreviewChart>(reader);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Base elements are written first, then these four in a fixed order. This order matches
		/// the order that ReadXmlElement checks for them.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteElement<string>(writer, _xml_element_FieldName, _fieldName, false);
			XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.DataEngineeringTreatFieldAsType>(writer, _xml_element_TreatFieldAs, _treatFieldAs, false);
			XmlWriterExtensions.WriteArrayElement<ArcGIS.Core.CIM.CIMDataEngineeringStatisticValue>(writer, _xml_element_Values, _values, false);
			XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.CIMDataEngineeringPreviewChart>(writer, _xml_element_PreviewChart, _previewChart, false);
		}

		/// <summary>
		/// The treatment enum is written as its member name from ToString, not as a number, so
		/// renaming an enum member changes the JSON text that is produced.
		/// </summary>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_fieldName, _fieldName, true);
			jObject[_json_property_treatFieldAs] = _treatFieldAs.ToString();
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_values, _values, settings);
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_previewChart, _previewChart, settings);
		}

		/// <summary>
		/// Each field is passed by ref, so the helper writes straight into the field and the
		/// setters and their notifications are skipped. Base members are restored first, mirroring
		/// Serialize.
		/// </summary>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_fieldName, ref _fieldName);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember<ArcGIS.Core.CIM.DataEngineeringTreatFieldAsType>(jObject, _json_property_treatFieldAs, ref _treatFieldAs);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<ArcGIS.Core.CIM.CIMDataEngineeringStatisticValue>(jObject, _json_property_values, ref _values, settings);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<ArcGIS.Core.CIM.CIMDataEngineeringPreviewChart>(jObject, _json_property_previewChart, ref _previewChart, settings);
		}

		/// <summary>
		/// This builds a new instance from JSON text and delegates all parsing to
		/// JsonUtils.FromJson for this type.
		/// </summary>
		public static ArcGIS.Core.CIM.CIMDataEngineeringFieldStatistics FromJson(string json, ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<ArcGIS.Core.CIM.CIMDataEngineeringFieldStatistics>(json, settings);
		}

		public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// This returns a new object from ProJsonUtils.Clone rather than copying the fields here.
		/// </summary>
		public CIMDataEngineeringFieldStatistics Clone()
		{
			return ProJsonUtils.Clone<CIMDataEngineeringFieldStatistics>(this);
		}

		/// <summary>
		/// The reads must follow the exact order and encodings that Serialize uses: a string
		/// prefixed by its character count, a 4-byte enum, an object array, then one object.
		/// Reordering either method alone misaligns every later field.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			_fieldName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// In C#, casting an int to an enum does not check the value, so a number with no named
			// member is stored as is.
			_treatFieldAs = (ArcGIS.Core.CIM.DataEngineeringTreatFieldAsType)reader.ReadInt32();
			ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<ArcGIS.Core.CIM.CIMDataEngineeringStatisticValue>(ref _values, reader);
			// The `as` cast yields null instead of throwing when the object read is not a preview
			// chart.
			_previewChart = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMDataEngineeringPreviewChart;
		}

		/// <summary>
		/// The base is called with writeCLSID false, so only this subclass's CLSID can appear ahead
		/// of the combined base and derived fields.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_fieldName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// Convert.ToInt32 gives the enum's numeric value. For example, a member whose value is
			// 2 becomes the four bytes 02 00 00 00, since BinaryWriter writes little-endian.
			// ReadInt32 in Deserialize reads it back.
			writer.Write(System.Convert.ToInt32(_treatFieldAs));
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<ArcGIS.Core.CIM.CIMDataEngineeringStatisticValue>(_values, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_previewChart, writer);
		}
	}
	/// <summary>
	/// Minimum, Maximum and Values are plain object references, so each value keeps its own runtime
	/// type through every format instead of a fixed numeric type.
	/// </summary>
	public class CIMDataEngineeringPreviewChart : ArcGIS.Core.CIM.CIMObject
	{
		private const string _xml_element_Minimum = "Minimum";
		private const string _xml_element_Maximum = "Maximum";
		private const string _xml_element_Values = "Values";
		private const string _json_property_minimum = "minimum";
		private const string _json_property_maximum = "maximum";
		private const string _json_property_values = "values";

		/// <summary>
		/// Untyped fields are handled by the object-aware helpers in each format:
		/// ReadBasicElement&lt;object&gt; in XML, AddObjectProperty in JSON, and variants in
		/// binary.
		/// </summary>
		private object _minimum;
		private object _maximum;
		private object[] _values;

		internal static System.Guid CLSID { get; } = new System.Guid(1790797635u, 37950, 16863, 161, 36, 129, 191, 193, 61, 176, 4);

		public CIMDataEngineeringPreviewChart()
		{
		}

		public object Minimum
		{
			get { return _minimum; }
			set
			{
				_minimum = value;
				RaisePropertyChanged(_xml_element_Minimum);
			}
		}
		public object Maximum
		{
			get { return _maximum; }
			set
			{
				_maximum = value;
				RaisePropertyChanged(_xml_element_Maximum);
			}
		}
		public object[] Values
		{
			get { return _values; }
			set
			{
				_values = value;
				RaisePropertyChanged(_xml_element_Values);
			}
		}

		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_Minimum)
			{
				// Minimum and Maximum are read as single basic elements with object as the target
				// type.
				_minimum = XmlReaderExtensions.ReadBasicElement<object>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Maximum)
			{
				_maximum = XmlReaderExtensions.ReadBasicElement<object>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Values)
			{
				// Values uses the any-type array reader instead of the typed CIM array reader used
				// for statistic values.
				_values = XmlReaderExtensions.ReadAnyTypeArrayElement(reader);
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteElement<object>(writer, _xml_element_Minimum, _minimum, false);
			XmlWriterExtensions.WriteElement<object>(writer, _xml_element_Maximum, _maximum, false);
			XmlWriterExtensions.WriteArrayElement<object>(writer, _xml_element_Values, _values, false);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Minimum and maximum go through AddObjectProperty and values through
			// AddSimpleArrayProperty. None of the three passes the settings object, unlike nested
			// CIM objects.
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddObjectProperty(jObject, _json_property_minimum, _minimum);
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddObjectProperty(jObject, _json_property_maximum, _maximum);
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddSimpleArrayProperty<object>(jObject, _json_property_values, _values);
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Values is restored with TrySetObjectArrayMember, which receives the settings.
			// Minimum and maximum use TrySetObjectMember without settings.
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetObjectMember(jObject, _json_property_minimum, ref _minimum);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetObjectMember(jObject, _json_property_maximum, ref _maximum);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetObjectArrayMember(jObject, _json_property_values, ref _values, settings);
		}

		public static ArcGIS.Core.CIM.CIMDataEngineeringPreviewChart FromJson(string json, ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<ArcGIS.Core.CIM.CIMDataEngineeringPreviewChart>(json, settings);
		}

		public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		public CIMDataEngineeringPreviewChart Clone()
		{
			return ProJsonUtils.Clone<CIMDataEngineeringPreviewChart>(this);
		}

		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// The order is minimum, maximum, values, which is the same order Serialize writes.
			// Both variants use the Default flags that Serialize also passes.
			_minimum = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariant(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.VariantFlags.Default);
			_maximum = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariant(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.VariantFlags.Default);
			_values = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantArray(reader);
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// Minimum and maximum are written as variants with Default flags to match the reads in
			// Deserialize.
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariant(_minimum, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.VariantFlags.Default);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariant(_maximum, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.VariantFlags.Default);
			// The values array is written with WriteSimpleArray, and Deserialize reads it with
			// ReadVariantArray, so this pair must change together.
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSimpleArray(_values, writer);
		}
	}
	/// <summary>
	/// This holds one column's display settings. The three flags and the sort direction are plain
	/// values with no nested CIM objects.
	/// </summary>
	public class CIMDataEngineeringStatisticColumn : ArcGIS.Core.CIM.CIMObject
	{
		private const string _xml_element_Name = "Name";
		private const string _xml_element_IsFrozen = "IsFrozen";
		private const string _xml_element_IsSorted = "IsSorted";
		private const string _xml_element_IsVisible = "IsVisible";
		private const string _xml_element_SortDirection = "SortDirection";
		private const string _json_property_name = "name";
		private const string _json_property_isFrozen = "isFrozen";
		private const string _json_property_isSorted = "isSorted";
		private const string _json_property_isVisible = "isVisible";
		private const string _json_property_sortDirection = "sortDirection";

		private string _name;
		private bool _isFrozen;
		private bool _isSorted;
		/// <summary>
		/// Visibility starts as true while the other flags start as false. The JSON writer below is
		/// given the same defaults (false, false, true), so change both places together.
		/// </summary>
		private bool _isVisible = true;
		private ArcGIS.Core.CIM.SortOrderType _sortDirection;

		internal static System.Guid CLSID { get; } = new System.Guid(3622742625u, 23071, 18215, 158, 166, 120, 187, 105, 91, 11, 90);

		public CIMDataEngineeringStatisticColumn()
		{
		}

		/// <summary>
		/// Setting Name stores the string as given; no trimming or null check is done.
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
		public bool IsFrozen
		{
			get { return _isFrozen; }
			set
			{
				_isFrozen = value;
				RaisePropertyChanged(_xml_element_IsFrozen);
			}
		}
		public bool IsSorted
		{
			get { return _isSorted; }
			set
			{
				_isSorted = value;
				RaisePropertyChanged(_xml_element_IsSorted);
			}
		}
		public bool IsVisible
		{
			get { return _isVisible; }
			set
			{
				_isVisible = value;
				RaisePropertyChanged(_xml_element_IsVisible);
			}
		}
		public ArcGIS.Core.CIM.SortOrderType SortDirection
		{
			get { return _sortDirection; }
			set
			{
				_sortDirection = value;
				RaisePropertyChanged(_xml_element_SortDirection);
			}
		}

		/// <summary>
		/// This follows the same lookup order as the other readers: base first, then an exact name
		/// match. Each of the five fields is assigned directly, without raising notifications.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_Name)
			{
				_name = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_IsFrozen)
			{
				_isFrozen = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_IsSorted)
			{
				_isSorted = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_IsVisible)
			{
				_isVisible = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_SortDirection)
			{
				_sortDirection = XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.SortOrderType>(reader);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The elements are written in the order Name, IsFrozen, IsSorted, IsVisible,
		/// SortDirection, after the base elements.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_IsFrozen, _isFrozen, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_IsSorted, _isSorted, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_IsVisible, _isVisible, false);
			XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.SortOrderType>(writer, _xml_element_SortDirection, _sortDirection, false);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_name, _name, true);
			// Each bool goes out with its default as a nullable bool and the settings. The default
			// passed for IsVisible is true, matching the field initializer.
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_isFrozen, _isFrozen, new bool?(false), settings);
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_isSorted, _isSorted, new bool?(false), settings);
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_isVisible, _isVisible, new bool?(true), settings);
			// The sort direction is written as its member name, with no default value supplied.
			jObject[_json_property_sortDirection] = _sortDirection.ToString();
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_name, ref _name);
			// The three flags are restored as plain bools by ref, so a flag the helper leaves
			// untouched keeps its initializer value, such as true for IsVisible.
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_isFrozen, ref _isFrozen);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_isSorted, ref _isSorted);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_isVisible, ref _isVisible);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember<ArcGIS.Core.CIM.SortOrderType>(jObject, _json_property_sortDirection, ref _sortDirection);
		}

		public static ArcGIS.Core.CIM.CIMDataEngineeringStatisticColumn FromJson(string json, ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<ArcGIS.Core.CIM.CIMDataEngineeringStatisticColumn>(json, settings);
		}

		public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		public CIMDataEngineeringStatisticColumn Clone()
		{
			return ProJsonUtils.Clone<CIMDataEngineeringStatisticColumn>(this);
		}

		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// The binary layout is a count-prefixed name, then three variant booleans, then a
			// 4-byte sort direction. It matches Serialize field for field.
			_name = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// Each flag is read with ReadVariantBool and true as the second argument, pairing with
			// WriteVariantBool in Serialize.
			_isFrozen = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_isSorted = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_isVisible = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_sortDirection = (ArcGIS.Core.CIM.SortOrderType)reader.ReadInt32();
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_name, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// The flags are written in the order frozen, sorted, visible, which Deserialize
			// depends on.
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_isFrozen, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_isSorted, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_isVisible, writer);
			writer.Write(System.Convert.ToInt32(_sortDirection));
		}
	}
	/// <summary>
	/// This holds one statistic: an enum naming its type and an untyped value, so results of any
	/// type share one class.
	/// </summary>
	public class CIMDataEngineeringStatisticValue : ArcGIS.Core.CIM.CIMObject
	{
		private const string _xml_element_StatisticType = "StatisticType";
		private const string _xml_element_Value = "Value";
		private const string _json_property_statisticType = "statisticType";
		private const string _json_property_value = "value";

		private ArcGIS.Core.CIM.DataEngineeringStatType _statisticType;
		/// <summary>
		/// The value is an object so it can hold whatever type the statistic yields. It travels as
		/// a basic XML element, a JSON object property or a binary variant.
		/// </summary>
		private object _value;

		internal static System.Guid CLSID { get; } = new System.Guid(590036886, 27511, 19981, 180, 111, 130, 250, 218, 142, 26, 145);

		public CIMDataEngineeringStatisticValue()
		{
		}

		public ArcGIS.Core.CIM.DataEngineeringStatType StatisticType
		{
			get { return _statisticType; }
			set
			{
				_statisticType = value;
				RaisePropertyChanged(_xml_element_StatisticType);
			}
		}
		public object Value
		{
			get { return _value; }
			set
			{
				_value = value;
				RaisePropertyChanged(_xml_element_Value);
			}
		}

		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_StatisticType)
			{
				// The statistic type is parsed from the element text as the enum type.
				_statisticType = XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.DataEngineeringStatType>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Value)
			{
				_value = XmlReaderExtensions.ReadBasicElement<object>(reader);
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.DataEngineeringStatType>(writer, _xml_element_StatisticType, _statisticType, false);
			// The value is written through the object overload, which leaves the output form to
			// the runtime type of _value.
			XmlWriterExtensions.WriteElement<object>(writer, _xml_element_Value, _value, false);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The statistic type is written as its member name, so unnamed numeric enum values
			// would appear as digits in the text.
			jObject[_json_property_statisticType] = _statisticType.ToString();
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddObjectProperty(jObject, _json_property_value, _value);
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember<ArcGIS.Core.CIM.DataEngineeringStatType>(jObject, _json_property_statisticType, ref _statisticType);
			// The value is restored by ref into the object field, bypassing the Value setter.
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetObjectMember(jObject, _json_property_value, ref _value);
		}

		public static ArcGIS.Core.CIM.CIMDataEngineeringStatisticValue FromJson(string json, ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<ArcGIS.Core.CIM.CIMDataEngineeringStatisticValue>(json, settings);
		}

		public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		public CIMDataEngineeringStatisticValue Clone()
		{
			return ProJsonUtils.Clone<CIMDataEngineeringStatisticValue>(this);
		}

		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// The type is read as a raw int32 before the variant value, in the same order
			// Serialize writes them.
			_statisticType = (ArcGIS.Core.CIM.DataEngineeringStatType)reader.ReadInt32();
			_value = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariant(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.VariantFlags.Default);
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// The enum's numeric value is written as four bytes, followed by the value as a
			// variant with Default flags.
			writer.Write(System.Convert.ToInt32(_statisticType));
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariant(_value, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.VariantFlags.Default);
		}
	}
}
