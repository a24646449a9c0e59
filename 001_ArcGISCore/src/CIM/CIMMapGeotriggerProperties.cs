using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// The geotrigger properties of a map
	/// </summary>
	public class CIMMapGeotriggerProperties : CIMObject
	{
		#region Private Constants
		private const string _xml_element_Geotriggers = "Geotriggers";
		/// <summary>
		/// The JSON name is camel-cased, unlike the XML element name, so the two constants are not
		/// interchangeable.
		/// </summary>
		private const string _json_property_geotriggers = "geotriggers";
		#endregion

		#region Private Fields
		private CIMGeotrigger[] _geotriggers;
		#endregion

		#region Public Properties
		/// <summary>
		/// Geotriggers
		/// </summary>
		public CIMGeotrigger[] Geotriggers
		{
			get
			{
				return _geotriggers;
			}
			set
			{
				_geotriggers = value;
				// Setting the property raises a change notification named after the XML element,
				// which matches the property name. The readers below assign the field directly and
				// raise no notification.
				RaisePropertyChanged(_xml_element_Geotriggers);
			}
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Read an &lt;XmlElement&gt; element from the XmlReader.
		/// </summary>
		/// <param name="reader"> XmlReader.</param>
		/// <returns>true if successfully read.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base type gets the first chance at each element. Only elements it does not
			// recognise reach the Geotriggers check, and false lets the caller handle anything
			// unknown.
			if (base.ReadXmlElement(reader)) { return true; }

			// <Geotriggers>
			if (reader.Name == _xml_element_Geotriggers)
			{
				// This assigns the backing field, not the property, so reading XML does not raise
				// a change notification.
				_geotriggers = reader.ReadCIMArrayElement<CIMGeotrigger>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Serializes a CIMMapGeotriggerProperties object to the supplied XmlWriter.
		/// </summary>
		/// <param name="writer"> XmlWriter.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// <Geotriggers>
			writer.WriteArrayElement(_xml_element_Geotriggers, _geotriggers, false);
		}
		#endregion

		#region Public Methods
		#region JSON specific methods

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Geotriggers
			jObject.AddCIMObjectArrayProperty(_json_property_geotriggers, _geotriggers, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Geotriggers
			jObject.TrySetCIMObjectArrayMember<CIMGeotrigger>(_json_property_geotriggers, ref _geotriggers, settings);
		}

		/// <summary>
		///  Deserializes a CIMMapGeotriggerProperties object from a json string.
		/// </summary>
		/// <param name="json"> Serialized CIMMapGeotriggerProperties object.</param>
		/// <param name="settings">JSON deserialization settings.</param>
		/// <returns> A CIMMapGeotriggerProperties object.</returns>
		public new static CIMMapGeotriggerProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMMapGeotriggerProperties>(settings);
		}

		/// <summary>
		/// Serializes CIMMapGeotriggerProperties.
		/// </summary>
		/// <param name="settings">JSON serialization settings</param>
		/// <returns>A json string that represents serialized CIMMapGeotriggerProperties</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion

		#region Clone

		/// <summary>
		/// Creates a deep copy of this object
		/// </summary>
		/// <returns>A copy of this object</returns>
		public new CIMMapGeotriggerProperties Clone()
		{
			return this.Clone<CIMMapGeotriggerProperties>();
		}
		#endregion

		#region Binary Serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			//Geotriggers
			BinaryUtil.ReadCIMObjectArray<CIMGeotrigger>(ref _geotriggers, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the type being written puts its CLSID first. The base call passes false so the
			// base fields follow without a second identifier.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// The binary layout is the optional CLSID, then the base fields, then Geotriggers.
			// Deserialize must read in this same order.
			base.Serialize(writer, false);

			//Geotriggers
			BinaryUtil.WriteCIMObjectArray<CIMGeotrigger>(_geotriggers, writer);
		}

		/// <summary>
		/// This is the GUID written ahead of the fields when writeCLSID is true.
		/// </summary>
		internal new static Guid CLSID { get; } = new Guid(@"47428FAC-1BF1-4E7E-AE92-76E070DA1BBA");
		#endregion
		#endregion

	} // end CIMMapGeotriggerProperties

} // end namespace
