using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Defines labels for reference grid lines and symbol.
	/// </summary>
	/// <remarks>
	/// When you display grid lines, you can include labels, which describe the location of the grid line. You can display labels for each individual gridline, or modify the name to include a prefix, a suffix, and the gridline value to label grid lines on either the x- or y-axis. You can also define the symbol to apply to the grid label.
	/// 
	/// You can include labels on state plane type coordinate system grids (ReferenceGrid, MeridianGrid, or ParallelGrid) by setting the Label to true to on the grid line or graticule and specifying a GridLabelTemplate.
	/// 
	/// A grid label template references a symbol used to determine the label's appearance. You can use formatting to format the label based on a property's value. For instance, you could limit the graticule to two decimal places.
	/// </remarks>
	public class CIMReferenceGridLabelTemplate : CIMGridLabelTemplate
	{
		/// <summary>
		/// The XML names double as keys for the property change notices raised by the setters.
		/// </summary>
		private const string _xml_element_Name = "Name";
		private const string _xml_element_Values = "Values";
		private const string _xml_element_Delimiter = "Delimiter";
		private const string _xml_element_Symbol = "Symbol";
		private const string _json_property_name = "name";
		private const string _json_property_values = "values";
		private const string _json_property_delimiter = "delimiter";
		private const string _json_property_symbol = "symbol";

		private string _name;
		private string[] _values;
		private string _delimiter;
		private CIMSymbolReference _symbol;

        /// <summary>
        /// Type tag written before the binary form; the value must not change.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(2779428741u, 63676, 18855, 164, 176, 104, 146, 21, 121, 128, 89);

		/// <summary>
		/// A string that represents the prefix and/or suffix for the label. For example, if the Name value is $GL°, each label begins with the value of the grid line followed the degree symbol. For latitude, labels would be like 51.2956° and -11.7428°.
		/// </summary>
		public string Name
		{
			get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged(_xml_element_Name);
            }
		}

		/// <summary>
		/// An array of values. For existing grids, values come from the ESRI grid naming template.
		/// </summary>
		public string[] Values
		{
			get => _values;
            set
            {
                _values = value;
                RaisePropertyChanged(_xml_element_Values);
            }
		}

		/// <summary>
		/// A string value that is a symbol.
		/// </summary>
		public string Delimiter
		{
			get => _delimiter;
            set
            {
                _delimiter = value;
                RaisePropertyChanged(_xml_element_Delimiter);
            }
		}

		/// <summary>
		/// An instance of a CIMSymbolReference with symbol properties specifying the appearance of the graticule labels.
		/// </summary>
		public CIMSymbolReference Symbol
		{
			get => _symbol;
            set
            {
                _symbol = value;
                RaisePropertyChanged(_xml_element_Symbol);
            }
		}

		#region Protected members

		/// <summary>
		/// Checks for the know local elements and reads their values from the descendant reader
		/// </summary>
		/// <param name="reader">An XML reader positioned in an element</param>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			else if (reader.Name == _xml_element_Name)
			{
				// A string element is read as written; its empty and null handling is left to
				// ReadBasicElement.
				_name = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_Values)
			{
				// Values is a simple string array, read with the simple-array reader and not as
				// CIM objects.
				_values = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_Delimiter)
			{
				_delimiter = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_Symbol)
			{
				_symbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes out the elements to the XML writer, including the
		/// base class elements.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Name, _name, false);
			writer.WriteArrayElement(_xml_element_Values, _values, false);
			writer.WriteElement(_xml_element_Delimiter, _delimiter, false);
			writer.WriteElement(_xml_element_Symbol, _symbol, false);
		}

		#endregion

		#region Methods

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// True is passed to AddValueProperty for the name and delimiter strings, unlike the
			// false default used by value types in the other classes.
			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddSimpleArrayProperty(_json_property_values, _values);
			jObject.AddValueProperty(_json_property_delimiter, _delimiter, true);
			jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// A missing name or delimiter leaves the field as it was.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
			JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_values, ref _values);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_delimiter, ref _delimiter);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_symbol, ref _symbol, settings);
		}

		/// <summary>
		/// Creates a CIMReferenceGridLabelTemplate object from the supplied JSON string.
		/// </summary>
		/// <param name="json">A JSON string to be converted into a CIMReferenceGridLabelTemplate object</param>
		/// <param name="settings">Specifies JSON deserialization settings</param>
		/// <returns>Returns a <see cref="CIMReferenceGridLabelTemplate"/>.</returns>
		/// <exception cref="ArcGIS.Core.CIM.JsonSerializationException">Thrown if the string could not be converted</exception>
		public static CIMReferenceGridLabelTemplate FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMReferenceGridLabelTemplate>(json, settings);
		}

		/// <summary>
		/// Returns a string that represents this object structure in JSON format.
		/// </summary>
		/// <param name="settings">Specifies JSON serialization settings</param>
		/// <returns>The string that represents this object in JSON format.</returns>
		/// <exception cref="ArcGIS.Core.CIM.JsonSerializationException">Thrown if the object could not be converted</exception>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

        /// <summary>
        /// Creates a deep copy of the CIMReferenceGridLabelTemplate object.
        /// </summary>
        /// <returns>Returns a <see cref="CIMReferenceGridLabelTemplate"/>.</returns>
        /// <exception cref="ArcGIS.Core.CIM.JsonSerializationException">Thrown if the object could not be cloned</exception>
        public CIMReferenceGridLabelTemplate Clone()
        {
            return ProJsonUtils.Clone(this);
        }

        internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Strings in the binary form carry a character count, not a byte count; reader and
			// writer must use the same size type or every later field is misread.
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The values array is read with its own string array format and must stay between name
			// and delimiter to match Serialize.
			_values = BinaryUtil.ReadStringArray(reader);
			_delimiter = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			 BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Written with WriteSimpleArray, which must match ReadStringArray in Deserialize.
			BinaryUtil.WriteSimpleArray(_values, writer);
			BinaryUtil.WriteString(_delimiter, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_symbol, writer);
		}

		#endregion Methods

    }
}
