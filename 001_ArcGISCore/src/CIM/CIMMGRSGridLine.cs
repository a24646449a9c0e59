/*
 * Holds the two offsets and the label placement of an MGRS grid line on top of the fields of
 * CIMGridLine, and moves them through XML, JSON and a binary stream. Each format handles the base
 * class's members first and then these three, so the base always owns the front of the data.
 * Public setters raise a change notice named by the XML element. All three readers assign the
 * fields directly, so loading raises no notices.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	public class CIMMGRSGridLine : CIMGridLine
	{
		#region Public Properties ...
		public double XOffset
		{
			get { return _xOffset; }
			set
			{
				_xOffset = value;
				RaisePropertyChanged(_xml_element_XOffset);
			}
		}

		public double YOffset
		{
			get { return _yOffset; }
			set
			{
				_yOffset = value;
				RaisePropertyChanged(_xml_element_YOffset);
			}
		}

		public MGRSLabelPosition LabelPosition
		{
			get { return _labelPosition; }
			set
			{
				_labelPosition = value;
				RaisePropertyChanged(_xml_element_LabelPosition);
			}
		}
		#endregion

		#region XmlSerializable Interface Methods ...
		/// <summary>
		/// Lets the base class try each element first. A true return means the element was
		/// consumed, and false tells the caller the name belongs to neither class.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) return true;
			if (reader.Name == _xml_element_XOffset)
			{
				_xOffset = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_YOffset)
			{
				_yOffset = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_LabelPosition)
			{
				_labelPosition = reader.ReadBasicElement<MGRSLabelPosition>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_XOffset, _xOffset, false);
			writer.WriteElement(_xml_element_YOffset, _yOffset, false);
			writer.WriteElement(_xml_element_LabelPosition, _labelPosition, false);
		}
		#endregion

		#region JSON ...
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The 2.0 passed with each offset is the same value the fields start with. The label
			// position is written by its enum member name, so renaming a member changes the JSON.
			jObject.AddValueProperty(_json_property_xOffset, _xOffset, 2.0, settings);
			jObject.AddValueProperty(_json_property_yOffset, _yOffset, 2.0, settings);
			jObject[_json_property_labelPosition] = _labelPosition.ToString();
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_xOffset, ref _xOffset);
			jObject.TrySetSimpleMember(_json_property_yOffset, ref _yOffset);
			jObject.TrySetEnumMember(_json_property_labelPosition, ref _labelPosition);
		}

		public static CIMMGRSGridLine FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMMGRSGridLine>(settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		
		/// <summary>
		/// Clones the current CIM object using the JSON attribute markers.
		/// </summary>
		/// <returns>A clone of the current CIM object. Events and parent member will not be copied.</returns>
		public CIMMGRSGridLine Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Private Constants ...
		private const string _xml_element_XOffset = "XOffset";
		private const string _xml_element_YOffset = "YOffset";
		private const string _xml_element_LabelPosition = "LabelPosition";
		private const string _json_property_xOffset = "xOffset";
		private const string _json_property_yOffset = "yOffset";
		private const string _json_property_labelPosition = "labelPosition";
		#endregion

		#region Private Fields ...
		private double _xOffset = 2.0;
		private double _yOffset = 2.0;
		private MGRSLabelPosition _labelPosition = MGRSLabelPosition.Center;
		#endregion

		#region CIM IO
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Reads must follow the exact order Serialize writes, because the stream carries no
			// names: base fields, XOffset, YOffset, then the position as a 32-bit integer. The
			// CLSID prefix is not read here.
			_xOffset = reader.ReadDouble();
			_yOffset = reader.ReadDouble();
			_labelPosition = (MGRSLabelPosition)reader.ReadInt32();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID) //include the class guid.
				BinaryUtil.WriteGuid(CLSID, writer);

			// Passing false keeps the base from writing its own GUID, so only this class's CLSID
			// precedes the data.
			base.Serialize(writer, false);

			writer.Write(_xOffset);
			writer.Write(_yOffset);
			// Stored as the enum's numeric value, so renumbering MGRSLabelPosition members changes
			// what older streams decode to.
			writer.Write(Convert.ToInt32(_labelPosition));
		}

		internal static Guid CLSID { get; } = new Guid(2614176954u, 50283, 19712, 174, 28, 97, 74, 106, 32, 201, 248);
		#endregion
	}
}
