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
    /// <summary>Specifies a tick within the interior of a map frame.</summary>
	public class CIMInteriorTick : CIMTick
	{
//---------------------------------------

		#region Public Properties

        /// <summary>
        /// Gets or sets the pattern.
        /// </summary>
        public CIMGridPattern? Pattern
		{
			get { return _pattern; }
			set { _pattern = value; RaisePropertyChanged(_xml_element_Pattern); }
		}

        /// <summary>
        /// Gets or sets the flag to determine whether or not to display arrows on the ticks.
        /// </summary>
        public bool IndicateDirection
		{
			get { return _indicateDirection; }
			set { _indicateDirection = value; RaisePropertyChanged(_xml_element_IndicateDirection); }
		}

        #endregion Public Properties

//---------------------------------------

		#region Protected Methods

		/// <summary>Reads one of the subordinate Xml elements.</summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class is asked first, so its element names take priority over Pattern and
			// IndicateDirection.
			if (base.ReadXmlElement(reader)) return true;
			if (reader.Name == _xml_element_Pattern)
			{
				this._pattern = reader.ReadCIMElement<CIMGridPattern>();
				return true;
			}
			else if (reader.Name == _xml_element_IndicateDirection)
			{
				this._indicateDirection = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}

		/// <summary>Write this instance to xml</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<CIMGridPattern?>(_xml_element_Pattern, _pattern);
			writer.WriteElement<bool>(_xml_element_IndicateDirection, _indicateDirection);
		}

		#endregion Protected Methods

//---------------------------------------

		#region Internal Methods

		/// <summary>Serializes this instance to a JObject using JSON.NET</summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_pattern, _pattern, settings);
			// The default here is true, matching the field initialiser, unlike the false default
			// used for most bools.
			jObject.AddValueProperty(_json_property_indicateDirection, _indicateDirection, true, settings);
		}

		/// <summary>Deserializes this instance from the provided JObject.</summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember(_json_property_pattern, ref _pattern, settings);
			jObject.TrySetSimpleMember(_json_property_indicateDirection, ref _indicateDirection);
		}

        /// <summary>
        /// Creates a CIM object (of this type) from the JSON string.
        /// </summary>
        public static new CIMInteriorTick FromJson(string json, JsonDeserializationSettings? settings = null) => 
            JsonUtils.FromJson<CIMInteriorTick>(json, settings);

        /// <summary>
        /// Creates a JSON string representing this CIM object.
        /// </summary>
		public override string ToJson(JsonSerializationSettings? settings = null) => JsonUtils.ToJson(this, settings);

        /// <summary>
        /// Returns a deep copy of this instance.
        /// </summary>
        public CIMInteriorTick Clone() => ProJsonUtils.Clone(this);

        #endregion Internal Methods

//---------------------------------------

		#region Private Fields

		private const string _xml_element_Pattern = "Pattern";
		private const string _xml_element_IndicateDirection = "IndicateDirection";

		private const string _json_property_pattern = "pattern";
		private const string _json_property_indicateDirection = "indicateDirection";

		private CIMGridPattern? _pattern;
		/// <summary>
		/// Starts as true, so an object whose JSON omits indicateDirection keeps arrows on.
		/// </summary>
		private bool _indicateDirection = true;

		#endregion Private Fields


        #region CIMObject methods

        /// <summary/>
        internal static Guid CLSID { get; } = new Guid(0xCCA640CC, 0xA83D, 0x4DCD, 0xB9, 0xDB, 0x34, 0xC8, 0x47, 0xCB, 0x24, 0xF2);

        /// <summary/>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // A missing pattern, or one of another type, yields null rather than an exception.
            this._pattern = reader.ReadCIMObject() as CIMGridPattern;
            // Order must match Serialize: base data, pattern, then the bool.
            this._indicateDirection = reader.ReadVariantBool(true);
        }
        /// <summary/>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes the CLSID; nested base data is written without one.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);
            BinaryUtil.WriteCIMObject(this._pattern, writer);
            BinaryUtil.WriteVariantBool(this._indicateDirection, writer);
        }
        #endregion
    }
}
