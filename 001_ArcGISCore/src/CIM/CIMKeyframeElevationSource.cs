using Json = Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Encapsulates the elevation source used in a keyframe.
	/// </summary>
	public class CIMKeyframeElevationSource : CIMObject
	{
		/// <summary>
		/// Binary output starts with this identifier when writeCLSID is true; it must not change,
		/// or stored data will no longer resolve to this type.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		internal static System.Guid CLSID { get; } = new System.Guid(2251129935, 41266, 19147, 181, 196, 0, 52, 124, 50, 72, 74);

		#region Constructors

		public CIMKeyframeElevationSource() { }
		#endregion

		#region Private members

		private const string _xml_element_SourceID = @"SourceID";
		private const string _xml_element_Visible = @"Visible";
		private string _sourceID;
		/// <summary>
		/// Visible defaults to true. The binary reader also passes true to ReadVariantBool, so keep
		/// the two in step.
		/// </summary>
		private bool _visible = true;

		#endregion

		#region Public properties

		public string SourceID
		{
			get { return _sourceID; }
			set
			{
				_sourceID = value;
				// The element name also serves as the name sent with the change notification.
				RaisePropertyChanged(_xml_element_SourceID);
			}
		}

		public bool Visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				RaisePropertyChanged(_xml_element_Visible);
			}
		}

		#endregion
		#region XML serialization

		/// <summary />
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) return true;
			// Elements are matched by name, so their order is free; an element that is absent
			// keeps its default.
			if (reader.Name == _xml_element_SourceID) { _sourceID = reader.ReadBasicElement<string>(); return true; }
			if (reader.Name == _xml_element_Visible) { _visible = reader.ReadBasicElement<bool>(); return true; }
			return false;
		}

		/// <summary />
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_SourceID, _sourceID, false);
			writer.WriteElement<bool>(_xml_element_Visible, _visible, false);
		}
		#endregion
		#region JSON serialization
		private const string _json_property_sourceID = @"sourceID";
		private const string _json_property_visible = @"visible";

		/// <summary />
		internal override void Serialize(Json.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// This call passes no settings, unlike the call for visible.
			jObject.AddValueProperty(_json_property_sourceID, _sourceID, true);
			jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
		}

		/// <summary />
		internal override void Deserialize(Json.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// A missing property leaves the field as it is, so SourceID stays null and Visible
			// stays true.
			jObject.TrySetSimpleMember<string>(_json_property_sourceID, ref _sourceID);
			jObject.TrySetSimpleMember<bool>(_json_property_visible, ref _visible);
		}

		/// <summary>
		/// Constructs a new CIMKeyframeElevationSource from the specified JSON string.
		/// </summary>
		/// <param name="json">A JSON string that represents a valid CIMKeyframeElevationSource.</param>
		/// <param name="settings">Settings that control how JSON conversion is performed.</param>
		/// <returns>The created CIMKeyframeElevationSource object.</returns>
		public static CIMKeyframeElevationSource FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKeyframeElevationSource>(json, settings);
		}

		/// <summary>
		/// Constructs a valid JSON string based on the CIM protocol from the current CIMKeyframeElevationSource.
		/// </summary>
		/// <param name="settings">Settings that control how JSON conversion is performed.</param>
		/// <returns>The current CIMKeyframeElevationSource as a JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep copy of the current CIMKeyframeElevationSource.
		/// </summary>
		/// <returns>The new CIMKeyframeElevationSource created from the current CIMKeyframeElevationSource.</returns>
		public CIMKeyframeElevationSource Clone()
		{
			return ProJsonUtils.Clone<CIMKeyframeElevationSource>(this);
		}
		#endregion
		#region Binary serialization

		/// <summary />
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// The string is stored with a character-count length prefix; the writer must use the
			// same size type or the bytes that follow will be misread.
			_sourceID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// Must read exactly what WriteVariantBool writes, right after the string; true is
			// passed to this helper as well.
			_visible = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary />
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The identifier is written only when requested, and the base is told not to write it
			// again.
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// The size type must match the reader's CharacterCount.
			BinaryUtil.WriteString(_sourceID, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_visible, writer);
		}
		#endregion
	}
}
