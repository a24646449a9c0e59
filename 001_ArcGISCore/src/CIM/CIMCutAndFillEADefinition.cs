using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// The definition of cut and fill analysis.
	/// </summary>
	/// <remarks>
	/// <para><b>Target Framework Availability:</b></para>
	/// <list type="bullet">
	/// <item><description>.NET: Available since 3.5</description></item>
	/// </list>
	/// <para><b>Required Arguments</b></para>
	/// <para><see cref="FeatureClassDatasetUsed"/> <see cref="CutFillPlane"/> <see cref="XYResolution"/></para>
	/// <para><b>Optional Arguments</b></para>
	/// <para><see cref="NoDataValue"/> <see cref="TrimBoundary"/></para>
	/// </remarks>
	public class CIMCutAndFillEADefinition : CIMExploratoryAnalysisDefinition
	{
		#region Constructors
		/// <summary>
		/// Construct a definition of cut and fill analysis.
		/// </summary>
		public CIMCutAndFillEADefinition()
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// The polygon that defines the cut and fill plane.
		/// </summary>
		public Polygon CutFillPlane
		{
			get { return _cutFillPlane; }
			set
			{
				_cutFillPlane = value;
				RaisePropertyChanged("CutFillPlane");
			}
		}
		/// <summary>
		/// There is no initializer, so the plane stays null until it is set or read from XML, JSON
		/// or binary. Every serializer here passes it on as is, null included.
		/// </summary>
		private Polygon _cutFillPlane;
		#endregion

		#region Overrides

		#region Xml
		/// <summary>
		/// Read a CIM object from Xml <see cref="System.Xml.XmlReader"/>
		/// </summary>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/></param>
		/// <returns>True if the CIM object was successfully read from the xml</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) { return true; }

			if (reader.Name == _xml_element_CutFillPlane)
			{
				// The element is parsed as geometry and typed as a Polygon; this reader relies on
				// the same element name that WriteXmlElements writes.
				_cutFillPlane = reader.ReadGeometryElement<Polygon>();
				return true;				
			}
			return false;
		}

		/// <summary>
		/// Write the CIM object contents to an xml writer
		/// </summary>
		/// <param name="writer">The Xml writer</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteGeometryElement<Polygon>(_xml_element_CutFillPlane, _cutFillPlane);
		}
		private const string _xml_element_CutFillPlane = "CutFillPlane";
		#endregion

		#region Json
		/// <summary>
		/// Serialize to json JObject
		/// /// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddExternalObjectProperty(_json_property_cutFillPlane, _cutFillPlane, settings);
		}

		/// <summary>
		/// Deserialize from json JObject
		/// /// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Unlike the value members of the contouring effect, this is an external object
			// member, so the polygon is rebuilt through the geometry JSON format instead of a
			// simple value conversion.
			jObject.TrySetExternalObjectMember<Polygon>(_json_property_cutFillPlane, ref _cutFillPlane);
		}

		/// <summary>
		/// Create <see cref="CIMCutAndFillEADefinition"/> object from a JSON representation
		/// </summary>
		/// <param name="json">JSON representation of the object</param>
		/// <param name="settings">How to interpret the JSON</param>
		/// <returns><see cref="CIMCutAndFillEADefinition"/> object</returns>
		public static new CIMCutAndFillEADefinition FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMCutAndFillEADefinition>(json, settings);
		}

		/// <summary>
		/// Serialize the object to JSON
		/// </summary>
		/// <param name="settings">How to control the serialization</param>
		/// <returns>JSON representation of the object</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// The object type identifier
		/// </summary>
		internal static System.Guid CLSID => new System.Guid(0x0c9c3381, 0x89e6, 0x41c6, 0x88, 0xcc, 0x04, 0xd5, 0x04, 0x25, 0x15, 0xf6);
		
		#endregion

		/// <summary>
		/// Deeply clone this object
		/// </summary>
		/// <returns>A new CIMCutAndFillEADefinition object which is a deep clone of this instance</returns>
		/// <remarks>Returns a non derived object. To get type specific clone use ToJson/FromJson APIs</remarks>
		public CIMCutAndFillEADefinition Clone()
		{
			// Cloning round-trips through JSON, so the copied polygon is a deserialized geometry
			// and not the same reference as the original.
			return ProJsonUtils.Clone<CIMCutAndFillEADefinition>(this);
		}
		#endregion


		#region Json Property name constants
		const string _json_property_cutFillPlane = "cutFillPlane";
		#endregion

		#region Binary Members
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The geometry is read through a ref, so the existing _cutFillPlane is passed in and
			// may be replaced; this must stay after base.Deserialize to match the write order in
			// Serialize.
			BinaryUtil.ReadGeometry(ref _cutFillPlane, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The GUID is written only at the outermost level, and the base is called with false,
			// so the stream carries one type tag followed by base fields and then the polygon.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// The polygon is written last and must be read back last; any new field has to be
			// appended after it on both sides.
			BinaryUtil.WriteGeometry(_cutFillPlane, writer);
		}

		#endregion
	}
}
