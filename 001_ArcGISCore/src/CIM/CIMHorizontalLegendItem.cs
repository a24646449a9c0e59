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
    /// <summary>Specifies how a legend item should be positioned in a layout element.</summary>
	public class CIMHorizontalLegendItem : CIMLegendItem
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

        #endregion Public Properties

//---------------------------------------

		#region Protected Methods

		/// <summary>Reads one of the subordinate Xml elements.</summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class claims its elements first; only unclaimed names reach the Arrangement
			// check.
			if (base.ReadXmlElement(reader)) return true;
			if (reader.Name == _xml_element_Arrangement)
			{
				this._arrangement = reader.ReadBasicElement<LegendItemArrangement>();
				return true;
			}
			// Unrecognised elements are left to the caller.
			return false;
		}

		/// <summary>Write this instance to xml</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<LegendItemArrangement>(_xml_element_Arrangement, _arrangement);
		}

		#endregion Protected Methods

//---------------------------------------

		#region Internal Methods

		/// <summary>Serializes this instance to a JObject using JSON.NET</summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The arrangement is always written by name, never omitted as a default.
			jObject[_json_property_arrangement] = this._arrangement.ToString();
		}

		/// <summary>Deserializes this instance from the provided JObject.</summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetEnumMember(_json_property_arrangement, ref _arrangement);
		}

        /// <summary>
        /// Creates a CIM object (of this type) from the JSON string.
        /// </summary>
        public static new CIMHorizontalLegendItem FromJson(string json, JsonDeserializationSettings? settings = null) => 
            JsonUtils.FromJson<CIMHorizontalLegendItem>(json, settings);

        /// <summary>
        /// Creates a JSON string representing this CIM object.
        /// </summary>
		public override string ToJson(JsonSerializationSettings? settings = null) => JsonUtils.ToJson(this, settings);

        /// <summary>
        /// Returns a deep copy of this instance.
        /// </summary>
        public CIMHorizontalLegendItem Clone() => ProJsonUtils.Clone(this);

        #endregion Internal Methods

//---------------------------------------

		#region Private Fields

		private const string _xml_element_Arrangement = "Arrangement";

		private const string _json_property_arrangement = "arrangement";

		private LegendItemArrangement _arrangement;

		#endregion Private Fields


        #region CIMObject methods

        /// <summary/>
        internal static Guid CLSID { get; } = new Guid(0x07D15BF6, 0xD2AF, 0x412C, 0xB8, 0xE3, 0xDB, 0x7D, 0xB1, 0xFF, 0xFF, 0x1E);

        /// <summary/>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // Must mirror Serialize: base data first, then the arrangement as a 32-bit integer.
            this._arrangement = (LegendItemArrangement)reader.ReadInt32();
        }
        /// <summary/>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The CLSID leads only the outermost object; the base call passes false to avoid
            // writing it twice.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);
            // Stored as the enum's integer value, so enum numbering is part of the binary format.
            writer.Write(Convert.ToInt32(this._arrangement));
        }
        #endregion
    }
}
