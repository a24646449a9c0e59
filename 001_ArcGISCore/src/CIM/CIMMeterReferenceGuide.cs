/*
 * Holds the settings for a meter reference guide surround: a grid square type, a single-grid-zone
 * flag, a nested properties object, and text and line symbols. These are added to the data of
 * CIMMapProductSurround. The class converts the five values to and from XML, JSON and binary form,
 * always after the base data and in one fixed order. The enum is stored as its name in JSON and as
 * a 4-byte integer in binary. The nested objects are delegated to the CIM object helpers of each
 * format. It also exposes JSON text entry points and a JSON-based copy, as sibling concrete CIM
 * classes do.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMMeterReferenceGuide : CIMMapProductSurround
	{
		#region Private Constants
		//
		// Ordered list of xml element names generated in WriteXmlElements(...)
		//
		private const string _xml_element_GridSquareType = "GridSquareType";
		private const string _xml_element_IsSingleGridZone = "IsSingleGridZone";
		private const string _xml_element_Properties = "Properties";
		private const string _xml_element_TextSymbol = "TextSymbol";
		private const string _xml_element_LineSymbol = "LineSymbol";

		// JSON enumeration of properties for this class
        private const string _json_property_gridSquareType = "gridSquareType";
        private const string _json_property_isSingleGridZone = "isSingleGridZone";
        private const string _json_property_properties = "properties";
        private const string _json_property_textSymbol = "textSymbol";
        private const string _json_property_lineSymbol = "lineSymbol";
		#endregion

		#region Private Members
		/// <summary>
		/// Without an initializer this field starts at the enum's zero value. Of the five fields,
		/// only the flag below has an explicit default of true.
		/// </summary>
		private MeterReferenceSquareType _gridSquareType;
		private bool _isSingleGridZone = true;
		/// <summary>
		/// The three object fields start as null; the writers below are called with them unchanged,
		/// whatever their value.
		/// </summary>
		private CIMMeterReferenceProperties _properties;
		private CIMSymbolReference _textSymbol;
		private CIMSymbolReference _lineSymbol;
		#endregion
		
		public CIMMeterReferenceGuide() {}
		
		#region Public Properties
        public MeterReferenceSquareType GridSquareType
        {
            get { return _gridSquareType; }
			set
			{
				_gridSquareType = value;
				// Notifications carry the element constant, whose text equals the property name.
				RaisePropertyChanged(_xml_element_GridSquareType);
			}
        }

        public bool IsSingleGridZone
        {
            get { return _isSingleGridZone; }
			set
			{
				_isSingleGridZone = value;
				RaisePropertyChanged(_xml_element_IsSingleGridZone);
			}
        }

        public CIMMeterReferenceProperties Properties
        {
            get { return _properties; }
			set
			{
				_properties = value;
				RaisePropertyChanged(_xml_element_Properties);
			}
        }

        public CIMSymbolReference TextSymbol
        {
            get { return _textSymbol; }
			set
			{
				_textSymbol = value;
				RaisePropertyChanged(_xml_element_TextSymbol);
			}
        }

        public CIMSymbolReference LineSymbol
        {
            get { return _lineSymbol; }
			set
			{
				_lineSymbol = value;
				RaisePropertyChanged(_xml_element_LineSymbol);
			}
        }
		#endregion

		#region Xml
		//
		// Enumerate known xml elements for this class.
		//
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are tried first; only unclaimed names reach the five cases below.
			if (base.ReadXmlElement(reader))
				return true;

			switch (reader.Name)
			{
				case _xml_element_GridSquareType:
					// The enum goes through the same basic-element reader as the bool, while the
					// three object fields use ReadCIMElement for nested CIM content.
					_gridSquareType = XmlReaderExtensions.ReadBasicElement<MeterReferenceSquareType>(reader);
					return true;

				case _xml_element_IsSingleGridZone:
					_isSingleGridZone = XmlReaderExtensions.ReadBasicElement<bool>(reader);
					return true;

				case _xml_element_Properties:
					_properties = XmlReaderExtensions.ReadCIMElement<CIMMeterReferenceProperties>(reader);
					return true;

				case _xml_element_TextSymbol:
					_textSymbol = XmlReaderExtensions.ReadCIMElement<CIMSymbolReference>(reader);
					return true;

				case _xml_element_LineSymbol:
					_lineSymbol = XmlReaderExtensions.ReadCIMElement<CIMSymbolReference>(reader);
					return true;

				default:
					// Unknown names return false so the caller can deal with them.
					return false;
			}
		}

		//
		// Persist to Xml
		//
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// Write order here (type, flag, properties, text symbol, line symbol) matches the
			// element list above and the JSON and binary sequences.
			writer.WriteElement<MeterReferenceSquareType>(_xml_element_GridSquareType, _gridSquareType, false);
			writer.WriteElement<bool>(_xml_element_IsSingleGridZone, _isSingleGridZone, false);
			writer.WriteElement<CIMMeterReferenceProperties>(_xml_element_Properties, _properties, false);
			writer.WriteElement<CIMSymbolReference>(_xml_element_TextSymbol, _textSymbol, false);
			writer.WriteElement<CIMSymbolReference>(_xml_element_LineSymbol, _lineSymbol, false);
		}
		#endregion

		#region Json

		#region Static Methods
		/// <summary>
		/// Read the Json and create an instance of the CIMMeterReferenceGuide
		/// </summary>
		/// <param name="json">Json to genreate an instance from</param>
		/// <param name="settings">Settings to use while creating CIM instance</param>
		/// <returns>Instance of the CIMMeterReferenceGuide object generated from the Json</returns>
		public static CIMMeterReferenceGuide FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Delegates to JsonUtils, which drives the internal Deserialize override below.
			return JsonUtils.FromJson<CIMMeterReferenceGuide>(json, settings);
		}
		#endregion

		/// <summary>
		/// Return Json representation of this object instance
		/// </summary>
		/// <param name="settings">Settings to use while generating the Json</param>
		/// <returns>Json representation of this object instance</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		
		/// <summary>
		/// Returns a deep copy of this instance
		/// </summary>
		/// <returns>Deep copy of this instance</returns>
		public CIMMeterReferenceGuide Clone()
		{
			// The copy is made through the JSON path, so it carries exactly what Serialize emits.
			return ProJsonUtils.Clone<CIMMeterReferenceGuide>(this);
		}
		
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
            // The enum is stored by its name string rather than its number. For example, a member
            // named X is written as "X", and TrySetEnumMember reads it back.
            jObject[_json_property_gridSquareType] = _gridSquareType.ToString();
            jObject.AddValueProperty(_json_property_isSingleGridZone, _isSingleGridZone, true, settings);
            jObject.AddCIMObjectProperty(_json_property_properties, _properties, settings);
            jObject.AddCIMObjectProperty(_json_property_textSymbol, _textSymbol, settings);
            jObject.AddCIMObjectProperty(_json_property_lineSymbol, _lineSymbol, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// All five fields are set by ref, bypassing the setters, so loading raises no change
			// events.
			jObject.TrySetEnumMember(_json_property_gridSquareType, ref _gridSquareType);
			jObject.TrySetSimpleMember(_json_property_isSingleGridZone, ref _isSingleGridZone);
			jObject.TrySetCIMObjectMember(_json_property_properties, ref _properties, settings);
			jObject.TrySetCIMObjectMember(_json_property_textSymbol, ref _textSymbol, settings);
			jObject.TrySetCIMObjectMember(_json_property_lineSymbol, ref _lineSymbol, settings);
		}
		#endregion
		
		#region Binary
		/// <summary>
		/// Identifies this type in the binary stream; Serialize writes it only when writeCLSID is
		/// true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0x93E192C8, 0xC5A5, 0x4605, 0xAF, 0x90, 0x3, 0x4, 0x60, 0xF1, 0x6A, 0x7C);
		
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            //GridSquareType\IsSingleGridZone\Properties\TextSymbol\LineSymbol
            _gridSquareType = (MeterReferenceSquareType)reader.ReadInt32();
            _isSingleGridZone = BinaryUtil.ReadVariantBool(reader, true);
            // Each object is read generically, then cast with "as". If the stream holds an object
            // of another type, the field becomes null instead of throwing.
            _properties = BinaryUtil.ReadCIMObject(reader) as CIMMeterReferenceProperties;
            _textSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
            _lineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
			// The class id precedes the base data, and the base is called with false so it adds
			// none of its own.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);
			
			//GridSquareType\IsSingleGridZone\Properties\TextSymbol\LineSymbol
            writer.Write(Convert.ToInt32(_gridSquareType));
            BinaryUtil.WriteVariantBool(_isSingleGridZone, writer);
            // The three objects go through WriteCIMObject in the same order ReadCIMObject consumes
            // them; swapping any two would swap the fields on reload.
            BinaryUtil.WriteCIMObject(_properties, writer);
            BinaryUtil.WriteCIMObject(_textSymbol, writer);
            BinaryUtil.WriteCIMObject(_lineSymbol, writer);
        }
		#endregion
	}
}
