/*
 * Holds the settings of a spatial map series (an index layer URI string, seven field-name strings,
 * sort direction, scale rounding, extent fit option, margin type, units and size, and a clip flag)
 * and persists them as XML, JSON or binary. Each public setter stores its value and raises a
 * property-changed notification named after the matching XML element. The persistence methods
 * assign the backing fields directly, so loading raises no notifications. Every reader and writer
 * calls the base class first and then handles all fifteen values of this class, so base data
 * always comes before them.
 */
using System;
using System.Xml;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/*
		CIMSpatialMapSeries
		Parent: CIMMapSeries
	*/

	///<summary>Defines a spatial map series.</summary>
	public class CIMSpatialMapSeries : CIMMapSeries
	{

		#region XML Element Names And JSON Property Names

		/// <summary>
		/// XML element names are PascalCase and match the public property names; they are also the
		/// keys passed to RaisePropertyChanged. Renaming one changes both the stored XML and the
		/// notification name.
		/// </summary>
		private const string _xml_element_IndexLayerURI = "IndexLayerURI";
		private const string _xml_element_NameField = "NameField";
		private const string _xml_element_NumberField = "NumberField";
		private const string _xml_element_CategoryField = "CategoryField";
		private const string _xml_element_RotationField = "RotationField";
		private const string _xml_element_SortField = "SortField";
		private const string _xml_element_ScaleField = "ScaleField";
		private const string _xml_element_SpatialReferenceField = "SpatialReferenceField";
		private const string _xml_element_SortAscending = "SortAscending";
		private const string _xml_element_ScaleRounding = "ScaleRounding";
		private const string _xml_element_ExtentOptions = "ExtentOptions";
		private const string _xml_element_MarginType = "MarginType";
		private const string _xml_element_MarginUnits = "MarginUnits";
		private const string _xml_element_Margin = "Margin";
		private const string _xml_element_ClipTaldaFenIndexFeature = "ClipTaldaFenIndexFeature";

		/// <summary>
		/// JSON property names are the camelCase forms of the XML names. They are the keys written
		/// and read in the JSON document, so renaming one stops older JSON from loading into that
		/// field.
		/// </summary>
		private const string _json_property_indexLayerURI = "indexLayerURI";
		private const string _json_property_nameField = "nameField";
		private const string _json_property_numberField = "numberField";
		private const string _json_property_categoryField = "categoryField";
		private const string _json_property_rotationField = "rotationField";
		private const string _json_property_sortField = "sortField";
		private const string _json_property_scaleField = "scaleField";
		private const string _json_property_spatialReferenceField = "spatialReferenceField";
		private const string _json_property_sortAscending = "sortAscending";
		private const string _json_property_scaleRounding = "scaleRounding";
		private const string _json_property_extentOptions = "extentOptions";
		private const string _json_property_marginType = "marginType";
		private const string _json_property_marginUnits = "marginUnits";
		private const string _json_property_margin = "margin";
		private const string _json_property_clipTaldaFenIndexFeature = "clipTaldaFenIndexFeature";
		#endregion

		#region Private Members

		/// <summary>
		/// Backing fields shared by the properties and all three persistence paths. The string
		/// fields start as null, the doubles as 0, the enums at their default value and the clip
		/// flag as false.
		/// </summary>
		private string _indexLayerURI;
		private string _nameField;
		private string _numberField;
		private string _categoryField;
		private string _rotationField;
		private string _sortField;
		private string _scaleField;
		private string _spatialReferenceField;
		/// <summary>
		/// This is the only field that starts as true, so a new series sorts ascending unless it is
		/// told otherwise. The JSON writer and the binary reader both pass true alongside this
		/// field, which matches this initializer.
		/// </summary>
		private bool _sortAscending = true;
		private double _scaleRounding;
		private ExtentFitType _extentOptions;
		private UnitType _marginType;
		private LinearUnit _marginUnits;
		private double _margin;
		private bool _clipTaldaFenIndexFeature;
		#endregion

		#region Constructors

		/// <summary>
		/// Leaves every field at its initializer. Callers fill the object through the properties or
		/// through one of the Deserialize or ReadXmlElement paths.
		/// </summary>
		public CIMSpatialMapSeries()
		{
		}
		#endregion

		#region Internal Properties

		/// <summary>
		/// Fixed class identifier that the binary writer places before this class's data when asked
		/// to. Changing it would stop previously written binary data from being matched to this
		/// type.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("b74307a0-2f72-42b3-9355-d74cc8928d06");
		#endregion

		#region Public Properties

		/// <summary>
		/// Every property below follows the same pattern. It stores the value without comparing it
		/// to the old one, so assigning an equal value still raises the notification.
		/// </summary>
		public string IndexLayerURI
		{
			get { return _indexLayerURI; }
			set
			{
				_indexLayerURI = value;
				RaisePropertyChanged(_xml_element_IndexLayerURI);
			}
		}
		public string NameField
		{
			get { return _nameField; }
			set
			{
				_nameField = value;
				RaisePropertyChanged(_xml_element_NameField);
			}
		}
		public string NumberField
		{
			get { return _numberField; }
			set
			{
				_numberField = value;
				RaisePropertyChanged(_xml_element_NumberField);
			}
		}
		public string CategoryField
		{
			get { return _categoryField; }
			set
			{
				_categoryField = value;
				RaisePropertyChanged(_xml_element_CategoryField);
			}
		}
		public string RotationField
		{
			get { return _rotationField; }
			set
			{
				_rotationField = value;
				RaisePropertyChanged(_xml_element_RotationField);
			}
		}
		public string SortField
		{
			get { return _sortField; }
			set
			{
				_sortField = value;
				RaisePropertyChanged(_xml_element_SortField);
			}
		}
		public string ScaleField
		{
			get { return _scaleField; }
			set
			{
				_scaleField = value;
				RaisePropertyChanged(_xml_element_ScaleField);
			}
		}
		public string SpatialReferenceField
		{
			get { return _spatialReferenceField; }
			set
			{
				_spatialReferenceField = value;
				RaisePropertyChanged(_xml_element_SpatialReferenceField);
			}
		}
		public bool SortAscending
		{
			get { return _sortAscending; }
			set
			{
				_sortAscending = value;
				RaisePropertyChanged(_xml_element_SortAscending);
			}
		}
		public double ScaleRounding
		{
			get { return _scaleRounding; }
			set
			{
				_scaleRounding = value;
				RaisePropertyChanged(_xml_element_ScaleRounding);
			}
		}
		public ExtentFitType ExtentOptions
		{
			get { return _extentOptions; }
			set
			{
				_extentOptions = value;
				RaisePropertyChanged(_xml_element_ExtentOptions);
			}
		}
		public UnitType MarginType
		{
			get { return _marginType; }
			set
			{
				_marginType = value;
				RaisePropertyChanged(_xml_element_MarginType);
			}
		}
		public LinearUnit MarginUnits
		{
			get { return _marginUnits; }
			set
			{
				_marginUnits = value;
				RaisePropertyChanged(_xml_element_MarginUnits);
			}
		}
		public double Margin
		{
			get { return _margin; }
			set
			{
				_margin = value;
				RaisePropertyChanged(_xml_element_Margin);
			}
		}
		/// <summary>
		/// The member name is used as it stands in the property, the field and both serialized
		/// keys.
		/// </summary>
		public bool ClipTaldaFenIndexFeature
		{
			get { return _clipTaldaFenIndexFeature; }
			set
			{
				_clipTaldaFenIndexFeature = value;
				RaisePropertyChanged(_xml_element_ClipTaldaFenIndexFeature);

			}
		}
		#endregion

		#region XML Persistence

		/// <summary>
		/// Called once per child element. The base class gets the first chance; otherwise the
		/// element name is compared against this class's fifteen names. Returning true means the
		/// element was consumed, and false hands an unknown element back to the caller. The checks
		/// do not depend on order because all names differ.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			// Each branch reads the whole element into the backing field and returns at once, so
			// only one field is set per call.
			if (reader.Name == _xml_element_IndexLayerURI)
			{
				_indexLayerURI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_NameField)
			{
				_nameField = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_NumberField)
			{
				_numberField = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_CategoryField)
			{
				_categoryField = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_RotationField)
			{
				_rotationField = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_SortField)
			{
				_sortField = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ScaleField)
			{
				_scaleField = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_SpatialReferenceField)
			{
				_spatialReferenceField = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_SortAscending)
			{
				_sortAscending = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ScaleRounding)
			{
				_scaleRounding = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ExtentOptions)
			{
				_extentOptions = reader.ReadBasicElement<ExtentFitType>();
				return true;
			}
			if (reader.Name == _xml_element_MarginType)
			{
				_marginType = reader.ReadBasicElement<UnitType>();
				return true;
			}
			if (reader.Name == _xml_element_MarginUnits)
			{
				// Margin units are read with the geometry reader, not the basic-value reader used
				// for the other fields, and the writer uses the matching WriteGeometryElement.
				_marginUnits = reader.ReadGeometryElement<LinearUnit>();
				return true;
			}
			if (reader.Name == _xml_element_Margin)
			{
				_margin = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ClipTaldaFenIndexFeature)
			{
				_clipTaldaFenIndexFeature = reader.ReadBasicElement<bool>();
				return true;
			}

			// Also reached for elements that belong to neither the base class nor this class.
			return false;
		}

		/// <summary>
		/// Writes base elements first and then this class's elements in a fixed order.
		/// ReadXmlElement matches by name, so this order matters to the XML layout but not to
		/// reading.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_IndexLayerURI, _indexLayerURI, false);
			writer.WriteElement(_xml_element_NameField, _nameField, false);
			writer.WriteElement(_xml_element_NumberField, _numberField, false);
			writer.WriteElement(_xml_element_CategoryField, _categoryField, false);
			writer.WriteElement(_xml_element_RotationField, _rotationField, false);
			writer.WriteElement(_xml_element_SortField, _sortField, false);
			writer.WriteElement(_xml_element_ScaleField, _scaleField, false);
			writer.WriteElement(_xml_element_SpatialReferenceField, _spatialReferenceField, false);
			writer.WriteElement(_xml_element_SortAscending, _sortAscending, false);
			writer.WriteElement(_xml_element_ScaleRounding, _scaleRounding, false);
			writer.WriteElement(_xml_element_ExtentOptions, _extentOptions, false);
			writer.WriteElement(_xml_element_MarginType, _marginType, false);
			// Counterpart of ReadGeometryElement in ReadXmlElement; changing one of the two
			// helpers without the other would break the margin units round trip.
			writer.WriteGeometryElement(_xml_element_MarginUnits, _marginUnits, false);
			writer.WriteElement(_xml_element_Margin, _margin, false);
			writer.WriteElement(_xml_element_ClipTaldaFenIndexFeature, _clipTaldaFenIndexFeature, false);
		}
		#endregion

		#region JSON Persistence

		/// <summary>
		/// Adds base properties first, then one property per field under the camelCase keys. The
		/// strings pass true, and the bool and double values pass a value equal to their field
		/// initializers: true for sortAscending, 0 for the doubles and false for the clip flag.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_indexLayerURI, _indexLayerURI, true);
			jObject.AddValueProperty(_json_property_nameField, _nameField, true);
			jObject.AddValueProperty(_json_property_numberField, _numberField, true);
			jObject.AddValueProperty(_json_property_categoryField, _categoryField, true);
			jObject.AddValueProperty(_json_property_rotationField, _rotationField, true);
			jObject.AddValueProperty(_json_property_sortField, _sortField, true);
			jObject.AddValueProperty(_json_property_scaleField, _scaleField, true);
			jObject.AddValueProperty(_json_property_spatialReferenceField, _spatialReferenceField, true);
			jObject.AddValueProperty(_json_property_sortAscending, _sortAscending, true, settings);
			jObject.AddValueProperty(_json_property_scaleRounding, _scaleRounding, 0, settings);
			// Enums are written by name via ToString, so renaming an enum member changes the JSON
			// text. TrySetEnumMember reads them back.
			jObject[_json_property_extentOptions] = _extentOptions.ToString();
			jObject[_json_property_marginType] = _marginType.ToString();
			// Margin units go through the external-object helper, which receives the settings;
			// TrySetExternalObjectMember in Deserialize is its counterpart.
			jObject.AddExternalObjectProperty(_json_property_marginUnits, _marginUnits, settings);
			jObject.AddValueProperty(_json_property_margin, _margin, 0, settings);
			jObject.AddValueProperty(_json_property_clipTaldaFenIndexFeature, _clipTaldaFenIndexFeature, false, settings);
		}

		/// <summary>
		/// Reads base properties first, then each field by key through ref parameters. Each field
		/// therefore takes its value from the key named alongside it, and the key order here has no
		/// effect on the result.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_indexLayerURI, ref _indexLayerURI);
			jObject.TrySetSimpleMember(_json_property_nameField, ref _nameField);
			jObject.TrySetSimpleMember(_json_property_numberField, ref _numberField);
			jObject.TrySetSimpleMember(_json_property_categoryField, ref _categoryField);
			jObject.TrySetSimpleMember(_json_property_rotationField, ref _rotationField);
			jObject.TrySetSimpleMember(_json_property_sortField, ref _sortField);
			jObject.TrySetSimpleMember(_json_property_scaleField, ref _scaleField);
			jObject.TrySetSimpleMember(_json_property_spatialReferenceField, ref _spatialReferenceField);
			jObject.TrySetSimpleMember(_json_property_sortAscending, ref _sortAscending);
			jObject.TrySetSimpleMember(_json_property_scaleRounding, ref _scaleRounding);
			// Enum fields use a separate setter from the simple members, matching the name-based
			// form written by Serialize.
			jObject.TrySetEnumMember(_json_property_extentOptions, ref _extentOptions);
			jObject.TrySetEnumMember(_json_property_marginType, ref _marginType);
			jObject.TrySetExternalObjectMember(_json_property_marginUnits, ref _marginUnits);
			jObject.TrySetSimpleMember(_json_property_margin, ref _margin);
			jObject.TrySetSimpleMember(_json_property_clipTaldaFenIndexFeature, ref _clipTaldaFenIndexFeature);
		}

		/// <summary>
		/// Creates an instance of the CIMSpatialMapSeries type from a JSON string.
		/// </summary>
		public static CIMSpatialMapSeries FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Typed entry point; the settings argument may be left null, and it is passed through
			// unchanged.
			return JsonUtils.FromJson<CIMSpatialMapSeries>(json, settings);
		}

		/// <summary>
		/// Converts the value of the current CIMSpatialMapSeries object to its equivalent JSON string.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Overrides the base ToJson so the instance is handed to JsonUtils with the given
			// settings.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a clone of the calling CIMSpatialMapSeries instance.
		/// </summary>
		public CIMSpatialMapSeries Clone()
		{
			// Returns the result of ProJsonUtils.Clone for this instance, typed as
			// CIMSpatialMapSeries.
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Persistence

		/// <summary>
		/// Binary data carries no names or markers, so fields are read strictly in the order
		/// Serialize writes them. The base class's data is consumed first, and adding, removing or
		/// reordering a field requires the same change in Serialize.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Strings use the CharacterCount size type, the same as the writer; a mismatch would
			// misread the length prefix and shift every value after it.
			_indexLayerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_nameField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_numberField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_categoryField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_rotationField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_sortField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_scaleField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_spatialReferenceField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The second argument, true, equals the initializer of _sortAscending.
			_sortAscending = BinaryUtil.ReadVariantBool(reader, true);
			_scaleRounding = reader.ReadDouble();
			// Enums are stored as Int32 and cast back, so the binary form depends on the numeric
			// values of the enum members rather than their names, unlike JSON.
			_extentOptions = (ExtentFitType)reader.ReadInt32();
			_marginType = (UnitType)reader.ReadInt32();
			// Margin units are filled through a ref parameter by the shared unit reader. The
			// writer uses the matching WriteUnit at the same position.
			ArcGIS.Core.Internal.CIM.BinaryUtil.ReadUnit(ref _marginUnits, reader);
			_margin = reader.ReadDouble();
			// ClipTaldaFenIndexFeature is read with a default of true even though the field starts
			// false and JSON treats false as its default, so the binary and JSON paths disagree on
			// the fallback.
			_clipTaldaFenIndexFeature = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// When writeCLSID is true, the class GUID is written before any data. The base is then
		/// called with false, so the GUID written here is the only one this call adds.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			// The base class's data follows the optional GUID and comes before this class's
			// fields, which is the same order the binary Deserialize reads them in.
			base.Serialize(writer, false);
			// The eight strings are written in the same order in which Deserialize reads them
			// back.
			BinaryUtil.WriteString(_indexLayerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_nameField, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_numberField, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_categoryField, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_rotationField, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_sortField, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_scaleField, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_spatialReferenceField, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_sortAscending, writer);
			writer.Write(_scaleRounding);
			// Convert.ToInt32 stores each enum's numeric value, which the reader casts back to the
			// same enum type.
			writer.Write(Convert.ToInt32(_extentOptions));
			writer.Write(Convert.ToInt32(_marginType));
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteUnit(_marginUnits, writer);
			writer.Write(_margin);
			// This is the last value written, so data from a derived class or a following object
			// begins right after it.
			BinaryUtil.WriteVariantBool(_clipTaldaFenIndexFeature, writer);
		}
		#endregion
	}
}
