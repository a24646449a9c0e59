using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Contains the information and settings for eye-dome lighting. Eye-dome lighting enhances the contrast of point cloud data in a 3D scene.
	/// </summary>
	public class CIMEyeDomeLighting : CIMObject
	{
		/// <summary>
		/// The CLSID tags the binary form of this class. Changing it makes earlier binary data
		/// unreadable as eye-dome lighting.
		/// </summary>
		internal static readonly global::System.Guid CLSID = new global::System.Guid(0x2aee6e41u, 0xef9a, 0x4b9a, 0x83, 0xf4, 0x67, 0x4b, 0x5a, 0x5d, 0x2e, 0x27);

		#region Tag Name Constants
		private const string _xml_element_IsEnabled = "IsEnabled";
		private const string _xml_element_Strength = "Strength";
		private const string _xml_element_Radius = "Radius";
		#endregion

		#region JSON Property Name Constants
		private const string _json_property_isEnabled = "isEnabled";
		private const string _json_property_strength = "strength";
		private const string _json_property_radius = "radius";
		#endregion

		//Properties

		private bool _isEnabled = true;

		/// <summary>
		/// Specifies whether eye-dome lighting is enabled.
		/// <para>Interface: IEyeDomeLighting</para>
		/// </summary>
		/// <value>true/false</value>
		public bool IsEnabled
		{
			get { return _isEnabled; }
			set
			{
				_isEnabled = value;
				// The change notification uses the XML element name as the property key.
				RaisePropertyChanged(_xml_element_IsEnabled);
			}
		}

		private double _strength = 0.0;

		/// <summary>
		/// The degree of contrast between parts of the point cloud data. The higher the strength the more contrast will appear.
		/// <para>Interface: IEyeDomeLighting</para>
		/// </summary>
		public double Strength
		{
			get { return _strength; }
			set
			{
				_strength = value;
				RaisePropertyChanged(_xml_element_Strength);
			}
		}

		private double _radius = 1.0;

		/// <summary>
		/// The distance range used to calculate depth, color, and normal distribution of the scene. The higher the radius, the larger the sample.
		/// <para>Interface: IEyeDomeLighting</para>
		/// </summary>
		public double Radius
		{
			get { return _radius; }
			set
			{
				_radius = value;
				RaisePropertyChanged(_xml_element_Radius);
			}
		}

		#region Serialization/Deserialization

		/// <summary>
		/// Deserializes from Xml element.
		/// <para>Should only be used by infrastructure.</para>
		/// </summary>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/>.</param>
		/// <returns></returns>
		protected override bool ReadXmlElement(global::System.Xml.XmlReader reader)
		{
			// The base class handles its own elements first. An unknown name returns false so the
			// caller can skip it.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_IsEnabled)
			{
				_isEnabled = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_Strength)
			{
				_strength = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_Radius)
			{
				_radius = reader.ReadBasicElement<double>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Serializes to Xml elements
		/// </summary>
		/// <param name="writer">The <see cref="System.Xml.XmlWriter"/>.</param>
		protected override void WriteXmlElements(global::System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			//Always write
			writer.WriteElement<bool>(_xml_element_IsEnabled, _isEnabled, false);
			writer.WriteElement<double>(_xml_element_Strength, _strength, false);
			writer.WriteElement<double>(_xml_element_Radius, _radius, false);
		}
		/// <summary>
		/// Serializes to JSON.
		/// </summary>
		/// <param name="jObject">The JSON object to write to.</param>
		/// <param name="settings">The  <see cref="JsonSerializationSettings"/>.</param>
		internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			//Always write
			jObject.AddValueProperty(_json_property_isEnabled, _isEnabled, true, settings);
			// The defaults passed here (true, 0.0 and 1.0) equal the field initializers. If an
			// initializer changes, change its default here too, or values may be skipped or
			// misread on load.
			jObject.AddValueProperty(_json_property_strength, _strength, 0.0, settings);
			jObject.AddValueProperty(_json_property_radius, _radius, 1.0, settings);
		}

		/// <summary>
		/// Deserializes from JSON.
		/// </summary>
		/// <param name="jObject">The JSON object to read from.</param>
		/// <param name="settings">The  <see cref="JsonDeserializationSettings"/>.</param>
		internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			//Always read
			jObject.TrySetSimpleMember(_json_property_isEnabled, ref _isEnabled);
			jObject.TrySetSimpleMember(_json_property_strength, ref _strength);
			jObject.TrySetSimpleMember(_json_property_radius, ref _radius);
		}

		/// <summary>
		/// De-serializes from a JSON string.
		/// <para>Note: This method is ideal for testing serialization use cases. Other (performance sensitive) use cases should use CIMObjectFactory.BuildCIMObject");
		/// </para>
		/// </summary>
		/// <param name="json">The JSON.</param>
		/// <param name="settings">The optional <see cref="JsonDeserializationSettings"/>.</param>
		/// <returns> A <see cref="CIMEyeDomeLighting"/> object, or NULL if there has been an exception.</returns>
		public static CIMEyeDomeLighting FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMEyeDomeLighting>(json, settings);
		}

		/// <summary>
		/// Serializes this object to JSON.
		/// </summary>
		/// <param name="settings">The optional <see cref="JsonSerializationSettings"/>.</param>
		/// <returns>A JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion Serialization/Deserialization

		/// <summary>
		/// Creates a deep copy of this object.
		/// </summary>
		/// <returns>A <see cref="CIMEyeDomeLighting"/> object clone</returns>
		public CIMEyeDomeLighting Clone()
		{
			// The clone is made through a JSON round trip, so it carries only the three values
			// written to JSON.
			return ProJsonUtils.Clone<CIMEyeDomeLighting>(this);
		}
		/// <summary>
		/// Serializes from a binary reader. For internal use only.
		/// </summary>
		/// <param name="reader">The <see cref="System.IO.BinaryReader"/>.</param>
		internal override void Deserialize(global::System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// The boolean is read as a variant bool with true as the fallback, which matches the
			// field's initializer. The two doubles follow in the order Serialize writes them.
			_isEnabled = BinaryUtil.ReadVariantBool(reader, true);
			_strength = reader.ReadDouble();
			_radius = reader.ReadDouble();
		}

		/// <summary>
		/// Only the outermost class writes its CLSID; the base is always called with false. The
		/// field order must stay the same as in Deserialize.
		/// </summary>
		internal override void Serialize(global::System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CIMEyeDomeLighting.CLSID, writer);
			}
			base.Serialize(writer, false);
			BinaryUtil.WriteVariantBool(_isEnabled, writer);
			writer.Write(_strength);
			writer.Write(_radius);
		}
	}
}
