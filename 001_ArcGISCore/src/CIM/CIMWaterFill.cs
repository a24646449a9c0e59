using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// CIMFill describing a symbol that resembles a body of water.
	/// </summary>
	public class CIMWaterFill : CIMFill
	{
		#region Constructor

		public CIMWaterFill() { }

		#endregion

		#region CLSID

		/// <summary>
		/// Written ahead of the fields in the binary form to identify this type. It must stay
		/// constant for existing binary data to load.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("60112311-9da6-488b-89f5-e30dc16d9c02");

		#endregion

		#region XML Member names

		private const string _xml_element_Color = "Color";
		private const string _xml_element_WaveStrength = "WaveStrength";
		private const string _xml_element_WaterbodySize = "WaterbodySize";
		private const string _xml_element_WaveHasDirection = "WaveHasDirection";
		private const string _xml_element_WaveDirection = "WaveDirection";

		#endregion

		#region Members

		private CIMColor _color;
		/// <summary>
		/// Rippled and Medium are the defaults for new instances, and they are kept when JSON omits
		/// the key.
		/// </summary>
		private WaveStrength _waveStrength = WaveStrength.Rippled;
		private WaterbodySize _waterbodySize = WaterbodySize.Medium;
		private bool _waveHasDirection;
		private double _waveDirection;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the water color.
		/// </summary>
		public CIMColor Color
		{
			get { return _color; }
			set
			{
				_color = value;
				RaisePropertyChanged(_xml_element_Color);
			}
		}

		/// <summary>
		/// Gets or sets the wave strength.
		/// </summary>
		public WaveStrength WaveStrength
		{
			get { return _waveStrength; }
			set
			{
				_waveStrength = value;
				RaisePropertyChanged(_xml_element_WaveStrength);
			}
		}

		/// <summary>
		/// Gets or sets the surface area of the waterbody.
		/// </summary>
		public WaterbodySize WaterbodySize
		{
			get { return _waterbodySize; }
			set
			{
				_waterbodySize = value;
				RaisePropertyChanged(_xml_element_WaterbodySize);
			}
		}

		/// <summary>
		/// Gets or sets whether the wave has a direction.
		/// </summary>
		public bool WaveHasDirection
		{
			get { return _waveHasDirection; }
			set
			{
				_waveHasDirection = value;
				RaisePropertyChanged(_xml_element_WaveHasDirection);
			}
		}

		/// <summary>
		/// Gets or sets the direction the wave is heading, in degrees relative to the positive x-axis (where 0 is due east).
		/// </summary>
		public double WaveDirection
		{
			get { return _waveDirection; }
			set
			{
				_waveDirection = value;
				RaisePropertyChanged(_xml_element_WaveDirection);
			}
		}

		#endregion

		#region Read/Write XML

		/// <summary>
		/// Base class elements are tried first. Returns false for names this type does not know, so
		/// the caller can handle them.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Read base class first, then subclass.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Color)
			{
				_color = reader.ReadCIMElement<CIMColor>();
				return true;
			}
			if (reader.Name == _xml_element_WaveStrength)
			{
				_waveStrength = reader.ReadBasicElement<WaveStrength>();
				return true;
			}
			if (reader.Name == _xml_element_WaterbodySize)
			{
				_waterbodySize = reader.ReadBasicElement<WaterbodySize>();
				return true;
			}
			if (reader.Name == _xml_element_WaveHasDirection)
			{
				_waveHasDirection = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_WaveDirection)
			{
				_waveDirection = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Write base class first, then subclass
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Color, _color);
			writer.WriteElement(_xml_element_WaveStrength, _waveStrength);
			writer.WriteElement(_xml_element_WaterbodySize, _waterbodySize);
			writer.WriteElement(_xml_element_WaveHasDirection, _waveHasDirection);
			writer.WriteElement(_xml_element_WaveDirection, _waveDirection);
		}

		#endregion

		#region Read/Write JSON

		#region JSON Member names

		private const string _json_property_color = "color";
		private const string _json_property_waveStrength = "waveStrength";
		private const string _json_property_waterbodySize = "waterbodySize";
		private const string _json_property_waveHasDirection = "waveHasDirection";
		private const string _json_property_waveDirection = "waveDirection";

		#endregion

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_color, _color, settings);
			// The enums are written by name on every call, with no default passed. Renaming an
			// enum member changes the JSON output and how older JSON is read.
			jObject[_json_property_waveStrength] = _waveStrength.ToString();
			jObject[_json_property_waterbodySize] = _waterbodySize.ToString();
			jObject.AddValueProperty(_json_property_waveHasDirection, _waveHasDirection, false, settings);
			jObject.AddValueProperty(_json_property_waveDirection, _waveDirection, 0.0, settings);
		}

		/// <summary>
		/// Members missing from the JSON keep their current values, except color, which is always
		/// assigned the lookup result.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// This replaces any existing color even when the key is absent.
			_color = jObject.TryGetCIMColorMember(_json_property_color, settings);
			JsonUtils.TrySetEnumMember(jObject, _json_property_waveStrength, ref _waveStrength);
			JsonUtils.TrySetEnumMember(jObject, _json_property_waterbodySize, ref _waterbodySize);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_waveHasDirection, ref _waveHasDirection);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_waveDirection, ref _waveDirection);
		}

		#region Methods

		/// <summary>
		/// Creates a CIMWaterFill instance from the serialized Json string.
		/// </summary>
		/// <param name="json">JSON string to deserialize.</param>
		/// <param name="settings">Optional. Specifies deserialization settings. If not specified, default settings are used.</param>
		/// <returns>Deserialized CIMWaterFill instance.</returns>
		public static new CIMWaterFill FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMWaterFill>(json, settings);
		}

		/// <summary>
		/// Creates a serialized Json string for this CIMWaterFill.
		/// </summary>
		/// <param name="settings">Optional. Specifies serialization settings. If not specified, default settings are used.</param>
		/// <returns></returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns a deep copy of this CIMWaterFill instance.
		/// </summary>
		/// <returns>A deep copy of this CIMWaterFill instance.</returns>
		public CIMWaterFill Clone()
		{
			return ProJsonUtils.Clone<CIMWaterFill>(this);
		}

		#endregion Methods

		#endregion
		#region Read/Write Binary

		/// <summary>
		/// The binary form is positional and must mirror Serialize field for field, after the base
		/// class fields.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_color = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			// The enums are stored by numeric value. An int with no named member is cast through
			// unchanged, and renumbering an enum member changes what older data reads as.
			_waveStrength = (WaveStrength)reader.ReadInt32();
			_waterbodySize = (WaterbodySize)reader.ReadInt32();
			_waveHasDirection = BinaryUtil.ReadVariantBool(reader, true);
			_waveDirection = reader.ReadDouble();
		}

		/// <summary>
		/// The CLSID is written only at the outermost level. The base class writes its fields
		/// without its own CLSID.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObject(_color, writer);
			// Written as a 4-byte int to match ReadInt32 in Deserialize.
			writer.Write(Convert.ToInt32(_waveStrength));
			writer.Write(Convert.ToInt32(_waterbodySize));
			BinaryUtil.WriteVariantBool(_waveHasDirection, writer);
			writer.Write(_waveDirection);
		}

		#endregion
	}
}
