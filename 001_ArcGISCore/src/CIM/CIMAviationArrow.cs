/*
 * Holds the symbols, flags, length and text for a wind or runway direction arrow, and moves them
 * to and from XML, JSON and a binary stream. Property setters store a value and then raise a
 * change notification named by the matching XML element constant. The XML, JSON and binary read
 * paths assign the backing fields directly, so loading an arrow raises no change notifications.
 * Each format reads and writes the base class's data first and then this class's fields. In the
 * binary format, fields must be read in exactly the order they were written.
 */
using ArcGIS.Core.Internal.CIM;
using System;
using System.Linq;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// CIMAviationArrow describes an arrow used to display wind or runway direction.
	/// </summary>
	public class CIMAviationArrow : CIMObject
	{
		/// <summary>
		/// Type identifier that Serialize writes ahead of the binary payload so a reader can tell
		/// which class follows.
		/// </summary>
		internal static Guid CLSID
		{
			get;
		} = new Guid(1246870423, 2215, 17229, 149, 244, 105, 74, 60, 51, 99, 254);
		/// <summary>
		/// Element names used for XML and, through the setters, as the names passed to
		/// RaisePropertyChanged.
		/// </summary>
		private const string _xml_element_LineIndicatorTextSymbol = "LineIndicatorTextSymbol";
		private const string _xml_element_LineSymbol = "LineSymbol";
		private const string _xml_element_DefaultPointSymbol = "DefaultPointSymbol";
		private const string _xml_element_PositivePointSymbol = "PositivePointSymbol";
		private const string _xml_element_NegativePointSymbol = "NegativePointSymbol";
		private const string _xml_element_EnableArrow = "EnableArrow";
		private const string _xml_element_EnableLineIndicator = "EnableLineIndicator";
		private const string _xml_element_ArrowLength = "ArrowLength";
		private const string _xml_element_LineIndicatorText = "LineIndicatorText";
		/// <summary>
		/// camelCase property names for the JSON form, kept apart from the PascalCase XML names.
		/// </summary>
		private const string _json_property_lineIndicatorTextSymbol = "lineIndicatorTextSymbol";
		private const string _json_property_lineSymbol = "lineSymbol";
		private const string _json_property_defaultPointSymbol = "defaultPointSymbol";
		private const string _json_property_positivePointSymbol = "positivePointSymbol";
		private const string _json_property_negativePointSymbol = "negativePointSymbol";
		private const string _json_property_enableArrow = "enableArrow";
		private const string _json_property_enableLineIndicator = "enableLineIndicator";
		private const string _json_property_arrowLength = "arrowLength";
		private const string _json_property_lineIndicatorText = "lineIndicatorText";

		private CIMSymbolReference _lineIndicatorTextSymbol;
		private CIMSymbolReference _lineSymbol;
		private CIMSymbolReference _defaultPointSymbol;
		private CIMSymbolReference _positivePointSymbol;
		private CIMSymbolReference _negativePointSymbol;
		/// <summary>
		/// Both flags start false and the length starts at 60; the JSON writer passes these same
		/// values as its defaults, so a change here must be made there too.
		/// </summary>
		private bool _enableArrow = false;
		private bool _enableLineIndicator = false;
		private double _arrowLength = 60;
		private string _lineIndicatorText;

		/// <summary>
		///Symbol for the direction indicator text.
		/// </summary>
		public CIMSymbolReference LineIndicatorTextSymbol
		{
			get
			{
				return _lineIndicatorTextSymbol;
			}
			set
			{
				_lineIndicatorTextSymbol = value;
				// The setter does not compare old and new values, so assigning the current value
				// still raises a notification.
				RaisePropertyChanged(_xml_element_LineIndicatorTextSymbol);
			}
		}

		/// <summary>
		/// Symbol for the body of the arrow.
		/// </summary>
		public CIMSymbolReference LineSymbol
		{
			get
			{
				return _lineSymbol;
			}
			set
			{
				_lineSymbol = value;
				RaisePropertyChanged(_xml_element_LineSymbol);
			}
		}

		/// <summary>
		/// Symbol which displays directional indicator text at an angle of 0.
		/// </summary>
		public CIMSymbolReference DefaultPointSymbol
		{
			get
			{
				return _defaultPointSymbol;
			}
			set
			{
				_defaultPointSymbol = value;
				RaisePropertyChanged(_xml_element_DefaultPointSymbol);
			}
		}

		/// <summary>
		/// Symbol which displays directional indicator text if the angle is greater than 0.
		/// </summary>
		public CIMSymbolReference PositivePointSymbol
		{
			get
			{
				return _positivePointSymbol;
			}
			set
			{
				_positivePointSymbol = value;
				RaisePropertyChanged(_xml_element_PositivePointSymbol);
			}
		}

		/// <summary>
		/// Symbol which displays directional indicator text if the angle is less than 0.
		/// </summary>
		public CIMSymbolReference NegativePointSymbol
		{
			get
			{
				return _negativePointSymbol;
			}
			set
			{
				_negativePointSymbol = value;
				RaisePropertyChanged(_xml_element_NegativePointSymbol);
			}
		}

		/// <summary>
		/// Determines whether the body of the arrow is visible or not.
		/// </summary>
		public bool EnableArrow
		{
			get
			{
				return _enableArrow;
			}
			set
			{
				_enableArrow = value;
				RaisePropertyChanged(_xml_element_EnableArrow);
			}
		}

		/// <summary>
		/// Determines whether directional indicator text is visible or not.
		/// </summary>
		public bool EnableLineIndicator
		{
			get
			{
				return _enableLineIndicator;
			}
			set
			{
				_enableLineIndicator = value;
				RaisePropertyChanged(_xml_element_EnableLineIndicator);
			}
		}

		/// <summary>
		/// Gets and sets the length of the arrow when more than 1 arrow is drawn.
		/// </summary>
		public double ArrowLength
		{
			get
			{
				return _arrowLength;
			}
			set
			{
				_arrowLength = value;
				// Any double is accepted, including zero, negative values and NaN; nothing here
				// checks the range.
				RaisePropertyChanged(_xml_element_ArrowLength);
			}
		}

		/// <summary>
		/// Gets and sets the text displayed by the direction indicator.
		/// </summary>
		public string LineIndicatorText
		{
			get
			{
				return _lineIndicatorText;
			}
			set
			{
				_lineIndicatorText = value;
				// Null is accepted and stored as is.
				RaisePropertyChanged(_xml_element_LineIndicatorText);
			}
		}

		/// <summary>
		/// Reads an XmlElement.
		/// </summary>		
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element; only names it does not claim
			// are matched against this class's fields.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_LineIndicatorTextSymbol)
			{
				// Symbol references are read as nested CIM elements, while the flags, the length
				// and the text are read as simple typed values.
				_lineIndicatorTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_LineSymbol)
			{
				_lineSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultPointSymbol)
			{
				_defaultPointSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_PositivePointSymbol)
			{
				_positivePointSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_NegativePointSymbol)
			{
				_negativePointSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_EnableArrow)
			{
				_enableArrow = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_EnableLineIndicator)
			{
				_enableLineIndicator = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ArrowLength)
			{
				_arrowLength = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_LineIndicatorText)
			{
				_lineIndicatorText = reader.ReadBasicElement<string>();
				return true;
			}

			// Returning false tells the caller that the element belongs to neither this class nor
			// its base.
			return false;
		}

		/// <summary>
		/// Write the Xml elements.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written before this class's elements, so the element order matches
			// the inheritance order.
			base.WriteXmlElements(writer);
			// Null symbol references are passed on unchanged; how they appear in the output is
			// left to WriteElement.
			writer.WriteElement<CIMSymbolReference>(_xml_element_LineIndicatorTextSymbol, _lineIndicatorTextSymbol);
			writer.WriteElement<CIMSymbolReference>(_xml_element_LineSymbol, _lineSymbol);
			writer.WriteElement<CIMSymbolReference>(_xml_element_DefaultPointSymbol, _defaultPointSymbol);
			writer.WriteElement<CIMSymbolReference>(_xml_element_PositivePointSymbol, _positivePointSymbol);
			writer.WriteElement<CIMSymbolReference>(_xml_element_NegativePointSymbol, _negativePointSymbol);
			writer.WriteElement<bool>(_xml_element_EnableArrow, _enableArrow);
			writer.WriteElement<bool>(_xml_element_EnableLineIndicator, _enableLineIndicator);
			writer.WriteElement<double>(_xml_element_ArrowLength, _arrowLength);
			writer.WriteElement<string>(_xml_element_LineIndicatorText, _lineIndicatorText);
		}

		/// <summary>
		/// Serialize json.
		/// </summary>		
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// Base properties go into the same JObject first, so base and derived members share
			// one flat JSON object.
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_lineIndicatorTextSymbol, _lineIndicatorTextSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_lineSymbol, _lineSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_defaultPointSymbol, _defaultPointSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_positivePointSymbol, _positivePointSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_negativePointSymbol, _negativePointSymbol, settings);
			// The third argument is the field's initial value (false, false, then 60), given to
			// AddValueProperty as the default for each property.
			jObject.AddValueProperty(_json_property_enableArrow, _enableArrow, false, settings);
			jObject.AddValueProperty(_json_property_enableLineIndicator, _enableLineIndicator, false, settings);
			jObject.AddValueProperty(_json_property_arrowLength, _arrowLength, 60, settings);
			// Unlike the calls above, this call passes true instead of the settings object.
			jObject.AddValueProperty(_json_property_lineIndicatorText, _lineIndicatorText, true);
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Each member is looked up in the JObject by its JSON property name, after the base
			// class has read its own members.
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_lineIndicatorTextSymbol, ref _lineIndicatorTextSymbol, settings);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_lineSymbol, ref _lineSymbol, settings);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_defaultPointSymbol, ref _defaultPointSymbol, settings);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_positivePointSymbol, ref _positivePointSymbol, settings);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_negativePointSymbol, ref _negativePointSymbol, settings);
			jObject.TrySetSimpleMember(_json_property_enableArrow, ref _enableArrow);
			jObject.TrySetSimpleMember(_json_property_enableLineIndicator, ref _enableLineIndicator);
			jObject.TrySetSimpleMember(_json_property_arrowLength, ref _arrowLength);
			jObject.TrySetSimpleMember(_json_property_lineIndicatorText, ref _lineIndicatorText);
		}

		/// <summary>
		/// Create an instance of a <see cref="CIMAviationArrow" /> from a json string.
		/// </summary>
		public static new CIMAviationArrow FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Builds a CIMAviationArrow from the JSON text through JsonUtils. The "new" modifier
			// hides the base FromJson so that the result is typed as this class.
			return JsonUtils.FromJson<CIMAviationArrow>(json, settings);
		}
		/// <summary>
		/// Create the json representation.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Passes the whole object to JsonUtils, which starts from the Serialize override
			// above.
			return JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// Clone method.
		/// </summary>
		public CIMAviationArrow Clone()
		{
			// Hands the copy to ProJsonUtils.Clone, so what the copy shares with the original
			// depends on that helper.
			return ProJsonUtils.Clone<CIMAviationArrow>(this);
		}

		#region Serialization methods

		/// <summary>
		/// No class identifier is read here, so the caller must already have consumed the Guid that
		/// Serialize writes first.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			// The "as" cast stores null when the stored object is not a CIMSymbolReference instead
			// of throwing, so later code must allow for null symbols.
			_lineIndicatorTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_lineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_defaultPointSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_positivePointSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_negativePointSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			// The flags use the variant-bool encoding and the length is a raw double; each read
			// must match the writer's encoding in the same position.
			_enableArrow = BinaryUtil.ReadVariantBool(reader);
			_enableLineIndicator = BinaryUtil.ReadVariantBool(reader);
			_arrowLength = reader.ReadDouble();
			// Character-count sizing must match the StringSizeType that Serialize uses, or the
			// string and any data after it are misread.
			_lineIndicatorText = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);

		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// When writeCLSID is true, this class's identifier leads the stream.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// The base call passes false so the base writes no identifier of its own and only this
			// class's CLSID precedes the data.
			base.Serialize(writer, false);


			// The five symbol references, two flags, the length and the text are written in the
			// same order Deserialize reads them; adding or moving a field means changing both
			// methods together.
			BinaryUtil.WriteCIMObject(_lineIndicatorTextSymbol, writer);
			BinaryUtil.WriteCIMObject(_lineSymbol, writer);
			BinaryUtil.WriteCIMObject(_defaultPointSymbol, writer);
			BinaryUtil.WriteCIMObject(_positivePointSymbol, writer);
			BinaryUtil.WriteCIMObject(_negativePointSymbol, writer);
			BinaryUtil.WriteVariantBool(_enableArrow, writer);
			BinaryUtil.WriteVariantBool(_enableLineIndicator, writer);
			writer.Write(_arrowLength);
			BinaryUtil.WriteString(_lineIndicatorText, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion
	}
}
