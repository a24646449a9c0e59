/*
 * Holds what a visual variable evaluates for each feature: an expression string, a minimum and
 * maximum for random values, a VisualVariableInfoType selector and an optional CIMExpressionInfo,
 * and each property change raises a notification. The same five fields round-trip through XML
 * elements, JSON properties and a binary stream. In every form the base CIMObject members are
 * handled first, followed by these fields in a fixed order. Clone, FromJson and ToJson hand off to
 * shared JSON utilities.
 */
using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Defines properties used to evaluate a visual variable's 
  /// expression against a set of features. 
  /// </summary>  
  public class CIMVisualVariableInfo : CIMObject
  {
    #region XML

		/// <summary>
		/// These element names are also passed to RaisePropertyChanged, so each string must equal
		/// its property name; changing one alters both the XML tag and the notified property name.
		/// </summary>
		private const string _xml_element_Expression = "Expression";
		private const string _xml_element_RandomMax = "RandomMax";
		private const string _xml_element_RandomMin = "RandomMin";
		private const string _xml_element_VisualVariableInfoType = "VisualVariableInfoType";
		private const string _xml_element_ValueExpressionInfo = "ValueExpressionInfo";

		private string _expression;
		/// <summary>
		/// The visual variable's expression in Arcade. 
		/// </summary>
		public string Expression
		{
			get { return _expression; }
			set
			{
				_expression = value;
				RaisePropertyChanged(_xml_element_Expression);
			}
		}

		/// <summary>
		/// Starts at 1 while RandomMin starts at 0, giving a 0 to 1 range on a new object; the JSON
		/// writer passes the same 1d and 0d as the defaults for these properties.
		/// </summary>
		private double _randomMax = 1d;
		/// <summary>
		/// The random maximum value for the RandomValue VisualVariableInfoType. 
		///</summary>
		public double RandomMax
		{
			get { return _randomMax; }
			set
			{
				_randomMax = value;
				RaisePropertyChanged(_xml_element_RandomMax);
			}
		}

		private double _randomMin;
		/// <summary>
		/// The random minimum value for the RandomValue VisualVariableInfoType.
		/// Usually 0. 
		///</summary>
		public double RandomMin
		{
			get { return _randomMin; }
			set
			{
				_randomMin = value;
				RaisePropertyChanged(_xml_element_RandomMin);
			}
		}

		/// <summary>
		/// Until it is set, this holds the enum member whose underlying value is 0.
		/// </summary>
		private VisualVariableInfoType _visualVariableInfoType;
		/// <summary>
		/// The type of visual variable information this object contains. 
		///</summary>
		public VisualVariableInfoType VisualVariableInfoType
		{
			get { return _visualVariableInfoType; }
			set
			{
				_visualVariableInfoType = value;
				RaisePropertyChanged(_xml_element_VisualVariableInfoType);
			}
		}

		private CIMExpressionInfo _valueExpressionInfo;
		/// <summary>
		/// Optional expression for the visual variable. 
		///</summary>
		public CIMExpressionInfo ValueExpressionInfo
		{
			get { return _valueExpressionInfo; }
			set
			{
				_valueExpressionInfo = value;
				RaisePropertyChanged(_xml_element_ValueExpressionInfo);
			}
		}

		/// <summary>
		/// Checks the element name against each known tag in turn; the first match reads that
		/// element into its field and returns true, and false means neither this class nor its base
		/// recognized the element.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Expression)
			{
				_expression = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_RandomMax)
			{
				_randomMax = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_RandomMin)
			{
				_randomMin = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_VisualVariableInfoType)
			{
				_visualVariableInfoType = reader.ReadBasicElement<VisualVariableInfoType>();
				return true;
			}
			if (reader.Name == _xml_element_ValueExpressionInfo)
			{
				_valueExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Expression, _expression);
			writer.WriteElement(_xml_element_RandomMax, _randomMax);
			writer.WriteElement(_xml_element_RandomMin, _randomMin);
			writer.WriteElement(_xml_element_VisualVariableInfoType, _visualVariableInfoType);
			writer.WriteElement(_xml_element_ValueExpressionInfo, _valueExpressionInfo);
		}
    #endregion
    #region JSON

		private const string _json_property_expression = "expression";
		private const string _json_property_randomMax = "randomMax";
		private const string _json_property_randomMin = "randomMin";
		private const string _json_property_visualVariableInfoType = "visualVariableInfoType";
		private const string _json_property_valueExpressionInfo = "valueExpressionInfo";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_expression, _expression, true);
			jObject.AddValueProperty(_json_property_randomMax, _randomMax, 1d,settings);
			jObject.AddValueProperty(_json_property_randomMin, _randomMin, 0d,settings);
			// The enum is always written as its member name, with no default value supplied as for
			// the numeric properties, and TrySetEnumMember reads that name back.
			jObject[_json_property_visualVariableInfoType] = _visualVariableInfoType.ToString();

			jObject.AddCIMObjectProperty(_json_property_valueExpressionInfo, _valueExpressionInfo, settings);
		}

		/// <summary>
		/// Each member is read from its matching property name; only the nested expression info is
		/// given the deserialization settings, while the simple values are not.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

		jObject.TrySetSimpleMember(_json_property_expression, ref _expression);
		jObject.TrySetSimpleMember(_json_property_randomMax, ref _randomMax);
		jObject.TrySetSimpleMember(_json_property_randomMin, ref _randomMin);
		jObject.TrySetEnumMember(_json_property_visualVariableInfoType, ref _visualVariableInfoType);
		jObject.TrySetCIMObjectMember(_json_property_valueExpressionInfo, ref _valueExpressionInfo, settings);
}
		/// <summary>
		/// Deserialize from JSON.
		/// </summary>
		/// <param name="json">The json to be deserialized.</param>
		/// <param name="settings">Settings for the deserialization.</param>
		public static CIMVisualVariableInfo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMVisualVariableInfo>(json, settings);
		}

		/// <summary>
		/// Serialize to JSON.
		/// </summary>
		/// <param name="settings">Settings for the serialization.</param>
		/// <returns>A json representation of this class.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep-clone of this CIMVisualVariableInfo object.
		/// </summary>
		/// <returns>A deep-clone of this object.</returns>
		public CIMVisualVariableInfo Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion
		#region Binary

		/// <summary>
		/// Reads the fields in exactly the order Serialize writes them: a string, two doubles, a
		/// 32-bit enum value, then a nested object; changing either side alone shifts every later
		/// read.
		/// </summary>
		internal override void Deserialize(BinaryReader reader){
			base.Deserialize(reader);

			_expression = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount); 
			_randomMax = reader.ReadDouble(); 
			_randomMin = reader.ReadDouble(); 
			// The stored integer becomes the enum by a plain cast, so the number written with
			// Convert.ToInt32 is what comes back.
			_visualVariableInfoType = (VisualVariableInfoType)reader.ReadInt32(); 
			// The as cast leaves the field null when the stream holds an object of another type.
			_valueExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo; 
		}

		/// <summary>
		/// This identifier is written ahead of the fields when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("01B91A36-870B-4A6F-9B4F-5F7E2FE6646E");
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			// Passing false keeps the base from writing an identifier of its own, so the stream
			// carries at most this class's CLSID.
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_expression, writer, BinaryUtil.StringSizeType.CharacterCount); 
			writer.Write(_randomMax); 
			writer.Write(_randomMin); 
			// Convert.ToInt32 yields the enum's underlying integer, which matches the ReadInt32 in
			// Deserialize.
			writer.Write(Convert.ToInt32(_visualVariableInfoType)); 
			BinaryUtil.WriteCIMObject(_valueExpressionInfo, writer); 
		}
    #endregion
  }
}
