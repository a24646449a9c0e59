/*
 * Holds the size settings of a multilevel visual variable and moves them through XML, JSON and a
 * binary stream. These settings are the minimum and maximum size, value representation, variable
 * type, shape, axis, target, normalization field and type, and a value expression. Each format has
 * a read and a write method that first hands off to the base class and then handles this class's
 * ten fields in a fixed order, so base data always comes before these fields. Property setters
 * store the value and raise a change notification named after the matching XML element. The
 * deserializers write the backing fields directly and raise no notifications.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMMultilevelSizeVisualVariable : CIMMultilevelVisualVariable
	{
		#region Constructors

		public CIMMultilevelSizeVisualVariable()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// These XML element names are also the property names passed to RaisePropertyChanged, so
		/// renaming one changes both the XML tag and the name listeners receive.
		/// </summary>
		private const string _xml_element_MinSize = "MinSize";
		private const string _xml_element_MaxSize = "MaxSize";
		private const string _xml_element_ValueRepresentation = "ValueRepresentation";
		private const string _xml_element_VariableType = "VariableType";
		private const string _xml_element_ValueShape = "ValueShape";
		private const string _xml_element_Axis = "Axis";
		private const string _xml_element_Target = "Target";
		private const string _xml_element_NormalizationField = "NormalizationField";
		private const string _xml_element_NormalizationType = "NormalizationType";
		private const string _xml_element_ValueExpressionInfo = "ValueExpressionInfo";

		private double _minSize;

		public double MinSize
		{
			get => _minSize;
			set
			{
				_minSize = value;
				RaisePropertyChanged(_xml_element_MinSize);
			}
		}

		/// <summary>
		/// MaxSize starts at 1.0 and MinSize at 0.0, and the JSON Serialize passes these same
		/// numbers to AddValueProperty, so a changed initializer needs its matching argument
		/// changed too.
		/// </summary>
		private double _maxSize = 1.0;

		public double MaxSize
		{
			get => _maxSize;
			set
			{
				_maxSize = value;
				RaisePropertyChanged(_xml_element_MaxSize);
			}
		}

		private ValueRepresentations _valueRepresentation;

		public ValueRepresentations ValueRepresentation
		{
			get => _valueRepresentation;
			set
			{
				_valueRepresentation = value;
				RaisePropertyChanged(_xml_element_ValueRepresentation);
			}
		}

		private SizeVisualVariableType _variableType;

		public SizeVisualVariableType VariableType
		{
			get => _variableType;
			set
			{
				_variableType = value;
				RaisePropertyChanged(_xml_element_VariableType);
			}
		}

		private SymbolShapes _valueShape;

		public SymbolShapes ValueShape
		{
			get => _valueShape;
			set
			{
				_valueShape = value;
				RaisePropertyChanged(_xml_element_ValueShape);
			}
		}

		private SizeVisualVariableAxis _axis;

		public SizeVisualVariableAxis Axis
		{
			get => _axis;
			set
			{
				_axis = value;
				RaisePropertyChanged(_xml_element_Axis);
			}
		}

		private string _target;

		public string Target
		{
			get => _target;
			set
			{
				_target = value;
				RaisePropertyChanged(_xml_element_Target);
			}
		}

		private string _normalizationField;

		public string NormalizationField
		{
			get => _normalizationField;
			set
			{
				_normalizationField = value;
				RaisePropertyChanged(_xml_element_NormalizationField);
			}
		}

		/// <summary>
		/// NormalizationType starts as Nothing, while the other enum fields start at their type's
		/// zero value.
		/// </summary>
		private DataNormalizationMethod _normalizationType = DataNormalizationMethod.Nothing;

		public DataNormalizationMethod NormalizationType
		{
			get => _normalizationType;
			set
			{
				_normalizationType = value;
				RaisePropertyChanged(_xml_element_NormalizationType);
			}
		}

		private CIMExpressionInfo _valueExpressionInfo;

		public CIMExpressionInfo ValueExpressionInfo
		{
			get => _valueExpressionInfo;
			set
			{
				_valueExpressionInfo = value;
				RaisePropertyChanged(_xml_element_ValueExpressionInfo);
			}
		}

		#endregion

		#region Deserialization

		/// <summary>
		/// Returns true when the current element was recognised and read, either by the base or
		/// here. It returns false when neither knows the name, which leaves the element to the
		/// caller. The base is asked first, so any name it handles is never read here. Each match
		/// consumes the element through ReadBasicElement or ReadCIMElement and assigns the field
		/// without a change notification.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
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
			if (reader.Name == _xml_element_ValueExpressionInfo)
			{
				// ValueExpressionInfo is a nested CIM object, so it is read with ReadCIMElement
				// rather than ReadBasicElement.
				_valueExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
				return true;
			}

			return false;
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Writes the base elements first and then all ten fields unconditionally, null strings and
		/// a null expression included. How a null is represented is left to WriteElement.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_MinSize, _minSize);
			writer.WriteElement(_xml_element_MaxSize, _maxSize);
			writer.WriteElement(_xml_element_ValueRepresentation, _valueRepresentation);
			writer.WriteElement(_xml_element_VariableType, _variableType);
			writer.WriteElement(_xml_element_ValueShape, _valueShape);
			writer.WriteElement(_xml_element_Axis, _axis);
			writer.WriteElement(_xml_element_Target, _target);
			writer.WriteElement(_xml_element_NormalizationField, _normalizationField);
			writer.WriteElement(_xml_element_NormalizationType, _normalizationType);
			writer.WriteElement(_xml_element_ValueExpressionInfo, _valueExpressionInfo);
		}

		#endregion

		#region JSON

		private const string _json_property_minSize = "minSize";
		private const string _json_property_maxSize = "maxSize";
		private const string _json_property_valueRepresentation = "valueRepresentation";
		private const string _json_property_variableType = "variableType";
		private const string _json_property_valueShape = "valueShape";
		private const string _json_property_axis = "axis";
		private const string _json_property_target = "target";
		private const string _json_property_normalizationField = "normalizationField";
		private const string _json_property_normalizationType = "normalizationType";
		private const string _json_property_valueExpressionInfo = "valueExpressionInfo";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The third argument is the default for each number: 0.0 for minSize and 1.0 for
			// maxSize, matching the field initializers.
			jObject.AddValueProperty(_json_property_minSize, _minSize, 0.0, settings);
			jObject.AddValueProperty(_json_property_maxSize, _maxSize, 1.0, settings);
			// Enums are written by name through ToString, so NormalizationType Nothing becomes
			// "Nothing". Deserialize reads them back with TrySetEnumMember, so renaming an enum
			// member changes the JSON this class reads and writes.
			jObject[_json_property_valueRepresentation] = _valueRepresentation.ToString();
			jObject[_json_property_variableType] = _variableType.ToString();
			jObject[_json_property_valueShape] = _valueShape.ToString();
			jObject[_json_property_axis] = _axis.ToString();
			jObject.AddValueProperty(_json_property_target, _target, true);
			jObject.AddValueProperty(_json_property_normalizationField, _normalizationField, true);
			jObject[_json_property_normalizationType] = _normalizationType.ToString();
			jObject.AddCIMObjectProperty(_json_property_valueExpressionInfo, _valueExpressionInfo, settings);
		}

		/// <summary>
		/// Reads the base properties first and then this class's properties under the same
		/// camelCase names Serialize uses. Fields are passed by ref, so the backing fields are set
		/// directly and no change notification is raised.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_minSize, ref _minSize);
			jObject.TrySetSimpleMember(_json_property_maxSize, ref _maxSize);
			jObject.TrySetEnumMember(_json_property_valueRepresentation, ref _valueRepresentation);
			jObject.TrySetEnumMember(_json_property_variableType, ref _variableType);
			jObject.TrySetEnumMember(_json_property_valueShape, ref _valueShape);
			jObject.TrySetEnumMember(_json_property_axis, ref _axis);
			jObject.TrySetSimpleMember(_json_property_target, ref _target);
			jObject.TrySetSimpleMember(_json_property_normalizationField, ref _normalizationField);
			jObject.TrySetEnumMember(_json_property_normalizationType, ref _normalizationType);
			jObject.TrySetCIMObjectMember(_json_property_valueExpressionInfo, ref _valueExpressionInfo, settings);
		}

		/// <summary>
		/// The new modifier hides the base FromJson so this call returns the derived type.
		/// </summary>
		public new static CIMMultilevelSizeVisualVariable FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMMultilevelSizeVisualVariable>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns a copy typed as this class through ProJsonUtils.Clone. Unlike FromJson and
		/// ToJson, it takes no settings.
		/// </summary>
		public CIMMultilevelSizeVisualVariable Clone()
		{
			return ProJsonUtils.Clone<CIMMultilevelSizeVisualVariable>(this);
		}

		#endregion

		#region Binary CLSID / CIM type

		/// <summary>
		/// This identifier marks this type in the binary stream. The new modifier hides the base
		/// class's CLSID, so Serialize writes this one.
		/// </summary>
		internal new static Guid CLSID { get; } = new Guid(3785967965U, 239, 20320, 131, 166, 202, 101, 247, 249, 24, 113);

		#endregion

		#region Binary Deserialization / Serialization

		/// <summary>
		/// Reads fields in exactly the order Serialize writes them. The order is two doubles of 8
		/// bytes each, four enums as 32-bit integers, two character-counted strings, one more enum
		/// and then the nested object. No GUID is read here, so the reader must already be past the
		/// CLSID that Serialize puts in front. A change of order on one side must be mirrored on
		/// the other.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_minSize = reader.ReadDouble();
			_maxSize = reader.ReadDouble();
			// Casting an Int32 to an enum accepts any number, including ones the enum does not
			// define.
			_valueRepresentation = (ValueRepresentations)reader.ReadInt32();
			_variableType = (SizeVisualVariableType)reader.ReadInt32();
			_valueShape = (SymbolShapes)reader.ReadInt32();
			_axis = (SizeVisualVariableAxis)reader.ReadInt32();
			_target = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_normalizationField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_normalizationType = (DataNormalizationMethod)reader.ReadInt32();
			// The as cast yields null when the object read is not a CIMExpressionInfo.
			_valueExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
		}

		/// <summary>
		/// The GUID is written only when writeCLSID is true, and the base always receives false. A
		/// stream written from this class therefore carries one CLSID, this class's, then the base
		/// fields, then these fields.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			writer.Write(_minSize);
			writer.Write(_maxSize);
			// Convert.ToInt32 stores each enum's numeric value as a 4-byte integer, which
			// Deserialize casts back to the enum.
			writer.Write(Convert.ToInt32(_valueRepresentation));
			writer.Write(Convert.ToInt32(_variableType));
			writer.Write(Convert.ToInt32(_valueShape));
			writer.Write(Convert.ToInt32(_axis));
			BinaryUtil.WriteString(_target, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_normalizationField, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(Convert.ToInt32(_normalizationType));
			BinaryUtil.WriteCIMObject(_valueExpressionInfo, writer);
		}

		#endregion
	}
}
