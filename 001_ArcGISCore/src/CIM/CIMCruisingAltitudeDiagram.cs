/*
 * Holds the settings for a frame element that draws a cruising altitude diagram: a diagram type,
 * five symbol references, a diameter with its linear unit, a title, eight optional text labels and
 * an auto-resize flag. Each public property writes its private field and then calls
 * RaisePropertyChanged. Three persistence paths (XML, JSON and binary) each handle the base class
 * first and then this class's fields. They write straight into the fields, so no change
 * notification fires while loading. XML and JSON match values by name, but binary relies only on
 * position, so the binary read and write sequences must list the fields in the same order.
 */
using System;
using System.Linq;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Represents a cruising altitude diagram element.
	/// </summary>
	public class CIMCruisingAltitudeDiagram : CIMFrameElement
	{
		#region Private Fields

		/// <summary>
		/// XML loading assigns this field only when a DiagramType element appears, so this initial
		/// Vertical survives documents that omit it. Binary loading always overwrites it.
		/// </summary>
		private CruisingAltitudeDiagramType _diagramType = CruisingAltitudeDiagramType.Vertical;
		/// <summary>
		/// The five symbol references start null, and no default symbol is substituted for null
		/// anywhere here. Every serializer below carries them in this same order: altitude,
		/// bearing, title, bearing arrow, line.
		/// </summary>
		private CIMSymbolReference _altitudeTextSymbol;
		private CIMSymbolReference _bearingTextSymbol;
		private CIMSymbolReference _titleTextSymbol;
		private CIMSymbolReference _bearingArrowLineSymbol;
		private CIMSymbolReference _lineSymbol;
		/// <summary>
		/// Starts null. DiagramDiameter is a bare number that is read in this unit, so the two
		/// values travel together in every serializer.
		/// </summary>
		private ArcGIS.Core.Geometry.LinearUnit _diameterUnits;
		/// <summary>
		/// The JSON writer passes the literal 0.9 beside this field, so a change to this default
		/// must be made in both places.
		/// </summary>
		private double _diagramDiameter = 0.9;
		/// <summary>
		/// The title and the eight label strings below start null. The property docs allow null or
		/// empty for the labels, and each one is persisted as a plain string in all three formats.
		/// </summary>
		private string _diagramTitle;
		private string _verticalLeftText;
		private string _verticalRightText;
		private string _horizontalTopText;
		private string _horizontalBottomText;
		private string _quadrantalTopLeftText;
		private string _quadrantalTopRightText;
		private string _quadrantalBottomLeftText;
		private string _quadrantalBottomRightText;
		/// <summary>
		/// As with the diameter, the JSON writer passes a literal true beside this field, which
		/// matches this initial value.
		/// </summary>
		private bool _autoResizeText = true;

		#endregion // Private Fields

		#region Static

		/// <summary>
		/// Built once when the type is first used. The space is stripped from the literal before
		/// parsing because the Guid string constructor rejects embedded whitespace, and a failure
		/// here would surface as a TypeInitializationException. Serialize writes this identifier at
		/// the head of the binary record when asked to.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("730d4ffe-99d4-4b01-9292-d07378497 1bd".Replace(" ", ""));

		#endregion //Static

		#region CIM XML Element names

		/// <summary>
		/// ReadXmlElement and WriteXmlElements both use these constants, so renaming one changes
		/// the format in both directions. Documents that still carry the old name would then fall
		/// through to the final return false.
		/// </summary>
		private const string _xml_element_DiagramType = "DiagramType";
		private const string _xml_element_AltitudeTextSymbol = "AltitudeTextSymbol";
		private const string _xml_element_BearingTextSymbol = "BearingTextSymbol";
		private const string _xml_element_TitleTextSymbol = "TitleTextSymbol";
		private const string _xml_element_BearingArrowLineSymbol = "BearingArrowLineSymbol";
		private const string _xml_element_LineSymbol = "LineSymbol";
		private const string _xml_element_DiameterUnits = "DiameterUnits";
		private const string _xml_element_DiagramDiameter = "DiagramDiameter";
		private const string _xml_element_DiagramTitle = "DiagramTitle";
		private const string _xml_element_VerticalLeftText = "VerticalLeftText";
		private const string _xml_element_VerticalRightText = "VerticalRightText";
		private const string _xml_element_HorizontalTopText = "HorizontalTopText";
		private const string _xml_element_HorizontalBottomText = "HorizontalBottomText";
		private const string _xml_element_QuadrantalTopLeftText = "QuadrantalTopLeftText";
		private const string _xml_element_QuadrantalTopRightText = "QuadrantalTopRightText";
		private const string _xml_element_QuadrantalBottomLeftText = "QuadrantalBottomLeftText";
		private const string _xml_element_QuadrantalBottomRightText = "QuadrantalBottomRightText";
		private const string _xml_element_AutoResizeText = "AutoResizeText";

		#endregion // CIM XML Element names

		/// <summary>
		/// Gets or sets the diagram type. Default value is Vertical.
		/// </summary>
		public CruisingAltitudeDiagramType DiagramType
		{
			get { return _diagramType; }
			set
			{
				// There is no equality check, so assigning the same value again still calls
				// RaisePropertyChanged. The string passed must equal the property name for
				// listeners that filter by name, and every setter below follows this pattern.
				_diagramType = value;
				RaisePropertyChanged("DiagramType");
			}
		}

		/// <summary>
		/// Gets or sets the altitude text symbol. Default value is null.
		/// </summary>
		public CIMSymbolReference AltitudeTextSymbol
		{
			get { return _altitudeTextSymbol; }
			set
			{
				_altitudeTextSymbol = value;
				RaisePropertyChanged("AltitudeTextSymbol");
			}
		}

		/// <summary>
		/// Gets or sets the bearing text symbol. Default value is null.
		/// </summary>
		public CIMSymbolReference BearingTextSymbol
		{
			get { return _bearingTextSymbol; }
			set
			{
				_bearingTextSymbol = value;
				RaisePropertyChanged("BearingTextSymbol");
			}
		}

		/// <summary>
		/// Gets or sets the title text symbol. Default value is null.
		/// </summary>
		public CIMSymbolReference TitleTextSymbol
		{
			get { return _titleTextSymbol; }
			set
			{
				_titleTextSymbol = value;
				RaisePropertyChanged("TitleTextSymbol");
			}
		}

		/// <summary>
		/// Gets or sets the bearing arrow line symbol. Default value is null.
		/// </summary>
		public CIMSymbolReference BearingArrowLineSymbol
		{
			get { return _bearingArrowLineSymbol; }
			set
			{
				_bearingArrowLineSymbol = value;
				RaisePropertyChanged("BearingArrowLineSymbol");
			}
		}

		/// <summary>
		/// Gets or sets the diagram line symbol. Default value is null.
		/// </summary>
		public CIMSymbolReference LineSymbol
		{
			get { return _lineSymbol; }
			set
			{
				_lineSymbol = value;
				RaisePropertyChanged("LineSymbol");
			}
		}

		/// <summary>
		/// Gets or sets the diameter units. Default value is null.
		/// </summary>
		public ArcGIS.Core.Geometry.LinearUnit DiameterUnits
		{
			get { return _diameterUnits; }
			set
			{
				_diameterUnits = value;
				RaisePropertyChanged("DiameterUnits");
			}
		}

		/// <summary>
		/// Gets or sets the diameter of the diagram in DiameterUnits. Default value is 0.9.
		/// </summary>
		public double DiagramDiameter
		{
			get { return _diagramDiameter; }
			set
			{
				// No range check is made: zero, negative or non-finite values are stored and
				// serialized as given.
				_diagramDiameter = value;
				RaisePropertyChanged("DiagramDiameter");
			}
		}

		/// <summary>
		/// Gets or sets the diagram title.
		/// </summary>
		public string DiagramTitle
		{
			get { return _diagramTitle; }
			set
			{
				_diagramTitle = value;
				RaisePropertyChanged("DiagramTitle");
			}
		}

		/// <summary>
		/// Gets or sets the text on the left of the vertical diagram lines. Can be null or empty.
		/// </summary>
		public string VerticalLeftText
		{
			get { return _verticalLeftText; }
			set
			{
				_verticalLeftText = value;
				RaisePropertyChanged("VerticalLeftText");
			}
		}

		/// <summary>
		/// Gets or sets the text on the right of the vertical diagram lines. Can be null or empty.
		/// </summary>
		public string VerticalRightText
		{
			get { return _verticalRightText; }
			set
			{
				_verticalRightText = value;
				RaisePropertyChanged("VerticalRightText");
			}
		}

		/// <summary>
		/// Gets or sets the text on the top of the horizontal diagram lines. Can be null or empty.
		/// </summary>
		public string HorizontalTopText
		{
			get { return _horizontalTopText; }
			set
			{
				_horizontalTopText = value;
				RaisePropertyChanged("HorizontalTopText");
			}
		}

		/// <summary>
		/// Gets or sets the text on the bottom of the horizontal diagram lines. Can be null or empty.
		/// </summary>
		public string HorizontalBottomText
		{
			get { return _horizontalBottomText; }
			set
			{
				_horizontalBottomText = value;
				RaisePropertyChanged("HorizontalBottomText");
			}
		}

		/// <summary>
		/// Gets or sets the text in the top left of the diagram. Can be null or empty.
		/// </summary>
		public string QuadrantalTopLeftText
		{
			get { return _quadrantalTopLeftText; }
			set
			{
				_quadrantalTopLeftText = value;
				RaisePropertyChanged("QuadrantalTopLeftText");
			}
		}

		/// <summary>
		/// Gets or sets the text in the top right of the diagram. Can be null or empty.
		/// </summary>
		public string QuadrantalTopRightText
		{
			get { return _quadrantalTopRightText; }
			set
			{
				_quadrantalTopRightText = value;
				RaisePropertyChanged("QuadrantalTopRightText");
			}
		}

		/// <summary>
		/// Gets or sets the text in the bottom left of the diagram. Can be null or empty.
		/// </summary>
		public string QuadrantalBottomLeftText
		{
			get { return _quadrantalBottomLeftText; }
			set
			{
				_quadrantalBottomLeftText = value;
				RaisePropertyChanged("QuadrantalBottomLeftText");
			}
		}

		/// <summary>
		/// Gets or sets the text in the bottom right of the diagram. Can be null or empty.
		/// </summary>
		public string QuadrantalBottomRightText
		{
			get { return _quadrantalBottomRightText; }
			set
			{
				_quadrantalBottomRightText = value;
				RaisePropertyChanged("QuadrantalBottomRightText");
			}
		}

		/// <summary>
		/// Gets or sets a flag indicating whether the text should be resized automatically. Default value is true.
		/// </summary>
		public bool AutoResizeText
		{
			get { return _autoResizeText; }
			set
			{
				_autoResizeText = value;
				RaisePropertyChanged("AutoResizeText");
			}
		}

		#region Xml Serialization

		/// <summary>
		/// Reads an xml formated element.
		/// </summary>
		/// <param name="reader">Forward-only XML reader.</param>
		/// <returns>Booleon value indicating the success.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at every element. If it claims a name, the
			// checks below never run for it, so a base element sharing a name with one of these
			// would shadow this class's field.
			if (base.ReadXmlElement(reader))
				return true;

			// Each branch reads the current element into its field and returns true to report that
			// the element was consumed. Because the names are distinct, the elements are accepted
			// in any order in the document.
			if (reader.Name == _xml_element_DiagramType)
			{
				_diagramType = reader.ReadBasicElement<CruisingAltitudeDiagramType>();
				return true;
			}

			if (reader.Name == _xml_element_AltitudeTextSymbol)
			{
				// The as cast means that if ReadCIMElement returns an object of some other type,
				// the field becomes null instead of an exception being thrown. The four symbol
				// branches that follow behave the same way.
				_altitudeTextSymbol = reader.ReadCIMElement<CIMSymbolReference>() as CIMSymbolReference;
				return true;
			}

			if (reader.Name == _xml_element_BearingTextSymbol)
			{
				_bearingTextSymbol = reader.ReadCIMElement<CIMSymbolReference>() as CIMSymbolReference;
				return true;
			}

			if (reader.Name == _xml_element_TitleTextSymbol)
			{
				_titleTextSymbol = reader.ReadCIMElement<CIMSymbolReference>() as CIMSymbolReference;
				return true;
			}

			if (reader.Name == _xml_element_BearingArrowLineSymbol)
			{
				_bearingArrowLineSymbol = reader.ReadCIMElement<CIMSymbolReference>() as CIMSymbolReference;
				return true;
			}

			if (reader.Name == _xml_element_LineSymbol)
			{
				_lineSymbol = reader.ReadCIMElement<CIMSymbolReference>() as CIMSymbolReference;
				return true;
			}

			if (reader.Name == _xml_element_DiameterUnits)
			{
				// The unit is read through the geometry-side helper, not the CIM one, which pairs
				// with WriteGeometryElement in the writer. A result of another type becomes null
				// through the as cast.
				_diameterUnits = reader.ReadGeometryElement<ArcGIS.Core.Geometry.LinearUnit>() as ArcGIS.Core.Geometry.LinearUnit;
				return true;
			}

			if (reader.Name == _xml_element_DiagramDiameter)
			{
				// The diameter is taken exactly as stored. A value such as 0 or -1 in the document
				// lands in the field unchanged.
				_diagramDiameter = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_DiagramTitle)
			{
				_diagramTitle = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_VerticalLeftText)
			{
				_verticalLeftText = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_VerticalRightText)
			{
				_verticalRightText = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_HorizontalTopText)
			{
				_horizontalTopText = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_HorizontalBottomText)
			{
				_horizontalBottomText = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_QuadrantalTopLeftText)
			{
				_quadrantalTopLeftText = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_QuadrantalTopRightText)
			{
				_quadrantalTopRightText = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_QuadrantalBottomLeftText)
			{
				_quadrantalBottomLeftText = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_QuadrantalBottomRightText)
			{
				_quadrantalBottomRightText = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_AutoResizeText)
			{
				// This is the last element this class knows about.
				_autoResizeText = reader.ReadBasicElement<bool>();
				return true;
			}

			// Returning false tells the caller that neither this class nor its base recognized the
			// element, which leaves its handling to the caller.
			return false;
		}

		/// <summary>
		/// Write out xml format.
		/// </summary>
		/// <param name="writer">Forward-only XML writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// The base class's elements are written first. This class's elements then follow in
			// the order listed, and that order is what the output document shows.
			base.WriteXmlElements(writer);

			// The enum uses the generic WriteElement overload, matching ReadBasicElement of the
			// same enum type on the read side.
			writer.WriteElement<CruisingAltitudeDiagramType>(_xml_element_DiagramType, _diagramType);
			writer.WriteElement(_xml_element_AltitudeTextSymbol, _altitudeTextSymbol);
			writer.WriteElement(_xml_element_BearingTextSymbol, _bearingTextSymbol);
			writer.WriteElement(_xml_element_TitleTextSymbol, _titleTextSymbol);
			writer.WriteElement(_xml_element_BearingArrowLineSymbol, _bearingArrowLineSymbol);
			writer.WriteElement(_xml_element_LineSymbol, _lineSymbol);
			// The unit goes through WriteGeometryElement, the counterpart of ReadGeometryElement
			// in ReadXmlElement.
			writer.WriteGeometryElement(_xml_element_DiameterUnits, _diameterUnits);
			writer.WriteElement(_xml_element_DiagramDiameter, _diagramDiameter);
			writer.WriteElement(_xml_element_DiagramTitle, _diagramTitle);
			writer.WriteElement(_xml_element_VerticalLeftText, _verticalLeftText);
			writer.WriteElement(_xml_element_VerticalRightText, _verticalRightText);
			writer.WriteElement(_xml_element_HorizontalTopText, _horizontalTopText);
			writer.WriteElement(_xml_element_HorizontalBottomText, _horizontalBottomText);
			writer.WriteElement(_xml_element_QuadrantalTopLeftText, _quadrantalTopLeftText);
			writer.WriteElement(_xml_element_QuadrantalTopRightText, _quadrantalTopRightText);
			writer.WriteElement(_xml_element_QuadrantalBottomLeftText, _quadrantalBottomLeftText);
			writer.WriteElement(_xml_element_QuadrantalBottomRightText, _quadrantalBottomRightText);
			writer.WriteElement(_xml_element_AutoResizeText, _autoResizeText);
		}

		#endregion // Xml Serialization

		#region Json Serialization

		/// <summary>
		/// The JSON names are the camel-cased forms of the XML element names. They are the JSON
		/// contract, so renaming one breaks reading of existing JSON.
		/// </summary>
		private const string _json_property_diagramType = "diagramType";
		private const string _json_property_altitudeTextSymbol = "altitudeTextSymbol";
		private const string _json_property_bearingTextSymbol = "bearingTextSymbol";
		private const string _json_property_titleTextSymbol = "titleTextSymbol";
		private const string _json_property_bearingArrowLineSymbol = "bearingArrowLineSymbol";
		private const string _json_property_lineSymbol = "lineSymbol";
		private const string _json_property_diameterUnits = "diameterUnits";
		private const string _json_property_diagramDiameter = "diagramDiameter";
		private const string _json_property_diagramTitle = "diagramTitle";
		private const string _json_property_verticalLeftText = "verticalLeftText";
		private const string _json_property_verticalRightText = "verticalRightText";
		private const string _json_property_horizontalTopText = "horizontalTopText";
		private const string _json_property_horizontalBottomText = "horizontalBottomText";
		private const string _json_property_quadrantalTopLeftText = "quadrantalTopLeftText";
		private const string _json_property_quadrantalTopRightText = "quadrantalTopRightText";
		private const string _json_property_quadrantalBottomLeftText = "quadrantalBottomLeftText";
		private const string _json_property_quadrantalBottomRightText = "quadrantalBottomRightText";
		private const string _json_property_autoResizeText = "autoResizeText";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// The base properties go in first, then this class's properties are added to the same
			// JObject.
			base.Serialize(jObject, settings);

			// The enum is stored by its member name through ToString, not by number, so renaming a
			// CruisingAltitudeDiagramType member changes the JSON and what TrySetEnumMember can
			// match on read.
			jObject[_json_property_diagramType] = _diagramType.ToString();
			jObject.AddCIMObjectProperty(_json_property_altitudeTextSymbol, _altitudeTextSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_bearingTextSymbol, _bearingTextSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_titleTextSymbol, _titleTextSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_bearingArrowLineSymbol, _bearingArrowLineSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_lineSymbol, _lineSymbol, settings);
			// LinearUnit is handled by the external-object helper, not the CIM one, and pairs with
			// ProJsonUtils.TrySetExternalObjectMember in Deserialize.
			jObject.AddExternalObjectProperty(_json_property_diameterUnits, _diameterUnits, settings);
			// The 0.9 here is the same figure as the field initializer.
			jObject.AddValueProperty(_json_property_diagramDiameter, _diagramDiameter, 0.9d, settings);
			// The nine string calls pass true as the third argument, while the double and bool
			// calls pass a literal plus settings.
			jObject.AddValueProperty(_json_property_diagramTitle, _diagramTitle, true);
			jObject.AddValueProperty(_json_property_verticalLeftText, _verticalLeftText, true);
			jObject.AddValueProperty(_json_property_verticalRightText, _verticalRightText, true);
			jObject.AddValueProperty(_json_property_horizontalTopText, _horizontalTopText, true);
			jObject.AddValueProperty(_json_property_horizontalBottomText, _horizontalBottomText, true);
			jObject.AddValueProperty(_json_property_quadrantalTopLeftText, _quadrantalTopLeftText, true);
			jObject.AddValueProperty(_json_property_quadrantalTopRightText, _quadrantalTopRightText, true);
			jObject.AddValueProperty(_json_property_quadrantalBottomLeftText, _quadrantalBottomLeftText, true);
			jObject.AddValueProperty(_json_property_quadrantalBottomRightText, _quadrantalBottomRightText, true);
			jObject.AddValueProperty(_json_property_autoResizeText, _autoResizeText, true, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Every helper takes its field by ref, so values go straight into the backing fields
			// without passing through the setters. No RaisePropertyChanged runs during JSON
			// loading.
			base.Deserialize(jObject, settings);

			// Matches the member name written by ToString in Serialize.
			jObject.TrySetEnumMember(_json_property_diagramType, ref _diagramType);
			jObject.TrySetCIMObjectMember(_json_property_altitudeTextSymbol, ref _altitudeTextSymbol, settings);
			jObject.TrySetCIMObjectMember(_json_property_bearingTextSymbol, ref _bearingTextSymbol, settings);
			jObject.TrySetCIMObjectMember(_json_property_titleTextSymbol, ref _titleTextSymbol, settings);
			jObject.TrySetCIMObjectMember(_json_property_bearingArrowLineSymbol, ref _bearingArrowLineSymbol, settings);
			jObject.TrySetCIMObjectMember(_json_property_lineSymbol, ref _lineSymbol, settings);
			// The generic argument fixes the type expected for the diameter unit.
			ProJsonUtils.TrySetExternalObjectMember<ArcGIS.Core.Geometry.LinearUnit>(jObject, _json_property_diameterUnits, ref _diameterUnits);
			jObject.TrySetSimpleMember(_json_property_diagramDiameter, ref _diagramDiameter);
			jObject.TrySetSimpleMember(_json_property_diagramTitle, ref _diagramTitle);
			jObject.TrySetSimpleMember(_json_property_verticalLeftText, ref _verticalLeftText);
			jObject.TrySetSimpleMember(_json_property_verticalRightText, ref _verticalRightText);
			jObject.TrySetSimpleMember(_json_property_horizontalTopText, ref _horizontalTopText);
			jObject.TrySetSimpleMember(_json_property_horizontalBottomText, ref _horizontalBottomText);
			jObject.TrySetSimpleMember(_json_property_quadrantalTopLeftText, ref _quadrantalTopLeftText);
			jObject.TrySetSimpleMember(_json_property_quadrantalTopRightText, ref _quadrantalTopRightText);
			jObject.TrySetSimpleMember(_json_property_quadrantalBottomLeftText, ref _quadrantalBottomLeftText);
			jObject.TrySetSimpleMember(_json_property_quadrantalBottomRightText, ref _quadrantalBottomRightText);
			jObject.TrySetSimpleMember(_json_property_autoResizeText, ref _autoResizeText);
		}

		/// <summary>
		/// Serialize a CIMCruisingAltitudeDiagram object from JSON.
		/// </summary>
		/// <param name="json">A JSON string representation of a CIMCruisingAltitudeDiagram.</param>
		/// <param name="settings">JSON deserialization settings.</param>
		/// <returns>A new CIMCruisingAltitudeDiagram object.</returns>
		public static CIMCruisingAltitudeDiagram FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// settings may be left null and is passed on unchanged. The result is typed as this
			// class.
			return JsonUtils.FromJson<CIMCruisingAltitudeDiagram>(json, settings);
		}

		/// <summary>
		/// Serialize this CIMCruisingAltitudeDiagram object to JSON.
		/// </summary>
		/// <param name="settings">JSON serialization settings.</param>
		/// <returns>A JSON string representation of this CIMCruisingAltitudeDiagram.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clone this CIMCruisingAltitudeDiagram object.
		/// </summary>
		/// <returns>A clone of this CIMCruisingAltitudeDiagram object.</returns>
		public CIMCruisingAltitudeDiagram Clone()
		{
			// The copy comes from ProJsonUtils.Clone and is returned as this class's type, so
			// callers need no cast.
			return ProJsonUtils.Clone(this);
		}

		#endregion // Json Serialization

		#region Binary Serialization

		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// The base fields are read first, mirroring Serialize. This method reads no class
			// identifier, so the reader must already be positioned past it.
			base.Deserialize(reader);

			// The raw Int32 written by Serialize is cast straight back. The numeric values of the
			// enum members must therefore stay stable between the writer and the reader.
			_diagramType = (CruisingAltitudeDiagramType) reader.ReadInt32();
			// Null results from the as cast follow the same rule as in the XML path. The five
			// ReadCIMObject calls must stay in the writer's order: altitude, bearing, title,
			// bearing arrow, line.
			_altitudeTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_bearingTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_titleTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_bearingArrowLineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_lineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			// ReadUnit fills the field through ref rather than returning a value, and it pairs
			// with WriteUnit in Serialize.
			BinaryUtil.ReadUnit(ref _diameterUnits, reader);
			// Reads the 8-byte double that BinaryWriter.Write(double) produced.
			_diagramDiameter = reader.ReadDouble();
			// Each string uses CharacterCount on both sides. Mixing size types, or reordering
			// these nine reads, would misalign every value read after it.
			_diagramTitle = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_verticalLeftText = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_verticalRightText = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_horizontalTopText = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_horizontalBottomText = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_quadrantalTopLeftText = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_quadrantalTopRightText = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_quadrantalBottomLeftText = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_quadrantalBottomRightText = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// This is the final field of the record. A new field must be appended after this one
			// in both Serialize and Deserialize.
			_autoResizeText = BinaryUtil.ReadVariantBool(reader, true);
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// writeCLSID defaults to true, so a direct call writes the identifier first.
			// Deserialize never reads it back.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// Passing false keeps the base call from writing an identifier of its own, so the
			// record starts with this class's identifier alone.
			base.Serialize(writer, false);

			// The enum is written as a 32-bit integer and read back by ReadInt32 in Deserialize.
			writer.Write((int)_diagramType);
			BinaryUtil.WriteCIMObject(_altitudeTextSymbol, writer);
			BinaryUtil.WriteCIMObject(_bearingTextSymbol, writer);
			BinaryUtil.WriteCIMObject(_titleTextSymbol, writer);
			BinaryUtil.WriteCIMObject(_bearingArrowLineSymbol, writer);
			BinaryUtil.WriteCIMObject(_lineSymbol, writer);
			// The unit sits between the symbols and the diameter, the same slot ReadUnit reads.
			BinaryUtil.WriteUnit(_diameterUnits, writer);
			writer.Write(_diagramDiameter);
			// The nine strings are written in the same order and with the same size type as the
			// reads in Deserialize.
			BinaryUtil.WriteString(_diagramTitle, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_verticalLeftText, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_verticalRightText, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_horizontalTopText, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_horizontalBottomText, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_quadrantalTopLeftText, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_quadrantalTopRightText, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_quadrantalBottomLeftText, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_quadrantalBottomRightText, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Pairs with ReadVariantBool, which ends the read sequence.
			BinaryUtil.WriteVariantBool(_autoResizeText, writer);
		}

		#endregion // Binary Serialization
	}
}
