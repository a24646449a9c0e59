using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.IO;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Map resting state that adds a travel time estimate in seconds, defaulting to 6.
	/// </summary>
	public class CIMPresentationGravityWellRestingState : CIMPresentationMapRestingState
	{
		#region fields
		/// <summary>
		/// The default of 6 is repeated as 6.0 in JSON Serialize below; change both together or the
		/// default will be mishandled in JSON.
		/// </summary>
		private double _travelTime = 6;

		/// <summary>
		/// Represents Travel time estimate in seconds. Gets and sets values for Travel time estimate in seconds.
		/// </summary>
		private const string _xml_element_TravelTime = "TravelTime";

		internal static Guid CLSID { get; } = new Guid("CE243818-419C-4C0A-B322-4448DC602639");
		#endregion

		#region properties

		/// <summary>
		/// Represents Travel time estimate in seconds. Gets and sets values for Travel time estimate in seconds.
		/// </summary>
		public double TravelTime
		{
			get { return _travelTime; }
			set 
			{ 
				_travelTime = value; 
				// Passes the XML element name, which matches the property name, as the changed
				// property.
				RaisePropertyChanged(_xml_element_TravelTime);
			}
		}
		#endregion

		#region xml methods
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are read first; only elements the base rejects are checked against
			// TravelTime.
			if(base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_TravelTime)
			{
				_travelTime = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes an object instance to xml.
		/// </summary>
		/// <param name="writer">The XmlWriter.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_TravelTime, _travelTime);
		}
		#endregion

		#region json methods
		private const string _json_property_travelTime = "travelTime";
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// 6.0 is passed as the default value and must stay equal to the field initializer.
			jObject.AddValueProperty(_json_property_travelTime,_travelTime, 6.0,settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Only the base and travelTime keys are read here; the lookup is by key, so property
			// order is irrelevant.
			jObject.TrySetSimpleMember(_json_property_travelTime, ref _travelTime);
		}
		#endregion

		#region json convenience methods

		/// <summary>
		/// Creates a <see cref="CIMPresentationGravityWellRestingState"/> from json formatted string
		/// </summary>
		/// <param name="json">A JSON format string.</param>
		/// <param name="settings">(optional) A <see cref="JsonDeserializationSettings"/> object which controls deserialization of the JSON format string.</param>
		/// <returns>A new <see cref="CIMPresentationGravityWellRestingState"/> object.</returns>
		public static new CIMPresentationGravityWellRestingState FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMPresentationGravityWellRestingState>(json, settings);
        }
        
        /// <summary>
        /// Serializes the <see cref="CIMPresentationGravityWellRestingState"/> object to a json formatted string.
        /// </summary> 
        /// <param name="settings">(optional) A <see cref="JsonSerializationSettings"/> object which controls serialization of the JSON format string.</param>
        /// <returns>A json string.</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
        
        /// <summary>
        /// Performs a deep copy of this <see cref="CIMPresentationGravityWellRestingState"/> object.
        /// </summary> 
        /// <returns>A copy of the object.</returns>
        public new CIMPresentationGravityWellRestingState Clone()
        {
            // The copy is made by a JSON round trip, so TravelTime must stay in the JSON methods
            // to survive cloning.
            return ProJsonUtils.Clone<CIMPresentationGravityWellRestingState>(this);
        }

		#endregion
		#region binary methods
        /// <summary>
        /// Initializes the object from a binary reader.
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // Read as a raw 8-byte double right after the base fields, matching the write order in
            // Serialize.
            _travelTime = reader.ReadDouble();
        }
        
        /// <summary>
        /// Writes an object instance to a binary writer.
        /// </summary>
        /// <param name="writer">The binary writer.</param>
        /// <param name="writeCLSID">(optional) Whether to write the class CLSID. The default value is true.</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The class GUID leads the stream only at the outermost call; the base is told not to
            // write its own.
            if(writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            
            base.Serialize(writer, false);
            // BinaryWriter.Write(double) writes 8 bytes, the count ReadDouble expects.
            writer.Write(_travelTime);
        }
		#endregion
	}
}
