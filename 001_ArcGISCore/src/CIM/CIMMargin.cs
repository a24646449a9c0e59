/*
 * Holds four margin sizes (left, right, top, bottom), each 1 by default, as a concrete CIM object.
 * The class converts them to and from XML, JSON and a binary form. It also offers static and
 * instance entry points for JSON text and a JSON-based copy. For binary output, Serialize may
 * prefix the data with this type's class id, then writes the base data and the four doubles.
 * Deserialize reads starting at the base data, so any class id must already have been consumed.
 * All readers assign fields directly, bypassing the setters' change notifications.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMMargin : CIMObject
	{
		#region Private Constants
		//
		// Ordered list of xml element names generated in WriteXmlElements(...)
		//
		private const string _xml_element_Left = "Left";
		private const string _xml_element_Right = "Right";
		private const string _xml_element_Top = "Top";
		private const string _xml_element_Bottom = "Bottom";

		// JSON enumeration of properties for this class
        private const string _json_property_left = "left";
        private const string _json_property_right = "right";
        private const string _json_property_top = "top";
        private const string _json_property_bottom = "bottom";
		#endregion

		#region Private Members
		/// <summary>
		/// Each side starts at 1; the JSON writer uses 1.0 for every side as its matching third
		/// argument.
		/// </summary>
		private double _left = 1;
		private double _right = 1;
		private double _top = 1;
		private double _bottom = 1;
		#endregion
		
		public CIMMargin() {}
		
		#region Public Properties
        public double Left
        {
            get { return _left; }
			set
			{
				_left = value;
				// Notifications use the element constant, so listeners receive "Left", "Right",
				// "Top" or "Bottom".
				RaisePropertyChanged(_xml_element_Left);
			}
        }

        public double Right
        {
            get { return _right; }
			set
			{
				_right = value;
				RaisePropertyChanged(_xml_element_Right);
			}
        }

        public double Top
        {
            get { return _top; }
			set
			{
				_top = value;
				RaisePropertyChanged(_xml_element_Top);
			}
        }

        public double Bottom
        {
            get { return _bottom; }
			set
			{
				_bottom = value;
				RaisePropertyChanged(_xml_element_Bottom);
			}
        }
		#endregion

		#region Xml
		//
		// Enumerate known xml elements for this class.
		//
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Returning true here stops the switch; the base handles its own elements before the
			// margin sides are checked.
			if (base.ReadXmlElement(reader))
				return true;

			switch (reader.Name)
			{
				case _xml_element_Left:
					_left = XmlReaderExtensions.ReadBasicElement<double>(reader);
					return true;

				case _xml_element_Right:
					_right = XmlReaderExtensions.ReadBasicElement<double>(reader);
					return true;

				case _xml_element_Top:
					_top = XmlReaderExtensions.ReadBasicElement<double>(reader);
					return true;

				case _xml_element_Bottom:
					_bottom = XmlReaderExtensions.ReadBasicElement<double>(reader);
					return true;

				default:
					// Returning false tells the caller this element is unknown to both the base
					// and this class.
					return false;
			}
		}

		//
		// Persist to Xml
		//
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// Sides are written in the fixed order Left, Right, Top, Bottom, the same order the
			// JSON and binary paths use.
			writer.WriteElement<double>(_xml_element_Left, _left, false);
			writer.WriteElement<double>(_xml_element_Right, _right, false);
			writer.WriteElement<double>(_xml_element_Top, _top, false);
			writer.WriteElement<double>(_xml_element_Bottom, _bottom, false);
		}
		#endregion

		#region Json

		#region Static Methods
		/// <summary>
		/// Read the Json and create an instance of the CIMMargin
		/// </summary>
		/// <param name="json">Json to genreate an instance from</param>
		/// <param name="settings">Settings to use while creating CIM instance</param>
		/// <returns>Instance of the CIMMargin object generated from the Json</returns>
		public static CIMMargin FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Parsing is handed to the shared JsonUtils helper, which in turn reaches the internal
			// Deserialize override below.
			return JsonUtils.FromJson<CIMMargin>(json, settings);
		}
		#endregion

		/// <summary>
		/// Return Json representation of this object instance
		/// </summary>
		/// <param name="settings">Settings to use while generating the Json</param>
		/// <returns>Json representation of this object instance</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		
		/// <summary>
		/// Returns a deep copy of this instance
		/// </summary>
		/// <returns>Deep copy of this instance</returns>
		public CIMMargin Clone()
		{
			// The copy is produced through ProJsonUtils, so anything excluded from the JSON form
			// is excluded from the copy as well.
			return ProJsonUtils.Clone<CIMMargin>(this);
		}
		
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
            jObject.AddValueProperty(_json_property_left, _left, 1.0, settings);
            jObject.AddValueProperty(_json_property_right, _right, 1.0, settings);
            jObject.AddValueProperty(_json_property_top, _top, 1.0, settings);
            jObject.AddValueProperty(_json_property_bottom, _bottom, 1.0, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Each side is written by ref into its field, so no setter runs and no change event
			// fires.
			jObject.TrySetSimpleMember(_json_property_left, ref _left);
			jObject.TrySetSimpleMember(_json_property_right, ref _right);
			jObject.TrySetSimpleMember(_json_property_top, ref _top);
			jObject.TrySetSimpleMember(_json_property_bottom, ref _bottom);
		}
		#endregion
		
		#region Binary
		/// <summary>
		/// Identifies this type in the binary stream; Serialize writes it only when writeCLSID is
		/// true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0xF0E5DC18, 0x4FE7, 0x42D7, 0xB8, 0x86, 0x43, 0x85, 0x1E, 0xED, 0xEC, 0x85);
		
        internal override void Deserialize(BinaryReader reader)
        {
            // No class id is read here; reading begins with the base data, then four 8-byte
            // doubles in Left, Right, Top, Bottom order.
            base.Deserialize(reader);

            //Left\Right\Top\Bottom
            _left = reader.ReadDouble();
            _right = reader.ReadDouble();
            _top = reader.ReadDouble();
            _bottom = reader.ReadDouble();
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
			// The id is written before the base data and only at the outermost call; the base is
			// then told false so no second id follows.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);
			
			//Left\Right\Top\Bottom
            writer.Write(_left);
            writer.Write(_right);
            writer.Write(_top);
            writer.Write(_bottom);
        }
		#endregion
	}
}
