using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// A target for analysis.
    /// </summary>
    public class CIMSegmentationTarget : CIMObject
    {
        /// <summary>
        /// Written ahead of the fields in binary form when writeCLSID is true, so a reader can tell
        /// which type follows; changing it makes data written earlier unreadable as this type.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("8e83e09d-5122-41d5-bcaa-f94831febbfb");

		#region XML Constants

		private const string _xml_element_Name = "Name";
		private const string _xml_element_SegmentIDs = "SegmentIDs";
		private const string _xml_element_Color = "Color";

		#endregion

		#region Json Constants

		private const string _json_property_name = "name";
		private const string _json_property_segmentIDs = "segmentIDs";
		private const string _json_property_color = "color";

		#endregion

		#region Fields

		private string _name;
		private string[] _segmentIDs;
		private CIMColor _color;

		#endregion
		
		#region XML Accessors

		/// <summary>
		///Name of target.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}
		
		/// <summary>
		///Segments to target.
		/// </summary>
		public string[] SegmentIDs
		{
			get { return _segmentIDs; }
			set
			{
				_segmentIDs = value;
				RaisePropertyChanged(_xml_element_SegmentIDs);
			}
		}
		
		/// <summary>
		///Color for target.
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
		#endregion

		#region XML Serialization

		/// <summary>
		/// Reads an element from xml.
		/// </summary>
		/// <param name="reader">An <see cref="XmlReader" /> instance that contains the serialized data.</param>
		/// <returns>True if the element was recognized and read, false otherwise.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Name)
			{
				_name = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}

			if (reader.Name == _xml_element_SegmentIDs)
			{
				_segmentIDs = XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
				return true;
			}

			if (reader.Name == _xml_element_Color)
			{
				_color = XmlReaderExtensions.ReadCIMElement<CIMColor>(reader);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes the elements to xml.
		/// </summary>
		/// <param name="writer">An <see cref="XmlWriter" /> that will receive the xml.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Name, _name, false);
			writer.WriteArrayElement(_xml_element_SegmentIDs, _segmentIDs, false);
			writer.WriteElement(_xml_element_Color, _color, false);
		}

		#endregion

		#region JSON Serialization

		/// <summary>
		/// JSON write and read touch the same three keys; a key added on one side and not the other
		/// is silently lost on the round trip.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Name is passed true here while segmentIDs and color go through other helpers, so a
			// null name may be handled differently from a null array or color.
			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddSimpleArrayProperty(_json_property_segmentIDs, _segmentIDs);
			jObject.AddCIMObjectProperty(_json_property_color, _color, settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleArrayMember(_json_property_segmentIDs, ref _segmentIDs);
			// Color is assigned outright rather than through a TrySet helper, so the field is
			// always overwritten even when the key is absent from the JSON.
			_color = jObject.TryGetCIMColorMember(_json_property_color, settings);
		}

		/// <summary>
		/// Creates a <see cref="CIMSegmentationTarget"/> object from a Json string that represents a <see cref="CIMSegmentationTarget"/> object.
		/// </summary>
		/// <param name="json">The Json string.</param>
		/// <param name="settings">Optional deserialization settings.</param>
		/// <returns>A <see cref="CIMSegmentationTarget"/> object.</returns>
		public static CIMSegmentationTarget FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSegmentationTarget>(json, settings);
		}

		/// <summary>
		/// Serializes the current <see cref="CIMSegmentationTarget"/> object to a Json string.
		/// </summary>
		/// <param name="settings">Optional serialization settings.</param>
		/// <returns>The Json string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep copy of the current <see cref="CIMSegmentationTarget"/> object.
		/// </summary>
		/// <returns>A <see cref="CIMSegmentationTarget"/> object.</returns>
        public CIMSegmentationTarget Clone()
        {
            return ProJsonUtils.Clone<CIMSegmentationTarget>(this);
        }
        #endregion

        #region Binary Serialization

        /// <summary>
        /// Fields must be read in exactly the order Serialize writes them, after the base fields;
        /// the stream carries no names to recover from a mismatch.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_segmentIDs = BinaryUtil.ReadStringArray(reader);
			// The "as" cast yields null when the stored object is not a CIMColor, instead of
			// throwing.
			_color = BinaryUtil.ReadCIMObject(reader) as CIMColor;

		}

		/// <summary>
		/// The base is always called with false so the CLSID is written once, for the most derived
		/// type only.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			// Name is length-prefixed by character count; Deserialize must use the same
			// StringSizeType or every later field is misread.
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteSimpleArray(_segmentIDs, writer);
			BinaryUtil.WriteCIMObject(_color, writer);

		}

		#endregion
	}
}
