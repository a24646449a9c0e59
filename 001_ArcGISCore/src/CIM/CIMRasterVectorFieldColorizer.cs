/*
 * Holds the settings for drawing a raster as a vector field: which bands carry magnitude and
 * direction, how symbols are tiled, sized and classed, the magnitude range and the speed units to
 * convert between. Each property setter stores its value and raises a change notification under
 * that property's XML element name. The class round-trips through three formats: XML, where
 * ReadXmlElement dispatches on element names and WriteXmlElements emits them; JSON, through
 * Serialize and Deserialize over a JObject; and a binary form, where the two BIN methods must read
 * and write the fields in the same fixed order. Clone goes through the JSON path, so a field that
 * JSON skips is also lost by Clone.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using JsonPropertyAttribute = System.Text.Json.Serialization.JsonPropertyNameAttribute;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMRasterVectorFieldColorizer : CIMRasterColorizer
	{
		/// <summary>
		/// GUID that the binary Serialize writes in front of this object's data when writeCLSID is
		/// true.
		/// </summary>
		internal static System.Guid CLSID { get; } = new Guid(0xF06E3D97, 0x431D, 0x46D9, 0x9B, 0x27, 0xA2, 0xCD, 0xB0, 0x81, 0x87, 0xBE);

		#region Constants
		// CIMRasterVectorFieldColorizer XML element names
		private const string _xml_element_MagnitudeBandIndex = nameof(MagnitudeBandIndex);
		/// <summary>
		/// Each name comes from nameof on its property, so renaming a property also renames its XML
		/// element and the name passed to RaisePropertyChanged. XML written under the old name
		/// would then no longer match in ReadXmlElement.
		/// </summary>
		private const string _xml_element_DirectionBandIndex = nameof(DirectionBandIndex);
		private const string _xml_element_IsUVComponents = nameof(IsUVComponents);
		private const string _xml_element_ReferenceSystem = nameof(ReferenceSystem);
		private const string _xml_element_FlowRepresentation = nameof(FlowRepresentation);
		private const string _xml_element_SymbolTileSize = nameof(SymbolTileSize);
		private const string _xml_element_SymbolTileSizeUnits = nameof(SymbolTileSizeUnits);
		private const string _xml_element_SymbolizationType = nameof(SymbolizationType);
		private const string _xml_element_Symbol = nameof(Symbol);
		private const string _xml_element_ClassBreaks = nameof(ClassBreaks);
		private const string _xml_element_MinimumClassBreak = nameof(MinimumClassBreak);
		private const string _xml_element_MinimumMagnitude = nameof(MinimumMagnitude);
		private const string _xml_element_MaximumMagnitude = nameof(MaximumMagnitude);
		private const string _xml_element_MinimumSymbolSize = nameof(MinimumSymbolSize);
		private const string _xml_element_MaximumSymbolSize = nameof(MaximumSymbolSize);
		private const string _xml_element_FromUnit = nameof(FromUnit);
		private const string _xml_element_ToUnit = nameof(ToUnit);
		private const string _xml_element_NumberFormat = nameof(NumberFormat);

		// CIMRasterVectorFieldColorizer JSON property names
		private const string _json_property_magnitudeBandIndex = "magnitudeBandIndex";
		/// <summary>
		/// These JSON names are literal strings, so unlike the XML names they stay fixed when a
		/// property is renamed.
		/// </summary>
		private const string _json_property_directionBandIndex = "directionBandIndex";
		private const string _json_property_isUVComponents = "isUVComponents";
		private const string _json_property_referenceSystem = "referenceSystem";
		private const string _json_property_flowRepresentation = "flowRepresentation";
		private const string _json_property_symbolTileSize = "symbolTileSize";
		private const string _json_property_symbolTileSizeUnits = "symbolTileSizeUnits";
		private const string _json_property_symbolizationType = "symbolizationType";
		private const string _json_property_symbol = "symbol";
		private const string _json_property_classBreaks = "classBreaks";
		private const string _json_property_minimumClassBreak = "minimumClassBreak";
		private const string _json_property_minimumMagnitude = "minimumMagnitude";
		private const string _json_property_maximumMagnitude = "maximumMagnitude";
		private const string _json_property_minimumSymbolSize = "minimumSymbolSize";
		private const string _json_property_maximumSymbolSize = "maximumSymbolSize";
		private const string _json_property_fromUnit = "fromUnit";
		private const string _json_property_toUnit = "toUnit";
		private const string _json_property_numberFormat = "numberFormat";
		#endregion

		#region Fields/Initialization
		/// <summary>
		/// The initial values of these fields match the defaults passed to AddValueProperty in
		/// Serialize: 0, 1, false, 50.0, 0.0, Double.MaxValue, Double.MinValue, 20.0 and 80.0. Keep
		/// each pair in step when changing either one.
		/// </summary>
		private int _magnitudeBandIndex;
		/// <summary>
		/// Starts at 1 while the magnitude index starts at 0, so a new object points magnitude and
		/// direction at two different bands.
		/// </summary>
		private int _directionBandIndex = 1;
		private bool _isUVComponents;
		private SymbolRotationType _referenceSystem;
		private FlowRepresentationType _flowRepresentation;
		private double _symbolTileSize = 50.0;
		private SymbolTileUnitType _symbolTileSizeUnits = SymbolTileUnitType.Pixels;
		private SymbolizationType _symbolizationType = SymbolizationType.SingleArrow;
		private CIMSymbolReference _symbol;
		private CIMClassBreak[] _classBreaks;
		private double _minimumClassBreak;
		/// <summary>
		/// The minimum starts at Double.MaxValue and the maximum at Double.MinValue, which is the
		/// most negative double and not the smallest positive one. Until both are assigned, the
		/// pair describes an inverted range in which the minimum is greater than the maximum.
		/// </summary>
		private double _minimumMagnitude = Double.MaxValue;
		private double _maximumMagnitude = Double.MinValue;
		private double _minimumSymbolSize = 20.0;
		private double _maximumSymbolSize = 80.0;
		private SpeedUnitType _fromUnit;
		private SpeedUnitType _toUnit;
		private CIMNumberFormat _numberFormat;
		#endregion

		/// <summary>
		/// Constructor of the <see cref="CIMRasterVectorFieldColorizer" /> class.
		/// </summary>
		public CIMRasterVectorFieldColorizer() : base() { }

		#region Properties
		/// <summary>
		/// Gets or sets the band index of the magnitude values
		/// </summary>
		public int MagnitudeBandIndex
		{
			get { return _magnitudeBandIndex; }
			set
			{
				// Assigns without validation or a comparison with the old value, so
				// PropertyChanged fires even when the value is unchanged. Every setter in this
				// class follows the same pattern.
				_magnitudeBandIndex = value;
				RaisePropertyChanged(_xml_element_MagnitudeBandIndex);
			}
		}

		/// <summary>
		/// Gets or sets the band index of the direction values
		/// </summary>
		public int DirectionBandIndex
		{
			get { return _directionBandIndex; }
			set
			{
				_directionBandIndex = value;
				RaisePropertyChanged(_xml_element_DirectionBandIndex);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the dataset is in u,v components format
		/// </summary>
		public bool IsUVComponents
		{
			get { return _isUVComponents; }
			set
			{
				_isUVComponents = value;
				RaisePropertyChanged(_xml_element_IsUVComponents);
			}
		}

		/// <summary>
		/// Gets or sets the symbol arrow reference system
		/// </summary>
		public SymbolRotationType ReferenceSystem
		{
			get { return _referenceSystem; }
			set
			{
				_referenceSystem = value;
				RaisePropertyChanged(_xml_element_ReferenceSystem);
			}
		}

		/// <summary>
		/// Gets or sets the western reference direction style
		/// </summary>
		public FlowRepresentationType FlowRepresentation
		{
			get { return _flowRepresentation; }
			set
			{
				_flowRepresentation = value;
				RaisePropertyChanged(_xml_element_FlowRepresentation);
			}
		}

		/// <summary>
		/// Gets or sets the tile size
		/// </summary>
		public double SymbolTileSize
		{
			get { return _symbolTileSize; }
			set
			{
				_symbolTileSize = value;
				RaisePropertyChanged(_xml_element_SymbolTileSize);
			}
		}

		/// <summary>
		/// Gets or sets the unit of the symbol tile size
		/// </summary>
		public SymbolTileUnitType SymbolTileSizeUnits
		{
			get { return _symbolTileSizeUnits; }
			set
			{
				_symbolTileSizeUnits = value;
				RaisePropertyChanged(_xml_element_SymbolTileSizeUnits);
			}
		}

		/// <summary>
		/// Gets or sets the type of symbol that represents the flow
		/// </summary>
		public SymbolizationType SymbolizationType
		{
			get { return _symbolizationType; }
			set
			{
				_symbolizationType = value;
				RaisePropertyChanged(_xml_element_SymbolizationType);
			}
		}

		/// <summary>
		/// Gets or sets the carto symbol reference object
		/// </summary>
		public CIMSymbolReference Symbol
		{
			get { return _symbol; }
			set
			{
				_symbol = value;
				RaisePropertyChanged(_xml_element_Symbol);
			}
		}

		/// <summary>
		/// Gets or sets the class breaks used for symbol sizing
		/// </summary>
		public CIMClassBreak[] ClassBreaks
		{
			// Returns the stored array itself. The setter keeps the caller's array, so later edits
			// to its elements change this object without raising PropertyChanged.
			get { return _classBreaks; }
			set
			{
				_classBreaks = value;
				RaisePropertyChanged(_xml_element_ClassBreaks);
			}
		}

		/// <summary>
		/// Gets or sets the class break minimum
		/// </summary>
		public double MinimumClassBreak
		{
			get { return _minimumClassBreak; }
			set
			{
				_minimumClassBreak = value;
				RaisePropertyChanged(_xml_element_MinimumClassBreak);
			}
		}

		/// <summary>
		/// Gets or sets the minimum magnitude value of the dataset
		/// </summary>
		public double MinimumMagnitude
		{
			// Holds Double.MaxValue until it is assigned, which gives the inverted range described
			// at the field.
			get { return _minimumMagnitude; }
			set
			{
				_minimumMagnitude = value;
				RaisePropertyChanged(_xml_element_MinimumMagnitude);
			}
		}

		/// <summary>
		/// Gets or sets the maximum magnitude value of the dataset
		/// </summary>
		public double MaximumMagnitude
		{
			get { return _maximumMagnitude; }
			set
			{
				_maximumMagnitude = value;
				RaisePropertyChanged(_xml_element_MaximumMagnitude);
			}
		}

		/// <summary>
		/// Gets or sets the minimum size of the symbol
		/// </summary>
		public double MinimumSymbolSize
		{
			get { return _minimumSymbolSize; }
			set
			{
				_minimumSymbolSize = value;
				RaisePropertyChanged(_xml_element_MinimumSymbolSize);
			}
		}

		/// <summary>
		/// Gets or sets the maximum size of the symbol
		/// </summary>
		public double MaximumSymbolSize
		{
			get { return _maximumSymbolSize; }
			set
			{
				_maximumSymbolSize = value;
				RaisePropertyChanged(_xml_element_MaximumSymbolSize);
			}
		}

		/// <summary>
		/// Gets or sets the unit of the original dataset
		/// </summary>
		public SpeedUnitType FromUnit
		{
			get { return _fromUnit; }
			set
			{
				_fromUnit = value;
				RaisePropertyChanged(_xml_element_FromUnit);
			}
		}

		/// <summary>
		/// Gets or sets the unit you want to convert to
		/// </summary>
		public SpeedUnitType ToUnit
		{
			get { return _toUnit; }
			set
			{
				_toUnit = value;
				RaisePropertyChanged(_xml_element_ToUnit);
			}
		}

		/// <summary>
		/// Gets or sets the number format for overriding the statistics of null values, if present
		/// </summary>
		public CIMNumberFormat NumberFormat
		{
			get { return _numberFormat; }
			set
			{
				_numberFormat = value;
				RaisePropertyChanged(_xml_element_NumberFormat);
			}
		}

		#endregion

		#region XML
		/// <summary>
		/// Checks for object-specific XML elements.
		/// </summary>
		/// <param name="reader">An open XML reader to load from.</param>
		/// <returns>True, if a known element is found, or false.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element; a true result means the
			// element was consumed and none of the names below are checked.
			if (base.ReadXmlElement(reader))
				return true;

			// The loaders assign fields directly instead of going through the setters, so loading
			// raises no PropertyChanged. An element that is absent leaves its field at the
			// initializer value, and if an element appears twice, the later one wins.
			if (reader.Name == _xml_element_MagnitudeBandIndex)
			{
				_magnitudeBandIndex = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_DirectionBandIndex)
				{
				_directionBandIndex = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_IsUVComponents)
				{
				_isUVComponents = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_ReferenceSystem)
				{
				// Enum elements are read as enum values, typed to match the field they fill.
				_referenceSystem = reader.ReadBasicElement<SymbolRotationType>();
				return true;
			}

			if (reader.Name == _xml_element_FlowRepresentation)
				{
				_flowRepresentation = reader.ReadBasicElement<FlowRepresentationType>();
				return true;
			}

			if (reader.Name == _xml_element_SymbolTileSize)
				{
				_symbolTileSize = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_SymbolTileSizeUnits)
				{
				_symbolTileSizeUnits = reader.ReadBasicElement<SymbolTileUnitType>();
				return true;
			}

			if (reader.Name == _xml_element_SymbolizationType)
				{
				_symbolizationType = reader.ReadBasicElement<SymbolizationType>();
				return true;
			}

			if (reader.Name == _xml_element_Symbol)
				{
				// Symbol and NumberFormat are nested CIM objects and use ReadCIMElement instead of
				// ReadBasicElement.
				_symbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}

			if (reader.Name == _xml_element_ClassBreaks)
				{
				// ClassBreaks is read as an array element, matching WriteArrayElement in
				// WriteXmlElements.
				_classBreaks = reader.ReadCIMArrayElement<CIMClassBreak>();
				return true;
			}

			if (reader.Name == _xml_element_MinimumClassBreak)
				{
				_minimumClassBreak = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_MinimumMagnitude)
				{
				_minimumMagnitude = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_MaximumMagnitude)
				{
				_maximumMagnitude = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_MinimumSymbolSize)
				{
				_minimumSymbolSize = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_MaximumSymbolSize)
				{
				_maximumSymbolSize = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_FromUnit)
				{
				_fromUnit = reader.ReadBasicElement<SpeedUnitType>();
				return true;
			}

			if (reader.Name == _xml_element_ToUnit)
				{
				_toUnit = reader.ReadBasicElement<SpeedUnitType>();
				return true;
			}

			if (reader.Name == _xml_element_NumberFormat)
				{
				_numberFormat = reader.ReadCIMElement<CIMNumberFormat>();
				return true;
			}

			// An unrecognised name returns false so the caller can deal with the element; this
			// method does not advance the reader in that case.
			return false;
		}

		/// <summary>
		/// Write the current object to an XML stream.
		/// </summary>
		/// <param name="writer">An open <see cref="XmlWriter"/> to write to.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements come first and this class's elements follow in a fixed order.
			// ReadXmlElement matches on names, so it does not rely on this order.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_MagnitudeBandIndex, _magnitudeBandIndex);
			writer.WriteElement(_xml_element_DirectionBandIndex, _directionBandIndex);
			writer.WriteElement(_xml_element_IsUVComponents, _isUVComponents);
			writer.WriteElement(_xml_element_ReferenceSystem, _referenceSystem);
			writer.WriteElement(_xml_element_FlowRepresentation, _flowRepresentation);
			writer.WriteElement(_xml_element_SymbolTileSize, _symbolTileSize);
			writer.WriteElement(_xml_element_SymbolTileSizeUnits, _symbolTileSizeUnits);
			writer.WriteElement(_xml_element_SymbolizationType, _symbolizationType);
			writer.WriteElement(_xml_element_Symbol, _symbol);
			// Arrays use WriteArrayElement, which ReadCIMArrayElement reads back.
			writer.WriteArrayElement(_xml_element_ClassBreaks, _classBreaks);
			writer.WriteElement(_xml_element_MinimumClassBreak, _minimumClassBreak);
			writer.WriteElement(_xml_element_MinimumMagnitude, _minimumMagnitude);
			writer.WriteElement(_xml_element_MaximumMagnitude, _maximumMagnitude);
			writer.WriteElement(_xml_element_MinimumSymbolSize, _minimumSymbolSize);
			writer.WriteElement(_xml_element_MaximumSymbolSize, _maximumSymbolSize);
			writer.WriteElement(_xml_element_FromUnit, _fromUnit);
			writer.WriteElement(_xml_element_ToUnit, _toUnit);
			writer.WriteElement(_xml_element_NumberFormat, _numberFormat);
		}

		#endregion

		#region JSON

		/// <summary>
		/// Serializes the current object to JSON format.
		/// </summary>
		/// <param name="jObject">JObject to serialize into</param>
		/// <param name="settings">Serialization settings</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The third argument is the field's default, handed to AddValueProperty together with
			// settings. It repeats the field initializer, so both must change together.
			jObject.AddValueProperty(_json_property_magnitudeBandIndex, _magnitudeBandIndex, 0, settings);
			jObject.AddValueProperty(_json_property_directionBandIndex, _directionBandIndex, 1, settings);
			jObject.AddValueProperty(_json_property_isUVComponents, _isUVComponents, false, settings);
			// Enum fields are written unconditionally as their member names from ToString, with no
			// default argument, so they appear in every output. Renaming an enum member changes
			// the JSON text that TrySetEnumMember has to parse.
			jObject[_json_property_referenceSystem] = _referenceSystem.ToString();
			jObject[_json_property_flowRepresentation] = _flowRepresentation.ToString();
			jObject.AddValueProperty(_json_property_symbolTileSize, _symbolTileSize, 50.0, settings);
			jObject[_json_property_symbolTileSizeUnits] = _symbolTileSizeUnits.ToString();
			jObject[_json_property_symbolizationType] = _symbolizationType.ToString();
			// Nested objects and arrays go through the CIM object helpers with settings, so their
			// own Serialize overrides produce their content.
			jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_classBreaks, _classBreaks, settings);
			jObject.AddValueProperty(_json_property_minimumClassBreak, _minimumClassBreak, 0.0, settings);
			// Double.MaxValue and Double.MinValue are passed here as defaults, matching the
			// inverted-range initializers.
			jObject.AddValueProperty(_json_property_minimumMagnitude, _minimumMagnitude, Double.MaxValue, settings);
			jObject.AddValueProperty(_json_property_maximumMagnitude, _maximumMagnitude, Double.MinValue, settings);
			jObject.AddValueProperty(_json_property_minimumSymbolSize, _minimumSymbolSize, 20.0, settings);
			jObject.AddValueProperty(_json_property_maximumSymbolSize, _maximumSymbolSize, 80.0, settings);
			jObject[_json_property_fromUnit] = _fromUnit.ToString();
			jObject[_json_property_toUnit] = _toUnit.ToString();
			jObject.AddCIMObjectProperty(_json_property_numberFormat, _numberFormat, settings);
		}

		/// <summary>
		/// Deserializes the current object from JSON format.
		/// </summary>
		/// <param name="jObject">JObject to deserialize from</param>
		/// <param name="settings">Deserialization settings</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Base members are read first, then this class's members by JSON name; unlike the
			// binary form, their order here carries no meaning.
			base.Deserialize(jObject, settings);

			// Fields are filled through ref, so, as with XML loading, no setter runs and no
			// PropertyChanged is raised.
			jObject.TrySetSimpleMember(_json_property_magnitudeBandIndex, ref _magnitudeBandIndex);
			jObject.TrySetSimpleMember(_json_property_directionBandIndex, ref _directionBandIndex);
			jObject.TrySetSimpleMember(_json_property_isUVComponents, ref _isUVComponents);
			jObject.TrySetEnumMember(_json_property_referenceSystem, ref _referenceSystem);
			jObject.TrySetEnumMember(_json_property_flowRepresentation, ref _flowRepresentation);
			jObject.TrySetSimpleMember(_json_property_symbolTileSize, ref _symbolTileSize);
			jObject.TrySetEnumMember(_json_property_symbolTileSizeUnits, ref _symbolTileSizeUnits);
			jObject.TrySetEnumMember(_json_property_symbolizationType, ref _symbolizationType);
			jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_classBreaks, ref _classBreaks, settings);
			jObject.TrySetSimpleMember(_json_property_minimumClassBreak, ref _minimumClassBreak);
			jObject.TrySetSimpleMember(_json_property_minimumMagnitude, ref _minimumMagnitude);
			jObject.TrySetSimpleMember(_json_property_maximumMagnitude, ref _maximumMagnitude);
			jObject.TrySetSimpleMember(_json_property_minimumSymbolSize, ref _minimumSymbolSize);
			jObject.TrySetSimpleMember(_json_property_maximumSymbolSize, ref _maximumSymbolSize);
			jObject.TrySetEnumMember(_json_property_fromUnit, ref _fromUnit);
			jObject.TrySetEnumMember(_json_property_toUnit, ref _toUnit);
			jObject.TrySetCIMObjectMember(_json_property_numberFormat, ref _numberFormat, settings);
		}

		/// <summary>
		/// Deserialize the JSON into a <see cref="CIMRasterVectorFieldColorizer"/> object.
		/// </summary>
		public static CIMRasterVectorFieldColorizer FromJson(string json, JsonDeserializationSettings settings = null) => ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMRasterVectorFieldColorizer>(json, settings);

		/// <summary>
		/// Converts the current CIM object to its JSON representation.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null) => ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);

		/// <summary>
		/// Returns a deep clone of the current <see cref="CIMRasterVectorFieldColorizer"/>
		/// </summary>
		public CIMRasterVectorFieldColorizer Clone() => ProJsonUtils.Clone(this);
		#endregion

		#region BIN

		/// <summary>
		/// Reads with no names or markers, in exactly the order Serialize writes: two Int32
		/// indices, the bool, two enums, a double, two enums, the symbol, the class breaks, five
		/// doubles, two enums and the number format. Any change to the fields must be made in both
		/// methods, or existing data will be read into the wrong fields.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// Starts with the base-class data. No GUID is read here, although Serialize may place
			// the CLSID in front of the base data.
			base.Deserialize(reader);
			_magnitudeBandIndex = reader.ReadInt32();
			_directionBandIndex = reader.ReadInt32();
			// Uses the variant-bool helper, paired with WriteVariantBool in Serialize, instead of
			// BinaryReader.ReadBoolean.
			_isUVComponents = BinaryUtil.ReadVariantBool(reader, true);
			// Each enum is read as an Int32 and cast without a range check, so a number outside
			// the defined members becomes an unnamed enum value rather than an error.
			_referenceSystem = (SymbolRotationType)reader.ReadInt32();
			_flowRepresentation = (FlowRepresentationType)reader.ReadInt32();
			_symbolTileSize = reader.ReadDouble();
			_symbolTileSizeUnits = (SymbolTileUnitType)reader.ReadInt32();
			_symbolizationType = (SymbolizationType)reader.ReadInt32();
			// The as cast gives null rather than an exception when the object read is of another
			// type.
			_symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			// The array is filled through ref by the helper, mirroring WriteCIMObjectArray.
			BinaryUtil.ReadCIMObjectArray(ref _classBreaks, reader);
			_minimumClassBreak = reader.ReadDouble();
			_minimumMagnitude = reader.ReadDouble();
			_maximumMagnitude = reader.ReadDouble();
			_minimumSymbolSize = reader.ReadDouble();
			_maximumSymbolSize = reader.ReadDouble();
			_fromUnit = (SpeedUnitType)reader.ReadInt32();
			_toUnit = (SpeedUnitType)reader.ReadInt32();
			_numberFormat = BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
		}

		/// <summary>
		/// Only the outermost call writes the CLSID. Passing false to the base means one GUID, this
		/// class's, precedes the whole payload.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			writer.Write(_magnitudeBandIndex);
			writer.Write(_directionBandIndex);
			BinaryUtil.WriteVariantBool(_isUVComponents, writer);
			// Convert.ToInt32 writes each enum's numeric value, which the reader casts back from
			// ReadInt32.
			writer.Write(Convert.ToInt32(_referenceSystem));
			writer.Write(Convert.ToInt32(_flowRepresentation));
			// Doubles are written as eight-byte values, matching ReadDouble in Deserialize.
			writer.Write(_symbolTileSize);
			writer.Write(Convert.ToInt32(_symbolTileSizeUnits));
			writer.Write(Convert.ToInt32(_symbolizationType));
			BinaryUtil.WriteCIMObject(_symbol, writer);
			// Written between the symbol and the five doubles, which is the same position
			// Deserialize reads it from.
			BinaryUtil.WriteCIMObjectArray(_classBreaks, writer);
			writer.Write(_minimumClassBreak);
			writer.Write(_minimumMagnitude);
			writer.Write(_maximumMagnitude);
			writer.Write(_minimumSymbolSize);
			writer.Write(_maximumSymbolSize);
			writer.Write(Convert.ToInt32(_fromUnit));
			writer.Write(Convert.ToInt32(_toUnit));
			// Written last, so Deserialize reads the number format last as well.
			BinaryUtil.WriteCIMObject(_numberFormat, writer);
		}
		#endregion
	}
}
