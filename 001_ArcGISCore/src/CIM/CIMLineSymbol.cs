using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{  
	/// <summary>
	/// Symbol for lines.<para />
	/// Lines (polylines) in geodatabases and in map graphic layers are displayed using line symbols. 
	/// A line symbol consists of one or more symbol layers. <para />
	/// Different kinds of information can be communicated by including multiple layers: 
	/// For example, you can:<para />
	/// Represent the line itself using a line symbol layer.<para />
	/// Show the direction a line flows by including a marker symbol layer containing arrows.<para />
	/// Show a selected state for the line by including a selection color in a line symbol layer.<para />
	/// </summary>
	public class CIMLineSymbol : CIMMultiLayerSymbol
	{

		#region Serialization

		/// <summary>
		/// This class adds no members. Every override only forwards to CIMMultiLayerSymbol, so its
		/// XML, JSON and binary contents are exactly the base's.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}

		/// <summary>
		/// Creates an instance of CIMLineSymbol from the specified JSON string.
		/// </summary>
		/// <param name="json">The JSON string representing the CIMLineSymbol</param>
		/// <param name="settings">JSON deserialization settings</param>
		/// <returns>The newly created CIMLineSymbol</returns>
		public static CIMLineSymbol FromJson(string json, JsonDeserializationSettings settings = null) =>
			json.FromJson<CIMLineSymbol>(settings);

		/// <summary>
		/// Serializes the CIMLineSymbol to a string using JSON format.
		/// </summary>
		/// <param name="settings">JSON serialization settings</param>
		/// <returns>The CIMLineSymbol serialized in JSON format.</returns>
		public override string ToJson(JsonSerializationSettings settings = null) => 
			ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);

		/// <summary>
		/// Creates a deep copy of this object.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		/// <remarks>If this object has been initialized from a default constructor it will be null cloned.</remarks>
		public CIMLineSymbol Clone() => ProJsonUtils.Clone<CIMLineSymbol>(this);
		#endregion

		#region Binary Serialization
		/// <summary>
		/// The data that follows is purely the base's, so this identifier is what makes a stored
		/// object come back as a CIMLineSymbol. It must not change.
		/// </summary>
		internal static Guid CLSID { get; } = new("1FAB92B4-DCAA-43A7-B131-A9CEB0D0E87B");

    /// <summary>
    /// The CLSID written by Serialize is not read here. Reading starts at the base data.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
			base.Deserialize(reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
	    if (writeCLSID)
	    {
		    BinaryUtil.WriteGuid(CLSID, writer);
	    }
	    // False keeps the base from writing a second identifier after this one.
	    base.Serialize(writer, false);
    }
    #endregion
  }
}
