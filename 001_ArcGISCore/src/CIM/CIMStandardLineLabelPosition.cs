/*
 * Holds the settings for placing a label relative to a line: twelve on/off flags and a numeric
 * offset. It converts them to and from three formats: XML elements, JSON properties and a binary
 * stream. Each property setter stores its value and then raises a change notification. Every
 * reader and writer hands control to the base class first and then handles these thirteen fields.
 * The binary reader and writer store no field names, so both must visit the fields in exactly the
 * same order.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Each public property wraps one private field, and every format below reads and writes that
	/// field directly rather than going through the property. Loading data therefore raises no
	/// change notifications.
	/// </summary>
	public class CIMStandardLineLabelPosition : CIMObject
	{
		#region XML constants
		/// <summary>
		/// These element names are used both as XML tags and as the names passed to
		/// RaisePropertyChanged, so renaming one changes both the serialized tag and the notified
		/// property name.
		/// </summary>
		private const string _xml_element_ProduceCurvedLabels = "ProduceCurvedLabels";
		private const string _xml_element_Above = "Above";
		private const string _xml_element_Below = "Below";
		private const string _xml_element_OnTop = "OnTop";
		private const string _xml_element_Left = "Left";
		private const string _xml_element_Right = "Right";
		private const string _xml_element_InLine = "InLine";
		private const string _xml_element_AtStart = "AtStart";
		private const string _xml_element_AtEnd = "AtEnd";
		private const string _xml_element_Parallel = "Parallel";
		private const string _xml_element_Perpendicular = "Perpendicular";
		private const string _xml_element_Horizontal = "Horizontal";
		private const string _xml_element_Offset = "Offset";
		#endregion

		#region JSON property name contants
		/// <summary>
		/// JSON names are the XML names with a lowercase first letter. A JSON document must use
		/// these exact spellings to set the matching fields.
		/// </summary>
		private const string _json_property_produceCurvedLabels = "produceCurvedLabels";
		private const string _json_property_above = "above";
		private const string _json_property_below = "below";
		private const string _json_property_onTop = "onTop";
		private const string _json_property_left = "left";
		private const string _json_property_right = "right";
		private const string _json_property_inLine = "inLine";
		private const string _json_property_atStart = "atStart";
		private const string _json_property_atEnd = "atEnd";
		private const string _json_property_parallel = "parallel";
		private const string _json_property_perpendicular = "perpendicular";
		private const string _json_property_horizontal = "horizontal";
		private const string _json_property_offset = "offset";
		#endregion

		#region fields
		private bool _produceCurvedLabels;
		/// <summary>
		/// Above, InLine and Parallel start as true, and every other flag starts as false with
		/// Offset at 0. XML reading assigns only the fields whose elements are present, so these
		/// initial values survive for any element that is absent.
		/// </summary>
		private bool _above = true;
		private bool _below;
		private bool _onTop;
		private bool _left;
		private bool _right;
		private bool _inLine = true;
		private bool _atStart;
		private bool _atEnd;
		private bool _parallel = true;
		private bool _perpendicular;
		private bool _horizontal;
		private double _offset;
		#endregion

		#region Properties
		/// <summary>
		/// The setter assigns and notifies without comparing to the old value, so setting the same
		/// value twice still raises two notifications.
		/// </summary>
		public bool ProduceCurvedLabels
		{
			get { return _produceCurvedLabels; }
			set
			{
				_produceCurvedLabels = value;
				RaisePropertyChanged(_xml_element_ProduceCurvedLabels);
			}
		}

		public bool Above
		{
			get { return _above; }
			set
			{
				_above = value;
				RaisePropertyChanged(_xml_element_Above);
			}
		}

		public bool Below
		{
			get { return _below; }
			set
			{
				_below = value;
				RaisePropertyChanged(_xml_element_Below);
			}
		}

		public bool OnTop
		{
			get { return _onTop; }
			set
			{
				_onTop = value;
				RaisePropertyChanged(_xml_element_OnTop);
			}
		}

		public bool Left
		{
			get { return _left; }
			set
			{
				_left = value;
				RaisePropertyChanged(_xml_element_Left);
			}
		}

		public bool Right
		{
			get { return _right; }
			set
			{
				_right = value;
				RaisePropertyChanged(_xml_element_Right);
			}
		}

		public bool InLine
		{
			get { return _inLine; }
			set
			{
				_inLine = value;
				RaisePropertyChanged(_xml_element_InLine);
			}
		}

		public bool AtStart
		{
			get { return _atStart; }
			set
			{
				_atStart = value;
				RaisePropertyChanged(_xml_element_AtStart);
			}
		}

		public bool AtEnd
		{
			get { return _atEnd; }
			set
			{
				_atEnd = value;
				RaisePropertyChanged(_xml_element_AtEnd);
			}
		}

		public bool Parallel
		{
			get { return _parallel; }
			set
			{
				_parallel = value;
				RaisePropertyChanged(_xml_element_Parallel);
			}
		}

		public bool Perpendicular
		{
			get { return _perpendicular; }
			set
			{
				_perpendicular = value;
				RaisePropertyChanged(_xml_element_Perpendicular);
			}
		}

		public bool Horizontal
		{
			get { return _horizontal; }
			set
			{
				_horizontal = value;
				RaisePropertyChanged(_xml_element_Horizontal);
			}
		}

		/// <summary>
		/// Offset accepts any double, including negative values, with no range check. The same
		/// unchecked value is written by all three serializers.
		/// </summary>
		public double Offset
		{
			get { return _offset; }
			set
			{
				_offset = value;
				RaisePropertyChanged(_xml_element_Offset);
			}
		}
		#endregion

		#region Xml serialization

		/// <summary>
		/// Reads the current Xml element.
		/// </summary>
		/// <param name="reader">The XmlReader instance from which to read.</param>
		/// <returns>
		/// true if the element has been read successfully, else false.
		/// </returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets first chance at each element. Only elements it does not claim
			// are matched against the names below, and the first match reads the element and
			// stops.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_ProduceCurvedLabels)
			{
				_produceCurvedLabels = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Above)
			{
				_above = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Below)
			{
				_below = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_OnTop)
			{
				_onTop = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Left)
			{
				_left = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Right)
			{
				_right = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_InLine)
			{
				_inLine = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_AtStart)
			{
				_atStart = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_AtEnd)
			{
				_atEnd = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Parallel)
			{
				_parallel = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Perpendicular)
			{
				_perpendicular = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Horizontal)
			{
				_horizontal = reader.ReadBasicElement<bool>();
				return true;
			}
			// Offset is the only element read as a double. Each flag above is read as a bool.
			if (reader.Name == _xml_element_Offset)
			{
				_offset = reader.ReadBasicElement<double>();
				return true;
			}

			// Returning false reports an element name that neither the base class nor this class
			// recognized, leaving the caller to deal with it.
			return false;
		}

		/// <summary>
		/// Writes the Xml elements.
		/// </summary>
		/// <param name="writer">The XmlWriter instance to which xml should be written</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written before these. Every field is then written unconditionally,
			// even when it still holds its initial value.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_ProduceCurvedLabels, _produceCurvedLabels);
			writer.WriteElement(_xml_element_Above, _above);
			writer.WriteElement(_xml_element_Below, _below);
			writer.WriteElement(_xml_element_OnTop, _onTop);
			writer.WriteElement(_xml_element_Left, _left);
			writer.WriteElement(_xml_element_Right, _right);
			writer.WriteElement(_xml_element_InLine, _inLine);
			writer.WriteElement(_xml_element_AtStart, _atStart);
			writer.WriteElement(_xml_element_AtEnd, _atEnd);
			writer.WriteElement(_xml_element_Parallel, _parallel);
			writer.WriteElement(_xml_element_Perpendicular, _perpendicular);
			writer.WriteElement(_xml_element_Horizontal, _horizontal);
			writer.WriteElement(_xml_element_Offset, _offset);
		}
		#endregion

		#region CIMObject overrides

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// The base class adds its properties to the same JObject before this class adds its
			// own thirteen.
			base.Serialize(jObject, settings);

			// The third argument given for each field is that field's initial value: true for
			// above, inLine and parallel, 0d for offset, and false for the rest.
			jObject.AddValueProperty(_json_property_produceCurvedLabels, _produceCurvedLabels, false, settings);
			jObject.AddValueProperty(_json_property_above, _above, true, settings);
			jObject.AddValueProperty(_json_property_below, _below, false, settings);
			jObject.AddValueProperty(_json_property_onTop, _onTop, false, settings);
			jObject.AddValueProperty(_json_property_left, _left, false, settings);
			jObject.AddValueProperty(_json_property_right, _right, false, settings);
			jObject.AddValueProperty(_json_property_inLine, _inLine, true, settings);
			jObject.AddValueProperty(_json_property_atStart, _atStart, false, settings);
			jObject.AddValueProperty(_json_property_atEnd, _atEnd, false, settings);
			jObject.AddValueProperty(_json_property_parallel, _parallel, true, settings);
			jObject.AddValueProperty(_json_property_perpendicular, _perpendicular, false, settings);
			jObject.AddValueProperty(_json_property_horizontal, _horizontal, false, settings);
			jObject.AddValueProperty(_json_property_offset, _offset, 0d, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Base properties are read first. Each field is then passed by reference, so
			// TrySetSimpleMember can assign it from the property of the same name.
			base.Deserialize(jObject, settings);

			JsonUtils.TrySetSimpleMember(jObject, _json_property_produceCurvedLabels, ref _produceCurvedLabels);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_above, ref _above);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_below, ref _below);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_onTop, ref _onTop);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_left, ref _left);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_right, ref _right);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_inLine, ref _inLine);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_atStart, ref _atStart);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_atEnd, ref _atEnd);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_parallel, ref _parallel);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_perpendicular, ref _perpendicular);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_horizontal, ref _horizontal);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_offset, ref _offset);
		}
		#endregion

		#region CIMObject overrides

		/// <summary>
		/// Returns a new CIMStandardLineLabelPosition based on the JSON representation given by a JSON string.
		/// </summary>
		/// <param name="json">A JSON string representing a CIMStandardLineLabelPosition - for example "{\"type\":\"CIMStandardLineLabelPosition\", ... }"</param>
		/// <param name="settings">Optional.  Settings for customizing the deserialization behaviors.</param>
		/// <returns>A new CIMStandardLineLabelPosition containing the specified JSON values</returns>
		public new static CIMStandardLineLabelPosition FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Declared with new so that it hides the base class's static FromJson and returns this
			// type rather than the base type.
			return JsonUtils.FromJson<CIMStandardLineLabelPosition>(json, settings);
		}

		/// <summary>
		/// Returns a JSON representation of this CIMStandardLineLabelPosition.
		/// </summary>
		/// <param name="settings">Optional.  Settings that affect serialization behaviors.</param>
		/// <returns>A JSON string representing this CIMStandardLineLabelPosition</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Uses the same JsonUtils helper as FromJson, so the two methods form a round trip for
			// this type.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Serializes a CIMStandardLineLabelPosition as a JSON object, and then de-serializes this JSON data back into a new CIMStandardLineLabelPosition object instance.
		/// </summary>
		/// <remarks>Clone is a helpful convenience method when, for example, you have retrieved a CIMStandardLineLabelPosition from some source, which you then wish to 
		/// customize without affecting the data retrieved from the source.</remarks>
		public CIMStandardLineLabelPosition Clone()
		{
			// The copy is built by ProJsonUtils.Clone, so its content depends on what that helper
			// carries across rather than on any field-by-field copy here.
			return ProJsonUtils.Clone<CIMStandardLineLabelPosition>(this);
		}
		#endregion

		#region Binary serialization
		/// <summary>
		/// Type identifier that Serialize writes ahead of the field data when writeCLSID is true.
		/// It is created once from fixed components and never changes.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(3447198287, 55033, 18948, 134, 33, 221, 130, 97, 245, 39, 167);

		/// <summary>
		/// Reads no CLSID, so the caller must have consumed the identifier before calling this. The
		/// reader must be positioned at the base class's data.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Fields are read in the same order Serialize writes them. Because no names are
			// stored, adding or moving a field on only one side shifts every later value, and the
			// stream no longer matches.
			_produceCurvedLabels = BinaryUtil.ReadVariantBool(reader, true);
			_above = BinaryUtil.ReadVariantBool(reader, true);
			_below = BinaryUtil.ReadVariantBool(reader, true);
			_onTop = BinaryUtil.ReadVariantBool(reader, true);
			_left = BinaryUtil.ReadVariantBool(reader, true);
			_right = BinaryUtil.ReadVariantBool(reader, true);
			_inLine = BinaryUtil.ReadVariantBool(reader, true);
			_atStart = BinaryUtil.ReadVariantBool(reader, true);
			_atEnd = BinaryUtil.ReadVariantBool(reader, true);
			_parallel = BinaryUtil.ReadVariantBool(reader, true);
			_perpendicular = BinaryUtil.ReadVariantBool(reader, true);
			_horizontal = BinaryUtil.ReadVariantBool(reader, true);
			// BinaryReader.ReadDouble consumes eight bytes, matching the eight bytes
			// BinaryWriter.Write(double) produces in Serialize.
			_offset = reader.ReadDouble();
		}


		/// <summary>
		/// writeCLSID defaults to true for the outermost call. A derived class calling in would
		/// pass false so that its own identifier is the only one written.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// Passing false means the base call is not asked to write an identifier, so at most
			// one CLSID, this type's, comes before the data.
			base.Serialize(writer, false);

			// This write order is the contract the binary Deserialize reads back, one flag per
			// field in declaration order.
			BinaryUtil.WriteVariantBool(_produceCurvedLabels, writer);
			BinaryUtil.WriteVariantBool(_above, writer);
			BinaryUtil.WriteVariantBool(_below, writer);
			BinaryUtil.WriteVariantBool(_onTop, writer);
			BinaryUtil.WriteVariantBool(_left, writer);
			BinaryUtil.WriteVariantBool(_right, writer);
			BinaryUtil.WriteVariantBool(_inLine, writer);
			BinaryUtil.WriteVariantBool(_atStart, writer);
			BinaryUtil.WriteVariantBool(_atEnd, writer);
			BinaryUtil.WriteVariantBool(_parallel, writer);
			BinaryUtil.WriteVariantBool(_perpendicular, writer);
			BinaryUtil.WriteVariantBool(_horizontal, writer);
			// The offset is written last as a raw double, so it is always the final eight bytes of
			// this object's binary form.
			writer.Write(_offset);
		}

		#endregion
	}
}
