/*
 * Holds the settings of a bar-chart marker (an axes line symbol, bar spacing and width, bar
 * orientation and an axes flag) and converts them to and from XML, JSON and a binary stream. Each
 * read and write first hands off to the base chart-marker class and then handles these five fields
 * in one fixed order, which the matching reader depends on. Setters store the value and raise a
 * change notification keyed by the XML element name. Field initializers give vertical bars and a
 * width of 6 until another value is set or read.
 */
using System;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// CIMBarChartMarker.
	/// </summary>
	public  class CIMBarChartMarker : CIMChartMarker
	{
		/// <summary>
		/// XML element names, also used as the change-notification keys raised by the setters, so
		/// renaming one changes both the XML format and the notification name.
		/// </summary>
		private const string _xml_element_AxesSymbol = "AxesSymbol";
		private const string _xml_element_Spacing = "Spacing";
		private const string _xml_element_VerticalBars = "VerticalBars";
		private const string _xml_element_Width = "Width";
		private const string _xml_element_ShowAxes = "ShowAxes";

		/// <summary>
		/// JSON property names; Serialize and Deserialize below must use the same constant for each
		/// field or values will not round-trip.
		/// </summary>
		private const string _json_property_axesSymbol = "axesSymbol";
		private const string _json_property_spacing = "spacing";
		private const string _json_property_verticalBars = "verticalBars";
		private const string _json_property_width = "width";
		private const string _json_property_showAxes = "showAxes";

		/// <summary>
		/// May be null; nothing in this class checks it before passing it to the XML, JSON or
		/// binary writers.
		/// </summary>
		private CIMLineSymbol _axesSymbol;
		private double _spacing;
		/// <summary>
		/// The defaults true and 6.0 are repeated as default arguments in the JSON Serialize, so a
		/// change here has to be made there as well.
		/// </summary>
		private bool _verticalBars = true;
		private double _width = 6.0d;
		private bool _showAxes;
		
		/// <summary>
		/// (Get or Set) AxesSymbol
		/// </summary>
		public CIMLineSymbol AxesSymbol 
		{ 
			get { return _axesSymbol; } 
			// The notification fires on every assignment, even when the new value equals the old
			// one.
			set { _axesSymbol = value; RaisePropertyChanged(_xml_element_AxesSymbol); } 
		}

		/// <summary>
		/// (Get or Set) Spacing
		/// </summary>
		public double Spacing 
		{ 
			get { return _spacing; } 
			set { _spacing = value; RaisePropertyChanged(_xml_element_Spacing); } 
		}

		/// <summary>
		/// (Get or Set) VerticalBars
		/// </summary>
		public bool VerticalBars 
		{ 
			get { return _verticalBars; } 
			set { _verticalBars = value; RaisePropertyChanged(_xml_element_VerticalBars); } 
		}

		/// <summary>
		/// (Get or Set) Width
		/// </summary>
		public double Width 
		{ 
			get { return _width; } 
			set { _width = value; RaisePropertyChanged(_xml_element_Width); } 
		}

		/// <summary>
		/// (Get or Set) ShowAxes
		/// </summary>
		public bool ShowAxes 
		{ 
			get { return _showAxes; } 
			set { _showAxes = value; RaisePropertyChanged(_xml_element_ShowAxes); } 
		}

		#region Xml Methods

		// xml class identifier GUID
		internal static Guid CLSID {get;} = new Guid("{0491C081-7504-4B04-A3D2-412709ED08C5}");

		/// <summary>
		/// Reads a single xml element
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element, so an inherited element name
			// is handled there before any match in this class.
			if ( base.ReadXmlElement(reader) )
				return true;

			// Matching uses C# string equality, which is exact and case-sensitive, so "axesSymbol"
			// would not match here.
			if (reader.Name == _xml_element_AxesSymbol)
			{
				_axesSymbol = ((XmlReader)reader).ReadCIMElement<CIMLineSymbol>();
				return true;
			}

			if (reader.Name == _xml_element_Spacing)
			{
				_spacing = ((XmlReader)reader).ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_VerticalBars)
			{
				_verticalBars = ((XmlReader)reader).ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_Width)
			{
				_width = ((XmlReader)reader).ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_ShowAxes)
			{
				_showAxes = ((XmlReader)reader).ReadBasicElement<bool>();
				return true;
			}

			// False tells the caller that neither this class nor its bases recognised the element.
			return false;
		}

		/// <summary>
		/// Write xml elements
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, then this class's five in the same order as
			// ReadXmlElement checks them.
			base.WriteXmlElements(writer);
			((XmlWriter)writer).WriteElement(_xml_element_AxesSymbol, _axesSymbol, false);
			((XmlWriter)writer).WriteElement(_xml_element_Spacing, _spacing, false);
			((XmlWriter)writer).WriteElement(_xml_element_VerticalBars, _verticalBars, false);
			((XmlWriter)writer).WriteElement(_xml_element_Width, _width, false);
			((XmlWriter)writer).WriteElement(_xml_element_ShowAxes, _showAxes, false);
		}

		#endregion

		#region Json Methods

		/// <summary>
		/// Write json serialization to the json container
		/// </summary>
		/// <param name="jObject"></param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// Each value is passed with a default that mirrors its field initializer: 0 for
			// spacing, true for vertical bars, 6 for width and false for the axes flag.
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_axesSymbol, _axesSymbol, settings);
			jObject.AddValueProperty(_json_property_spacing, _spacing, 0.0d, settings);
			jObject.AddValueProperty(_json_property_verticalBars, _verticalBars, true, settings);
			jObject.AddValueProperty(_json_property_width, _width, 6.0d, settings);
			jObject.AddValueProperty(_json_property_showAxes, _showAxes, false, settings);
		}

		/// <summary>
		/// Read json serialization from the json container
		/// </summary>
		/// <param name="jObject"></param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember(_json_property_axesSymbol, ref _axesSymbol, settings);
			jObject.TrySetSimpleMember(_json_property_spacing, ref _spacing);
			jObject.TrySetSimpleMember(_json_property_verticalBars, ref _verticalBars);
			jObject.TrySetSimpleMember(_json_property_width, ref _width);
			jObject.TrySetSimpleMember(_json_property_showAxes, ref _showAxes);
		}

		/// <summary>
		/// Creates a new CIMBarChartMarker from a json document
		/// </summary>
		public static CIMBarChartMarker FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMBarChartMarker>(json, settings);
		}
		/// <summary>
		/// Returns a Json formatted string
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns a clone of this instance
		/// </summary>
		public CIMBarChartMarker Clone()
		{
			return ProJsonUtils.Clone<CIMBarChartMarker>(this);
		}

		#endregion Json Methods

		#region Binary Methods

		/// <summary>
		/// Reads the class properties from a binary stream
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// Fields are read in exactly the order Serialize writes them, after the base fields.
			// The CLSID is not read here, so the stream must already be past it.
			base.Deserialize(reader);
			// The `as` cast yields null instead of throwing when the stored object is not a
			// CIMLineSymbol.
			_axesSymbol = BinaryUtil.ReadCIMObject(reader) as CIMLineSymbol;
			_spacing = reader.ReadDouble();
			// Booleans use the variant-bool helpers on both sides rather than BinaryWriter's own
			// bool encoding.
			_verticalBars = BinaryUtil.ReadVariantBool(reader, true);
			_width = reader.ReadDouble();
			_showAxes = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// Writes the class properties to a binary stream
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the CLSID. Base is called with false, so the GUID
			// appears once per object, before all inherited fields. Example: writing a marker
			// emits its GUID, then the base fields, then axes symbol, spacing, vertical flag,
			// width and axes flag.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(_axesSymbol, writer);
			writer.Write(_spacing);
			BinaryUtil.WriteVariantBool(_verticalBars, writer);
			writer.Write(_width);
			BinaryUtil.WriteVariantBool(_showAxes, writer);
		}

		#endregion

	}
}
