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
	/// An object that describes the geometry of a spherical slice object.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <c>CIMSliceSphereEADefinition</c> is an element of an <see cref="CIMExploratoryAnalysisDefinition"/> and describes the geometry of an unrendered spherical slice companion object.  It is used to interactively slice the features of a 3D dataset or the datablocks of a voxel dataset.
	/// To deserialize JSON you should use the <see cref="CIMSliceSphereEADefinition.FromJson"/> function.
	/// </para>
	/// </remarks>
	public class CIMSliceSphereEADefinition : CIMExploratoryAnalysisDefinition
	{
		#region XML element names
		/// <summary>
		/// These names are also the property names passed to RaisePropertyChanged.
		/// </summary>
		private const string _xml_element_CenterPoint = "CenterPoint";
		private const string _xml_element_Radius = "Radius";
		private const string _xml_element_CullDirection = "CullDirection";
		#endregion
		#region json property names
		private const string _json_property_centerPoint = "centerPoint";
		private const string _json_property_radius = "radius";
		private const string _json_property_cullDirection = "cullDirection";
		#endregion

		#region Fields
		private MapPoint _centerPoint;
		/// <summary>
		/// Radius starts at 0, the same as its JSON default, unlike the 100 that the cylinder and
		/// plane sizes start at.
		/// </summary>
		private double _radius;
		private CullDirection _cullDirection;
		#endregion


		#region Properties

		/// <summary>
		/// The center point of the unrendered sphere slice object.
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
		/// The radius of the unrendered spherical slice object.
		/// </summary>
		public double Radius
		{
			get { return _radius; }
			set
			{
				_radius = value;
				RaisePropertyChanged(_xml_element_Radius);
			}
		}

		/// <summary>
		/// The cullDirection of the unrendered spherical slice object.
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
		/// Base elements come first; false means the name is not one this class knows.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if ( base.ReadXmlElement(reader) == true )
				return true;
			if ( reader.Name == _xml_element_CenterPoint )
			{
				_centerPoint = XmlReaderExtensions.ReadGeometryElement<MapPoint>(reader); return true;
			}
			if ( reader.Name == _xml_element_Radius )
			{
				_radius = XmlReaderExtensions.ReadBasicElement<double>(reader); return true;
			}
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
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_Radius, _radius);
			XmlWriterExtensions.WriteElement<CullDirection>(writer, _xml_element_CullDirection, _cullDirection);
		}


		#region Json support
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddExternalObjectProperty(_json_property_centerPoint, _centerPoint, settings);
			// A radius of 0 is the default passed with the value, so a missing radius reads back
			// as 0.
			jObject.AddValueProperty(_json_property_radius, _radius, 0.0, settings);
			// Always written, by enum name.
			jObject[_json_property_cullDirection] = _cullDirection.ToString();
		}

		/// <summary>
		/// Missing properties leave the fields as they are; radius stays 0 on a fresh object.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetExternalObjectMember<MapPoint>(_json_property_centerPoint, ref _centerPoint);
			jObject.TrySetSimpleMember(_json_property_radius, ref _radius);
			jObject.TrySetEnumMember(_json_property_cullDirection, ref _cullDirection);
		}


		/// <summary>
		/// Convert a string containing JavaScript Object Notation (JSON) to an instance of this type.
		/// </summary>
		/// <param name="json">A string containing JavaScript Object Notation (JSON).</param>
		/// <param name="settings">Optional deserialization settings.</param>
		public static CIMSliceSphereEADefinition FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSliceSphereEADefinition>(json, settings);
		}

		/// <summary>
		/// Serialize the object to a string containing JavaScript Object Notation (JSON).
		/// <seealso cref="CIMSliceSphereEADefinition.FromJson"/>
		/// </summary>
		/// <param name="settings">Optional serialization settings.</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Convenience method to make and return a copy of the object.
		/// </summary>
		public CIMSliceSphereEADefinition Clone()
		{
			// The copy goes through a JSON round trip.
			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Binary Support

		/// <summary>
		/// Type id for the binary format; it must stay fixed for stored data to load.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(1069789672, (ushort)53187, (ushort)19163, (byte)158, (byte)254, (byte)74, (byte)162, (byte)214, (byte)191, (byte)84, (byte)232);

		internal override void Deserialize(BinaryReader reader)
		{
			// Order must mirror Serialize: base, center point, radius as a double, cull direction
			// as an Int32.
			base.Deserialize(reader);
			BinaryUtil.ReadGeometry(ref _centerPoint, reader);
			_radius = reader.ReadDouble();
			_cullDirection = (CullDirection)reader.ReadInt32();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the type id; the base writes none.
			if ( writeCLSID ) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteGeometry(_centerPoint, writer);
			writer.Write(_radius);
			writer.Write(Convert.ToInt32(_cullDirection));
		}

		#endregion
	}
}
