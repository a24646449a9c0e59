/*
 * Stores a visibility flag and three double values on a CIMObject and carries them through three
 * formats: XML through ReadXmlElement and WriteXmlElements, JSON through the JObject overloads of
 * Serialize and Deserialize, and a binary stream through the BinaryReader and BinaryWriter
 * overloads. Each handler calls the base class first, so the inherited data always comes before
 * these four values. The property setters raise a change notification. Every deserializer writes
 * the backing fields directly, so none of them raises one.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using static ArcGIS.Core.Internal.CIM.BinaryUtil;
namespace ArcGIS.Core.CIM
{
	public class CIMKeyframeVoxelPlane : CIMObject
	{
		/// <exclude/>
		#region XML Element Name constants
		private const string _xml_element_Visible = "Visible";
		private const string _xml_element_Position = "Position";
		private const string _xml_element_Orientation = "Orientation";
		private const string _xml_element_Tilt = "Tilt";
		#endregion
		/// <exclude/>
		#region Json Element Name and Default value constants
		private const string _json_property_visible = "visible";
		private const string _json_property_position = "position";
		private const string _json_property_orientation = "orientation";
		private const string _json_property_tilt = "tilt";
		#endregion Json Element Name and Default value constants

		/// <summary>
		/// Starts as true, unlike the doubles below, which start at 0. The JSON serializer passes
		/// these same values as the defaults for each property.
		/// </summary>
		private bool _visible = true;
		public bool Visible 
		{
			get { return _visible; }
			set
			{
				_visible = value;
				RaisePropertyChanged(_xml_element_Visible);
			}
		}
		private double _position;
		public double Position 
		{
			get { return _position; }
			set
			{
				_position = value;
				RaisePropertyChanged(_xml_element_Position);
			}
		}
		private double _orientation;
		public double Orientation 
		{
			get { return _orientation; }
			set
			{
				_orientation = value;
				RaisePropertyChanged(_xml_element_Orientation);
			}
		}
		private double _tilt;
		public double Tilt 
		{
			get { return _tilt; }
			set
			{
				_tilt = value;
				RaisePropertyChanged(_xml_element_Tilt);
			}
		}

		#region Xml Serialization
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at the current element. This class checks its
			// own names only when the base class declines, and returning false tells the caller
			// that neither class claimed the element.
			if (base.ReadXmlElement(reader))
				return true;
			// Assigns the field rather than the property, so reading XML raises no
			// PropertyChanged.
			if (reader.Name == _xml_element_Visible) { _visible = reader.ReadBasicElement<bool>(); return true; }
			if (reader.Name == _xml_element_Position) { _position = reader.ReadBasicElement<double>(); return true; }
			if (reader.Name == _xml_element_Orientation) { _orientation = reader.ReadBasicElement<double>(); return true; }
			if (reader.Name == _xml_element_Tilt) { _tilt = reader.ReadBasicElement<double>(); return true; }
			return false;
		}

		/// <exclude/>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<bool>(_xml_element_Visible, _visible, false);
			writer.WriteElement<double>(_xml_element_Position, _position, false);
			writer.WriteElement<double>(_xml_element_Orientation, _orientation, false);
			writer.WriteElement<double>(_xml_element_Tilt, _tilt, false);
		}
		#endregion Xml Serialization

		#region Json (De)Serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
			jObject.AddValueProperty(_json_property_position, _position, 0, settings);
			jObject.AddValueProperty(_json_property_orientation, _orientation, 0, settings);
			jObject.AddValueProperty(_json_property_tilt, _tilt, 0, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The field is passed by ref, so the helper writes the backing field directly and the
			// setter's notification is bypassed.
			jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
			jObject.TrySetSimpleMember(_json_property_position, ref _position);
			jObject.TrySetSimpleMember(_json_property_orientation, ref _orientation);
			jObject.TrySetSimpleMember(_json_property_tilt, ref _tilt);
		}

		public static CIMKeyframeVoxelPlane FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKeyframeVoxelPlane>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <exclude/>
		public CIMKeyframeVoxelPlane Clone()
		{
			// Delegates to the generic Clone extension, typed to this class.
			return this.Clone<CIMKeyframeVoxelPlane>();

		}
		#endregion Json (De)Serialization

		#region Binary (De)Serialization
		internal static Guid CLSID { get; } = new Guid("{06720955-06D2-4946-8701-9A62E12BBF3B}");
		/// <summary>
		/// Does not read the CLSID, because Serialize writes it ahead of the base data, so the
		/// caller must consume it first. The stream carries no names, so these reads must stay in
		/// exactly the order that Serialize writes.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_visible = reader.ReadVariantBool(true);
			// After the base data and the bool, the three doubles take 8 bytes each, 24 bytes in
			// all, in the order position, orientation, tilt.
			_position = reader.ReadDouble();
			_orientation = reader.ReadDouble();
			_tilt = reader.ReadDouble();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Passes writeCLSID as false so the base class writes no second GUID, leaving only
			// this class's CLSID in front of the data.
			base.Serialize(writer, writeCLSID: false);
			BinaryUtil.WriteVariantBool(_visible, writer);
			writer.Write(_position);
			writer.Write(_orientation);
			writer.Write(_tilt);
		}

		#endregion Binary (De)Serialization

		#region ToString

		#endregion ToString
	}
}
