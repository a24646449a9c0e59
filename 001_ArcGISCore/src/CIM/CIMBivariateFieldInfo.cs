/*
 * Stores the settings for one field of a bivariate classification: the source field or value
 * expression, optional normalization, the classification method, the breaks, a default label and a
 * histogram bin count. It moves these settings between XML, JSON and a binary stream. Every
 * property setter stores its value and raises a change notification keyed by the XML element name.
 * Each serialization path first lets the CIMObject base handle its own data and then handles this
 * type's members. The binary reader and writer visit the members in an order of their own, which
 * differs from the XML and JSON order, and the two must stay in step.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMBivariateFieldInfo : CIMObject
	{
		/// <summary>
		/// Leaves every field at its initializer: normalization Nothing, classification
		/// NaturalBreaks, 10 histogram bins, zero for both doubles, and null for the strings, the
		/// expression and the array.
		/// </summary>
		public CIMBivariateFieldInfo(){}

		#region xml names
		/// <summary>
		/// These element names are also the property names passed to RaisePropertyChanged, so
		/// renaming one changes both the XML format and the change notifications.
		/// </summary>
		private const string _xml_element_NormalizationField = "NormalizationField";
		private const string _xml_element_NormalizationTotal = "NormalizationTotal";
		private const string _xml_element_NormalizationType = "NormalizationType";
		private const string _xml_element_ClassificationMethod = "ClassificationMethod";
		private const string _xml_element_Field = "Field";
		private const string _xml_element_ValueExpressionInfo = "ValueExpressionInfo";
		private const string _xml_element_DefaultLabel = "DefaultLabel";
		private const string _xml_element_MinimumBreak = "MinimumBreak";
		private const string _xml_element_UpperBounds = "UpperBounds";
		private const string _xml_element_NumberOfHistogramBins = "NumberOfHistogramBins";
		#endregion

		#region json property names
		/// <summary>
		/// JSON uses its own camel-case names, which are separate from the XML names and are not
		/// used for notifications.
		/// </summary>
		private const string _json_property_normalizationField = "normalizationField";
		private const string _json_property_normalizationTotal = "normalizationTotal";
		private const string _json_property_normalizationType = "normalizationType";
		private const string _json_property_classificationMethod = "classificationMethod";
		private const string _json_property_field = "field";
		private const string _json_property_valueExpressionInfo = "valueExpressionInfo";
		private const string _json_property_defaultLabel = "defaultLabel";
		private const string _json_property_minimumBreak = "minimumBreak";
		private const string _json_property_upperBounds = "upperBounds";
		private const string _json_property_numberOfHistogramBins = "numberOfHistogramBins";
		#endregion

		#region Private fields
		private string _normalizationField;
		private double _normalizationTotal;
		private DataNormalizationMethod _normalizationType = DataNormalizationMethod.Nothing;
		private ClassificationMethod _classificationMethod = ClassificationMethod.NaturalBreaks;
		private string _field;
		private CIMExpressionInfo _valueExpressionInfo;
		private string _defaultLabel;
		private double _minimumBreak;
		/// <summary>
		/// Arrays are reference types and the property returns this field itself, so a caller who
		/// edits the returned array changes this object without any notification.
		/// </summary>
		private double[] _upperBounds;
		/// <summary>
		/// Serialize passes the same 10 as the default argument for this property, so keep the two
		/// values equal.
		/// </summary>
		private int _numberOfHistogramBins = 10;
		#endregion

		#region Public Properties
		public string NormalizationField
		{
			get { return _normalizationField; }
			// The setter does not compare the new value with the old one, so it raises the
			// notification even when the value is unchanged.
			set
			{
				_normalizationField = value;
				RaisePropertyChanged(_xml_element_NormalizationField);
			}
		}
		public double NormalizationTotal
		{
			get { return _normalizationTotal; }
			set
			{
				_normalizationTotal = value;
				RaisePropertyChanged(_xml_element_NormalizationTotal);
			}
		}
		public DataNormalizationMethod NormalizationType
		{
			get { return _normalizationType; }
			set
			{
				_normalizationType = value;
				RaisePropertyChanged(_xml_element_NormalizationType);
			}
		}
		public ClassificationMethod ClassificationMethod
		{
			get { return _classificationMethod; }
			set
			{
				_classificationMethod = value;
				RaisePropertyChanged(_xml_element_ClassificationMethod);
			}
		}
		public string Field
		{
			get { return _field; }
			set
			{
				_field = value;
				RaisePropertyChanged(_xml_element_Field);
			}
		}
		public CIMExpressionInfo ValueExpressionInfo
		{
			get { return _valueExpressionInfo; }
			set
			{
				_valueExpressionInfo = value;
				RaisePropertyChanged(_xml_element_ValueExpressionInfo);
			}
		}
		public string DefaultLabel
		{
			get { return _defaultLabel; }
			set
			{
				_defaultLabel = value;
				RaisePropertyChanged(_xml_element_DefaultLabel);
			}
		}
		public double MinimumBreak
		{
			get { return _minimumBreak; }
			set
			{
				_minimumBreak = value;
				RaisePropertyChanged(_xml_element_MinimumBreak);
			}
		}
		public double[] UpperBounds
		{
			get { return _upperBounds; }
			set
			{
				_upperBounds = value;
				RaisePropertyChanged(_xml_element_UpperBounds);
			}
		}
		public int NumberOfHistogramBins
		{
			get { return _numberOfHistogramBins; }
			set
			{
				_numberOfHistogramBins = value;
				RaisePropertyChanged(_xml_element_NumberOfHistogramBins);
			}
		}
		#endregion

		#region XML serialization

		/// <summary>
		/// Called once per child element. It returns true when the base class or this type consumed
		/// the element, and false for a name neither knows, so the caller can handle it. For
		/// example, an element named UpperBounds is read as a double array, while an unmatched name
		/// falls through to false. Values are written straight to the fields, bypassing the
		/// setters, so loading raises no change notifications.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) { return true; }

			if (reader.Name == _xml_element_NormalizationField)
			{
				_normalizationField = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_NormalizationTotal)
			{
				_normalizationTotal = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_NormalizationType)
			{
				_normalizationType = reader.ReadBasicElement<DataNormalizationMethod>();
				return true;
			}

			if (reader.Name == _xml_element_ClassificationMethod)
			{
				_classificationMethod = reader.ReadBasicElement<ClassificationMethod>();
				return true;
			}
			if (reader.Name == _xml_element_Field)
			{
				_field = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_ValueExpressionInfo)
			{
				// This member is a nested CIM object, so it uses the CIM element reader rather
				// than the basic one.
				_valueExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultLabel)
			{
				_defaultLabel = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_MinimumBreak)
			{
				_minimumBreak = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_UpperBounds)
			{
				// This member is a list of doubles, so it uses the simple-array reader.
				_upperBounds = reader.ReadCIMSimpleArrayElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_NumberOfHistogramBins)
			{
				_numberOfHistogramBins = reader.ReadBasicElement<int>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes the base elements first and then every member of this type in a fixed order,
		/// passing each to the helpers whether or not it is null.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_NormalizationField, _normalizationField);

			writer.WriteElement(_xml_element_NormalizationTotal, _normalizationTotal);

			writer.WriteElement(_xml_element_NormalizationType, _normalizationType);

			writer.WriteElement(_xml_element_ClassificationMethod, _classificationMethod);

			writer.WriteElement(_xml_element_Field, _field);

			writer.WriteElement(_xml_element_ValueExpressionInfo, _valueExpressionInfo);

			writer.WriteElement(_xml_element_DefaultLabel, _defaultLabel);

			writer.WriteElement(_xml_element_MinimumBreak, _minimumBreak);

			// The array goes through WriteArrayElement, matching ReadCIMSimpleArrayElement on the
			// read side.
			writer.WriteArrayElement(_xml_element_UpperBounds, _upperBounds);

			writer.WriteElement(_xml_element_NumberOfHistogramBins, _numberOfHistogramBins);
		}
		#endregion

		#region Json serialization

		/// <summary>
		/// Base properties go in first. The numeric members pass their initializer values (0.0 and
		/// 10) as the default argument to AddValueProperty along with settings. The string members
		/// pass no default.
		/// </summary>
		internal override void Serialize(JObject jObject,
		                                 JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_normalizationField, _normalizationField);

			jObject.AddValueProperty(_json_property_normalizationTotal, _normalizationTotal, 0.0, settings);

			// Both enums are always written, as their ToString names, with no default argument.
			jObject[_json_property_normalizationType] = _normalizationType.ToString();
			jObject[_json_property_classificationMethod] = _classificationMethod.ToString();

			jObject.AddValueProperty(_json_property_field, _field);

			jObject.AddCIMObjectProperty(_json_property_valueExpressionInfo, _valueExpressionInfo, settings);

			jObject.AddValueProperty(_json_property_defaultLabel, _defaultLabel);

			jObject.AddValueProperty(_json_property_minimumBreak, _minimumBreak, 0.0, settings);

			jObject.AddSimpleArrayProperty(_json_property_upperBounds, _upperBounds);

			jObject.AddValueProperty(_json_property_numberOfHistogramBins, _numberOfHistogramBins, 10, settings);
		}

		/// <summary>
		/// Mirrors Serialize: the base runs first, then each member is passed by ref so the helper
		/// can assign the field directly. Like the XML reader, it bypasses the setters and raises
		/// no notifications.
		/// </summary>
		internal override void Deserialize(JObject jObject,
		                                   JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_normalizationField,
			                           ref _normalizationField);

			jObject.TrySetSimpleMember(_json_property_normalizationTotal,
			                           ref _normalizationTotal);

			jObject.TrySetEnumMember(_json_property_normalizationType,
			                         ref _normalizationType);

			jObject.TrySetEnumMember(_json_property_classificationMethod,
			                         ref _classificationMethod);

			jObject.TrySetSimpleMember(_json_property_field,
			                           ref _field);

			// Settings are passed down so the nested expression is read under the same
			// deserialization settings.
			jObject.TrySetCIMObjectMember(_json_property_valueExpressionInfo,
			                              ref _valueExpressionInfo, settings);

			jObject.TrySetSimpleMember(_json_property_defaultLabel,
			                           ref _defaultLabel);

			jObject.TrySetSimpleMember(_json_property_minimumBreak,
			                           ref _minimumBreak);

			jObject.TrySetSimpleArrayMember(_json_property_upperBounds,
			                                ref _upperBounds);

			jObject.TrySetSimpleMember(_json_property_numberOfHistogramBins,
			                           ref _numberOfHistogramBins);
		}

		/// <summary>
		/// Static entry point that delegates to JsonUtils with this concrete type as the target.
		/// Settings default to null.
		/// </summary>
		public static CIMBivariateFieldInfo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMBivariateFieldInfo>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMBivariateFieldInfo Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Binary serialization
		/// <summary>
		/// Fixed GUID identifying this type in binary streams. Serialize writes it ahead of the
		/// data only when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("994FBAE1-8CAA-4F73-823D-CC7DB86B11D0");

		/// <summary>
		/// Reads no GUID itself, so the stream must already be positioned past the CLSID. The order
		/// is classification method, field, expression, label, minimum break, upper bounds and bin
		/// count, then the normalization field, total and type. Serialize must write exactly this
		/// sequence, or every later read is misaligned.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Enums travel as 32-bit integers and are cast back with no range check.
			_classificationMethod = (ClassificationMethod)reader.ReadInt32();
			_field = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The `as` cast yields null when the stored object is not a CIMExpressionInfo.
			_valueExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
			_defaultLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_minimumBreak = reader.ReadDouble();
			_upperBounds = BinaryUtil.ReadDoubleArray(reader);
			_numberOfHistogramBins = reader.ReadInt32();
			_normalizationField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_normalizationTotal = reader.ReadDouble();
			_normalizationType = (DataNormalizationMethod)reader.ReadInt32();
		}

		/// <summary>
		/// Writes the GUID only when asked, then calls the base with false so the base adds no
		/// identifier of its own and a single identifier leads the data.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			writer.Write(Convert.ToInt32(_classificationMethod));
			// Strings use the CharacterCount size type, and the reader uses the same type for each
			// string.
			BinaryUtil.WriteString(_field, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_valueExpressionInfo, writer);
			BinaryUtil.WriteString(_defaultLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(_minimumBreak);
			BinaryUtil.WriteSimpleArray(_upperBounds, writer);
			writer.Write(_numberOfHistogramBins);
			BinaryUtil.WriteString(_normalizationField, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(_normalizationTotal);
			// The normalization type is written last, matching its position as the final read in
			// Deserialize.
			writer.Write(Convert.ToInt32(_normalizationType));
		}
		#endregion
	}
}
