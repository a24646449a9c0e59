using System;
using System.Collections.Generic; // Required for CIMPropertySet and some of the Serialize methods 

using ArcGIS.Core.CIM;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.IO;
using System.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Represents a CIMSubLayer CIMObject... 
	/// </summary>
	public class CIMSubLayer : CIMSubLayerBase				
	{
		#region Constructor

		public  CIMSubLayer() { }

		#endregion

		#region Internal Information

		// GUID for the class...
		internal static Guid CLSID { get; } = new Guid(0x4c874b03, 0xe494, 0x4da5, 0xb7, 0x7d, 0x6d, 0x1c, 0x8a, 0xfe, 0x44, 0x48);
					 
		#endregion

		#region Xml Serialization

		#region Public XML Serialization
		#endregion

		#region Protected XML Serialization

		/// <summary>
		/// Read the current element from the XmlReader
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// pass on to base class if we don't recognise the element
			if (base.ReadXmlElement(reader))
				return true;

			// CIMSubLayer adds no elements of its own, so any name the base does not recognise is
			// reported as unread.
			return false;
		}

		/// <summary>
		/// Write the element to the XmlWriter
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);


		}
		#endregion

		#region Private XML Serialization


		#endregion

		#region XML Element Names

		#endregion

		#endregion

		#region Json Serialization
		#region Internal JSON Serialization
		/// <summary>
		/// Serialize to a JObject
		/// </summary>
		/// <param name="jObject">the object to serialize to</param>
		/// <param name="settings">The serialization settings</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
		}

		/// <summary>
		/// Deserialize from a JObject
		/// </summary>
		/// <param name="jObject">the object to deserialize from</param>
		/// <param name="settings">The serialization settings</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}
		#endregion

		#region Public JSON Serialization
		/// <summary>
		/// Creates a <see cref="CIMSubLayer"/> object from JSON.
		/// </summary>
		/// <param name="json">The JSON object to deserialize from</param>
		/// <param name="settings">The JSON deserialization settings.</param>
		/// <returns><see cref="CIMSubLayer"/> object</returns>
		public static CIMSubLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSubLayer>(json, settings);
		}
			
		/// <summary>
		/// Serializes the <see cref="CIMSubLayer"/> object to JSON.
		/// </summary>
		/// <param name="settings">The JSON serialization settings.</param>
		/// <returns>
		///  JSON representation of the <see cref="CIMSubLayer"/> object
		/// </returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
			
		/// <summary>
		/// Creates a deep clone of the <see cref="CIMSubLayer"/> instance.
		/// </summary>
		/// <returns>The cloned <see cref="CIMSubLayer"/></returns>
		public CIMSubLayer Clone()
		{
			// The copy is made through JSON, so it carries exactly the base-class fields that
			// round-trip.
			return ProJsonUtils.Clone(this);
		}
		#endregion
		#endregion

		#region Binary Serialization

		#region Internal Binary Serialization
		/// <summary>
		/// Deserialize from a BinaryReader
		/// </summary>
		/// <param name="reader">the object to deserialize from</param>
		internal override void Deserialize(BinaryReader reader)
		{
			// Deserialize reads no GUID, so the caller must already have consumed the CLSID that
			// Serialize wrote.
			base.Deserialize(reader);
		}

		/// <summary>
		/// Serialize to a BinaryWriter
		/// </summary>
		/// <param name="writer">the object to serialize to</param>
		/// <param name="writeCLSID">Write the class GUID</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// Every sublayer field is written by CIMSubLayerBase after this GUID, so the GUID must
			// come first.
			base.Serialize(writer, false);
		}
		#endregion
		#region Public Binary Serialization
		#endregion
		#endregion
	}
}
