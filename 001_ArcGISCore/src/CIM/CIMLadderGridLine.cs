/*
 * Extends a CIMGridLine with a string template, two gap distances and a label position, and
 * converts them to and from XML, JSON and a binary stream. Each conversion handles the base-class
 * data first and then these four fields in the same order: template, gap X, gap Y, position. The
 * binary reader expects exactly the sequence the binary writer emits, because the stream carries
 * no names. All four fields start at null or zero.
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
    /// <summary>Specifies the values of a map frame's grid.</summary>
	public class CIMLadderGridLine : CIMGridLine
	{
//---------------------------------------

		#region Public Properties

        /// <summary>
        /// Gets or sets the dynamic string template.
        /// </summary>
        public string? DynamicStringTemplate
		{
			get { return _dynamicStringTemplate; }
			// Null is allowed. The setter stores the value and notifies using the XML element
			// name, which matches the property name.
			set { _dynamicStringTemplate = value; RaisePropertyChanged(_xml_element_DynamicStringTemplate); }
		}

        /// <summary>
        /// Gets or sets the x gap.
        /// </summary>
        public double GapX
		{
			get { return _gapX; }
			set { _gapX = value; RaisePropertyChanged(_xml_element_GapX); }
		}

        /// <summary>
        /// Gets or sets the y gap.
        /// </summary>
        public double GapY
		{
			get { return _gapY; }
			set { _gapY = value; RaisePropertyChanged(_xml_element_GapY); }
		}

        /// <summary>
        /// Gets or sets the label position points for the ladder grid line.
        /// </summary>
        public GridLadderLabelPosition Position
		{
			get { return _position; }
			set { _position = value; RaisePropertyChanged(_xml_element_Position); }
		}

        #endregion Public Properties

//---------------------------------------

		#region Protected Methods

		/// <summary>Reads one of the subordinate Xml elements.</summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are handled first, and a true return means the base consumed the
			// element.
			if (base.ReadXmlElement(reader)) return true;
			if (reader.Name == _xml_element_DynamicStringTemplate)
			{
				this._dynamicStringTemplate = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_GapX)
			{
				this._gapX = reader.ReadBasicElement<double>();
				return true;
			}
			else if (reader.Name == _xml_element_GapY)
			{
				this._gapY = reader.ReadBasicElement<double>();
				return true;
			}
			else if (reader.Name == _xml_element_Position)
			{
				this._position = reader.ReadBasicElement<GridLadderLabelPosition>();
				return true;
			}
			// Returns false for any name not matched above, including names that differ only in
			// case, and leaves that element to the caller.
			return false;
		}

		/// <summary>Write this instance to xml</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_DynamicStringTemplate, _dynamicStringTemplate);
			writer.WriteElement<double>(_xml_element_GapX, _gapX);
			writer.WriteElement<double>(_xml_element_GapY, _gapY);
			// All four elements are written on every call, in the order the reader tests them. The
			// reader still accepts any order, because it matches by name.
			writer.WriteElement<GridLadderLabelPosition>(_xml_element_Position, _position);
		}

		#endregion Protected Methods

//---------------------------------------

		#region Internal Methods

		/// <summary>Serializes this instance to a JObject using JSON.NET</summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_dynamicStringTemplate, _dynamicStringTemplate, true);
			// 0 is both the JSON default passed here and each gap's initial value.
			jObject.AddValueProperty(_json_property_gapX, _gapX, 0d, settings);
			jObject.AddValueProperty(_json_property_gapY, _gapY, 0d, settings);
			// The label position always goes into JSON as its member name, while the binary form
			// stores its Int32 value.
			jObject[_json_property_position] = this._position.ToString();
		}

		/// <summary>Deserializes this instance from the provided JObject.</summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_dynamicStringTemplate, ref _dynamicStringTemplate);
			jObject.TrySetSimpleMember(_json_property_gapX, ref _gapX);
			jObject.TrySetSimpleMember(_json_property_gapY, ref _gapY);
			jObject.TrySetEnumMember(_json_property_position, ref _position);
		}

        /// <summary>
        /// Creates a CIM object (of this type) from the JSON string.
        /// </summary>
        public static new CIMLadderGridLine FromJson(string json, JsonDeserializationSettings? settings = null) => 
            JsonUtils.FromJson<CIMLadderGridLine>(json, settings);

        /// <summary>
        /// Creates a JSON string representing this CIM object.
        /// </summary>
		public override string ToJson(JsonSerializationSettings? settings = null) => JsonUtils.ToJson(this, settings);

        /// <summary>
        /// Returns a deep copy of this instance.
        /// </summary>
        public CIMLadderGridLine Clone() => ProJsonUtils.Clone(this);

        #endregion Internal Methods

//---------------------------------------

		#region Private Fields

		private const string _xml_element_DynamicStringTemplate = "DynamicStringTemplate";
		private const string _xml_element_GapX = "GapX";
		private const string _xml_element_GapY = "GapY";
		private const string _xml_element_Position = "Position";

		private const string _json_property_dynamicStringTemplate = "dynamicStringTemplate";
		private const string _json_property_gapX = "gapX";
		private const string _json_property_gapY = "gapY";
		private const string _json_property_position = "position";

		private string? _dynamicStringTemplate;
		private double _gapX;
		private double _gapY;
		private GridLadderLabelPosition _position;

		#endregion Private Fields


        #region CIMObject methods

        /// <summary/>
        internal static Guid CLSID { get; } = new Guid(0xEBC9E685, 0xF775, 0x4B76, 0xAD, 0xE2, 0x37, 0x5F, 0xC4, 0x5A, 0xFA, 0xFF);

        /// <summary/>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // Read with the same StringSizeType the writer uses, so both sides interpret the
            // length prefix the same way and the fields after it line up.
            this._dynamicStringTemplate = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            this._gapX = reader.ReadDouble();
            this._gapY = reader.ReadDouble();
            // Any Int32 becomes a GridLadderLabelPosition without validation. An undefined value
            // such as 99 is kept and later goes to JSON as "99".
            this._position = (GridLadderLabelPosition)reader.ReadInt32();
        }
        /// <summary/>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            // Passing false suppresses the base's CLSID, so the identifier is written at most
            // once, ahead of all data.
            base.Serialize(writer, false);
            BinaryUtil.WriteString(this._dynamicStringTemplate, writer, BinaryUtil.StringSizeType.CharacterCount);
            writer.Write(this._gapX);
            writer.Write(this._gapY);
            // After the string, this class writes 8+8 bytes of gaps and 4 bytes of position, which
            // is 20 fixed bytes.
            writer.Write(Convert.ToInt32(this._position));
        }
        #endregion
    }
}
