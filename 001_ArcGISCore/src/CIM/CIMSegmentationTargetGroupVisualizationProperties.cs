using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Extends CIMObject with visualization of segments
    /// </summary>
    public class CIMSegmentationTargetGroupVisualizationProperties : CIMObject
    {
        /// <summary>
        /// Written ahead of the fields in binary form when writeCLSID is true; changing it breaks
        /// reading of stored properties.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("d3b183aa-9edc-4381-b015-82a7482060c6");

		#region XML Constants

		private const string _xml_element_TargetProfile = "TargetProfile";
		private const string _xml_element_BaseProfile = "BaseProfile";
		private const string _xml_element_ThresholdIndex = "ThresholdIndex";
		private const string _xml_element_ThresholdComposition = "ThresholdComposition";

		#endregion

		#region Json Constants

		private const string _json_property_targetProfile = "targetProfile";
		private const string _json_property_baseProfile = "baseProfile";
		private const string _json_property_thresholdIndex = "thresholdIndex";
		private const string _json_property_thresholdComposition = "thresholdComposition";

		#endregion

		#region Fields

		private CIMSegmentationProfile _targetProfile;
		private CIMSegmentationProfile _baseProfile;
		/// <summary>
		/// Both thresholds default to 0.0 when never set or when absent from the input.
		/// </summary>
		private double _thresholdIndex;
		private double _thresholdComposition;

		#endregion
		
		#region XML Accessors

		public CIMSegmentationProfile TargetProfile
		{
			get { return _targetProfile; }
			set
			{
				_targetProfile = value;
				RaisePropertyChanged(_xml_element_TargetProfile);
			}
		}
		
		public CIMSegmentationProfile BaseProfile
		{
			get { return _baseProfile; }
			set
			{
				_baseProfile = value;
				RaisePropertyChanged(_xml_element_BaseProfile);
			}
		}
		
		/// <summary>
		///Minimum value for target vs base value among index fields.
		/// </summary>
		public double ThresholdIndex
		{
			get { return _thresholdIndex; }
			set
			{
				_thresholdIndex = value;
				RaisePropertyChanged(_xml_element_ThresholdIndex);
			}
		}
		
		/// <summary>
		///Minimum value for target vs base value among composition fields.
		/// </summary>
		public double ThresholdComposition
		{
			get { return _thresholdComposition; }
			set
			{
				_thresholdComposition = value;
				RaisePropertyChanged(_xml_element_ThresholdComposition);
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

			if (reader.Name == _xml_element_TargetProfile)
			{
				_targetProfile = XmlReaderExtensions.ReadCIMElement<CIMSegmentationProfile>(reader);
				return true;
			}

			if (reader.Name == _xml_element_BaseProfile)
			{
				_baseProfile = XmlReaderExtensions.ReadCIMElement<CIMSegmentationProfile>(reader);
				return true;
			}

			if (reader.Name == _xml_element_ThresholdIndex)
			{
				_thresholdIndex = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}

			if (reader.Name == _xml_element_ThresholdComposition)
			{
				_thresholdComposition = XmlReaderExtensions.ReadBasicElement<double>(reader);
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

			writer.WriteElement(_xml_element_TargetProfile, _targetProfile, false);
			writer.WriteElement(_xml_element_BaseProfile, _baseProfile, false);
			writer.WriteElement(_xml_element_ThresholdIndex, _thresholdIndex, false);
			writer.WriteElement(_xml_element_ThresholdComposition, _thresholdComposition, false);
		}

		#endregion

		#region JSON Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_targetProfile, _targetProfile, settings);
			jObject.AddCIMObjectProperty(_json_property_baseProfile, _baseProfile, settings);
			// 0.0 is passed as the default value, matching the field's initial value; Deserialize
			// leaves the field unchanged when the key is missing, so a missing key reads back as
			// 0.0 on a new object.
			jObject.AddValueProperty(_json_property_thresholdIndex, _thresholdIndex, 0.0, settings);
			jObject.AddValueProperty(_json_property_thresholdComposition, _thresholdComposition, 0.0, settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember(_json_property_targetProfile, ref _targetProfile, settings);
			jObject.TrySetCIMObjectMember(_json_property_baseProfile, ref _baseProfile, settings);
			jObject.TrySetSimpleMember(_json_property_thresholdIndex, ref _thresholdIndex);
			jObject.TrySetSimpleMember(_json_property_thresholdComposition, ref _thresholdComposition);
		}

		/// <summary>
		/// Creates a <see cref="CIMSegmentationTargetGroupVisualizationProperties"/> object from a Json string that represents a <see cref="CIMSegmentationTargetGroupVisualizationProperties"/> object.
		/// </summary>
		/// <param name="json">The Json string.</param>
		/// <param name="settings">Optional deserialization settings.</param>
		/// <returns>A <see cref="CIMSegmentationTargetGroupVisualizationProperties"/> object.</returns>
		public static CIMSegmentationTargetGroupVisualizationProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSegmentationTargetGroupVisualizationProperties>(json, settings);
		}

		/// <summary>
		/// Serializes the current <see cref="CIMSegmentationTargetGroupVisualizationProperties"/> object to a Json string.
		/// </summary>
		/// <param name="settings">Optional serialization settings.</param>
		/// <returns>The Json string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep copy of the current <see cref="CIMSegmentationTargetGroupVisualizationProperties"/> object.
		/// </summary>
		/// <returns>A <see cref="CIMSegmentationTargetGroupVisualizationProperties"/> object.</returns>
        public CIMSegmentationTargetGroupVisualizationProperties Clone()
        {
            return ProJsonUtils.Clone<CIMSegmentationTargetGroupVisualizationProperties>(this);
        }
        #endregion

        #region Binary Serialization

        /// <summary>
        /// Read order must match Serialize: two profiles, then ThresholdIndex, then
        /// ThresholdComposition.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_targetProfile = BinaryUtil.ReadCIMObject(reader) as CIMSegmentationProfile;
			_baseProfile = BinaryUtil.ReadCIMObject(reader) as CIMSegmentationProfile;
			// Each threshold takes 8 bytes as a raw double with no presence flag; swapping the two
			// reads would silently exchange their values.
			_thresholdIndex = reader.ReadDouble();
			_thresholdComposition = reader.ReadDouble();

		}

		/// <summary>
		/// The base is called with false so only this type's CLSID is written.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObject(_targetProfile, writer);
			BinaryUtil.WriteCIMObject(_baseProfile, writer);
			// Raw doubles are written in field order; Deserialize reads them back in this same
			// order.
			writer.Write(_thresholdIndex);
			writer.Write(_thresholdComposition);

		}

		#endregion
	}
}
