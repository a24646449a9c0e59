using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A contouring effect is a procedural effect that is used to project or render a contour
	/// </summary>
	/// <remarks>
	/// <para><b>Target Framework Availability:</b></para>
	/// <list type="bullet">
	/// <item><description>.NET: Available since 3.6</description></item>
	/// </list>
	/// <para><b>Required Arguments</b></para>
	/// <para><see cref="Distance"/></para>
	/// <para><b>Optional Arguments</b></para>
	/// <para><see cref="UseRealWorldSizeThickness"/> <see cref="Thickness"/></para>
	/// </remarks>
	public class CIMContouringEffect : CIMSurfaceEffect
	{
		#region Constructors
		/// <summary>
		/// Construct a contouring effect 
		/// </summary>
		public CIMContouringEffect()
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// The distance between contour lines
		/// </summary>
		/// <remarks>
		/// <para>Remarks:</para><para>Valid for contour lines.</para>
		/// </remarks>
		public double Distance
		{
			get { return _distance; }
			set
			{
				_distance = value;
				// The string passed to RaisePropertyChanged must match the property name exactly,
				// or bound listeners will not refresh.
				RaisePropertyChanged("Distance");
			}
		}

		/// <summary>
		/// Specifies whether the thickness of lines or the width of stream lines or vector lines is real world.
		/// </summary>
		/// <remarks>
		/// <para>Remarks:</para><para>Valid for contour lines, isoclines, streamlines, vector fields.</para>
		/// </remarks>
		public bool UseRealWorldSizeThickness
		{
			get { return _useRealWorldSizeThickness; }
			set
			{
				_useRealWorldSizeThickness = value;
				RaisePropertyChanged("UseRealWorldSizeThickness");
			}
		}

		/// <summary>
		/// The thickness of contour lines, isolines, streamlines or the total length of vector lines
		/// </summary>
		/// <remarks>
		/// <para>Remarks:</para><para>Valid for contour lines, isoclines, streamlines, vector fields.</para>
		/// </remarks>
		public double Thickness
		{
			get { return _thickness; }
			set
			{
				_thickness = value;
				RaisePropertyChanged("Thickness");
			}
		}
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

			// The base class gets the first chance to claim the element, so names it already
			// handles are never matched here. An unrecognised name returns false and leaves the
			// element to the caller.
			if (reader.Name == _xml_element_Distance)
			{
				// The field is set directly instead of through the property, so reading XML raises
				// no PropertyChanged notifications; the JSON and binary readers do the same.
				_distance = reader.ReadBasicElement<double>();
				return true;				
			}

			if (reader.Name == _xml_element_UseRealWorldSizeThickness)
			{
				_useRealWorldSizeThickness = reader.ReadBasicElement<bool>();
				return true;				
			}

			if (reader.Name == _xml_element_Thickness)
			{
				_thickness = reader.ReadBasicElement<double>();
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
			writer.WriteElement<double>(_xml_element_Distance, _distance);
			writer.WriteElement(_xml_element_UseRealWorldSizeThickness, _useRealWorldSizeThickness);
			writer.WriteElement(_xml_element_Thickness, _thickness);
		}
		private const string _xml_element_Distance = "Distance";
		private const string _xml_element_UseRealWorldSizeThickness = "UseRealWorldSizeThickness";
		private const string _xml_element_Thickness = "Thickness";
		#endregion

		#region Json
		/// <summary>
		/// Serialize to json JObject
		/// /// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The third argument is the default for this property; it matches the field
			// initializer (1000 here, true and 5 below), and changing one without the other would
			// alter what an omitted JSON property means.
			jObject.AddValueProperty(_json_property_distance, _distance, 1000d, settings);
			jObject.AddValueProperty(_json_property_useRealWorldSizeThickness, _useRealWorldSizeThickness, true, settings);
			jObject.AddValueProperty(_json_property_thickness, _thickness, 5d, settings);
		}

		/// <summary>
		/// Deserialize from json JObject
		/// /// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// TrySetSimpleMember writes through the ref only when the property can be read, so a
			// missing member leaves the field at its initializer default rather than zero or
			// false.
			jObject.TrySetSimpleMember<double>(_json_property_distance, ref _distance);
			jObject.TrySetSimpleMember<bool>(_json_property_useRealWorldSizeThickness, ref _useRealWorldSizeThickness);
			jObject.TrySetSimpleMember<double>(_json_property_thickness, ref _thickness);
		}

		/// <summary>
		/// Create <see cref="CIMContouringEffect"/> object from a JSON representation
		/// </summary>
		/// <param name="json">JSON representation of the object</param>
		/// <param name="settings">How to interpret the JSON</param>
		/// <returns><see cref="CIMContouringEffect"/> object</returns>
		public static new CIMContouringEffect FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMContouringEffect>(json, settings);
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
		internal static System.Guid CLSID => new System.Guid(0x3955f6ef, 0xced4, 0x48a1, 0xb1, 0x05, 0xf0, 0xca, 0x14, 0x45, 0xe8, 0xc6);
		
		#endregion

		/// <summary>
		/// Deeply clone this object
		/// </summary>
		/// <returns>A new CIMContouringEffect object which is a deep clone of this instance</returns>
		/// <remarks>Returns a non derived object. To get type specific clone use ToJson/FromJson APIs</remarks>
		public CIMContouringEffect Clone()
		{
			// The clone goes through a JSON round trip, so only members covered by Serialize and
			// Deserialize are copied.
			return ProJsonUtils.Clone<CIMContouringEffect>(this);
		}
		#endregion

		#region Data
		const string _json_property_distance = "distance";
		const string _json_property_useRealWorldSizeThickness = "useRealWorldSizeThickness";
		const string _json_property_thickness = "thickness";
		
		/// <summary>
		/// These initial values must stay equal to the defaults passed to AddValueProperty in
		/// Serialize, so an unchanged effect round-trips through JSON with the same values.
		/// </summary>
		private double _distance = 1000.0;
		private bool _useRealWorldSizeThickness = true;
		private double _thickness = 5.0;

		#endregion


		#region Binary Members
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The binary layout is positional, with no names: base fields, then distance, the flag
			// and thickness, in the same order Serialize writes them. Reordering either side
			// corrupts every field after the change.
			_distance = reader.ReadDouble();
			// The true argument is passed as the fallback for the variant bool; it matches the
			// field default for UseRealWorldSizeThickness.
			_useRealWorldSizeThickness = BinaryUtil.ReadVariantBool(reader, true);
			_thickness = reader.ReadDouble();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the type GUID; the base is called with false so a
			// second GUID never lands inside the record.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			writer.Write(_distance);
			BinaryUtil.WriteVariantBool(_useRealWorldSizeThickness, writer);
			writer.Write(_thickness);
		}

		#endregion
	}
}
