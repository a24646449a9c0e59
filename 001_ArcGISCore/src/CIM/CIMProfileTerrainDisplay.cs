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
	/// Contains properties to specify the appearance of a terrain profile.
	/// </summary>
	public class CIMProfileTerrainDisplay : CIMObject
	{
		/// <summary>
		/// These names also serve as the property change keys raised by the setters below.
		/// </summary>
		private const string _xml_element_DisplayOption = "DisplayOption";
		private const string _xml_element_TerrainSymbol = "TerrainSymbol";
		private const string _xml_element_PenetratingTerrainSymbol = "PenetratingTerrainSymbol";
		private const string _json_property_displayOption = "displayOption";
		private const string _json_property_terrainSymbol = "terrainSymbol";
		private const string _json_property_penetratingTerrainSymbol = "penetratingTerrainSymbol";

		private ProfileTerrainDisplayOption _displayOption;
		private CIMSymbolReference _terrainSymbol;
		private CIMSymbolReference _penetratingTerrainSymbol;

        /// <summary>
        /// Identifies this type in the binary stream; keep it stable so stored data still resolves.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(2068670723u, 22931, 18673, 181, 1, 31, 175, 85, 154, 235, 203);

		/// <summary>
		/// An instance of ProfileTerrainDisplayOption that specifies whether to display the area under the terrain line with a color and style.
		/// </summary>
		public ProfileTerrainDisplayOption DisplayOption
		{
			get => _displayOption;
            set
            {
                _displayOption = value;
                RaisePropertyChanged(_xml_element_DisplayOption);
            }
		}

		/// <summary>
		/// An instance of CIMSymbolReference that contains symbol properties to determine the area above the datum plane symbol.
		/// </summary>
		public CIMSymbolReference TerrainSymbol
		{
			get => _terrainSymbol;
            set
            {
                _terrainSymbol = value;
                RaisePropertyChanged(_xml_element_TerrainSymbol);
            }
		}

		/// <summary>
		/// An instance of CIMSymbolReference that contains symbol properties to determine the area below the datum plane symbol.
		/// </summary>
		public CIMSymbolReference PenetratingTerrainSymbol
		{
			get => _penetratingTerrainSymbol;
            set
            {
                _penetratingTerrainSymbol = value;
                RaisePropertyChanged(_xml_element_PenetratingTerrainSymbol);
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
			else if (reader.Name == _xml_element_DisplayOption)
			{
				// The enum is read from the element's text, so a renamed enum member no longer
				// matches existing XML.
				_displayOption = reader.ReadBasicElement<ProfileTerrainDisplayOption>();
				return true;
			}
			else if (reader.Name == _xml_element_TerrainSymbol)
			{
				_terrainSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			else if (reader.Name == _xml_element_PenetratingTerrainSymbol)
			{
				_penetratingTerrainSymbol = reader.ReadCIMElement<CIMSymbolReference>();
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
			writer.WriteElement(_xml_element_DisplayOption, _displayOption, false);
			writer.WriteElement(_xml_element_TerrainSymbol, _terrainSymbol, false);
			writer.WriteElement(_xml_element_PenetratingTerrainSymbol, _penetratingTerrainSymbol, false);
		}

		#endregion

		#region Methods

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The option is stored as its enum name, not its number, so renaming a member of
			// ProfileTerrainDisplayOption changes the JSON written and breaks reading older JSON.
			jObject[_json_property_displayOption] = _displayOption.ToString();
			jObject.AddCIMObjectProperty(_json_property_terrainSymbol, _terrainSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_penetratingTerrainSymbol, _penetratingTerrainSymbol, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// An absent displayOption leaves the field at its current value.
			JsonUtils.TrySetEnumMember(jObject, _json_property_displayOption, ref _displayOption);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_terrainSymbol, ref _terrainSymbol, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_penetratingTerrainSymbol, ref _penetratingTerrainSymbol, settings);
		}

		/// <summary>
		/// Creates a CIMProfileTerrainDisplay object from the supplied JSON string.
		/// </summary>
		/// <param name="json">A JSON string to be converted into a CIMProfileTerrainDisplay object</param>
		/// <param name="settings">Specifies JSON deserialization settings</param>
		/// <returns>Returns a <see cref="CIMProfileTerrainDisplay"/>.</returns>
		/// <exception cref="ArcGIS.Core.CIM.JsonSerializationException">Thrown if the string could not be converted</exception>
		public static CIMProfileTerrainDisplay FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMProfileTerrainDisplay>(json, settings);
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
        /// Creates a deep copy of the CIMProfileTerrainDisplay object.
        /// </summary>
        /// <returns>Returns a <see cref="CIMProfileTerrainDisplay"/>.</returns>
        /// <exception cref="ArcGIS.Core.CIM.JsonSerializationException">Thrown if the object could not be cloned</exception>
        public CIMProfileTerrainDisplay Clone()
        {
            return ProJsonUtils.Clone(this);
        }

        internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The binary form stores the enum as its Int32 value, unlike JSON; renumbering members
			// changes meaning of stored binary data, and an undefined number is cast without any
			// check.
			_displayOption = (ProfileTerrainDisplayOption)reader.ReadInt32();
			_terrainSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_penetratingTerrainSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			 BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);
			// Must stay a 4-byte Int32 to match ReadInt32 in Deserialize.
			writer.Write((Int32)_displayOption);
			BinaryUtil.WriteCIMObject(_terrainSymbol, writer);
			BinaryUtil.WriteCIMObject(_penetratingTerrainSymbol, writer);
		}

		#endregion Methods

    }
}
