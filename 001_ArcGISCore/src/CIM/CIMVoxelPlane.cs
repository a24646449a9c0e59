/*
 * Describes a voxel plane with an ID, a Name, a Visible flag and two MapPoint geometries, Position
 * and Normal. It converts the plane to and from XML, JSON and a binary stream. Setters store the
 * value and raise a change notification using the XML element name. Every format handles the base
 * CIMObject data first, then ID, Name, Visible, Position and Normal in that order. The strings and
 * the points go through string- and geometry-specific helpers rather than the plain value readers.
 * Only Visible has an explicit initial value, true; the strings and points start null.
 */
using System;
using System.IO;
using System.Xml;
using NJC = Newtonsoft.Json.Converters;
using NJL = Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMVoxelPlane : CIMObject
	{
		private const string _xml_element_ID = "ID";
		private const string _xml_element_Name = "Name";
		private const string _xml_element_Visible = "Visible";
		private const string _xml_element_Position = "Position";
		private const string _xml_element_Normal = "Normal";

		/// <summary>
		/// The JSON names are camel-cased forms of the XML names, so the ID member is keyed as iD
		/// in JSON but ID in XML.
		/// </summary>
		private const string _json_property_iD = "iD";
		private const string _json_property_name = "name";
		private const string _json_property_visible = "visible";
		private const string _json_property_position = "position";
		private const string _json_property_normal = "normal";

		#region Internal CLS_ID Property 
		internal static Guid CLSID { get; } = new Guid(0x8B857295, 0x1B6B, 0x44BE, 0x93, 0xC8, 0x8B, 0xB2, 0x53, 0x7D, 0xF7, 0x7F);
		#endregion

		/// <summary>
		/// ID, Name, Position and Normal stay null until set or deserialized, and the writers below
		/// are handed those nulls as they are.
		/// </summary>
		private string _iD;
		private string _name;
		private bool _visible = true;
		private MapPoint _position;
		private MapPoint _normal;

		#region Public Properties

		public string ID
		{
			get
			{
				return _iD;
			}
			set
			{
				_iD = value;
				RaisePropertyChanged(_xml_element_ID);
			}
		}
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				_visible = value;
				RaisePropertyChanged(_xml_element_Visible);
			}
		}
		public MapPoint Position
		{
			get
			{
				return _position;
			}
			set
			{
				_position = value;
				RaisePropertyChanged(_xml_element_Position);
			}
		}
		public MapPoint Normal
		{
			get
			{
				return _normal;
			}
			set
			{
				_normal = value;
				RaisePropertyChanged(_xml_element_Normal);
			}
		}
		#endregion

		#region De/serialization methods
		/// <summary>
		/// Lets the base class try first, then matches by element name. The strings and the flag go
		/// through ReadBasicElement, while the two points go through ReadGeometryElement typed as
		/// MapPoint. Returns false for any other name.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_ID)
			{
				_iD = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Visible)
			{
				_visible = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Position)
			{
				_position = reader.ReadGeometryElement<MapPoint>();
				return true;
			}
			if (reader.Name == _xml_element_Normal)
			{
				_normal = reader.ReadGeometryElement<MapPoint>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes every member even when it is null. The geometry members use WriteGeometryElement
		/// so they pair with ReadGeometryElement above.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_ID, _iD);
			writer.WriteElement(_xml_element_Name, _name);
			writer.WriteElement(_xml_element_Visible, _visible);
			writer.WriteGeometryElement(_xml_element_Position, _position);
			writer.WriteGeometryElement(_xml_element_Normal, _normal);
		}

		#region JSON De/Serialization
		/// <summary>
		/// The string members are passed true and no settings, while Visible is passed its initial
		/// value true along with settings. The points go through AddExternalObjectProperty, which
		/// Deserialize pairs with TrySetExternalObjectMember.
		/// </summary>
		internal override void Serialize(NJL.JObject jObject,
			JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_iD, _iD, true);
			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
			jObject.AddExternalObjectProperty(_json_property_position, _position, settings);
			jObject.AddExternalObjectProperty(_json_property_normal, _normal, settings);
		}

		internal override void Deserialize(NJL.JObject jObject,
			JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_iD, ref _iD);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
			jObject.TrySetExternalObjectMember(_json_property_position, ref _position);
			jObject.TrySetExternalObjectMember(_json_property_normal, ref _normal);
		}

		/// <summary>
		/// Declared new so this static factory hides the base one and returns the concrete
		/// CIMVoxelPlane type.
		/// </summary>
		public static new CIMVoxelPlane FromJson(string json,
			JsonDeserializationSettings settings = default)
		{
			return JsonUtils.FromJson<CIMVoxelPlane>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = default)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMVoxelPlane Clone()
		{
			return ProJsonUtils.Clone<CIMVoxelPlane>(this);
		}
		#endregion
		#endregion

		#region Binary De/Serialization
		/// <summary>
		/// Must mirror Serialize exactly: two strings sized by character count, the flag, then the
		/// two geometries read into their fields by reference. No GUID is read here, so the caller
		/// must already be past it.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_iD = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_name = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_visible = reader.ReadVariantBool(true);
			ArcGIS.Core.Internal.CIM.BinaryUtil.ReadGeometry(ref _position, reader);
			ArcGIS.Core.Internal.CIM.BinaryUtil.ReadGeometry(ref _normal, reader);
		}

		/// <summary>
		/// Writes the CLSID only for a top-level call and passes false to the base, giving GUID,
		/// base data, ID, Name, Visible, Position, Normal. The strings use CharacterCount sizing to
		/// match the reads in Deserialize.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				writer.WriteGuid(CLSID);
			base.Serialize(writer, false);

			writer.WriteString(_iD, BinaryUtil.StringSizeType.CharacterCount);
			writer.WriteString(_name, BinaryUtil.StringSizeType.CharacterCount);
			writer.WriteVariantBool(_visible);
			writer.WriteGeometry(_position);
			writer.WriteGeometry(_normal);
		}
		#endregion
	}
}
