using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Places a marker at each extremity (begin and end point) of a line.
	/// </summary>
	public class CIMMarkerPlacementAtExtremities : CIMMarkerStrokePlacement
	{
		/// <summary>
		/// Derives directly from CIMMarkerStrokePlacement, so this OffsetAlongLine is a separate
		/// field from the one on CIMMarkerPlacementAlongLine. Both use the same XML and JSON names.
		/// </summary>
		private const string _xml_element_ExtremityPlacement = "ExtremityPlacement";
		private const string _xml_element_OffsetAlongLine = "OffsetAlongLine";
		private const string _json_property_extremityPlacement = "extremityPlacement";
		private const string _json_property_offsetAlongLine = "offsetAlongLine";
		#region Member variables
		private ExtremityPlacement _extremityPlacement;
		private double _offsetAlongLine;
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets the alignment of the marker with respect to the extremity points.
		/// </summary>
		public ExtremityPlacement ExtremityPlacement
		{
			get { return _extremityPlacement; }
			set
			{
				_extremityPlacement = value;
				// The notification name is the XML element constant. It equals the property name
				// ExtremityPlacement, so keep the two in step.
				RaisePropertyChanged(_xml_element_ExtremityPlacement);
			}
		}
		/// <summary>
		/// Gets or sets a master offset along line.
		/// </summary>
		public double OffsetAlongLine
		{
			get { return _offsetAlongLine; }
			set
			{
				_offsetAlongLine = value;
				RaisePropertyChanged(_xml_element_OffsetAlongLine);
			}
		}
		#endregion

		#region XML
		/// <summary>
		/// Processes the element.
		/// </summary>
		/// <param name="reader"></param>
		/// <returns>True if the element was processed; otherwise false.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_ExtremityPlacement)
			{
				_extremityPlacement = reader.ReadBasicElement<ExtremityPlacement>();
				return true;
			}
			if (reader.Name == _xml_element_OffsetAlongLine)
			{
				// Reads assign the fields directly, so no property-change notification is raised
				// while loading.
				_offsetAlongLine = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Writes the elements.
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<ExtremityPlacement>(_xml_element_ExtremityPlacement, _extremityPlacement, false);
			writer.WriteElement<double>(_xml_element_OffsetAlongLine, _offsetAlongLine, false);
		}
		#endregion

		#region JSON
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// ExtremityPlacement is always written, as its member name. OffsetAlongLine uses 0.0,
			// matching the field's zero default.
			jObject[_json_property_extremityPlacement] = _extremityPlacement.ToString();
			jObject.AddValueProperty(_json_property_offsetAlongLine, _offsetAlongLine, 0.0, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetEnumMember(jObject, _json_property_extremityPlacement, ref _extremityPlacement);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_offsetAlongLine, ref _offsetAlongLine);
		}

		///<summary>Converts a well-formed JSON string into an instance of CIMMarkerPlacementAtExtremities</summary>
		///<param name="json">A well-formed JSON string</param>
		///	<param name="settings">JsonDeserializationSettings settings</param>
		///<returns>CIMMarkerPlacementAtExtremities</returns>
		public static CIMMarkerPlacementAtExtremities FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMarkerPlacementAtExtremities>(json, settings);
		}

		///<summary>Converts an instance of CIMMarkerPlacementAtExtremities into its JSON representation</summary>
		///<returns>The JSON representation as a string.</returns>
		///	<param name="settings">JsonSerializationSettings settings</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		///<summary>Creates a copy of CIMMarkerPlacementAtExtremities</summary>
		///<returns>CIMMarkerPlacementAtExtremities</returns>
		public CIMMarkerPlacementAtExtremities Clone()
		{

			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Binary IO
		/// <summary>
		/// The CLSID is written into the binary stream ahead of the fields, so stored data carries
		/// this exact value. Keep it unchanged and distinct from the other placement classes.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("557A2004-CD20-420D-A1C9-30E5E6B3A7F1");

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// ExtremityPlacement (Int32), then OffsetAlongLine (double): 12 bytes after the base
			// fields, in the order Serialize writes them.
			_extremityPlacement = (ExtremityPlacement)reader.ReadInt32();
			_offsetAlongLine = reader.ReadDouble();

		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID is written once, here, and the base is told not to write another.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, writeCLSID: false);
			// The cast fixes the enum at 4 bytes to match ReadInt32 in Deserialize.
			writer.Write((Int32)_extremityPlacement);
			writer.Write(_offsetAlongLine);

		}
		#endregion
	}
}
