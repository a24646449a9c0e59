/*
 * Holds a guide's position and orientation and moves them between the object and three storage
 * forms: XML elements, a JSON object and a binary stream. Each form hands the base-class data to
 * CIMObject first and then handles the two fields, so the base part always comes first. The
 * properties only store a value and raise a change notification. They do no validation.
 */
#nullable enable

using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>Specifies a guide.</summary>
	public class CIMGuide : CIMObject
	{
//---------------------------------------

		#region Public Properties

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        public double Position
		{
			get { return _position; }
			// Raises the notification on every assignment, even when the value is unchanged. It
			// uses the XML element name as the property name, which works because both are spelled
			// "Position".
			set { _position = value; RaisePropertyChanged(_xml_element_Position); }
		}

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        public Orientation Orientation
		{
			get { return _orientation; }
			set { _orientation = value; RaisePropertyChanged(_xml_element_Orientation); }
		}

        #endregion Public Properties

//---------------------------------------

		#region Protected Methods

		/// <summary>Reads one of the subordinate Xml elements.</summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element. A true return means the base
			// consumed it, so this class must not read it again.
			if (base.ReadXmlElement(reader)) return true;
			if (reader.Name == _xml_element_Position)
			{
				this._position = reader.ReadBasicElement<double>();
				return true;
			}
			else if (reader.Name == _xml_element_Orientation)
			{
				this._orientation = reader.ReadBasicElement<Orientation>();
				return true;
			}
			// False tells the caller that neither this class nor its bases know the element. Names
			// are compared case-sensitively, so an element named "position" would end up here.
			return false;
		}

		/// <summary>Write this instance to xml</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<double>(_xml_element_Position, _position);
			writer.WriteElement<Orientation>(_xml_element_Orientation, _orientation);
		}

		#endregion Protected Methods

//---------------------------------------

		#region Internal Methods

		/// <summary>Serializes this instance to a JObject using JSON.NET</summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_position, _position, 0d, settings);
			// Assigned through the indexer, so the orientation always appears in the JSON as the
			// enum member's name. Position instead goes through AddValueProperty with 0 passed as
			// its default.
			jObject[_json_property_orientation] = this._orientation.ToString();
		}

		/// <summary>Deserializes this instance from the provided JObject.</summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_position, ref _position);
			jObject.TrySetEnumMember(_json_property_orientation, ref _orientation);
		}

        /// <summary>
        /// Creates a CIM object (of this type) from the JSON string.
        /// </summary>
        public static new CIMGuide FromJson(string json, JsonDeserializationSettings? settings = null) => 
            JsonUtils.FromJson<CIMGuide>(json, settings);

        /// <summary>
        /// Creates a JSON string representing this CIM object.
        /// </summary>
		public override string ToJson(JsonSerializationSettings? settings = null) => JsonUtils.ToJson(this, settings);

        /// <summary>
        /// Returns a deep copy of this instance.
        /// </summary>
        public CIMGuide Clone() => ProJsonUtils.Clone(this);

        #endregion Internal Methods

//---------------------------------------

		#region Private Fields

		private const string _xml_element_Position = "Position";
		private const string _xml_element_Orientation = "Orientation";

		private const string _json_property_position = "position";
		private const string _json_property_orientation = "orientation";

		private double _position;
		private Orientation _orientation;

		#endregion Private Fields


        #region CIMObject methods

        /// <summary/>
        internal static Guid CLSID { get; } = new Guid(0xC26670A3, 0x5A12, 0x4F0A, 0xA4, 0x66, 0x29, 0xC5, 0xED, 0x3F, 0xDC, 0x72);

        /// <summary/>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // The binary stream stores no names, so these reads must mirror Serialize exactly.
            // Serialize writes an 8-byte double and then a 4-byte int, so this class adds 12 bytes
            // after the base data.
            this._position = reader.ReadDouble();
            // The cast accepts any integer. If no Orientation member has the value 7, a stored 7
            // still becomes (Orientation)7 and later goes to JSON as "7".
            this._orientation = (Orientation)reader.ReadInt32();
        }
        /// <summary/>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            // Passing false keeps the base from writing its own CLSID, so at most one identifier
            // precedes the data. Deserialize reads no identifier, so it expects the stream to be
            // positioned past it already.
            base.Serialize(writer, false);
            writer.Write(this._position);
            writer.Write(Convert.ToInt32(this._orientation));
        }
        #endregion
    }
}
