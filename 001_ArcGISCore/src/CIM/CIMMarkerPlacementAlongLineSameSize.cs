using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Places markers along a single line with same size markers and accurate spacings between markers.
	/// </summary>
	public class CIMMarkerPlacementAlongLineSameSize : CIMMarkerPlacementAlongLine
	{
		#region Member variables
		#endregion

		#region Public properties
		#endregion

		#region XML
		/// <summary>
		/// Processes the element.
		/// </summary>
		/// <param name="reader"></param>
		/// <returns>True if the element was processed; otherwise false.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// This class has no fields of its own, so every element is left to the base.
			if (base.ReadXmlElement(reader))
				return true;

			// Anything the base does not recognise is reported as unprocessed.
			return false;
		}
		/// <summary>
		/// Writes the elements.
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
		}
		#endregion

		#region JSON
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}

		///<summary>Converts a well-formed JSON string into an instance of CIMMarkerPlacementAlongLineSameSize</summary>
		///<param name="json">A well-formed JSON string</param>
		///	<param name="settings">JsonDeserializationSettings settings</param>
		///<returns>CIMMarkerPlacementAlongLineSameSize</returns>
		public static CIMMarkerPlacementAlongLineSameSize FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMarkerPlacementAlongLineSameSize>(json, settings);
		}

		///<summary>Converts an instance of CIMMarkerPlacementAlongLineSameSize into its JSON representation</summary>
		///<returns>The JSON representation as a string.</returns>
		///	<param name="settings">JsonSerializationSettings settings</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		///<summary>Creates a copy of CIMMarkerPlacementAlongLineSameSize</summary>
		///<returns>CIMMarkerPlacementAlongLineSameSize</returns>
		public CIMMarkerPlacementAlongLineSameSize Clone()
		{

			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Binary IO
		/// <summary>
		/// The only thing this class adds to the binary form is this CLSID. The payload after it is
		/// exactly the base along-line fields.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("5556124F-5565-4E24-8A89-4DEE5F79B988");

		internal override void Deserialize(BinaryReader reader)
		{
			// Nothing follows the base fields, so reading ends where the base stops.
			base.Deserialize(reader);

		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID is written once, here, and the base is told not to write another.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, writeCLSID: false);

		}
		#endregion
	}
}
