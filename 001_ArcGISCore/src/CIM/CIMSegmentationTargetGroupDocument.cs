using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// A versioned document that holds a segmentation target group.
    /// </summary>
    public class CIMSegmentationTargetGroupDocument : CIMVersion
    {
        /// <summary>
        /// Written ahead of the fields in binary form when writeCLSID is true; changing it breaks
        /// reading of stored documents.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("a5a50339-3d7a-495a-85e7-b34da60fad83");

		#region XML Constants

		private const string _xml_element_TargetGroup = "TargetGroup";

		#endregion

		#region Json Constants

		private const string _json_property_targetGroup = "targetGroup";

		#endregion

		#region Fields

		/// <summary>
		/// The document holds one group; all of the group's data is nested inside this single field
		/// in every format.
		/// </summary>
		private CIMSegmentationTargetGroup _targetGroup;

		#endregion
		
		#region XML Accessors

		public CIMSegmentationTargetGroup TargetGroup
		{
			get { return _targetGroup; }
			set
			{
				_targetGroup = value;
				RaisePropertyChanged(_xml_element_TargetGroup);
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

			if (reader.Name == _xml_element_TargetGroup)
			{
				_targetGroup = XmlReaderExtensions.ReadCIMElement<CIMSegmentationTargetGroup>(reader);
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

			writer.WriteElement(_xml_element_TargetGroup, _targetGroup, false);
		}

		#endregion

		#region JSON Serialization

		/// <summary>
		/// Version data from the base is written before the group, so a reader can examine the
		/// version before the payload.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_targetGroup, _targetGroup, settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember(_json_property_targetGroup, ref _targetGroup, settings);
		}

		/// <summary>
		/// Creates a <see cref="CIMSegmentationTargetGroupDocument"/> object from a Json string that represents a <see cref="CIMSegmentationTargetGroupDocument"/> object.
		/// </summary>
		/// <param name="json">The Json string.</param>
		/// <param name="settings">Optional deserialization settings.</param>
		/// <returns>A <see cref="CIMSegmentationTargetGroupDocument"/> object.</returns>
		public static CIMSegmentationTargetGroupDocument FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSegmentationTargetGroupDocument>(json, settings);
		}

		/// <summary>
		/// Serializes the current <see cref="CIMSegmentationTargetGroupDocument"/> object to a Json string.
		/// </summary>
		/// <param name="settings">Optional serialization settings.</param>
		/// <returns>The Json string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep copy of the current <see cref="CIMSegmentationTargetGroupDocument"/> object.
		/// </summary>
		/// <returns>A <see cref="CIMSegmentationTargetGroupDocument"/> object.</returns>
        public CIMSegmentationTargetGroupDocument Clone()
        {
            return ProJsonUtils.Clone<CIMSegmentationTargetGroupDocument>(this);
        }
        #endregion

        #region Binary Serialization

        internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// A stored object of another type becomes null here because of the "as" cast, rather
			// than raising an error.
			_targetGroup = BinaryUtil.ReadCIMObject(reader) as CIMSegmentationTargetGroup;

		}

		/// <summary>
		/// The base is called with false so the version fields follow this document's CLSID without
		/// a second one.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObject(_targetGroup, writer);

		}

		#endregion
	}
}
