using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// An object that describes the geometry of a planar slice object.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <c>CIMSlicePlaneEADefinition</c> is an element of an <see cref="CIMExploratoryAnalysisDefinition"/> and describes the geometry of an unrendered planar slice companion object.  It is used to interactively slice the features of a 3D dataset or the datablocks of a voxel dataset.
	/// To deserialize JSON you should use the <see cref="CIMSlicePlaneEADefinition.FromJson"/> function.
	/// </para>
	/// </remarks>
	public class CIMSlicePlaneEADefinition : CIMExploratoryAnalysisDefinition
	{
		#region XML element names
		/// <summary>
		/// Same names as the cylinder definition; these names are also the property names passed to
		/// RaisePropertyChanged.
		/// </summary>
		private const string _xml_element_CenterPoint = "CenterPoint";
		private const string _xml_element_Heading = "Heading";
		private const string _xml_element_Pitch = "Pitch";
		private const string _xml_element_Height = "Height";
		private const string _xml_element_Width = "Width";
		private const string _xml_element_CullDirection = "CullDirection";
		#endregion
		#region json property names
		private const string _json_property_centerPoint = "centerPoint";
		private const string _json_property_heading = "heading";
		private const string _json_property_pitch = "pitch";
		private const string _json_property_height = "height";
		private const string _json_property_width = "width";
		private const string _json_property_cullDirection = "cullDirection";
		#endregion

		#region Fields
		private MapPoint _centerPoint;
		private double _heading;
		private double _pitch;
		private CullDirection _cullDirection;
		#endregion

		#region Private Fields not exposed in the CIM
		/// <summary>
		/// Both sizes start at 100, the same defaults the JSON writer uses for them.
		/// </summary>
		private double _height = 100.0;
		private double _width = 100.0;
		#endregion


		#region Properties

		/// <summary>
		/// The center point of the unrendered slice object.
		/// </summary>
		public MapPoint CenterPoint
		{
			get { return _centerPoint; }
			set
			{
				_centerPoint = value;
				RaisePropertyChanged(_xml_element_CenterPoint);
			}
		}


		/// <summary>
		/// The heading of the unrendered slice object.
		/// </summary>
		public double Heading
		{
			get { return _heading; }
			set
			{
				_heading = value;
				RaisePropertyChanged(_xml_element_Heading);
			}
		}

		/// <summary>
		/// The pitch of the unrendered slice object.
		/// </summary>
		public double Pitch
		{
			get { return _pitch; }
			set
			{
				_pitch = value;
				RaisePropertyChanged(_xml_element_Pitch);
			}
		}

		/// <summary>
		/// The height of the unrendered slice object.
		/// </summary>
		public double Height
		{
			get { return _height; }
			set
			{
				_height = value;
				RaisePropertyChanged(_xml_element_Height);
			}
		}

		/// <summary>
		/// The width of the unrendered slice object.
		/// </summary>
		public double Width
		{
			get { return _width; }
			set
			{
				_width = value;
				RaisePropertyChanged(_xml_element_Width);
			}
		}

		/// <summary>
		/// The cullDirection of the unrendered slice object.
		/// </summary>
		public CullDirection CullDirection
		{
			get { return _cullDirection; }
			set
			{
				_cullDirection = value;
				RaisePropertyChanged(_xml_element_CullDirection);
			}
		}
		#endregion

		/// <summary>
		/// Base elements are tried first; false means the element name is not one this class knows.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if ( base.ReadXmlElement(reader) == true )
				return true;
			if ( reader.Name == _xml_element_CenterPoint )
			{
				_centerPoint = XmlReaderExtensions.ReadGeometryElement<MapPoint>(reader); return true;
			}
			if ( reader.Name == _xml_element_Heading )
			{
				_heading = XmlReaderExtensions.ReadBasicElement<double>(reader); return true;
			}
			if ( reader.Name == _xml_element_Pitch )
			{
				_pitch = XmlReaderExtensions.ReadBasicElement<double>(reader); return true;
			}
			if ( reader.Name == _xml_element_Height )
			{
				_height = XmlReaderExtensions.ReadBasicElement<double>(reader); return true;
			}
			if ( reader.Name == _xml_element_Width )
			{
				_width = XmlReaderExtensions.ReadBasicElement<double>(reader); return true;
			}
			// Element text must match a CullDirection member name.
			if ( reader.Name == _xml_element_CullDirection )
			{
				_cullDirection = XmlReaderExtensions.ReadBasicElement<CullDirection>(reader); return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteGeometryElement<MapPoint>(writer, _xml_element_CenterPoint, _centerPoint);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_Heading, _heading);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_Pitch, _pitch);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_Height, _height);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_Width, _width);
			XmlWriterExtensions.WriteElement<CullDirection>(writer, _xml_element_CullDirection, _cullDirection);
		}


		#region Json support
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddExternalObjectProperty(_json_property_centerPoint, _centerPoint, settings);
			// Heading and pitch take zero as their JSON default, height and width take 100.
			jObject.AddValueProperty(_json_property_heading, _heading, 0.0, settings);
			jObject.AddValueProperty(_json_property_pitch, _pitch, 0.0, settings);
			jObject.AddValueProperty(_json_property_height, _height, 100.0, settings);
			jObject.AddValueProperty(_json_property_width, _width, 100.0, settings);
			// Cull direction is always written, by name and with no default.
			jObject[_json_property_cullDirection] = _cullDirection.ToString();
		}

		/// <summary>
		/// Absent properties leave fields at their starting values: 0 for heading and pitch, 100
		/// for height and width.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetExternalObjectMember<MapPoint>(_json_property_centerPoint, ref _centerPoint);
			jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
			jObject.TrySetSimpleMember(_json_property_pitch, ref _pitch);
			jObject.TrySetSimpleMember(_json_property_height, ref _height);
			jObject.TrySetSimpleMember(_json_property_width, ref _width);
			jObject.TrySetEnumMember(_json_property_cullDirection, ref _cullDirection);
		}


		/// <summary>
		/// Convert a string containing JavaScript Object Notation (JSON) to an instance of this type.
		/// </summary>
		/// <param name="json">A string containing JavaScript Object Notation (JSON).</param>
		/// <param name="settings">Optional deserialization settings.</param>
		public static CIMSlicePlaneEADefinition FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSlicePlaneEADefinition>(json, settings);
		}

		/// <summary>
		/// Serialize the object to a string containing JavaScript Object Notation (JSON).
		/// <seealso cref="CIMSlicePlaneEADefinition.FromJson"/>
		/// </summary>
		/// <param name="settings">Optional serialization settings.</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Convenience method to make and return a copy of the object.
		/// </summary>
		public CIMSlicePlaneEADefinition Clone()
		{
			// The copy goes through a JSON round trip, so a field left out of the JSON members is
			// lost.
			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Binary Support

		/// <summary>
		/// Type id for the binary format; it must stay fixed for stored data to load.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(3933716081, (ushort)11412, (ushort)17440, (byte)145, (byte)241, (byte)213, (byte)176, (byte)72, (byte)122, (byte)48, (byte)219);

		internal override void Deserialize(BinaryReader reader)
		{
			// The read order must mirror Serialize: base, center point, heading, pitch, height,
			// width, then cull direction.
			base.Deserialize(reader);
			BinaryUtil.ReadGeometry(ref _centerPoint, reader);
			_heading = reader.ReadDouble();
			_pitch = reader.ReadDouble();
			_height = reader.ReadDouble();
			_width = reader.ReadDouble();
			// The Int32 is cast without a range check.
			_cullDirection = (CullDirection)reader.ReadInt32();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the type id; the base is told not to write one.
			if ( writeCLSID ) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteGeometry(_centerPoint, writer);
			writer.Write(_heading);
			writer.Write(_pitch);
			writer.Write(_height);
			writer.Write(_width);
			writer.Write(Convert.ToInt32(_cullDirection));
		}

		#endregion
	}
}
