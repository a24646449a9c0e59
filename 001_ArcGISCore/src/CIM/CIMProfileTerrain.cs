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
	/// Contains properties to specify the appearance of a profile view of terrain within a profile.
	/// </summary>
	public class CIMProfileTerrain : CIMObject
	{
		/// <summary>
		/// The XML element names double as the property names passed to RaisePropertyChanged, so
		/// renaming one changes both the stored XML and the change notice listeners see.
		/// </summary>
		private const string _xml_element_ShowOutline = "ShowOutline";
		private const string _xml_element_MaxTerrain = "MaxTerrain";
		private const string _xml_element_MinTerrain = "MinTerrain";
		private const string _xml_element_CenterLineTerrain = "CenterLineTerrain";
		/// <summary>
		/// JSON property names are camelCase and kept apart from the XML names; renaming one breaks
		/// reading of JSON already written.
		/// </summary>
		private const string _json_property_showOutline = "showOutline";
		private const string _json_property_maxTerrain = "maxTerrain";
		private const string _json_property_minTerrain = "minTerrain";
		private const string _json_property_centerLineTerrain = "centerLineTerrain";

		private bool _showOutline;
		private CIMProfileTerrainDisplay _maxTerrain;
		private CIMProfileTerrainDisplay _minTerrain;
		private CIMProfileTerrainDisplay _centerLineTerrain;

        /// <summary>
        /// Written ahead of the binary form when writeCLSID is true so a reader can tell which type
        /// follows; changing it makes earlier binary data unreadable as this type.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(3678544228u, 638, 18481, 158, 21, 204, 137, 10, 21, 181, 226);

		/// <summary>
		/// Indicates whether the outline of the terrain profile should be shown in the profile view.
		/// </summary>
		public bool ShowOutline
		{
			get => _showOutline;
            set
            {
                _showOutline = value;
                RaisePropertyChanged(_xml_element_ShowOutline);
            }
		}

		/// <summary>
		/// An instance of CIMProfileTerrainDisplay that specifies the appearance of the high value of the segment (maximum) of the terrain profiles.
		/// </summary>
		public CIMProfileTerrainDisplay MaxTerrain
		{
			get => _maxTerrain;
            set
            {
                _maxTerrain = value;
                RaisePropertyChanged(_xml_element_MaxTerrain);
            }
		}

		/// <summary>
		/// An instance of CIMProfileTerrainDisplay that specifies the appearance of the low value of the segment (minimum) of the terrain profile.
		/// </summary>
		public CIMProfileTerrainDisplay MinTerrain
		{
			get => _minTerrain;
            set
            {
                _minTerrain = value;
                RaisePropertyChanged(_xml_element_MinTerrain);
            }
		}

		/// <summary>
		/// An instance of CIMProfileTerrainDisplay that specifies the appearance of the middle value of the segment (centerline) of the terrain profiles.
		/// </summary>
		public CIMProfileTerrainDisplay CenterLineTerrain
		{
			get => _centerLineTerrain;
            set
            {
                _centerLineTerrain = value;
                RaisePropertyChanged(_xml_element_CenterLineTerrain);
            }
		}

		#region Protected members

		/// <summary>
		/// Checks for the know local elements and reads their values from the descendant reader
		/// </summary>
		/// <param name="reader">An XML reader positioned in an element</param>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element, so a base element with one of
			// these names would never reach the branches below.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			else if (reader.Name == _xml_element_ShowOutline)
			{
				_showOutline = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_MaxTerrain)
			{
				_maxTerrain = reader.ReadCIMElement<CIMProfileTerrainDisplay>();
				return true;
			}
			else if (reader.Name == _xml_element_MinTerrain)
			{
				_minTerrain = reader.ReadCIMElement<CIMProfileTerrainDisplay>();
				return true;
			}
			else if (reader.Name == _xml_element_CenterLineTerrain)
			{
				_centerLineTerrain = reader.ReadCIMElement<CIMProfileTerrainDisplay>();
				return true;
			}

			// Returning false leaves an unknown element to the caller, so data from other versions
			// does not stop the read.
			return false;
		}

		/// <summary>
		/// Writes out the elements to the XML writer, including the
		/// base class elements.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// The written order is only for readability; reading matches elements by name, so
			// order is not relied on here.
			writer.WriteElement(_xml_element_ShowOutline, _showOutline, false);
			writer.WriteElement(_xml_element_MaxTerrain, _maxTerrain, false);
			writer.WriteElement(_xml_element_MinTerrain, _minTerrain, false);
			writer.WriteElement(_xml_element_CenterLineTerrain, _centerLineTerrain, false);
		}

		#endregion

		#region Methods

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// False is passed as the default for showOutline, matching the field's default.
			jObject.AddValueProperty(_json_property_showOutline, _showOutline, false, settings);
			jObject.AddCIMObjectProperty(_json_property_maxTerrain, _maxTerrain, settings);
			jObject.AddCIMObjectProperty(_json_property_minTerrain, _minTerrain, settings);
			jObject.AddCIMObjectProperty(_json_property_centerLineTerrain, _centerLineTerrain, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Each TrySet call leaves the field unchanged when the property is absent, so missing
			// JSON keeps the default or earlier value.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_showOutline, ref _showOutline);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_maxTerrain, ref _maxTerrain, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_minTerrain, ref _minTerrain, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_centerLineTerrain, ref _centerLineTerrain, settings);
		}

		/// <summary>
		/// Creates a CIMProfileTerrain object from the supplied JSON string.
		/// </summary>
		/// <param name="json">A JSON string to be converted into a CIMProfileTerrain object</param>
		/// <param name="settings">Specifies JSON deserialization settings</param>
		/// <returns>Returns a <see cref="CIMProfileTerrain"/>.</returns>
		/// <exception cref="ArcGIS.Core.CIM.JsonSerializationException">Thrown if the string could not be converted</exception>
		public static CIMProfileTerrain FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMProfileTerrain>(json, settings);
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
        /// Creates a deep copy of the CIMProfileTerrain object.
        /// </summary>
        /// <returns>Returns a <see cref="CIMProfileTerrain"/>.</returns>
        /// <exception cref="ArcGIS.Core.CIM.JsonSerializationException">Thrown if the object could not be cloned</exception>
        public CIMProfileTerrain Clone()
        {
            // Cloning round-trips through JSON, so a member left out of Serialize or Deserialize
            // is silently lost in the copy.
            return ProJsonUtils.Clone(this);
        }

        internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The binary read must mirror Serialize field for field: no names are stored, so any
			// change in order or type shifts every later field.
			_showOutline = BinaryUtil.ReadVariantBool(reader, true);
			// The "as" cast turns an object of an unexpected type into null instead of throwing.
			_maxTerrain = BinaryUtil.ReadCIMObject(reader) as CIMProfileTerrainDisplay;
			_minTerrain = BinaryUtil.ReadCIMObject(reader) as CIMProfileTerrainDisplay;
			_centerLineTerrain = BinaryUtil.ReadCIMObject(reader) as CIMProfileTerrainDisplay;
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Nested writers pass false so the CLSID is written once, by the outermost type only.
			if (writeCLSID)
			 BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);
			BinaryUtil.WriteVariantBool(_showOutline, writer);
			BinaryUtil.WriteCIMObject(_maxTerrain, writer);
			BinaryUtil.WriteCIMObject(_minTerrain, writer);
			BinaryUtil.WriteCIMObject(_centerLineTerrain, writer);
		}

		#endregion Methods

    }
}
