/*
 * Carries the layout settings of one horizontal-bar legend item on top of the CIMLegendItem base:
 * arrangement, two angles, patch alignment, an optional line symbol and its length. It converts
 * them to and from XML, JSON and a binary stream. Every path handles the base part first. XML and
 * JSON take the fields in declaration order, but the binary form uses its own order, which
 * Serialize and Deserialize must keep identical. The angles start at 45, the line length at 5 and
 * the patch alignment at Center, and these same numbers are passed as defaults when writing JSON.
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
    /// <summary>Specifies how a legend item should be positioned in a horizontal bar legend.</summary>
	public class CIMHorizontalBarLegendItem : CIMLegendItem
	{
//---------------------------------------

		#region Public Properties

        /// <summary>
        /// Gets or sets the item arrangement.
        /// </summary>
        public LegendItemArrangement Arrangement
		{
			get { return _arrangement; }
			set { _arrangement = value; RaisePropertyChanged(_xml_element_Arrangement); }
		}

        /// <summary>
        /// Gets or sets the angle above.
        /// </summary>
        public double AngleAbove
		{
			get { return _angleAbove; }
			set { _angleAbove = value; RaisePropertyChanged(_xml_element_AngleAbove); }
		}

        /// <summary>
        /// Gets or sets the angle below.
        /// </summary>
        public double AngleBelow
		{
			get { return _angleBelow; }
			set { _angleBelow = value; RaisePropertyChanged(_xml_element_AngleBelow); }
		}

        /// <summary>
        /// Gets or sets the patch alignment.
        /// </summary>
        public VerticalAlignment PatchAlignment
		{
			get { return _patchAlignment; }
			set { _patchAlignment = value; RaisePropertyChanged(_xml_element_PatchAlignment); }
		}

        /// <summary>
        /// Gets or sets the line symbol.
        /// </summary>
        public CIMSymbolReference? LineSymbol
		{
			get { return _lineSymbol; }
			// Null is accepted. The reference given is stored as is, and the three writers all
			// receive whatever is held here.
			set { _lineSymbol = value; RaisePropertyChanged(_xml_element_LineSymbol); }
		}

        /// <summary>
        /// Gets or sets the line length.
        /// </summary>
        public double LineLength
		{
			get { return _lineLength; }
			set { _lineLength = value; RaisePropertyChanged(_xml_element_LineLength); }
		}

        #endregion Public Properties

//---------------------------------------

		#region Protected Methods

		/// <summary>Reads one of the subordinate Xml elements.</summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are tried first, and only names the base rejects reach the checks
			// below.
			if (base.ReadXmlElement(reader)) return true;
			if (reader.Name == _xml_element_Arrangement)
			{
				this._arrangement = reader.ReadBasicElement<LegendItemArrangement>();
				return true;
			}
			else if (reader.Name == _xml_element_AngleAbove)
			{
				this._angleAbove = reader.ReadBasicElement<double>();
				return true;
			}
			else if (reader.Name == _xml_element_AngleBelow)
			{
				this._angleBelow = reader.ReadBasicElement<double>();
				return true;
			}
			else if (reader.Name == _xml_element_PatchAlignment)
			{
				this._patchAlignment = reader.ReadBasicElement<VerticalAlignment>();
				return true;
			}
			else if (reader.Name == _xml_element_LineSymbol)
			{
				// This is the one nested CIM object. It is read with the element-reading helper,
				// while the other five fields use the basic-value helper.
				this._lineSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			else if (reader.Name == _xml_element_LineLength)
			{
				this._lineLength = reader.ReadBasicElement<double>();
				return true;
			}
			// Unknown element names go back to the caller. The comparison is case-sensitive.
			return false;
		}

		/// <summary>Write this instance to xml</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// All six elements are written on every call, in the order ReadXmlElement tests them.
			// Reading does not depend on that order, because each element is matched by name.
			writer.WriteElement<LegendItemArrangement>(_xml_element_Arrangement, _arrangement);
			writer.WriteElement<double>(_xml_element_AngleAbove, _angleAbove);
			writer.WriteElement<double>(_xml_element_AngleBelow, _angleBelow);
			writer.WriteElement<VerticalAlignment>(_xml_element_PatchAlignment, _patchAlignment);
			writer.WriteElement<CIMSymbolReference?>(_xml_element_LineSymbol, _lineSymbol);
			writer.WriteElement<double>(_xml_element_LineLength, _lineLength);
		}

		#endregion Protected Methods

//---------------------------------------

		#region Internal Methods

		/// <summary>Serializes this instance to a JObject using JSON.NET</summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Enums go into JSON by member name through ToString and are always written. The
			// numeric form is used only in the binary stream.
			jObject[_json_property_arrangement] = this._arrangement.ToString();
			// The 45 passed here equals the field initializer, so keep the two in step when
			// changing either default.
			jObject.AddValueProperty(_json_property_angleAbove, _angleAbove, 45d, settings);
			jObject.AddValueProperty(_json_property_angleBelow, _angleBelow, 45d, settings);
			jObject[_json_property_patchAlignment] = this._patchAlignment.ToString();
			jObject.AddCIMObjectProperty(_json_property_lineSymbol, _lineSymbol, settings);
			// The 5 mirrors the _lineLength initializer.
			jObject.AddValueProperty(_json_property_lineLength, _lineLength, 5d, settings);
		}

		/// <summary>Deserializes this instance from the provided JObject.</summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetEnumMember(_json_property_arrangement, ref _arrangement);
			jObject.TrySetSimpleMember(_json_property_angleAbove, ref _angleAbove);
			jObject.TrySetSimpleMember(_json_property_angleBelow, ref _angleBelow);
			jObject.TrySetEnumMember(_json_property_patchAlignment, ref _patchAlignment);
			// Unlike the value members, the symbol member takes the settings, which are passed on
			// for reading the nested object.
			jObject.TrySetCIMObjectMember(_json_property_lineSymbol, ref _lineSymbol, settings);
			jObject.TrySetSimpleMember(_json_property_lineLength, ref _lineLength);
		}

        /// <summary>
        /// Creates a CIM object (of this type) from the JSON string.
        /// </summary>
        public static new CIMHorizontalBarLegendItem FromJson(string json, JsonDeserializationSettings? settings = null) => 
            JsonUtils.FromJson<CIMHorizontalBarLegendItem>(json, settings);

        /// <summary>
        /// Creates a JSON string representing this CIM object.
        /// </summary>
		public override string ToJson(JsonSerializationSettings? settings = null) => JsonUtils.ToJson(this, settings);

        /// <summary>
        /// Returns a deep copy of this instance.
        /// </summary>
        public CIMHorizontalBarLegendItem Clone() => ProJsonUtils.Clone(this);

        #endregion Internal Methods

//---------------------------------------

		#region Private Fields

		private const string _xml_element_Arrangement = "Arrangement";
		private const string _xml_element_AngleAbove = "AngleAbove";
		private const string _xml_element_AngleBelow = "AngleBelow";
		private const string _xml_element_PatchAlignment = "PatchAlignment";
		private const string _xml_element_LineSymbol = "LineSymbol";
		private const string _xml_element_LineLength = "LineLength";

		private const string _json_property_arrangement = "arrangement";
		private const string _json_property_angleAbove = "angleAbove";
		private const string _json_property_angleBelow = "angleBelow";
		private const string _json_property_patchAlignment = "patchAlignment";
		private const string _json_property_lineSymbol = "lineSymbol";
		private const string _json_property_lineLength = "lineLength";

		private LegendItemArrangement _arrangement;
		/// <summary>
		/// A new item gets 45-degree angles above and below, Center patch alignment and a line
		/// length of 5. _arrangement starts at the zero enum value and _lineSymbol at null.
		/// </summary>
		private double _angleAbove = 45d;
		private double _angleBelow = 45d;
		private VerticalAlignment _patchAlignment = VerticalAlignment.Center;
		private CIMSymbolReference? _lineSymbol;
		private double _lineLength = 5d;

		#endregion Private Fields


        #region CIMObject methods

        /// <summary/>
        internal static Guid CLSID { get; } = new Guid(0xBCDC402C, 0xEE8B, 0x41A6, 0x97, 0x9C, 0xB2, 0xAD, 0x17, 0x10, 0x20, 0xF4);

        /// <summary/>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // The binary order starts with the angles, not with the arrangement as in XML and
            // JSON. Reads here and writes in Serialize must keep this exact sequence, because
            // nothing in the stream marks where one field ends.
            this._angleAbove = reader.ReadDouble();
            this._angleBelow = reader.ReadDouble();
            this._patchAlignment = (VerticalAlignment)reader.ReadInt32();
            // Patch alignment is read before arrangement, the reverse of the XML and JSON order.
            // Both are raw Int32 casts with no range check.
            this._arrangement = (LegendItemArrangement)reader.ReadInt32();
            // If the stored object is not a CIMSymbolReference, "as" yields null and the mismatch
            // passes without an error.
            this._lineSymbol = reader.ReadCIMObject() as CIMSymbolReference;
            this._lineLength = reader.ReadDouble();
        }
        /// <summary/>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            // Passing false stops the base from writing a second CLSID, so at most this type's
            // identifier precedes the data.
            base.Serialize(writer, false);
            writer.Write(this._angleAbove);
            writer.Write(this._angleBelow);
            writer.Write(Convert.ToInt32(this._patchAlignment));
            writer.Write(Convert.ToInt32(this._arrangement));
            BinaryUtil.WriteCIMObject(this._lineSymbol, writer);
            // After the base data come 8+8 bytes of angles, 4+4 bytes of enums, the symbol's own
            // encoding and 8 bytes of length. That is 32 fixed bytes plus the symbol.
            writer.Write(this._lineLength);
        }
        #endregion
    }
}
