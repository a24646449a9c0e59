using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	// <summary>
	/// This class describes how a timeline lane should be drawn on a timeline view. A lane may render Timespans and/or density.
	/// </summary>
	/// <ENVers>2.3</ENVers>
	public class CIMTimelineLaneDrawingInfo : CIMObject
	{
		/// <summary>
		/// Written ahead of the fields by the binary Serialize when writeCLSID is true, so the same
		/// binary stream can be read back as this type; changing it would make earlier saved binary
		/// data unreadable as this type.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0xA0B2A2B4, 0x6CD1, 0x461D, 0xB7, 0x97, 0x33, 0x79, 0xA0, 0x2E, 0x56, 0xC0);

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		public CIMTimelineLaneDrawingInfo() { }

		#endregion Constructors

		#region XML Serialization/Deserialization Elements

		/// <summary>
		/// These element names are the XML tags and also the names passed to RaisePropertyChanged,
		/// so renaming one changes both the stored format and the property-change notification.
		/// </summary>
		private const string _xml_element_ViewType = "ViewType";
		private const string _xml_element_MaxNumberOfCascadeRows = "MaxNumberOfCascadeRows";
		private const string _xml_element_TimeSpanSymbolBoundary = "TimeSpanSymbolBoundary";
		private const string _xml_element_ColorRamp = "ColorRamp";
		private const string _xml_element_TimeSpanSymbol = "TimeSpanSymbol";
		private const string _xml_element_SymbolStyleType = "SymbolStyleType";

		/// <summary>
		/// JSON property names are camel-cased and kept apart from the XML names; renaming one
		/// breaks reading of JSON that was already saved.
		/// </summary>
		private const string _json_property_viewType = "viewType";
		private const string _json_property_maxNumberOfCascadeRows = "maxNumberOfCascadeRows";
		private const string _json_property_timeSpanSymbolBoundary = "timeSpanSymbolBoundary";
		private const string _json_property_colorRamp = "colorRamp";
		private const string _json_property_timeSpanSymbol = "timeSpanSymbol";
		private const string _json_property_symbolStyleType = "symbolStyleType";

		private TimelineLaneViewType _viewType;
		/// <summary>
		/// Starts at 20 to match the DefaultValue attribute and the default passed to
		/// AddValueProperty in the JSON Serialize, so an object that never had the value set stays
		/// at 20 after a JSON round trip.
		/// </summary>
		private int _maxNumberOfCascadeRows = 20;
		private TimeSpanSymbolBoundary _timeSpanSymbolBoundary;
		private CIMColorRamp _colorRamp;
		private CIMLineSymbol _timeSpanSymbol;
		private TimelineSymbolStyleType _symbolStyleType;

		#endregion XML Serialization/Deserialization Elements

		#region Public CIM Properties

		/// <summary>
		/// The view type of the timeline lane. Timespans, Density or both.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		///
		public TimelineLaneViewType ViewType
		{
			get => _viewType;
			set { _viewType = value; RaisePropertyChanged(_xml_element_ViewType); }
		}

		/// <summary>
		/// The maximum number of cascaded time span rows to display per lane.<p/>
		/// If the minimum time duration for each time value on the timeline is one year, and a time span spans 2004 - 2009, then 5 rows will be required for that time span if no other overlapping time span exists.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		///
		[System.ComponentModel.DefaultValue(20)]
		public int MaxNumberOfCascadeRows
		{
			get => _maxNumberOfCascadeRows;
			set { _maxNumberOfCascadeRows = value; RaisePropertyChanged(_xml_element_MaxNumberOfCascadeRows); }
		}

		/// <summary>
		/// Indicates whether to draw the end points of a time span as a flat / square edge or a rounded edge.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		///
		public TimeSpanSymbolBoundary TimeSpanSymbolBoundary
		{
			get => _timeSpanSymbolBoundary;
			set { _timeSpanSymbolBoundary = value; RaisePropertyChanged(_xml_element_TimeSpanSymbolBoundary); }
		}

		/// <summary>
		/// A color ramp to use for symbolizing the lane density. It is only used for such field types as Short or Double.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		public CIMColorRamp ColorRamp
		{
			get => _colorRamp;
			set { _colorRamp = value; RaisePropertyChanged(_xml_element_ColorRamp); }
		}

		/// <summary>
		/// Symbol to apply to time spans
		/// </summary>
		/// <ENVers>2.3</ENVers>
		public CIMLineSymbol TimeSpanSymbol
		{
			get => _timeSpanSymbol;
			set { _timeSpanSymbol = value; RaisePropertyChanged(_xml_element_TimeSpanSymbol); }
		}

		/// <summary>
		/// When lanes themselves are not defined by values and when symbolization cannot be defined, there is still the possibility to define an approach, continuous or bar based, to symbolize features in relation to the current time extent, at each time lane. This symbol style type allows to configure that.
		/// </summary>
		/// <ENVers>3.1</ENVers>
		public TimelineSymbolStyleType SymbolStyleType
		{
			get => _symbolStyleType;
			set { _symbolStyleType = value; RaisePropertyChanged(_xml_element_SymbolStyleType); }
		}
		#endregion Public CIM Properties

		#region serialization/deserialization
		/// <summary>
		/// Translate the contents of this CIM object's XML element. 
		/// </summary>
		/// <remarks>Overrides must call the base class before performing member translation.</remarks>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{

			// The base class must get the first chance at every element; only when it declines
			// does this class test its own element names, and false from here leaves the element
			// unhandled.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_ViewType)
			{
				_viewType = reader.ReadBasicElement<TimelineLaneViewType>();
				return true;
			}

			if (reader.Name == _xml_element_MaxNumberOfCascadeRows)
			{
				_maxNumberOfCascadeRows = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_TimeSpanSymbolBoundary)
			{
				_timeSpanSymbolBoundary = reader.ReadBasicElement<TimeSpanSymbolBoundary>();
				return true;
			}

			if (reader.Name == _xml_element_ColorRamp)
			{
				_colorRamp = reader.ReadCIMElement<CIMColorRamp>();
				return true;
			}

			if (reader.Name == _xml_element_TimeSpanSymbol)
			{
				_timeSpanSymbol = reader.ReadCIMElement<CIMLineSymbol>();
				return true;
			}

			if (reader.Name == _xml_element_SymbolStyleType)
			{
				_symbolStyleType = reader.ReadBasicElement<TimelineSymbolStyleType>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Write members in XML format. 
		/// </summary>
		/// <remarks>Overrides must call the base class before performing member translation.</remarks>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// The writing order here mirrors the reading order nowhere in XML, since elements are
			// matched by name, but keeping it stable keeps saved documents comparable.
			writer.WriteElement(_xml_element_ViewType, _viewType);
			writer.WriteElement(_xml_element_MaxNumberOfCascadeRows, _maxNumberOfCascadeRows);
			writer.WriteElement(_xml_element_TimeSpanSymbolBoundary, _timeSpanSymbolBoundary);
			writer.WriteElement(_xml_element_ColorRamp, _colorRamp);
			writer.WriteElement(_xml_element_TimeSpanSymbol, _timeSpanSymbol);
			writer.WriteElement(_xml_element_SymbolStyleType, _symbolStyleType);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Enums are written to JSON as their names, so renaming an enum member breaks reading
			// of JSON already saved; the binary form stores the number instead.
			jObject[_json_property_viewType] = _viewType.ToString();
			// The 20 given here is the default value and must stay equal to the field initializer
			// and the DefaultValue attribute.
			jObject.AddValueProperty(_json_property_maxNumberOfCascadeRows, _maxNumberOfCascadeRows, 20, settings);
			jObject[_json_property_timeSpanSymbolBoundary] = _timeSpanSymbolBoundary.ToString();
			jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
			jObject.AddCIMObjectProperty(_json_property_timeSpanSymbol, _timeSpanSymbol, settings);
			jObject[_json_property_symbolStyleType] = _symbolStyleType.ToString();
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Each TrySet call only changes the field when the property is found, so a missing
			// property leaves the constructor default in place, for example 20 cascade rows.
			jObject.TrySetEnumMember(_json_property_viewType, ref _viewType);
			jObject.TrySetSimpleMember(_json_property_maxNumberOfCascadeRows, ref _maxNumberOfCascadeRows);
			jObject.TrySetEnumMember(_json_property_timeSpanSymbolBoundary, ref _timeSpanSymbolBoundary);
			jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
			jObject.TrySetCIMObjectMember(_json_property_timeSpanSymbol, ref _timeSpanSymbol, settings);
			jObject.TrySetEnumMember(_json_property_symbolStyleType, ref _symbolStyleType);
		}

		/// <summary>
		/// Create an instance of <see cref="CIMTimelineLaneDrawingInfo"/> from a JSON string representation.
		/// </summary>
		/// <param name="json">The JSON string representation</param>
		/// <param name="settings">The optional deserialization settings</param>
		public static CIMTimelineLaneDrawingInfo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMTimelineLaneDrawingInfo>(json, settings);
		}

		/// <summary>
		/// Create a Json string representation of this instance.
		/// </summary>
		/// <param name="settings">The optional serialization settings</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Prepare a deep copy of this <see cref="CIMTimelineLaneDrawingInfo"/>.
		/// </summary>
		/// <returns>A deep copy of the object</returns>
		public CIMTimelineLaneDrawingInfo Clone()
		{
			// The deep copy goes through the JSON serializer, so any new field must be added to
			// the JSON Serialize and Deserialize pair or it will be lost in the copy.
			return ProJsonUtils.Clone(this);
		}

		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			// The binary form carries no names: fields are read positionally and must stay in
			// exactly the order the binary Serialize writes them.
			_viewType = (TimelineLaneViewType)reader.ReadInt32();
			_maxNumberOfCascadeRows = reader.ReadInt32();
			_timeSpanSymbolBoundary = (TimeSpanSymbolBoundary)reader.ReadInt32();
			// A stored object of another type becomes null through the as cast instead of
			// throwing.
			_colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
			_timeSpanSymbol = BinaryUtil.ReadCIMObject(reader) as CIMLineSymbol;
			_symbolStyleType = (TimelineSymbolStyleType)reader.ReadInt32();
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// The base class is always asked not to write its own identifier, so only one
			// identifier, this class's, starts the record.
			base.Serialize(writer, false);

			// Enums go to the binary stream as 32-bit integers, so reordering or renumbering enum
			// members changes the meaning of data already saved.
			writer.Write(Convert.ToInt32(_viewType));
			writer.Write(_maxNumberOfCascadeRows);
			writer.Write(Convert.ToInt32(_timeSpanSymbolBoundary));
			BinaryUtil.WriteCIMObject(_colorRamp, writer);
			BinaryUtil.WriteCIMObject(_timeSpanSymbol, writer);
			writer.Write(Convert.ToInt32(_symbolStyleType));
		}

		#endregion
	}
}
