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
	/// An object that describes the geometry of a cylindrical slice object.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <c>CIMSliceCylinderEADefinition</c> is an element of an <see cref="CIMExploratoryAnalysisDefinition"/> and describes the geometry of an unrendered cylindrical slice companion object.  It is used to interactively slice the features of a 3D dataset or the datablocks of a voxel dataset.
	/// To deserialize JSON you should use the <see cref="CIMSliceCylinderEADefinition.FromJson"/> function.
	/// </para>
	/// </remarks>
	public class CIMSliceCylinderEADefinition : CIMExploratoryAnalysisDefinition
	{
		#region XML element names
		/// <summary>
		/// XML element names double as the property names passed to RaisePropertyChanged, so
		/// renaming one changes both the saved element and the change notification.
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
		/// <summary>
		/// Left null until set or read, so every serializer must cope with a missing center point.
		/// </summary>
		private MapPoint _centerPoint;
		private double _heading;
		private double _pitch;
		private CullDirection _cullDirection;
		#endregion

		#region Private Fields not exposed in the CIM
		/// <summary>
		/// Height and width start at 100, matching the defaults the JSON writer passes for them;
		/// change both together.
		/// </summary>
		private double _height = 100.0;
		private double _width = 100.0;
		#endregion


		#region Properties

		/// <summary>
		/// The center point of the unrendered cylinder slice object.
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
		/// The heading of the unrendered cylinder slice object.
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
		/// The pitch of the unrendered cylinder slice object.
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
		/// The height of the unrendered cylinder slice object.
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
		/// The width of the unrendered cylinder slice object.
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
		/// The cullDirection of the unrendered cylinder slice object.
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
		/// Base elements are tried first; an element only this class knows is consumed here, and
		/// false tells the caller the name was not recognized.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if ( base.ReadXmlElement(reader) == true )
				return true;
			if ( reader.Name == _xml_element_CenterPoint )
			{
				// Each branch reads the whole element and returns at once, so a later branch never
				// sees the same element.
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
			if ( reader.Name == _xml_element_CullDirection )
			{
				// The enum is parsed from its element text, so the text must match a CullDirection
				// member name.
				_cullDirection = XmlReaderExtensions.ReadBasicElement<CullDirection>(reader); return true;
			}
			return false;
		}

		/// <summary>
		/// Element order here follows the fields, after the base elements.
		/// </summary>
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
			// The third argument is the default that goes with this value; zero for heading and
			// pitch.
			jObject.AddValueProperty(_json_property_heading, _heading, 0.0, settings);
			jObject.AddValueProperty(_json_property_pitch, _pitch, 0.0, settings);
			// The default here is 100, the same as the field's starting value, so a fresh object
			// and one read back from this JSON agree.
			jObject.AddValueProperty(_json_property_height, _height, 100.0, settings);
			jObject.AddValueProperty(_json_property_width, _width, 100.0, settings);
			// Cull direction is always written, by enum name rather than number, with no default.
			jObject[_json_property_cullDirection] = _cullDirection.ToString();
		}

		/// <summary>
		/// Each TrySet call leaves its field unchanged when the property is absent, so missing
		/// height or width stays at 100 and a missing heading stays at 0.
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
		public static CIMSliceCylinderEADefinition FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSliceCylinderEADefinition>(json, settings);
		}

		/// <summary>
		/// Serialize the object to a string containing JavaScript Object Notation (JSON).
		/// <seealso cref="CIMSliceCylinderEADefinition.FromJson"/>
		/// </summary>
		/// <param name="settings">Optional serialization settings.</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Convenience method to make and return a copy of the object.
		/// </summary>
		public CIMSliceCylinderEADefinition Clone()
		{
			// The copy is made through a JSON round trip, so only what Serialize and Deserialize
			// carry survives it.
			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Binary Support

		/// <summary>
		/// Identifies this type in the binary stream; changing it breaks reading of data already
		/// written.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(3822758993, (ushort)59239, (ushort)20129, (byte)170, (byte)13, (byte)118, (byte)226, (byte)210, (byte)234, (byte)158, (byte)173);

		internal override void Deserialize(BinaryReader reader)
		{
			// Fields are read in exactly the order Serialize writes them: base, center point, four
			// doubles, then an Int32 cull direction.
			base.Deserialize(reader);
			BinaryUtil.ReadGeometry(ref _centerPoint, reader);
			_heading = reader.ReadDouble();
			_pitch = reader.ReadDouble();
			_height = reader.ReadDouble();
			_width = reader.ReadDouble();
			// The cast does not check the value, so any Int32 in the stream becomes a
			// CullDirection, named or not.
			_cullDirection = (CullDirection)reader.ReadInt32();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The type id is written only for the outermost call; the base is told not to write
			// its own, so one id leads the record.
			if ( writeCLSID ) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteGeometry(_centerPoint, writer);
			writer.Write(_heading);
			writer.Write(_pitch);
			writer.Write(_height);
			writer.Write(_width);
			// Stored as a four-byte Int32 to match ReadInt32 in Deserialize.
			writer.Write(Convert.ToInt32(_cullDirection));
		}

		#endregion
	}
}
