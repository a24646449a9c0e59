/*
 * Holds a page's size, units, guides, ruler, margin and printer settings, and moves them between
 * XML elements, JSON properties and a binary stream. Each public setter stores its value and
 * raises a change notification whose name is the matching XML element constant. XML reading
 * handles one element per call, giving the base class the first chance, while XML writing emits
 * the base elements and then these fields in a fixed order. JSON writing passes each simple value
 * together with its initializer default. Binary reading and writing walk the same field sequence,
 * which the two methods must keep identical.
 */
using System.Xml;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Page settings object; its serialization overrides each call the base class first, so
	/// inherited members come before the page's own in every format.
	/// </summary>
	public class CIMPage : CIMObject
	{
		public CIMPage()
		{
		}

		/// <summary>
		/// The binary Serialize writes this GUID ahead of the fields only when writeCLSID is true,
		/// and passes false to the base call so the base is told not to write one.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("ad5a4994-99e8-441c-8d5c-a38d493218c3");

		#region Public properties

		/// <summary>
		/// The initializers 11.0, 8.5 and 0.01 for height, width and smallest ruler division are
		/// repeated as literals in the JSON Serialize calls, so changing a default here means
		/// changing it there as well.
		/// </summary>
		private double _height = 11.0;
		public double Height
		{
			get
			{
				return _height;
			}
			set
			{
				_height = value;
				// The setter has no equality check, so assigning the current value again still
				// raises the notification.
				RaisePropertyChanged(_xml_element_Height);
			}
		}

		private bool _stretchElements = false;
		public bool StretchElements
		{
			get
			{
				return _stretchElements;
			}
			set
			{
				_stretchElements = value;
				RaisePropertyChanged(_xml_element_StretchElements);
			}
		}

		private double _width = 8.5;
		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
				RaisePropertyChanged(_xml_element_Width);
			}
		}

		/// <summary>
		/// Reference-typed members start as null and are handed to the XML, JSON and binary helpers
		/// even when they are still null.
		/// </summary>
		private CIMPrinterPreferences _printerPreferences = null;
		public CIMPrinterPreferences PrinterPreferences
		{
			get
			{
				return _printerPreferences;
			}
			set
			{
				_printerPreferences = value;
				RaisePropertyChanged(_xml_element_PrinterPreferences);
			}
		}

		/// <summary>
		/// Units is a geometry type rather than a CIM object, so each format uses its geometry,
		/// external-object or unit helper instead of the CIM-object one.
		/// </summary>
		private ArcGIS.Core.Geometry.LinearUnit _units = null;
		public ArcGIS.Core.Geometry.LinearUnit Units
		{
			get
			{
				return _units;
			}
			set
			{
				_units = value;
				RaisePropertyChanged(_xml_element_Units);
			}
		}

		/// <summary>
		/// Guides are held as a plain array, so a caller that changes an element in place raises no
		/// notification; only assigning a new array does.
		/// </summary>
		private CIMGuide[] _guides = null;
		public CIMGuide[] Guides
		{
			get
			{
				return _guides;
			}
			set
			{
				_guides = value;
				RaisePropertyChanged(_xml_element_Guides);
			}
		}

		private bool _showRulers = true;
		public bool ShowRulers
		{
			get
			{
				return _showRulers;
			}
			set
			{
				_showRulers = value;
				RaisePropertyChanged(_xml_element_ShowRulers);
			}
		}

		private bool _showGuides = true;
		public bool ShowGuides
		{
			get
			{
				return _showGuides;
			}
			set
			{
				_showGuides = value;
				RaisePropertyChanged(_xml_element_ShowGuides);
			}
		}

		private double _smallestRulerDivision = 0.010000;
		public double SmallestRulerDivision
		{
			get
			{
				return _smallestRulerDivision;
			}
			set
			{
				_smallestRulerDivision = value;
				RaisePropertyChanged(_xml_element_SmallestRulerDivision);
			}
		}

		private CIMMargin _margin = null;
		public CIMMargin Margin
		{
			get
			{
				return _margin;
			}
			set
			{
				_margin = value;
				RaisePropertyChanged(_xml_element_Margin);
			}
		}

		private bool _showMargin = true;
		public bool ShowMargin
		{
			get
			{
				return _showMargin;
			}
			set
			{
				_showMargin = value;
				RaisePropertyChanged(_xml_element_ShowMargin);
			}
		}
		#endregion

		#region XML Serialization

		#region Private XML element name constants
		private const string _xml_element_Height = "Height";
		private const string _xml_element_StretchElements = "StretchElements";
		private const string _xml_element_Width = "Width";
		private const string _xml_element_PrinterPreferences = "PrinterPreferences";
		private const string _xml_element_Units = "Units";
		private const string _xml_element_Guides = "Guides";
		private const string _xml_element_ShowRulers = "ShowRulers";
		private const string _xml_element_ShowGuides = "ShowGuides";
		private const string _xml_element_SmallestRulerDivision = "SmallestRulerDivision";
		private const string _xml_element_Margin = "Margin";
		private const string _xml_element_ShowMargin = "ShowMargin";
		#endregion

		/// <summary>
		/// Returns true when the reader's current element belongs to this class or its base and has
		/// been consumed; fields are assigned directly, so reading raises no property-change
		/// notifications.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Height)
			{
				_height = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_StretchElements)
			{
				_stretchElements = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_Width)
			{
				_width = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_PrinterPreferences)
			{
				_printerPreferences = reader.ReadCIMElement<CIMPrinterPreferences>();
				return true;
			}

			if (reader.Name == _xml_element_Units)
			{
				_units = reader.ReadGeometryElement<ArcGIS.Core.Geometry.LinearUnit>();
				return true;
			}

			if (reader.Name == _xml_element_Guides)
			{
				_guides = reader.ReadCIMArrayElement<CIMGuide>();
				return true;
			}

			if (reader.Name == _xml_element_ShowRulers)
			{
				_showRulers = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_ShowGuides)
			{
				_showGuides = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_SmallestRulerDivision)
			{
				_smallestRulerDivision = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_Margin)
			{
				_margin = reader.ReadCIMElement<CIMMargin>();
				return true;
			}

			if (reader.Name == _xml_element_ShowMargin)
			{
				_showMargin = reader.ReadBasicElement<bool>();
				return true;
			}
			// An element name that matches none of the constants is left to the caller by
			// returning false.
			return false;
		}

		/// <summary>
		/// Writes every field in a fixed order, including null references and default values, and
		/// passes false as the third argument in each call.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Height, _height, false);
			writer.WriteElement(_xml_element_StretchElements, _stretchElements, false);
			writer.WriteElement(_xml_element_Width, _width, false);
			writer.WriteElement(_xml_element_PrinterPreferences, _printerPreferences, false);
			writer.WriteGeometryElement(_xml_element_Units, _units, false);
			writer.WriteArrayElement(_xml_element_Guides, _guides, false);
			writer.WriteElement(_xml_element_ShowRulers, _showRulers, false);
			writer.WriteElement(_xml_element_ShowGuides, _showGuides, false);
			writer.WriteElement(_xml_element_SmallestRulerDivision, _smallestRulerDivision, false);
			writer.WriteElement(_xml_element_Margin, _margin, false);
			writer.WriteElement(_xml_element_ShowMargin, _showMargin, false);
		}

		#endregion

		#region Json Serialization

		#region Private json property name constants
		private const string _json_property_height = "height";
		private const string _json_property_stretchElements = "stretchElements";
		private const string _json_property_width = "width";
		private const string _json_property_printerPreferences = "printerPreferences";
		private const string _json_property_units = "units";
		private const string _json_property_guides = "guides";
		private const string _json_property_showRulers = "showRulers";
		private const string _json_property_showGuides = "showGuides";
		private const string _json_property_smallestRulerDivision = "smallestRulerDivision";
		private const string _json_property_margin = "margin";
		private const string _json_property_showMargin = "showMargin";
		#endregion

		/// <summary>
		/// Adds the base properties first, then one JSON property per field, using lower-camel
		/// names that differ from the XML element names.
		/// </summary>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_height, _height, 11.0, settings);
			jObject.AddValueProperty(_json_property_stretchElements, _stretchElements, false, settings);
			jObject.AddValueProperty(_json_property_width, _width, 8.5, settings);
			jObject.AddCIMObjectProperty(_json_property_printerPreferences, _printerPreferences, settings);
			jObject.AddExternalObjectProperty(_json_property_units, _units, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_guides, _guides, settings);
			jObject.AddValueProperty(_json_property_showRulers, _showRulers, true, settings);
			jObject.AddValueProperty(_json_property_showGuides, _showGuides, true, settings);
			jObject.AddValueProperty(_json_property_smallestRulerDivision, _smallestRulerDivision, 0.010000, settings);
			jObject.AddCIMObjectProperty(_json_property_margin, _margin, settings);
			jObject.AddValueProperty(_json_property_showMargin, _showMargin, true, settings);
		}

		/// <summary>
		/// Each helper writes straight into the backing field by reference, which bypasses the
		/// setters, so deserializing raises no notifications.
		/// </summary>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_height, ref _height);
			jObject.TrySetSimpleMember(_json_property_stretchElements, ref _stretchElements);
			jObject.TrySetSimpleMember(_json_property_width, ref _width);
			jObject.TrySetCIMObjectMember(_json_property_printerPreferences, ref _printerPreferences, settings);
			jObject.TrySetExternalObjectMember(_json_property_units, ref _units);
			jObject.TrySetCIMObjectArrayMember(_json_property_guides, ref _guides, settings);
			jObject.TrySetSimpleMember(_json_property_showRulers, ref _showRulers);
			jObject.TrySetSimpleMember(_json_property_showGuides, ref _showGuides);
			jObject.TrySetSimpleMember(_json_property_smallestRulerDivision, ref _smallestRulerDivision);
			jObject.TrySetCIMObjectMember(_json_property_margin, ref _margin, settings);
			jObject.TrySetSimpleMember(_json_property_showMargin, ref _showMargin);
		}

		/// <summary>
		/// Typed entry point that hands parsing to the shared JSON utility, with settings optional
		/// and null by default.
		/// </summary>
		public static CIMPage FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMPage>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Produces a new CIMPage through the shared ProJsonUtils cloning helper rather than by
		/// copying fields here.
		/// </summary>
		public CIMPage Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Serialization

		/// <summary>
		/// Reads fields in exactly the order Serialize writes them, after the base fields; a stream
		/// written with fields added, dropped or reordered would shift every later read. No CLSID
		/// is read here, so the caller must already have consumed it.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			_height = reader.ReadDouble();
			_stretchElements = BinaryUtil.ReadVariantBool(reader, true);
			_width = reader.ReadDouble();
			// The as cast gives null when the stored object is of another CIM type, so a
			// mismatched type ends up as a null member rather than an exception.
			_printerPreferences = BinaryUtil.ReadCIMObject(reader) as global::ArcGIS.Core.CIM.CIMPrinterPreferences;
			BinaryUtil.ReadUnit(ref _units, reader);
			BinaryUtil.ReadCIMObjectArray<ArcGIS.Core.CIM.CIMGuide>(ref _guides, reader);
			_showRulers = BinaryUtil.ReadVariantBool(reader, true);
			_showGuides = BinaryUtil.ReadVariantBool(reader, true);
			// Height, width and this division are raw doubles, eight bytes each, while the
			// booleans go through the variant-bool helpers.
			_smallestRulerDivision = reader.ReadDouble();
			_margin = BinaryUtil.ReadCIMObject(reader) as global::ArcGIS.Core.CIM.CIMMargin;
			_showMargin = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// With writeCLSID true, the stream holds the GUID, then the base fields, then height,
		/// stretch flag, width, printer preferences, units, guides, the ruler and guide flags,
		/// ruler division, margin and the margin flag.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			base.Serialize(writer, false);
			writer.Write(_height);
			BinaryUtil.WriteVariantBool(_stretchElements, writer);
			writer.Write(_width);
			BinaryUtil.WriteCIMObject(_printerPreferences, writer);
			BinaryUtil.WriteUnit(_units, writer);
			BinaryUtil.WriteCIMObjectArray(_guides, writer);
			BinaryUtil.WriteVariantBool(_showRulers, writer);
			BinaryUtil.WriteVariantBool(_showGuides, writer);
			writer.Write(_smallestRulerDivision);
			BinaryUtil.WriteCIMObject(_margin, writer);
			BinaryUtil.WriteVariantBool(_showMargin, writer);
		}
		#endregion
	}
}
