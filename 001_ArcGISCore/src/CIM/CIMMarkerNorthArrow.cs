using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A north arrow drawn with a point symbol. NorthType defaults to TrueNorth.
	/// </summary>
	public class CIMMarkerNorthArrow : CIMNorthArrow
	{
		#region Private Constants
		//
		// Ordered list of xml element names generated in WriteXmlElements(...)
		//
		private const string _xml_element_PointSymbol = "PointSymbol";
		private const string _xml_element_NorthType = "NorthType";

		// JSON enumeration of properties for this class
        private const string _json_property_pointSymbol = "pointSymbol";
        private const string _json_property_northType = "northType";
		#endregion

		#region Private Members
		private CIMSymbolReference _pointSymbol;
		private NorthType _northType = NorthType.TrueNorth;
		#endregion
		
		public CIMMarkerNorthArrow() {}
		
		#region Public Properties
        public CIMSymbolReference PointSymbol
        {
            get { return _pointSymbol; }
			set
			{
				_pointSymbol = value;
				RaisePropertyChanged(_xml_element_PointSymbol);
			}
        }

        public NorthType NorthType
        {
            get { return _northType; }
			set
			{
				_northType = value;
				RaisePropertyChanged(_xml_element_NorthType);
			}
        }
		#endregion

		#region Xml
		//
		// Enumerate known xml elements for this class.
		//
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			switch (reader.Name)
			{
				case _xml_element_PointSymbol:
					// The symbol is read as a nested CIM element and may be absent, leaving null.
					_pointSymbol = XmlReaderExtensions.ReadCIMElement<CIMSymbolReference>(reader);
					return true;

				case _xml_element_NorthType:
					_northType = XmlReaderExtensions.ReadBasicElement<NorthType>(reader);
					return true;

				default:
					return false;
			}
		}

		//
		// Persist to Xml
		//
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement<CIMSymbolReference>(_xml_element_PointSymbol, _pointSymbol, false);
			writer.WriteElement<NorthType>(_xml_element_NorthType, _northType, false);
		}
		#endregion

		#region Json

		#region Static Methods
		/// <summary>
		/// Read the Json and create an instance of the CIMMarkerNorthArrow
		/// </summary>
		/// <param name="json">Json to genreate an instance from</param>
		/// <param name="settings">Settings to use while creating CIM instance</param>
		/// <returns>Instance of the CIMMarkerNorthArrow object generated from the Json</returns>
		public static CIMMarkerNorthArrow FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMarkerNorthArrow>(json, settings);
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
		public CIMMarkerNorthArrow Clone()
		{
			return ProJsonUtils.Clone<CIMMarkerNorthArrow>(this);
		}
		
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
            jObject.AddCIMObjectProperty(_json_property_pointSymbol, _pointSymbol, settings);
            // The enum is stored by name in JSON, so renaming an enum member breaks existing JSON.
            // In binary it is stored as its integer value, so reordering or renumbering members
            // breaks binary data instead.
            jObject[_json_property_northType] = _northType.ToString();
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetCIMObjectMember(_json_property_pointSymbol, ref _pointSymbol, settings);
			// The name is parsed back to the enum. If the member is missing, the current value is
			// kept.
			jObject.TrySetEnumMember(_json_property_northType, ref _northType);
		}
		#endregion
		
		#region Binary
		internal static Guid CLSID { get; } = new Guid(0xEC1E72D0, 0x55E1, 0x4623, 0x8D, 0xD2, 0x86, 0xAC, 0x42, 0xC1, 0xB7, 0xC9);
		
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            //PointSymbol\NorthType
            _pointSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
            _northType = (NorthType)reader.ReadInt32();
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
			// The class id is written only when the caller asks for it. Base calls always pass
			// false.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);
			
			//PointSymbol\NorthType
            BinaryUtil.WriteCIMObject(_pointSymbol, writer);
            // Convert.ToInt32 writes the enum as a 4-byte integer, which matches ReadInt32 on
            // load.
            writer.Write(Convert.ToInt32(_northType));
        }
		#endregion
	}
}
