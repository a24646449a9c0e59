/*
 * Holds the settings of a size visual variable: value and size ranges, random bounds, units,
 * several enum choices, normalization, parallel size and data arrays, and a nested expression
 * info. Each setting is exposed as a property that raises a change notification, while XML, JSON
 * and binary conversions read and write the backing fields directly. Every conversion method lets
 * the base class handle its members first and then handles this class's members in one fixed
 * order. The binary reader must consume fields in exactly the order the binary writer emits them,
 * because nothing in that stream marks where one field ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;


namespace ArcGIS.Core.CIM
{  
	/// <summary>
	/// Size Visual Variable.
	/// </summary>
	public class CIMSizeVisualVariable : CIMVisualVariable
	{   
		#region xml element names
		/// <summary>
		/// Each element name is also the name passed to RaisePropertyChanged by the matching
		/// setter, so renaming a constant changes both the XML tag and the notification name.
		/// </summary>
		private const string _xml_element_Expression = "Expression";
		private const string _xml_element_RandomMin = "RandomMin";
		private const string _xml_element_RandomMax = "RandomMax";
		private const string _xml_element_MinSize = "MinSize";
		private const string _xml_element_MaxSize = "MaxSize";
		private const string _xml_element_MinValue = "MinValue";
		private const string _xml_element_MaxValue = "MaxValue";
		private const string _xml_element_ValueUnits = "ValueUnits";
		private const string _xml_element_ValueRepresentation = "ValueRepresentation";
		private const string _xml_element_VariableType = "VariableType";
		private const string _xml_element_ValueShape = "ValueShape";
		private const string _xml_element_Axis = "Axis";
		private const string _xml_element_Target = "Target";
		private const string _xml_element_NormalizationField = "NormalizationField";
		private const string _xml_element_NormalizationType = "NormalizationType";
		private const string _xml_element_SizeValues = "SizeValues";
		private const string _xml_element_DataValues = "DataValues";
		private const string _xml_element_ValueExpressionInfo = "ValueExpressionInfo";
		#endregion
		#region json property names
		/// <summary>
		/// JSON keys are the camel-cased forms of the XML element names and are kept separate, so
		/// either format can be renamed without touching the other.
		/// </summary>
		private const string _json_property_expression = "expression";
		private const string _json_property_randomMin = "randomMin";
		private const string _json_property_randomMax = "randomMax";
		private const string _json_property_minSize = "minSize";
		private const string _json_property_maxSize = "maxSize";
		private const string _json_property_minValue = "minValue";
		private const string _json_property_maxValue = "maxValue";
		private const string _json_property_valueUnits = "valueUnits";
		private const string _json_property_valueRepresentation = "valueRepresentation";
		private const string _json_property_variableType = "variableType";
		private const string _json_property_valueShape = "valueShape";
		private const string _json_property_axis = "axis";
		private const string _json_property_target = "target";
		private const string _json_property_normalizationField = "normalizationField";
		private const string _json_property_normalizationType = "normalizationType";
		private const string _json_property_sizeValues = "sizeValues";
		private const string _json_property_dataValues = "dataValues";
		private const string _json_property_valueExpressionInfo = "valueExpressionInfo";
		#endregion

		/// <summary>
		/// Exposed constructor.
		/// </summary>
		public CIMSizeVisualVariable() : base()
		{   
		}
		   
		/// <summary>
		/// Fixed type identifier, hidden from the base with new, which the binary writer emits
		/// ahead of the object's data when asked to; it is a constant, not a value computed from
		/// the members.
		/// </summary>
		internal static new Guid CLSID { get; } = new Guid(643557344, 56113, 16915, 129, 212, 221, 84, 64, 207, 162, 250);
    
		#region Members
		private string _expression;
		private double _randomMin;
		/// <summary>
		/// The maximum of each pair starts at 1 and the matching minimum at 0, so a new instance
		/// spans 0 to 1 for the random, size and value ranges; the JSON writer passes these same 0
		/// and 1 figures next to each field.
		/// </summary>
		private double _randomMax = 1;
		private double _minSize;
		private double _maxSize = 1;
		private double _minValue;
		private double _maxValue = 1;
		/// <summary>
		/// Stays null until a setter, or any of the three readers, supplies a unit.
		/// </summary>
		private ArcGIS.Core.Geometry.LinearUnit _valueUnits;
		private ValueRepresentations _valueRepresentation;
		private SizeVisualVariableType _variableType;
		private SymbolShapes _valueShape;
		private SizeVisualVariableAxis _axis;
		private string _target;
		private string _normalizationField;
		/// <summary>
		/// Only this enum gets an explicit starting value; the other enum fields start at whichever
		/// member has the underlying value 0.
		/// </summary>
		private DataNormalizationMethod _normalizationType = DataNormalizationMethod.Nothing;
		/// <summary>
		/// Both arrays start null and are stored by reference wherever they are assigned, so the
		/// setters neither copy nor check length.
		/// </summary>
		private double[] _sizeValues;
		private double[] _dataValues;
		private CIMExpressionInfo _valueExpressionInfo;
		#endregion
      
		#region public properties   
		/// <summary>
		/// Value Expression for the Size Visual Variable.
		/// </summary>
		public string Expression 
		{
			get => _expression;
			set
			{
				// Every setter assigns the value and then raises a notification, with no equality
				// check, so assigning the current value still notifies listeners.
				_expression = value; RaisePropertyChanged(_xml_element_Expression);
			}
		}
		/// <summary>
		/// Minimum Random Value.
		/// </summary>
		public double RandomMin 
		{
			get => _randomMin;
			set
			{
				_randomMin = value; RaisePropertyChanged(_xml_element_RandomMin);
			}
		}
		/// <summary>
		/// Maximum Random Value.
		/// </summary>
		public double RandomMax 
		{
			get => _randomMax;
			set
			{
				_randomMax = value; RaisePropertyChanged(_xml_element_RandomMax);
			}
		}
		/// <summary>
		/// Minimum size.
		/// </summary>
		public double MinSize 
		{
			get => _minSize;
			set
			{
				_minSize = value; RaisePropertyChanged(_xml_element_MinSize);
			}
		}
		/// <summary>
		/// Maximum size.
		/// </summary>
		public double MaxSize 
		{
			get => _maxSize;
			set
			{
				_maxSize = value; RaisePropertyChanged(_xml_element_MaxSize);
			}
		}
		/// <summary>
		/// Minimum value.
		/// </summary>
		public double MinValue 
		{
			get => _minValue;
			set
			{
				_minValue = value; RaisePropertyChanged(_xml_element_MinValue);
			}
		}
		/// <summary>
		/// Maximum value.
		/// </summary>
		public double MaxValue 
		{
			get => _maxValue;
			set
			{
				_maxValue = value; RaisePropertyChanged(_xml_element_MaxValue);
			}
		}
		/// <summary>
		/// Units of the value, if a field.
		/// </summary>
		public ArcGIS.Core.Geometry.LinearUnit ValueUnits 
		{
			get => _valueUnits;
			set
			{
				_valueUnits = value; RaisePropertyChanged(_xml_element_ValueUnits);
			}
		}
		/// <summary>
		/// Together with the three properties that follow, this is an enum setting; each is stored
		/// as its numeric value in binary but as its member name in JSON.
		/// </summary>
		public ValueRepresentations ValueRepresentation 
		{
			get => _valueRepresentation;
			set
			{
				_valueRepresentation = value; RaisePropertyChanged(_xml_element_ValueRepresentation);
			}
		}
		public SizeVisualVariableType VariableType 
		{
			get => _variableType;
			set
			{
				_variableType = value; RaisePropertyChanged(_xml_element_VariableType);
			}
		}
		public SymbolShapes ValueShape 
		{
			get => _valueShape;
			set
			{
				_valueShape = value; RaisePropertyChanged(_xml_element_ValueShape);
			}
		}
		public SizeVisualVariableAxis Axis 
		{
			get => _axis;
			set
			{
				_axis = value; RaisePropertyChanged(_xml_element_Axis);
			}
		}
		public string Target 
		{
			get => _target;
			set
			{
				_target = value; RaisePropertyChanged(_xml_element_Target);
			}
		}
		public string NormalizationField 
		{
			get => _normalizationField;
			set
			{
				_normalizationField = value; RaisePropertyChanged(_xml_element_NormalizationField);
			}
		}
		public DataNormalizationMethod NormalizationType 
		{
			get => _normalizationType;
			set
			{
				_normalizationType = value; RaisePropertyChanged(_xml_element_NormalizationType);
			}
		}
    
		///<summary>
		///List of Size Values. Valid when variable type is Continuous or Classed.
		///</summary>
		public double[] SizeValues 
		{
			get => _sizeValues;
			set
			{
				// Only replacing the array raises a notification; writing to an element of the
				// array already held changes the data without any notification.
				_sizeValues = value; RaisePropertyChanged(_xml_element_SizeValues);
			}
		}
		///<summary>
		///List of Data Values. Valid when variable type is Continuous or Classed.
		///</summary>
		public double[] DataValues 
		{
			get => _dataValues;
			set
			{
				_dataValues = value; RaisePropertyChanged(_xml_element_DataValues);
			}
		}
		///<summary>
		///Expression Info element for the feature expression.
		///</summary>
		public CIMExpressionInfo ValueExpressionInfo 
		{
			get => _valueExpressionInfo;
			set
			{
				_valueExpressionInfo = value; RaisePropertyChanged(_xml_element_ValueExpressionInfo);
			}
		}
    
		#endregion
    
		#region Xml Serialization
		/// <summary>
		/// Read an xml element.
		/// </summary>
		/// <returns>True if the element was read.</returns>
		/// <remarks>Typically this function is overridden and it first calls the base class to allow the base members to serialize,
		///   then if the base class returns false, the derived class checks the reader.Name and if it is a member it reads and returns true.</remarks>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at every element, so a name it handles is never
			// matched against this class's names.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_Expression)
			{
				// Readers assign the fields directly rather than through the properties, so
				// loading from XML raises no change notifications.
				_expression = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_RandomMin)
			{
				_randomMin = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_RandomMax)
			{
				_randomMax = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MinSize)
			{
				_minSize = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MaxSize)
			{
				_maxSize = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MinValue)
			{
				_minValue = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MaxValue)
			{
				_maxValue = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ValueUnits)
			{
				// The unit is read with the geometry reader because it is a geometry type rather
				// than a CIM object or a plain value.
				_valueUnits = reader.ReadGeometryElement<ArcGIS.Core.Geometry.LinearUnit>();
				return true;
			}
			if (reader.Name == _xml_element_ValueRepresentation)
			{
				_valueRepresentation = reader.ReadBasicElement<ValueRepresentations>();
				return true;
			}
			if (reader.Name == _xml_element_VariableType)
			{
				_variableType = reader.ReadBasicElement<SizeVisualVariableType>();
				return true;
			}
			if (reader.Name == _xml_element_ValueShape)
			{
				_valueShape = reader.ReadBasicElement<SymbolShapes>();
				return true;
			}
			if (reader.Name == _xml_element_Axis)
			{
				_axis = reader.ReadBasicElement<SizeVisualVariableAxis>();
				return true;
			}
			if (reader.Name == _xml_element_Target)
			{
				_target = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_NormalizationField)
			{
				_normalizationField = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_NormalizationType)
			{
				_normalizationType = reader.ReadBasicElement<DataNormalizationMethod>();
				return true;
			}
			if (reader.Name == _xml_element_SizeValues)
			{
				// Arrays use the CIM simple-array reader, matching WriteArrayElement in
				// WriteXmlElements.
				_sizeValues = reader.ReadCIMSimpleArrayElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_DataValues)
			{
				_dataValues = reader.ReadCIMSimpleArrayElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ValueExpressionInfo)
			{
				// The nested expression info is read as a full CIM element, so its own members are
				// parsed by its own reader.
				_valueExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
				return true;
			}
																	
			// Returning false tells the caller that neither this class nor its base recognised the
			// element; any member whose element never appears keeps its field initializer, so a
			// missing RandomMax still reads back as 1.
			return false;
		}
		/// <summary>
		/// Write the members in xml format.
		/// </summary>
		/// <param name="writer">The output xml stream.</param>
		/// <remarks>This function typically is overridden to call the base class function first to allow any base members to be serialized.</remarks>
		protected override void WriteXmlElements(XmlWriter writer)
		{   
			// Base members are written first, followed by this class's members in declaration
			// order, which is the same order ReadXmlElement tests them in.
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_Expression, _expression);
			writer.WriteElement<double>(_xml_element_RandomMin, _randomMin);
			writer.WriteElement<double>(_xml_element_RandomMax, _randomMax);
			writer.WriteElement<double>(_xml_element_MinSize, _minSize);
			writer.WriteElement<double>(_xml_element_MaxSize, _maxSize);
			writer.WriteElement<double>(_xml_element_MinValue, _minValue);
			writer.WriteElement<double>(_xml_element_MaxValue, _maxValue);
			// The geometry writer mirrors ReadGeometryElement, which is used for the unit on load.
			writer.WriteGeometryElement<ArcGIS.Core.Geometry.LinearUnit>(_xml_element_ValueUnits, _valueUnits);
			writer.WriteElement<ValueRepresentations>(_xml_element_ValueRepresentation, _valueRepresentation);
			writer.WriteElement<SizeVisualVariableType>(_xml_element_VariableType, _variableType);
			writer.WriteElement<SymbolShapes>(_xml_element_ValueShape, _valueShape);
			writer.WriteElement<SizeVisualVariableAxis>(_xml_element_Axis, _axis);
			writer.WriteElement<string>(_xml_element_Target, _target);
			writer.WriteElement<string>(_xml_element_NormalizationField, _normalizationField);
			writer.WriteElement<DataNormalizationMethod>(_xml_element_NormalizationType, _normalizationType);
			// Both arrays are written with the array writer so each value becomes its own item
			// under one element.
			writer.WriteArrayElement<double>(_xml_element_SizeValues,_sizeValues);
			writer.WriteArrayElement<double>(_xml_element_DataValues,_dataValues);
			writer.WriteElement<CIMExpressionInfo>(_xml_element_ValueExpressionInfo,_valueExpressionInfo);
		}
		#endregion

		#region Json Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_expression,_expression,true);
			// The 0 and 1 passed here are the same figures the fields are initialised with: 0 for
			// each minimum and 1 for each maximum.
			jObject.AddValueProperty(_json_property_randomMin,_randomMin,0,settings);
			jObject.AddValueProperty(_json_property_randomMax,_randomMax,1,settings);
			jObject.AddValueProperty(_json_property_minSize,_minSize,0,settings);
			jObject.AddValueProperty(_json_property_maxSize,_maxSize,1,settings);
			jObject.AddValueProperty(_json_property_minValue,_minValue,0,settings);
			jObject.AddValueProperty(_json_property_maxValue,_maxValue,1,settings);
			jObject.AddExternalObjectProperty(_json_property_valueUnits,_valueUnits,settings);
			// Enums are stored in JSON by member name through ToString, so renaming an enum member
			// changes the stored text, while renumbering it leaves JSON unaffected.
			jObject[_json_property_valueRepresentation] = _valueRepresentation.ToString();
			jObject[_json_property_variableType] = _variableType.ToString();
			jObject[_json_property_valueShape] = _valueShape.ToString();
			jObject[_json_property_axis] = _axis.ToString();
			jObject.AddValueProperty(_json_property_target,_target,true);
			jObject.AddValueProperty(_json_property_normalizationField,_normalizationField,true);
			jObject[_json_property_normalizationType] = _normalizationType.ToString();
			jObject.AddSimpleArrayProperty(_json_property_sizeValues,_sizeValues);
			jObject.AddSimpleArrayProperty(_json_property_dataValues,_dataValues);
			jObject.AddCIMObjectProperty(_json_property_valueExpressionInfo,_valueExpressionInfo,settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Each call receives its field by ref, so the values already held, including the
			// initializers such as the 1 for MaxSize, are what a member starts from before its key
			// is checked.
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_expression,ref _expression);
			jObject.TrySetSimpleMember(_json_property_randomMin,ref _randomMin);
			jObject.TrySetSimpleMember(_json_property_randomMax,ref _randomMax);
			jObject.TrySetSimpleMember(_json_property_minSize,ref _minSize);
			jObject.TrySetSimpleMember(_json_property_maxSize,ref _maxSize);
			jObject.TrySetSimpleMember(_json_property_minValue,ref _minValue);
			jObject.TrySetSimpleMember(_json_property_maxValue,ref _maxValue);
			// The unit goes through the shared external-object helper rather than a method on
			// jObject, matching AddExternalObjectProperty on the write side.
			ProJsonUtils.TrySetExternalObjectMember<ArcGIS.Core.Geometry.LinearUnit>(jObject, _json_property_valueUnits,ref _valueUnits);
			jObject.TrySetEnumMember(_json_property_valueRepresentation,ref _valueRepresentation);
			jObject.TrySetEnumMember(_json_property_variableType,ref _variableType);
			jObject.TrySetEnumMember(_json_property_valueShape,ref _valueShape);
			jObject.TrySetEnumMember(_json_property_axis,ref _axis);
			jObject.TrySetSimpleMember(_json_property_target,ref _target);
			jObject.TrySetSimpleMember(_json_property_normalizationField,ref _normalizationField);
			// Enum members are parsed from the name text written by Serialize, unlike the binary
			// form, which uses numbers.
			jObject.TrySetEnumMember(_json_property_normalizationType,ref _normalizationType);
			jObject.TrySetSimpleArrayMember<double>(_json_property_sizeValues,ref _sizeValues);
			jObject.TrySetSimpleArrayMember<double>(_json_property_dataValues,ref _dataValues);
			// The expression info is rebuilt as a nested CIM object, and the settings are passed
			// on so it is read under the same options.
			jObject.TrySetCIMObjectMember<CIMExpressionInfo>(_json_property_valueExpressionInfo,ref _valueExpressionInfo,settings);
		}

		/// <summary>
		/// Create an instance of CIMSizeVisualVariable from json.
		/// </summary>
		/// <param name="json">The json as a string.</param>
		/// <param name="settings">The deserialization settings.</param>
		public static CIMSizeVisualVariable FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Parsing is delegated to the shared JSON helper, which ends up in the Deserialize
			// override above for this type.
			return JsonUtils.FromJson<CIMSizeVisualVariable>(json, settings);
		}
		
		/// <summary>
		/// Create json representing this instance of CIMSizeVisualVariable.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Delegates to the shared JSON helper, which drives the Serialize override above.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Create a deep copy (clone) of this instance of CIMSizeVisualVariable.
		/// </summary>
		public CIMSizeVisualVariable Clone()
		{
			// Delegates to the generic Clone extension, typed to this class so callers get the
			// concrete type back without a cast.
			return this.Clone<CIMSizeVisualVariable>();
		}
		
		#endregion
       
		#region Binary Serialization
       
		internal override void Deserialize(BinaryReader reader)
		{   
			// No type identifier is read here; reading starts directly with the base members and
			// then follows the exact field order of Serialize(BinaryWriter).
			base.Deserialize(reader);
			// Strings use the character-count size type, and this must match the size type given
			// to WriteString for the same field.
			_expression = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			// The six doubles come in the order random min, random max, min size, max size, min
			// value, max value; swapping any two calls would silently exchange their values.
			_randomMin = reader.ReadDouble();
			_randomMax = reader.ReadDouble();
			_minSize = reader.ReadDouble();
			_maxSize = reader.ReadDouble();
			_minValue = reader.ReadDouble();
			_maxValue = reader.ReadDouble();
			BinaryUtil.ReadUnit<ArcGIS.Core.Geometry.LinearUnit>(ref _valueUnits, reader);
			// The cast from Int32 does not check that the number names a defined member, so an
			// unexpected integer in the stream is kept as an undefined enum value.
			_valueRepresentation = (ValueRepresentations)reader.ReadInt32();
			_variableType = (SizeVisualVariableType)reader.ReadInt32();
			_valueShape = (SymbolShapes)reader.ReadInt32();
			_axis = (SizeVisualVariableAxis)reader.ReadInt32();
			_target = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_normalizationField = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_normalizationType = (DataNormalizationMethod)reader.ReadInt32();
			// Both arrays are read with the same reader, in the order size values then data
			// values, mirroring WriteSimpleArray.
			_sizeValues = reader.ReadDoubleArray();
			_dataValues = reader.ReadDoubleArray();
			// The as cast yields null whenever the object read is not an expression info.
			_valueExpressionInfo = reader.ReadCIMObject() as CIMExpressionInfo;
		}
		
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The identifier is written only when the caller asks, so it precedes only the
			// outermost call's data.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			// The base is called with false so it writes its members without a second identifier.
			base.Serialize(writer,false);
			BinaryUtil.WriteString(_expression, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(_randomMin);
			writer.Write(_randomMax);
			writer.Write(_minSize);
			writer.Write(_maxSize);
			writer.Write(_minValue);
			writer.Write(_maxValue);
			BinaryUtil.WriteUnit(_valueUnits, writer);
			// Convert.ToInt32 writes the enum's underlying number, so renumbering an enum member
			// changes how existing binary data is read back.
			writer.Write(Convert.ToInt32(_valueRepresentation));
			writer.Write(Convert.ToInt32(_variableType));
			writer.Write(Convert.ToInt32(_valueShape));
			writer.Write(Convert.ToInt32(_axis));
			BinaryUtil.WriteString(_target, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_normalizationField, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(Convert.ToInt32(_normalizationType));
			// Arrays go through the simple-array writer, which ReadDoubleArray reads back in
			// Deserialize.
			BinaryUtil.WriteSimpleArray(_sizeValues, writer);
			BinaryUtil.WriteSimpleArray(_dataValues, writer);
			BinaryUtil.WriteCIMObject(_valueExpressionInfo, writer);
		}

		#endregion
	}
}
