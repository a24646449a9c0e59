/*
 * Holds the settings for one netCDF raster connection: workspace and dataset identity, the chosen
 * variable, the dimension names and selections, an extent, and a row-inversion flag. Each property
 * setter stores its field and raises a change notification named after the property's XML element.
 * The same fields travel through three formats: XML (ReadXmlElement dispatches one element at a
 * time, WriteXmlElements writes them all), JSON (internal Serialize/Deserialize over a JObject,
 * wrapped by FromJson, ToJson and Clone), and a binary stream that may start with a type Guid.
 * Every format hands the base class its turn first. The binary field order differs from the XML
 * and JSON order, so its reader and writer must change together.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Describes the attributes of a netCDF raster dataset.
	/// </summary>
	public class CIMNetCDFRasterDataConnection : CIMDataConnection
	{
		/// <summary>
		/// These element names serve twice: as XML tag names and as the names passed to
		/// RaisePropertyChanged in the setters, so renaming one changes both the stored XML and the
		/// notification listeners receive.
		/// </summary>
		private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString";
		private const string _xml_element_WorkspaceFactory = "WorkspaceFactory";
		private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID";
		private const string _xml_element_Dataset = "Dataset";
		private const string _xml_element_DatasetType = "DatasetType";
		private const string _xml_element_BandDimension = "BandDimension";
		private const string _xml_element_Extent = "Extent";
		private const string _xml_element_InvertRows = "InvertRows";
		private const string _xml_element_SelectedDimensionIndexes = "SelectedDimensionIndexes";
		private const string _xml_element_SelectedDimensions = "SelectedDimensions";
		private const string _xml_element_SelectedDimensionValues = "SelectedDimensionValues";
		private const string _xml_element_Variable = "Variable";
		private const string _xml_element_VerticalDimension = "VerticalDimension";
		private const string _xml_element_VerticalDimensionUnit = "VerticalDimensionUnit";
		private const string _xml_element_XDimension = "XDimension";
		private const string _xml_element_YDimension = "YDimension";
		/// <summary>
		/// The JSON names are camelCase and kept separate from the XML names, so either format can
		/// be renamed without touching the other.
		/// </summary>
		private const string _json_property_workspaceConnectionString = "workspaceConnectionString";
		private const string _json_property_workspaceFactory = "workspaceFactory";
		private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID";
		private const string _json_property_dataset = "dataset";
		private const string _json_property_datasetType = "datasetType";
		private const string _json_property_bandDimension = "bandDimension";
		private const string _json_property_extent = "extent";
		private const string _json_property_invertRows = "invertRows";
		private const string _json_property_selectedDimensionIndexes = "selectedDimensionIndexes";
		private const string _json_property_selectedDimensions = "selectedDimensions";
		private const string _json_property_selectedDimensionValues = "selectedDimensionValues";
		private const string _json_property_variable = "variable";
		private const string _json_property_verticalDimension = "verticalDimension";
		private const string _json_property_verticalDimensionUnit = "verticalDimensionUnit";
		private const string _json_property_xDimension = "xDimension";
		private const string _json_property_yDimension = "yDimension";

		/// <summary>
		/// Deserializers assign these fields directly rather than through the properties, so
		/// loading from XML, JSON or binary raises no property-change notifications.
		/// </summary>
		private string _workspaceConnectionString;
		private WorkspaceFactory _workspaceFactory;
		private string _customWorkspaceFactoryCLSID;
		private string _dataset;
		private esriDatasetType _datasetType;
		private string _bandDimension;
		private Envelope _extent;
		private bool _invertRows;
		/// <summary>
		/// The three selection arrays are stored and serialized independently; nothing in this
		/// class ties their lengths or element order together.
		/// </summary>
		private int[] _selectedDimensionIndexes;
		private string[] _selectedDimensions;
		/// <summary>
		/// Elements may be of mixed runtime types, so each format uses a generic array path:
		/// any-type elements in XML, an object array in JSON and a variant array in binary.
		/// </summary>
		private object[] _selectedDimensionValues;
		private string _variable;
		private string _verticalDimension;
		private string _verticalDimensionUnit;
		private string _xDimension;
		private string _yDimension;

		/// <summary>
		/// The functional connection string to the worksapce if is being using a custom workspace factory.
		/// </summary>
		public string WorkspaceConnectionString
		{
			get { return _workspaceConnectionString; }
			// The setter does not compare against the old value, so assigning the same string
			// again still raises a notification; the same holds for every property below.
			set { _workspaceConnectionString = value; RaisePropertyChanged(_xml_element_WorkspaceConnectionString); }
		}

		/// <summary>
		/// The name of the workspace factory.
		/// </summary>
		public WorkspaceFactory WorkspaceFactory
		{
			get { return _workspaceFactory; }
			set { _workspaceFactory = value; RaisePropertyChanged(_xml_element_WorkspaceFactory); }
		}

		/// <summary>
		/// The class identifier of the custom workspace factory.
		/// </summary>
		public string CustomWorkspaceFactoryCLSID
		{
			get { return _customWorkspaceFactoryCLSID; }
			set { _customWorkspaceFactoryCLSID = value; RaisePropertyChanged(_xml_element_CustomWorkspaceFactoryCLSID); }
		}

		/// <summary>
		/// The name of the dataset.
		/// </summary>
		/// <remarks>
		/// This could be just the dataset name or the complete path to the dataset depending on the workspace factory.
		/// </remarks>
		public string Dataset
		{
			get { return _dataset; }
			set { _dataset = value; RaisePropertyChanged(_xml_element_Dataset); }
		}

		/// <summary>
		/// The type of the dataset. RasterDataset is the expected esriDatasetType.
		/// </summary>
		public esriDatasetType DatasetType
		{
			get { return _datasetType; }
			set { _datasetType = value; RaisePropertyChanged(_xml_element_DatasetType); }
		}

		/// <summary>
		/// The band dimension.
		/// </summary>
		/// <remarks>
		/// This is the multidimensional dimension that represents the dimension along which the data is added 
		/// to a mosaic dataset to create a multiband raster catalog.
		/// </remarks>
		public string BandDimension
		{
			get { return _bandDimension; }
			set { _bandDimension = value; RaisePropertyChanged(_xml_element_BandDimension); }
		}

		/// <summary>
		/// The extent as defined from the Envelope.
		/// </summary>
		public Envelope Extent
		{
			get { return _extent; }
			set { _extent = value; RaisePropertyChanged(_xml_element_Extent); }
		}

		/// <summary>
		/// <see langword="true"/> to invert the Y dimension, <see langword="false"/> otherwise.
		/// </summary>
		/// <remarks>
		/// Default value: <see langword="false"/>.
		/// </remarks>
		public bool InvertRows
		{
			get { return _invertRows; }
			set { _invertRows = value; RaisePropertyChanged(_xml_element_InvertRows); }
		}

		/// <summary>
		/// The indexes of the selected dimensions.
		/// </summary>
		public int[] SelectedDimensionIndexes
		{
			get { return _selectedDimensionIndexes; }
			set { _selectedDimensionIndexes = value; RaisePropertyChanged(_xml_element_SelectedDimensionIndexes); }
		}

		/// <summary>
		/// The selected dimensions.
		/// </summary>
		public string[] SelectedDimensions
		{
			get { return _selectedDimensions; }
			set { _selectedDimensions = value; RaisePropertyChanged(_xml_element_SelectedDimensions); }
		}

		/// <summary>
		/// The selected dimension values.
		/// </summary>
		public object[] SelectedDimensionValues
		{
			get { return _selectedDimensionValues; }
			set { _selectedDimensionValues = value; RaisePropertyChanged(_xml_element_SelectedDimensionValues); }
		}

		/// <summary>
		/// The selected variable in the dataset.
		/// </summary>
		public string Variable
		{
			get { return _variable; }
			set { _variable = value; RaisePropertyChanged(_xml_element_Variable); }
		}

		/// <summary>
		/// The vertical dimension name. 
		/// </summary>
		/// <remarks>
		/// This is typically, depth, height or pressure.
		/// </remarks>
		public string VerticalDimension
		{
			get { return _verticalDimension; }
			set { _verticalDimension = value; RaisePropertyChanged(_xml_element_VerticalDimension); }
		}

		/// <summary>
		/// The vertical dimension unit.
		/// </summary>
		/// <remarks>
		/// This can be sometimes provided by the reader factory.
		/// </remarks>
		public string VerticalDimensionUnit
		{
			get { return _verticalDimensionUnit; }
			set { _verticalDimensionUnit = value; RaisePropertyChanged(_xml_element_VerticalDimensionUnit); }
		}

		/// <summary>
		/// The x dimension used to as a subset to create the raster dataset.
		/// </summary>
		public string XDimension
		{
			get { return _xDimension; }
			set { _xDimension = value; RaisePropertyChanged(_xml_element_XDimension); }
		}

		/// <summary>
		/// The y dimension used to as a subset to create the raster dataset.
		/// </summary>
		public string YDimension
		{
			get { return _yDimension; }
			set { _yDimension = value; RaisePropertyChanged(_xml_element_YDimension); }
		}

		#region CIMObject Members

		/// <summary>
		/// Reads the contents of the current XmlReader element into this object
		/// </summary>
		/// <param name="reader">An XmlReader object from which data for this object will be deserialized</param>
		/// <returns>True if deserialization was successful, false otherwise</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the element first; if it recognizes the name it consumes the
			// element and returns true, so base element names take precedence over the checks
			// below.
			if (base.ReadXmlElement(reader))
				return true;

			// String == in C# is an exact, case-sensitive match, so an element written as
			// "workspaceConnectionString" falls through every check and returns false.
			if (reader.Name == _xml_element_WorkspaceConnectionString)
			{
				_workspaceConnectionString = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_WorkspaceFactory)
			{
				// The enum is parsed from the element text by the generic basic-element reader
				// rather than by a cast from an integer, as the binary path does.
				_workspaceFactory = reader.ReadBasicElement<WorkspaceFactory>();
				return true;
			}

			if (reader.Name == _xml_element_CustomWorkspaceFactoryCLSID)
			{
				_customWorkspaceFactoryCLSID = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Dataset)
			{
				_dataset = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_DatasetType)
			{
				_datasetType = reader.ReadBasicElement<esriDatasetType>();
				return true;
			}

			if (reader.Name == _xml_element_BandDimension)
			{
				_bandDimension = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Extent)
			{
				// Envelope is a geometry type, not a CIM object, so it goes through the
				// geometry-specific reader instead of ReadCIMElement.
				_extent = reader.ReadGeometryElement<Envelope>();
				return true;
			}

			if (reader.Name == _xml_element_InvertRows)
			{
				_invertRows = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_SelectedDimensionIndexes)
			{
				// Int and string arrays share the simple-array reader; the object array below
				// needs the any-type reader because its element types are not fixed.
				_selectedDimensionIndexes = reader.ReadCIMSimpleArrayElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_SelectedDimensions)
			{
				_selectedDimensions = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_SelectedDimensionValues)
			{
				_selectedDimensionValues = reader.ReadAnyTypeArrayElement();
				return true;
			}

			if (reader.Name == _xml_element_Variable)
			{
				_variable = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_VerticalDimension)
			{
				_verticalDimension = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_VerticalDimensionUnit)
			{
				_verticalDimensionUnit = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_XDimension)
			{
				_xDimension = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_YDimension)
			{
				_yDimension = reader.ReadBasicElement<string>();
				return true;
			}

			// Returning false leaves the unknown element for the caller to deal with; no field is
			// changed in that case.
			return false;
		}

		/// <summary>
		/// Writes this object to the specified XmlWriter
		/// </summary>
		/// <param name="writer">A XmlWriter to which data for this object will be serialized</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, then this class's fields in declaration order, the
			// same order the read checks use, though ReadXmlElement matches by name and does not
			// rely on order.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_WorkspaceConnectionString, _workspaceConnectionString, false);
			writer.WriteElement(_xml_element_WorkspaceFactory, _workspaceFactory, false);
			writer.WriteElement(_xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID, false);
			writer.WriteElement(_xml_element_Dataset, _dataset, false);
			writer.WriteElement(_xml_element_DatasetType, _datasetType, false);
			writer.WriteElement(_xml_element_BandDimension, _bandDimension, false);
			writer.WriteGeometryElement(_xml_element_Extent, _extent, false);
			// InvertRows uses the two-argument overload, unlike the other elements here, which all
			// pass false as a third argument.
			writer.WriteElement(_xml_element_InvertRows, _invertRows);
			writer.WriteArrayElement(_xml_element_SelectedDimensionIndexes, _selectedDimensionIndexes, false);
			writer.WriteArrayElement(_xml_element_SelectedDimensions, _selectedDimensions, false);
			writer.WriteArrayElement(_xml_element_SelectedDimensionValues, _selectedDimensionValues, false);
			writer.WriteElement(_xml_element_Variable, _variable, false);
			writer.WriteElement(_xml_element_VerticalDimension, _verticalDimension, false);
			writer.WriteElement(_xml_element_VerticalDimensionUnit, _verticalDimensionUnit, false);
			writer.WriteElement(_xml_element_XDimension, _xDimension, false);
			writer.WriteElement(_xml_element_YDimension, _yDimension, false);
		}

		#endregion CIMObject Members

		#region internal json

		/// <summary>
		/// Every call hands one field to a helper keyed by its JSON name; the two enums are written
		/// directly instead.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString, true);
			// Both enums are stored as their names via ToString and are always set on the JObject;
			// for example a value defined as RasterDataset is written as the string
			// "RasterDataset", while a value with no defined name becomes its number as text.
			jObject[_json_property_workspaceFactory] = new JValue(_workspaceFactory.ToString());
			jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID, true);
			jObject.AddValueProperty(_json_property_dataset, _dataset, true);
			jObject[_json_property_datasetType] = new JValue(_datasetType.ToString());
			jObject.AddValueProperty(_json_property_bandDimension, _bandDimension, true);
			// The extent is written as an external object because Envelope is a geometry rather
			// than a CIMObject, matching TrySetExternalObjectMember in Deserialize.
			jObject.AddExternalObjectProperty(_json_property_extent, _extent, settings);
			jObject.AddValueProperty(_json_property_invertRows, _invertRows, false, settings);
			jObject.AddSimpleArrayProperty(_json_property_selectedDimensionIndexes, _selectedDimensionIndexes);
			jObject.AddSimpleArrayProperty(_json_property_selectedDimensions, _selectedDimensions);
			jObject.AddSimpleArrayProperty(_json_property_selectedDimensionValues, _selectedDimensionValues);
			jObject.AddValueProperty(_json_property_variable, _variable, true);
			jObject.AddValueProperty(_json_property_verticalDimension, _verticalDimension, true);
			jObject.AddValueProperty(_json_property_verticalDimensionUnit, _verticalDimensionUnit, true);
			jObject.AddValueProperty(_json_property_xDimension, _xDimension, true);
			jObject.AddValueProperty(_json_property_yDimension, _yDimension, true);
		}

		/// <summary>
		/// Each TrySet call reads only its own named property, so the order of properties in the
		/// JSON text does not matter, unlike the binary form.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_workspaceConnectionString, ref _workspaceConnectionString);
			// The enum reader pairs with the name strings written by Serialize.
			jObject.TrySetEnumMember(_json_property_workspaceFactory, ref _workspaceFactory);
			jObject.TrySetSimpleMember(_json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);
			jObject.TrySetSimpleMember(_json_property_dataset, ref _dataset);
			jObject.TrySetEnumMember(_json_property_datasetType, ref _datasetType);
			jObject.TrySetSimpleMember(_json_property_bandDimension, ref _bandDimension);
			jObject.TrySetExternalObjectMember(_json_property_extent, ref _extent);
			jObject.TrySetSimpleMember(_json_property_invertRows, ref _invertRows);
			jObject.TrySetSimpleArrayMember(_json_property_selectedDimensionIndexes, ref _selectedDimensionIndexes);
			jObject.TrySetSimpleArrayMember(_json_property_selectedDimensions, ref _selectedDimensions);
			// Unlike the two other selection arrays, the object array is read with the settings
			// passed through, as its elements are not all of one simple type.
			jObject.TrySetObjectArrayMember(_json_property_selectedDimensionValues, ref _selectedDimensionValues, settings);
			jObject.TrySetSimpleMember(_json_property_variable, ref _variable);
			jObject.TrySetSimpleMember(_json_property_verticalDimension, ref _verticalDimension);
			jObject.TrySetSimpleMember(_json_property_verticalDimensionUnit, ref _verticalDimensionUnit);
			jObject.TrySetSimpleMember(_json_property_xDimension, ref _xDimension);
			jObject.TrySetSimpleMember(_json_property_yDimension, ref _yDimension);
		}

		#endregion

		#region Public json

		/// <summary>
		/// Returns a <see cref="CIMNetCDFRasterDataConnection"/>  from a json string representation.
		/// </summary>
		/// <param name="json ">JSON string containing the object data.</param>
		/// <param name="settings">Additional settings for the deserialization.</param>
		public static CIMNetCDFRasterDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Creation and field filling are delegated to JsonUtils, which ends in the internal
			// Deserialize above for this type.
			return JsonUtils.FromJson<CIMNetCDFRasterDataConnection>(json, settings);
		}

		/// <summary>
		/// Returns the json string representation of a <see cref="CIMNetCDFRasterDataConnection"/>.
		/// </summary>
		/// <param name="settings">Additional settings for the serialization.</param>
		/// <returns>json representation of object</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns an independent deep copy of a <see cref="CIMNetCDFRasterDataConnection"/>.
		/// </summary>
		/// <returns><see cref="CIMNetCDFRasterDataConnection"/></returns>
		public new CIMNetCDFRasterDataConnection Clone()
		{
			// The copy is produced by ProJsonUtils from this object; because the method uses new
			// rather than override, a call through a CIMDataConnection-typed reference runs the
			// base Clone instead of this one.
			return ProJsonUtils.Clone<CIMNetCDFRasterDataConnection>(this);
		}

		#endregion Public json

		#region internal binary

		/// <summary>
		/// This Guid identifies the type in binary streams; Serialize writes it ahead of the fields
		/// when writeCLSID is true.
		/// </summary>
		internal static readonly Guid CLSID = new Guid("02F8C619-D27B-4609-9776-B63FB607F56E");

		internal override void Deserialize(BinaryReader reader)
		{
			// After the base fields, the binary layout is: band dimension, extent, invert flag,
			// the three selection arrays, five dimension strings, then the workspace connection
			// string, factory, custom CLSID, dataset and dataset type. Serialize writes exactly
			// this sequence, and any change here must be mirrored there.
			base.Deserialize(reader);
			_bandDimension = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			// The geometry helper fills the extent through a ref parameter instead of returning
			// it, unlike the other reads.
			ArcGIS.Core.Internal.CIM.BinaryUtil.ReadGeometry(ref _extent, reader);
			_invertRows = reader.ReadVariantBool();
			_selectedDimensionIndexes = reader.ReadIntArray();
			_selectedDimensions = reader.ReadStringArray();
			_selectedDimensionValues = reader.ReadVariantArray();
			_variable = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_verticalDimension = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_verticalDimensionUnit = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_xDimension = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_yDimension = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_workspaceConnectionString = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			// The workspace factory is read as a raw Int32 and cast directly, with no value
			// translation, so its stored number is the managed enum's underlying value.
			_workspaceFactory = (WorkspaceFactory)reader.ReadInt32();
			_customWorkspaceFactoryCLSID = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_dataset = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			// The dataset type, by contrast, is mapped from a stored native value to the managed
			// enum; it must stay paired with TranslateManagedEnumValue in Serialize or values will
			// shift between formats.
			_datasetType = (esriDatasetType)reader.ReadInt32().TranslateNativeEnumValue(typeof(esriDatasetType));
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The Guid is written only when asked; the base is always called with false, so a
			// stream holds a single type Guid, this class's, rather than one per level of
			// inheritance.
			if (writeCLSID)
				writer.WriteGuid(CLSID);
			base.Serialize(writer, false);
			// Written in the same order that Deserialize reads: band dimension first, workspace
			// and dataset fields last.
			writer.WriteString(_bandDimension, BinaryUtil.StringSizeType.CharacterCount);
			writer.WriteGeometry(_extent);
			writer.WriteVariantBool(_invertRows);
			writer.WriteSimpleArray(_selectedDimensionIndexes);
			writer.WriteSimpleArray(_selectedDimensions);
			writer.WriteSimpleArray(_selectedDimensionValues);
			writer.WriteString(_variable, BinaryUtil.StringSizeType.CharacterCount);
			writer.WriteString(_verticalDimension, BinaryUtil.StringSizeType.CharacterCount);
			writer.WriteString(_verticalDimensionUnit, BinaryUtil.StringSizeType.CharacterCount);
			writer.WriteString(_xDimension, BinaryUtil.StringSizeType.CharacterCount);
			writer.WriteString(_yDimension, BinaryUtil.StringSizeType.CharacterCount);
			writer.WriteString(_workspaceConnectionString, BinaryUtil.StringSizeType.CharacterCount);
			// Convert.ToInt32 yields the enum's underlying integer, the same number Deserialize
			// casts back without translation; for example a member whose value is 3 is stored as
			// the four bytes of Int32 3.
			writer.Write(Convert.ToInt32(_workspaceFactory));
			writer.WriteString(_customWorkspaceFactoryCLSID, BinaryUtil.StringSizeType.CharacterCount);
			writer.WriteString(_dataset, BinaryUtil.StringSizeType.CharacterCount);
			// The managed value is converted to its stored form before writing, the inverse of the
			// mapping applied when reading.
			writer.Write(Convert.ToInt32(_datasetType).TranslateManagedEnumValue(typeof(esriDatasetType)));
		}

		#endregion

		/// <summary>
		/// After construction strings and arrays are null, InvertRows is false and both enums hold
		/// their zero value until a setter or a deserializer assigns them.
		/// </summary>
		public CIMNetCDFRasterDataConnection() { }
	}
}
