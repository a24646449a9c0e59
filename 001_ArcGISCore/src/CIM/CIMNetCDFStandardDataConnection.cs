/*
 * Holds the settings for opening a NetCDF dataset through a standard data connection: the
 * workspace and dataset to use, the variables to load, which dimensions act as X, Y, Z and M, the
 * selected dimension slices and the vertical display settings. It converts them to and from XML,
 * JSON and a binary stream. In all three forms the base class handles its own state first and this
 * class then handles its fields. Each property setter stores the value and raises a change
 * notification keyed by the field's XML element name. The readers write straight to the fields, so
 * loading raises no notifications. The binary reader and writer must keep exactly the same field
 * order, and that order is not the declaration order.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Standard web service connection information that uses standard protocols such as OGC WMS, REST, CSW, OPeNDAP, etc.
	/// </summary>
	public class CIMNetCDFStandardDataConnection : CIMDataConnection
	{
		
		#region Constants
		// XML element names
		private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString";
		/// <summary>
		/// Like the constant on the line above, each of these names is used twice: as the XML
		/// element name in ReadXmlElement and WriteXmlElements, and as the key that the matching
		/// setter passes to RaisePropertyChanged. Renaming one changes both the stored XML and the
		/// notified property name.
		/// </summary>
		private const string _xml_element_WorkspaceFactory = "WorkspaceFactory";
		private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID";
		private const string _xml_element_Dataset = "Dataset";
		private const string _xml_element_DatasetType = "DatasetType";
		private const string _xml_element_VariableList = "VariableList";
		private const string _xml_element_RowDimensionList = "RowDimensionList";
		private const string _xml_element_XDimension = "XDimension";
		private const string _xml_element_YDimension = "YDimension";
		private const string _xml_element_ZDimension = "ZDimension";
		private const string _xml_element_MDimension = "MDimension";
		private const string _xml_element_SelectedDimensions = "SelectedDimensions";
		private const string _xml_element_SelectedDimensionIndexes = "SelectedDimensionIndexes";
		private const string _xml_element_SelectedDimensionValues = "SelectedDimensionValues";
		private const string _xml_element_ShapeFieldName = "ShapeFieldName";
		private const string _xml_element_VerticalDimension = "VerticalDimension";
		private const string _xml_element_VerticalDimensionUnit = "VerticalDimensionUnit";
		private const string _xml_element_SelectedVolume = "SelectedVolume";

		// JSON property names
		private const string _json_property_workspaceConnectionString = "workspaceConnectionString";
		/// <summary>
		/// These camelCase names are used only by the JSON Serialize and Deserialize methods.
		/// Deserialize looks each value up by name, so renaming one means JSON written under the
		/// old name is no longer matched to its field.
		/// </summary>
		private const string _json_property_workspaceFactory = "workspaceFactory";
		private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID";
		private const string _json_property_dataset = "dataset";
		private const string _json_property_datasetType = "datasetType";
		private const string _json_property_variableList = "variableList";
		private const string _json_property_rowDimensionList = "rowDimensionList";
		private const string _json_property_xDimension = "xDimension";
		private const string _json_property_yDimension = "yDimension";
		private const string _json_property_zDimension = "zDimension";
		private const string _json_property_mDimension = "mDimension";
		private const string _json_property_selectedDimensions = "selectedDimensions";
		private const string _json_property_selectedDimensionIndexes = "selectedDimensionIndexes";
		private const string _json_property_selectedDimensionValues = "selectedDimensionValues";
		private const string _json_property_shapeFieldName = "shapeFieldName";
		private const string _json_property_verticalDimension = "verticalDimension";
		private const string _json_property_verticalDimensionUnit = "verticalDimensionUnit";
		private const string _json_property_selectedVolume = "selectedVolume";
		#endregion

		#region Member variables
		// simple types
		private string _workspaceConnectionString;
		/// <summary>
		/// This enum is stored in binary form as its raw Int32 value. _datasetType is instead
		/// translated through BinaryUtil, so the two enums must not be handled the same way in the
		/// binary methods.
		/// </summary>
		private WorkspaceFactory _workspaceFactory;
		private string _customWorkspaceFactoryCLSID;
		private string _dataset;
		private esriDatasetType _datasetType;
		/// <summary>
		/// The array fields can be assigned null through their setters. The writers pass them
		/// unchanged to the array helpers.
		/// </summary>
		private string[] _variableList;
		private string[] _rowDimensionList;
		private string _xDimension;
		private string _yDimension;
		private string _zDimension;
		private string _mDimension;
		/// <summary>
		/// Nothing in this class checks that these three arrays have the same length or line up by
		/// position. Each is set, read and written on its own.
		/// </summary>
		private string[] _selectedDimensions;
		private int[] _selectedDimensionIndexes;
		/// <summary>
		/// The elements have no fixed type. XML reads them with ReadAnyTypeArrayElement, JSON with
		/// TrySetObjectArrayMember plus the settings, and binary with ReadVariantArray.
		/// </summary>
		private object[] _selectedDimensionValues;
		private string _shapeFieldName;
		private string _verticalDimension;
		private string _verticalDimensionUnit;
		private string _selectedVolume;
		#endregion Member variables

		/// <summary>
		/// The value is the same for every instance. The binary Serialize writes this GUID before
		/// the object's data when writeCLSID is true, which marks the bytes that follow as this
		/// class.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("9058AB6E-4DFF-4A0D-A233-38673D34FEC6");

		#region Properties
		// simple shape properties

		/// <summary>
		/// Working space connection string used to manage data.
		/// </summary>
		public string WorkspaceConnectionString
		{
			get
			{
				return _workspaceConnectionString;
			}
			set
			{
				// Every setter in this class follows the same pattern: it stores the value as
				// given, with no validation, then raises the change notification. Notification
				// happens even when the new value equals the old one.
				_workspaceConnectionString = value;
				RaisePropertyChanged(_xml_element_WorkspaceConnectionString);
			}
		}

		/// <summary>
		/// The type of workspace factory to use to write (export) data.
		/// </summary>
		public WorkspaceFactory WorkspaceFactory
		{
			get
			{
				return _workspaceFactory;
			}
			set
			{
				_workspaceFactory = value;
				RaisePropertyChanged(_xml_element_WorkspaceFactory);
			}
		}

		/// <summary>
		/// If it's a custom workspace factory, this property specifies its CLSID when writing (exporting) data.
		/// </summary>
		public string CustomWorkspaceFactoryCLSID
		{
			get
			{
				return _customWorkspaceFactoryCLSID;
			}
			set
			{
				_customWorkspaceFactoryCLSID = value;
				RaisePropertyChanged(_xml_element_CustomWorkspaceFactoryCLSID);
			}
		}

		/// <summary>
		/// Dataset name to read.
		/// </summary>
		public string Dataset
		{
			get
			{
				return _dataset;
			}
			set
			{
				_dataset = value;
				RaisePropertyChanged(_xml_element_Dataset);
			}
		}

		/// <summary>
		/// The dataset type of the data
		/// </summary>
		public esriDatasetType DatasetType
		{
			get
			{
				return _datasetType;
			}
			set
			{
				_datasetType = value;
				RaisePropertyChanged(_xml_element_DatasetType);
			}
		}

		/// <summary>
		/// A list of variable names to load.
		/// </summary>
		public string[] VariableList
		{
			get
			{
				return _variableList;
			}
			set
			{
				// The array is stored by reference, not copied. Later changes made to the caller's
				// array show up here without any change notification, and the getter hands back
				// that same array.
				_variableList = value;
				RaisePropertyChanged(_xml_element_VariableList);
			}
		}

		/// <summary>
		/// A list of dimension names in the desired order in the feature attribute table.
		/// </summary>
		public string[] RowDimensionList
		{
			get
			{
				return _rowDimensionList;
			}
			set
			{
				_rowDimensionList = value;
				RaisePropertyChanged(_xml_element_RowDimensionList);
			}
		}

		/// <summary>
		/// The name of the dimension (variable) representing the X coordinate.
		/// </summary>
		public string XDimension
		{
			get
			{
				return _xDimension;
			}
			set
			{
				_xDimension = value;
				RaisePropertyChanged(_xml_element_XDimension);
			}
		}

		/// <summary>
		/// The name of the dimension (variable) representing the Y coordinate.
		/// </summary>
		public string YDimension
		{
			get
			{
				return _yDimension;
			}
			set
			{
				_yDimension = value;
				RaisePropertyChanged(_xml_element_YDimension);
			}
		}

		/// <summary>
		/// The name of the dimension (variable) representing the Z coordinate.
		/// </summary>
		public string ZDimension
		{
			get
			{
				return _zDimension;
			}
			set
			{
				_zDimension = value;
				RaisePropertyChanged(_xml_element_ZDimension);
			}
		}

		/// <summary>
		/// The name of the dimension (variable) representing the M coordinate.
		/// </summary>
		public string MDimension
		{
			get
			{
				return _mDimension;
			}
			set
			{
				_mDimension = value;
				RaisePropertyChanged(_xml_element_MDimension);
			}
		}

		/// <summary>
		/// The dimension names of the selected dimension values.
		/// </summary>
		public string[] SelectedDimensions
		{
			get
			{
				return _selectedDimensions;
			}
			set
			{
				_selectedDimensions = value;
				RaisePropertyChanged(_xml_element_SelectedDimensions);
			}
		}

		/// <summary>
		/// The dimension indexes of the selected dimension values (for faster reloading)
		/// </summary>
		public int[] SelectedDimensionIndexes
		{
			get
			{
				return _selectedDimensionIndexes;
			}
			set
			{
				// Assigning a new indexes array does not update SelectedDimensions or
				// SelectedDimensionValues. Callers must keep the three arrays consistent
				// themselves.
				_selectedDimensionIndexes = value;
				RaisePropertyChanged(_xml_element_SelectedDimensionIndexes);
			}
		}

		/// <summary>
		/// The dimension values of the selected dimension values.
		/// </summary>
		public object[] SelectedDimensionValues
		{
			get
			{
				return _selectedDimensionValues;
			}
			set
			{
				_selectedDimensionValues = value;
				RaisePropertyChanged(_xml_element_SelectedDimensionValues);
			}
		}

		/// <summary>
		/// The name of the feature class shape field.
		/// </summary>
		public string ShapeFieldName
		{
			get
			{
				return _shapeFieldName;
			}
			set
			{
				_shapeFieldName = value;
				RaisePropertyChanged(_xml_element_ShapeFieldName);
			}
		}

		/// <summary>
		/// The name of the dimension (variable) representing the vertical component.
		/// </summary>
		public string VerticalDimension
		{
			get
			{
				return _verticalDimension;
			}
			set
			{
				_verticalDimension = value;
				RaisePropertyChanged(_xml_element_VerticalDimension);
			}
		}

		/// <summary>
		/// The name of the vertical unit (used for display purpose).
		/// </summary>
		public string VerticalDimensionUnit
		{
			get
			{
				return _verticalDimensionUnit;
			}
			set
			{
				_verticalDimensionUnit = value;
				RaisePropertyChanged(_xml_element_VerticalDimensionUnit);
			}
		}

		/// <summary>
		/// The name of the vertical sub-range (below the ground, above the ground or an elevation range) for rendering.
		/// </summary>
		public string SelectedVolume
		{
			get
			{
				return _selectedVolume;
			}
			set
			{
				_selectedVolume = value;
				RaisePropertyChanged(_xml_element_SelectedVolume);
			}
		}
		#endregion Properties

		#region XML methods
		/// <summary>
		/// Returns true when the reader's current element was consumed, either by the base class or
		/// by one of the branches below. False tells the caller the element is not handled here.
		/// Element names are compared with string ==, which is exact and case-sensitive, so
		/// "xdimension" would not match "XDimension".
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element. If it ever handled a name used
			// below, the base would take it and this class's field would stay unset.
			if (base.ReadXmlElement(reader))
				return true;
			// simple types
			if ((reader.Name == _xml_element_WorkspaceConnectionString))
			{
				// Each branch assigns the field directly rather than using the property, so
				// reading XML raises no change notifications.
				_workspaceConnectionString = reader.ReadBasicElement<System.String>();
				return true;
			}
			if ((reader.Name == _xml_element_WorkspaceFactory))
			{
				_workspaceFactory = reader.ReadBasicElement<WorkspaceFactory>();
				return true;
			}
			if ((reader.Name == _xml_element_CustomWorkspaceFactoryCLSID))
			{
				_customWorkspaceFactoryCLSID = reader.ReadBasicElement<System.String>();
				return true;
			}
			if ((reader.Name == _xml_element_Dataset))
			{
				_dataset = reader.ReadBasicElement<System.String>();
				return true;
			}
			if ((reader.Name == _xml_element_DatasetType))
			{
				_datasetType = reader.ReadBasicElement<esriDatasetType>();
				return true;
			}
			if ((reader.Name == _xml_element_VariableList))
			{
				// String arrays are read with the CIM simple-array helper, which is the
				// counterpart of the WriteArrayElement calls in WriteXmlElements.
				_variableList = reader.ReadCIMSimpleArrayElement<System.String>();
				return true;
			}
			if ((reader.Name == _xml_element_RowDimensionList))
			{
				_rowDimensionList = reader.ReadCIMSimpleArrayElement<System.String>();
				return true;
			}
			if ((reader.Name == _xml_element_XDimension))
			{
				_xDimension = reader.ReadBasicElement<System.String>();
				return true;
			}
			if ((reader.Name == _xml_element_YDimension))
			{
				_yDimension = reader.ReadBasicElement<System.String>();
				return true;
			}
			if ((reader.Name == _xml_element_ZDimension))
			{
				_zDimension = reader.ReadBasicElement<System.String>();
				return true;
			}
			if ((reader.Name == _xml_element_MDimension))
			{
				_mDimension = reader.ReadBasicElement<System.String>();
				return true;
			}
			if ((reader.Name == _xml_element_SelectedDimensions))
			{
				_selectedDimensions = reader.ReadCIMSimpleArrayElement<System.String>();
				return true;
			}
			if ((reader.Name == _xml_element_SelectedDimensionIndexes))
			{
				_selectedDimensionIndexes = reader.ReadCIMSimpleArrayElement<System.Int32>();
				return true;
			}
			if ((reader.Name == _xml_element_SelectedDimensionValues))
			{
				// Unlike the typed arrays above, this value array is read element by element with
				// its types preserved, since the field is object[].
				_selectedDimensionValues = reader.ReadAnyTypeArrayElement();
				return true;
			}
			if ((reader.Name == _xml_element_ShapeFieldName))
			{
				_shapeFieldName = reader.ReadBasicElement<System.String>();
				return true;
			}
			if ((reader.Name == _xml_element_VerticalDimension))
			{
				_verticalDimension = reader.ReadBasicElement<System.String>();
				return true;
			}
			if ((reader.Name == _xml_element_VerticalDimensionUnit))
			{
				_verticalDimensionUnit = reader.ReadBasicElement<System.String>();
				return true;
			}
			if ((reader.Name == _xml_element_SelectedVolume))
			{
				_selectedVolume = reader.ReadBasicElement<System.String>();
				return true;
			}
			// An unrecognised element leaves every field of this class untouched.
			return false;
		}

		/// <summary>
		/// Writes the base class elements first, then this class's elements in a fixed order.
		/// ReadXmlElement matches by name, so the order does not have to match on reading, though
		/// it decides the layout of the output.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// simple types
			writer.WriteElement(_xml_element_WorkspaceConnectionString, _workspaceConnectionString);
			// The two enum fields go through the same WriteElement call as strings.
			// ReadBasicElement<WorkspaceFactory> and ReadBasicElement<esriDatasetType> read them
			// back.
			writer.WriteElement(_xml_element_WorkspaceFactory, _workspaceFactory);
			writer.WriteElement(_xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
			writer.WriteElement(_xml_element_Dataset, _dataset);
			writer.WriteElement(_xml_element_DatasetType, _datasetType);
			writer.WriteArrayElement(_xml_element_VariableList, _variableList);
			writer.WriteArrayElement(_xml_element_RowDimensionList, _rowDimensionList);
			writer.WriteElement(_xml_element_XDimension, _xDimension);
			writer.WriteElement(_xml_element_YDimension, _yDimension);
			writer.WriteElement(_xml_element_ZDimension, _zDimension);
			writer.WriteElement(_xml_element_MDimension, _mDimension);
			writer.WriteArrayElement(_xml_element_SelectedDimensions, _selectedDimensions);
			writer.WriteArrayElement(_xml_element_SelectedDimensionIndexes, _selectedDimensionIndexes);
			writer.WriteArrayElement(_xml_element_SelectedDimensionValues, _selectedDimensionValues);
			writer.WriteElement(_xml_element_ShapeFieldName, _shapeFieldName);
			writer.WriteElement(_xml_element_VerticalDimension, _verticalDimension);
			writer.WriteElement(_xml_element_VerticalDimensionUnit, _verticalDimensionUnit);
			writer.WriteElement(_xml_element_SelectedVolume, _selectedVolume);
		}
		#endregion XML methods

		#region JSON methods
		/// <summary>
		/// Adds the base class properties to jObject, then this class's properties under the
		/// camelCase names.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// simple members
			jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString, true);
			// Enums are written as their ToString() names rather than numbers; TrySetEnumMember in
			// Deserialize reads them back. Renaming an enum member therefore changes the JSON.
			jObject[_json_property_workspaceFactory] = _workspaceFactory.ToString();
			jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID, true);
			jObject.AddValueProperty(_json_property_dataset, _dataset, true);
			jObject[_json_property_datasetType] = _datasetType.ToString();
			jObject.AddSimpleArrayProperty(_json_property_variableList, _variableList);
			jObject.AddSimpleArrayProperty(_json_property_rowDimensionList, _rowDimensionList);
			jObject.AddValueProperty(_json_property_xDimension, _xDimension, true);
			jObject.AddValueProperty(_json_property_yDimension, _yDimension, true);
			jObject.AddValueProperty(_json_property_zDimension, _zDimension, true);
			jObject.AddValueProperty(_json_property_mDimension, _mDimension, true);
			jObject.AddSimpleArrayProperty(_json_property_selectedDimensions, _selectedDimensions);
			jObject.AddSimpleArrayProperty(_json_property_selectedDimensionIndexes, _selectedDimensionIndexes);
			// The value array is passed without settings here, although its reader at the matching
			// place in Deserialize receives them.
			jObject.AddSimpleArrayProperty(_json_property_selectedDimensionValues, _selectedDimensionValues);
			jObject.AddValueProperty(_json_property_shapeFieldName, _shapeFieldName, true);
			jObject.AddValueProperty(_json_property_verticalDimension, _verticalDimension, true);
			jObject.AddValueProperty(_json_property_verticalDimensionUnit, _verticalDimensionUnit, true);
			jObject.AddValueProperty(_json_property_selectedVolume, _selectedVolume, true);
		}

		/// <summary>
		/// Fills the fields through ref parameters, which bypasses the setters, so no change
		/// notifications are raised while loading. The base class state is restored first.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// simple types
			jObject.TrySetSimpleMember(_json_property_workspaceConnectionString, ref _workspaceConnectionString);
			// The two enum fields use TrySetEnumMember, which matches the names written with
			// ToString() in Serialize.
			jObject.TrySetEnumMember(_json_property_workspaceFactory, ref _workspaceFactory);
			jObject.TrySetSimpleMember(_json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);
			jObject.TrySetSimpleMember(_json_property_dataset, ref _dataset);
			jObject.TrySetEnumMember(_json_property_datasetType, ref _datasetType);
			jObject.TrySetSimpleArrayMember(_json_property_variableList, ref _variableList);
			jObject.TrySetSimpleArrayMember(_json_property_rowDimensionList, ref _rowDimensionList);
			jObject.TrySetSimpleMember(_json_property_xDimension, ref _xDimension);
			jObject.TrySetSimpleMember(_json_property_yDimension, ref _yDimension);
			jObject.TrySetSimpleMember(_json_property_zDimension, ref _zDimension);
			jObject.TrySetSimpleMember(_json_property_mDimension, ref _mDimension);
			jObject.TrySetSimpleArrayMember(_json_property_selectedDimensions, ref _selectedDimensions);
			jObject.TrySetSimpleArrayMember(_json_property_selectedDimensionIndexes, ref _selectedDimensionIndexes);
			// Only this member receives the settings, because its elements are arbitrary objects
			// rather than strings or ints.
			jObject.TrySetObjectArrayMember(_json_property_selectedDimensionValues, ref _selectedDimensionValues, settings);
			jObject.TrySetSimpleMember(_json_property_shapeFieldName, ref _shapeFieldName);
			jObject.TrySetSimpleMember(_json_property_verticalDimension, ref _verticalDimension);
			jObject.TrySetSimpleMember(_json_property_verticalDimensionUnit, ref _verticalDimensionUnit);
			jObject.TrySetSimpleMember(_json_property_selectedVolume, ref _selectedVolume);
		}

		/// <summary>
		/// Converts a JSON string to a new object instance.
		/// </summary>
		/// <param name="json"> JSON.</param>
		/// <param name="settings"> Deserialization settings.</param>
		/// <returns> A new <see cref="CIMNetCDFStandardDataConnection"/>.</returns>
		public static new CIMNetCDFStandardDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// The new modifier hides the base class FromJson, so calling it through this type
			// returns this type. JsonUtils builds the instance and fills it through the JSON
			// Deserialize override.
			return JsonUtils.FromJson<CIMNetCDFStandardDataConnection>(json, settings);
		}

		/// <inheritdoc />
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Serialization is delegated to JsonUtils, which receives this instance and the given
			// settings.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clones this instance into a new deep copy.
		/// </summary>
		/// <returns>A new <see cref="CIMNetCDFStandardDataConnection"/>.</returns>
		public new CIMNetCDFStandardDataConnection Clone()
		{
			// The new modifier hides the base Clone so the copy comes back typed as this class.
			// The copy is made by ProJsonUtils.Clone.
			return ProJsonUtils.Clone<CIMNetCDFStandardDataConnection>(this);
		}
		#endregion JSON methods

		#region Binary methods
		/// <summary>
		/// Reads no CLSID. It starts with the base fields, so the GUID that Serialize writes first
		/// must already have been consumed before this is called. After the base fields, this
		/// class's fields are read in exactly the order Serialize writes them: the arrays and
		/// dimension names first, and the workspace, factory, CLSID string, dataset and dataset
		/// type last. Any change to the order has to be made in both methods, or every later field
		/// is read from the wrong bytes.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Strings are read with a character-count length prefix, matching
			// StringSizeType.CharacterCount in Serialize.
			_variableList = BinaryUtil.ReadStringArray(reader);
			_rowDimensionList = BinaryUtil.ReadStringArray(reader);
			_xDimension = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_yDimension = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_zDimension = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_mDimension = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_selectedDimensions = BinaryUtil.ReadStringArray(reader);
			_selectedDimensionIndexes = BinaryUtil.ReadIntArray(reader);
			_selectedDimensionValues = BinaryUtil.ReadVariantArray(reader);
			_shapeFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_verticalDimension = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_verticalDimensionUnit = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_selectedVolume = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_workspaceConnectionString = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The workspace factory is cast straight from the Int32 with no range check, matching
			// the plain Convert.ToInt32 write in Serialize. An unknown number becomes an undefined
			// enum value.
			_workspaceFactory = (WorkspaceFactory)reader.ReadInt32();
			_customWorkspaceFactoryCLSID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_dataset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The dataset type goes through TranslateNativeEnumValue. This mirrors
			// TranslateManagedEnumValue in Serialize, so the stored number is not the managed
			// enum's numeric value.
			_datasetType = (esriDatasetType)BinaryUtil.TranslateNativeEnumValue(reader.ReadInt32(), typeof(esriDatasetType));
		}

		/// <summary>
		/// When writeCLSID is true, writes this class's GUID and then the object's data. The base
		/// is called with false so that only one GUID, this class's, comes before the data.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// The base fields must come right after the GUID and before this class's fields,
			// because Deserialize reads them in that order.
			base.Serialize(writer, false);

			BinaryUtil.WriteSimpleArray(_variableList, writer);
			BinaryUtil.WriteSimpleArray(_rowDimensionList, writer);
			BinaryUtil.WriteString(_xDimension, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_yDimension, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_zDimension, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_mDimension, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteSimpleArray(_selectedDimensions, writer);
			BinaryUtil.WriteSimpleArray(_selectedDimensionIndexes, writer);
			// This array is written with the same WriteSimpleArray helper as the string and int
			// arrays, while Deserialize reads it back with ReadVariantArray.
			BinaryUtil.WriteSimpleArray(_selectedDimensionValues, writer);
			BinaryUtil.WriteString(_shapeFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_verticalDimension, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_verticalDimensionUnit, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_selectedVolume, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_workspaceConnectionString, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(Convert.ToInt32(_workspaceFactory));
			BinaryUtil.WriteString(_customWorkspaceFactoryCLSID, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_dataset, writer, BinaryUtil.StringSizeType.CharacterCount);
			// The enum's int value is translated before writing, and TranslateNativeEnumValue in
			// Deserialize reverses the translation.
			writer.Write(BinaryUtil.TranslateManagedEnumValue(Convert.ToInt32(_datasetType), typeof(esriDatasetType)));
		}
		#endregion Binary methods
	}
}
