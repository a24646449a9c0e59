/*
 * Holds the settings of a callout that frames text placed in named parts (nine positions around
 * the frame plus one floating part) with a background, a dart, a leader line and a shadow. Each
 * property setter stores its value and raises a change notification keyed by the matching XML
 * element name. The same set of fields is carried through three formats: XML, JSON and a
 * positional binary form. In each format the base class is handled first, so inherited members
 * come before this type's members. The binary reader and writer depend on exactly the same field
 * order, and Clone reaches its copy through the JSON helpers.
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
	/// A CIMCallout that can contain and draw titles in up to 9 different parts plus the dart, the leader line, and a shadow.
	/// </summary>
	public class CIMCompositeCallout : CIMCallout
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public CIMCompositeCallout() {}
		#region Member Variables
		/// <summary>
		/// Type tag for the binary format: Serialize writes it ahead of the payload when writeCLSID
		/// is true, so it marks the data that follows as this class.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("F1D168D9-254C-4816-B2BE-6E7367E5FD1D");

		/// <summary>
		/// XML element names serve two roles: they name the XML elements and are the strings passed
		/// to RaisePropertyChanged. Renaming one changes both the stored format and the
		/// notification name that listeners see.
		/// </summary>
		const string _xml_element_CornerRadius = "CornerRadius";
		const string _xml_element_BackgroundSymbol = "BackgroundSymbol";
		const string _xml_element_Margin = "Margin";
		const string _xml_element_DartWidth = "DartWidth";
		const string _xml_element_DartSymbol = "DartSymbol";
		const string _xml_element_SnapLeaderToCornersOnly = "SnapLeaderToCornersOnly";
		const string _xml_element_LeaderLinePercentage = "LeaderLinePercentage";
		const string _xml_element_LeaderLineSymbol = "LeaderLineSymbol";
		const string _xml_element_ShadowSymbol = "ShadowSymbol";
		const string _xml_element_ShadowXOffset = "ShadowXOffset";
		const string _xml_element_ShadowYOffset = "ShadowYOffset";
		const string _xml_element_Middle = "Middle";
		const string _xml_element_TopLeft = "TopLeft";
		const string _xml_element_Top = "Top";
		const string _xml_element_TopRight = "TopRight";
		const string _xml_element_Right = "Right";
		const string _xml_element_Left = "Left";
		const string _xml_element_BottomLeft = "BottomLeft";
		const string _xml_element_Bottom = "Bottom";
		const string _xml_element_BottomRight = "BottomRight";
		const string _xml_element_Floating = "Floating";
		/// <summary>
		/// JSON property names are camelCase and kept apart from the XML names. Changing one makes
		/// existing JSON with the old name no longer map onto its field.
		/// </summary>
		const string _json_property_cornerRadius = "cornerRadius";
		const string _json_property_backgroundSymbol = "backgroundSymbol";
		const string _json_property_margin = "margin";
		const string _json_property_dartWidth = "dartWidth";
		const string _json_property_dartSymbol = "dartSymbol";
		const string _json_property_snapLeaderToCornersOnly = "snapLeaderToCornersOnly";
		const string _json_property_leaderLinePercentage = "leaderLinePercentage";
		const string _json_property_leaderLineSymbol = "leaderLineSymbol";
		const string _json_property_shadowSymbol = "shadowSymbol";
		const string _json_property_shadowXOffset = "shadowXOffset";
		const string _json_property_shadowYOffset = "shadowYOffset";
		const string _json_property_middle = "middle";
		const string _json_property_topLeft = "topLeft";
		const string _json_property_top = "top";
		const string _json_property_topRight = "topRight";
		const string _json_property_right = "right";
		const string _json_property_left = "left";
		const string _json_property_bottomLeft = "bottomLeft";
		const string _json_property_bottom = "bottom";
		const string _json_property_bottomRight = "bottomRight";
		const string _json_property_floating = "floating";

		/// <summary>
		/// The nonzero defaults here (5.0, 7.0, 70.0) and false are repeated as literal default
		/// arguments in the JSON Serialize method, so a change to one of these initializers must be
		/// made there too.
		/// </summary>
		private double _cornerRadius = 5.0;
		/// <summary>
		/// Symbol and margin members start as null. The writers and readers in this class pass null
		/// members through without special handling.
		/// </summary>
		private CIMPolygonSymbol _backgroundSymbol = null;
		private CIMTextMargin _margin = null;
		private double _dartWidth = 7.0;
		private CIMPolygonSymbol _dartSymbol = null;
		private bool _snapLeaderToCornersOnly = false;
		/// <summary>
		/// Stored on a 0 to 100 scale, not as a 0 to 1 fraction, as the default 70.0 shows. The
		/// setter applies no range check, so values outside that scale are kept as given.
		/// </summary>
		private double _leaderLinePercentage = 70.0;
		private CIMLineSymbol _leaderLineSymbol = null;
		private CIMPolygonSymbol _shadowSymbol = null;
		/// <summary>
		/// Both offsets default to zero, so without further settings any shadow sits exactly behind
		/// the background.
		/// </summary>
		private double _shadowXOffset = 0.0;
		private double _shadowYOffset = 0.0;
		/// <summary>
		/// Ten text-part slots: Middle, eight edge and corner positions, and Floating. Each slot is
		/// independent and may stay null.
		/// </summary>
		private CIMCompositeTextPartPosition _middle = null;
		private CIMCompositeTextPartPosition _topLeft = null;
		private CIMCompositeTextPartPosition _top = null;
		private CIMCompositeTextPartPosition _topRight = null;
		private CIMCompositeTextPartPosition _right = null;
		private CIMCompositeTextPartPosition _left = null;
		private CIMCompositeTextPartPosition _bottomLeft = null;
		private CIMCompositeTextPartPosition _bottom = null;
		private CIMCompositeTextPartPosition _bottomRight = null;
		private CIMCompositeTextPartPosition _floating = null;
		#endregion	
		#region Public Properties
		/// <summary>
		/// CornerRadius for background symbol.
		/// </summary>		
		public double CornerRadius 		
		{		
			get { return _cornerRadius; }		
			// Setters do no validation and no comparison with the old value, so assigning the
			// current value again still raises a notification.
			set		
			{		
				_cornerRadius = value;		
				// The notification name is the XML element constant, which here matches the public
				// property name exactly.
				RaisePropertyChanged(_xml_element_CornerRadius);		
			}		
		}		
		/// <summary>
		/// Background symbol. This should be a CIMPolygonSymbol
		/// </summary>		
		public CIMPolygonSymbol BackgroundSymbol 		
		{		
			get { return _backgroundSymbol; }		
			set		
			{		
				_backgroundSymbol = value;		
				RaisePropertyChanged(_xml_element_BackgroundSymbol);		
			}		
		}		
		/// <summary>
		/// Background Margin.
		/// </summary>		
		public CIMTextMargin Margin 		
		{		
			get { return _margin; }		
			set		
			{		
				_margin = value;		
				RaisePropertyChanged(_xml_element_Margin);		
			}		
		}		
		/// <summary>
		/// Width of leader dart in display units.
		/// </summary>		
		public double DartWidth 		
		{		
			get { return _dartWidth; }		
			set		
			{		
				_dartWidth = value;		
				RaisePropertyChanged(_xml_element_DartWidth);		
			}		
		}		
		/// <summary>
		/// Colour and outline properties for the dart.
		/// </summary>		
		public CIMPolygonSymbol DartSymbol 		
		{		
			get { return _dartSymbol; }		
			set		
			{		
				_dartSymbol = value;		
				RaisePropertyChanged(_xml_element_DartSymbol);		
			}		
		}		
		/// <summary>
		/// Whether or not to snap the leader to the corners of the callout's background shape.
		/// </summary>		
		public bool SnapLeaderToCornersOnly 		
		{		
			get { return _snapLeaderToCornersOnly; }		
			set		
			{		
				_snapLeaderToCornersOnly = value;		
				RaisePropertyChanged(_xml_element_SnapLeaderToCornersOnly);		
			}		
		}		
		/// <summary>
		/// Percentage of total leader length between the point and the background shape for which the leader line should be drawn.
		/// </summary>		
		public double LeaderLinePercentage 		
		{		
			get { return _leaderLinePercentage; }		
			set		
			{		
				_leaderLinePercentage = value;		
				RaisePropertyChanged(_xml_element_LeaderLinePercentage);		
			}		
		}		
		/// <summary>
		/// Line symbol to use for the leader line. Set to null if no leader line should be drawn.
		/// </summary>		
		public CIMLineSymbol LeaderLineSymbol 		
		{		
			get { return _leaderLineSymbol; }		
			set		
			{		
				_leaderLineSymbol = value;		
				RaisePropertyChanged(_xml_element_LeaderLineSymbol);		
			}		
		}		
		/// <summary>
		/// Polygon symbol for the background's shadow. Set to null to draw no shadow.
		/// </summary>		
		public CIMPolygonSymbol ShadowSymbol 		
		{		
			get { return _shadowSymbol; }		
			set		
			{		
				_shadowSymbol = value;		
				RaisePropertyChanged(_xml_element_ShadowSymbol);		
			}		
		}		
		/// <summary>
		/// X offset (in device units) of the background's shadow.
		/// </summary>		
		public double ShadowXOffset 		
		{		
			get { return _shadowXOffset; }		
			set		
			{		
				_shadowXOffset = value;		
				RaisePropertyChanged(_xml_element_ShadowXOffset);		
			}		
		}		
		/// <summary>
		/// Y offset (in device units) of the background's shadow.
		/// </summary>		
		public double ShadowYOffset 		
		{		
			get { return _shadowYOffset; }		
			set		
			{		
				_shadowYOffset = value;		
				RaisePropertyChanged(_xml_element_ShadowYOffset);		
			}		
		}		
		/// <summary>
		/// Part of the title displayed in the middle.
		/// </summary>		
		public CIMCompositeTextPartPosition Middle 		
		{		
			get { return _middle; }		
			set		
			{		
				_middle = value;		
				RaisePropertyChanged(_xml_element_Middle);		
			}		
		}		
		/// <summary>
		/// Part of the title displayed in the top left.
		/// </summary>		
		public CIMCompositeTextPartPosition TopLeft 		
		{		
			get { return _topLeft; }		
			set		
			{		
				_topLeft = value;		
				RaisePropertyChanged(_xml_element_TopLeft);		
			}		
		}		
		/// <summary>
		/// Part of the title displayed at the top.
		/// </summary>		
		public CIMCompositeTextPartPosition Top 		
		{		
			get { return _top; }		
			set		
			{		
				_top = value;		
				RaisePropertyChanged(_xml_element_Top);		
			}		
		}		
		/// <summary>
		/// Part of the title displayed in the top right.
		/// </summary>		
		public CIMCompositeTextPartPosition TopRight 		
		{		
			get { return _topRight; }		
			set		
			{		
				_topRight = value;		
				RaisePropertyChanged(_xml_element_TopRight);		
			}		
		}		
		/// <summary>
		/// Part of the title displayed at the right.
		/// </summary>		
		public CIMCompositeTextPartPosition Right 		
		{		
			get { return _right; }		
			set		
			{		
				_right = value;		
				RaisePropertyChanged(_xml_element_Right);		
			}		
		}		
		/// <summary>
		/// Part of the title displayed at the left.
		/// </summary>		
		public CIMCompositeTextPartPosition Left 		
		{		
			get { return _left; }		
			set		
			{		
				_left = value;		
				RaisePropertyChanged(_xml_element_Left);		
			}		
		}		
		/// <summary>
		/// Part of the title displayed in the bottom left.
		/// </summary>		
		public CIMCompositeTextPartPosition BottomLeft 		
		{		
			get { return _bottomLeft; }		
			set		
			{		
				_bottomLeft = value;		
				RaisePropertyChanged(_xml_element_BottomLeft);		
			}		
		}		
		/// <summary>
		/// Part of the title displayed at the bottom.
		/// </summary>		
		public CIMCompositeTextPartPosition Bottom 		
		{		
			get { return _bottom; }		
			set		
			{		
				_bottom = value;		
				RaisePropertyChanged(_xml_element_Bottom);		
			}		
		}		
		/// <summary>
		/// Part of the title displayed in the bottom right.
		/// </summary>		
		public CIMCompositeTextPartPosition BottomRight 		
		{		
			get { return _bottomRight; }		
			set		
			{		
				_bottomRight = value;		
				RaisePropertyChanged(_xml_element_BottomRight);		
			}		
		}		
		/// <summary>
		/// Part of the title centered at the callout's point of origin.
		/// </summary>		
		public CIMCompositeTextPartPosition Floating 		
		{		
			get { return _floating; }		
			set		
			{		
				_floating = value;		
				RaisePropertyChanged(_xml_element_Floating);		
			}		
		}		
		#endregion
		
		#region Serialize/Deserialize

		/// <summary>
		/// Handles one XML child element per call. The base class gets first claim, so an element
		/// name it recognizes is never matched here. Returning true means the element was consumed;
		/// false means the name belongs to neither class. Matching is by name, so element order
		/// does not matter, and a repeated element overwrites the earlier value. Elements that
		/// never appear leave their fields at whatever values the object already holds.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Delegating first keeps inherited members out of the name checks below.
			if (base.ReadXmlElement(reader))
				return true;
			// Plain numeric and boolean members use ReadBasicElement; nested CIM objects use
			// ReadCIMElement with their concrete type.
			if (reader.Name == _xml_element_CornerRadius)
			{
				_cornerRadius = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_BackgroundSymbol)
			{
				_backgroundSymbol = reader.ReadCIMElement<CIMPolygonSymbol>();
				return true;
			}
			if (reader.Name == _xml_element_Margin)
			{
				_margin = reader.ReadCIMElement<CIMTextMargin>();
				return true;
			}
			if (reader.Name == _xml_element_DartWidth)
			{
				_dartWidth = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_DartSymbol)
			{
				_dartSymbol = reader.ReadCIMElement<CIMPolygonSymbol>();
				return true;
			}
			if (reader.Name == _xml_element_SnapLeaderToCornersOnly)
			{
				// The only boolean member in this class.
				_snapLeaderToCornersOnly = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_LeaderLinePercentage)
			{
				_leaderLinePercentage = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_LeaderLineSymbol)
			{
				_leaderLineSymbol = reader.ReadCIMElement<CIMLineSymbol>();
				return true;
			}
			if (reader.Name == _xml_element_ShadowSymbol)
			{
				_shadowSymbol = reader.ReadCIMElement<CIMPolygonSymbol>();
				return true;
			}
			if (reader.Name == _xml_element_ShadowXOffset)
			{
				_shadowXOffset = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ShadowYOffset)
			{
				_shadowYOffset = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Middle)
			{
				// The ten text-part branches are identical apart from the target field; a new slot
				// needs a branch here and entries in every other serializer.
				_middle = reader.ReadCIMElement<CIMCompositeTextPartPosition>();
				return true;
			}
			if (reader.Name == _xml_element_TopLeft)
			{
				_topLeft = reader.ReadCIMElement<CIMCompositeTextPartPosition>();
				return true;
			}
			if (reader.Name == _xml_element_Top)
			{
				_top = reader.ReadCIMElement<CIMCompositeTextPartPosition>();
				return true;
			}
			if (reader.Name == _xml_element_TopRight)
			{
				_topRight = reader.ReadCIMElement<CIMCompositeTextPartPosition>();
				return true;
			}
			if (reader.Name == _xml_element_Right)
			{
				_right = reader.ReadCIMElement<CIMCompositeTextPartPosition>();
				return true;
			}
			if (reader.Name == _xml_element_Left)
			{
				_left = reader.ReadCIMElement<CIMCompositeTextPartPosition>();
				return true;
			}
			if (reader.Name == _xml_element_BottomLeft)
			{
				_bottomLeft = reader.ReadCIMElement<CIMCompositeTextPartPosition>();
				return true;
			}
			if (reader.Name == _xml_element_Bottom)
			{
				_bottom = reader.ReadCIMElement<CIMCompositeTextPartPosition>();
				return true;
			}
			if (reader.Name == _xml_element_BottomRight)
			{
				_bottomRight = reader.ReadCIMElement<CIMCompositeTextPartPosition>();
				return true;
			}
			if (reader.Name == _xml_element_Floating)
			{
				_floating = reader.ReadCIMElement<CIMCompositeTextPartPosition>();
				return true;
			}
			// Reached for any name this class does not define, leaving the element to the caller.
			return false;
		}

		/// <summary>
		/// Writes the base members, then every member of this class in a fixed order, null members
		/// included. All calls pass the same false argument.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// The element order here does not need to match ReadXmlElement, which matches by name.
			writer.WriteElement(_xml_element_CornerRadius, _cornerRadius, false);
			writer.WriteElement(_xml_element_BackgroundSymbol, _backgroundSymbol, false);
			writer.WriteElement(_xml_element_Margin, _margin, false);
			writer.WriteElement(_xml_element_DartWidth, _dartWidth, false);
			writer.WriteElement(_xml_element_DartSymbol, _dartSymbol, false);
			writer.WriteElement(_xml_element_SnapLeaderToCornersOnly, _snapLeaderToCornersOnly, false);
			writer.WriteElement(_xml_element_LeaderLinePercentage, _leaderLinePercentage, false);
			writer.WriteElement(_xml_element_LeaderLineSymbol, _leaderLineSymbol, false);
			writer.WriteElement(_xml_element_ShadowSymbol, _shadowSymbol, false);
			writer.WriteElement(_xml_element_ShadowXOffset, _shadowXOffset, false);
			writer.WriteElement(_xml_element_ShadowYOffset, _shadowYOffset, false);
			writer.WriteElement(_xml_element_Middle, _middle, false);
			writer.WriteElement(_xml_element_TopLeft, _topLeft, false);
			writer.WriteElement(_xml_element_Top, _top, false);
			writer.WriteElement(_xml_element_TopRight, _topRight, false);
			writer.WriteElement(_xml_element_Right, _right, false);
			writer.WriteElement(_xml_element_Left, _left, false);
			writer.WriteElement(_xml_element_BottomLeft, _bottomLeft, false);
			writer.WriteElement(_xml_element_Bottom, _bottom, false);
			writer.WriteElement(_xml_element_BottomRight, _bottomRight, false);
			writer.WriteElement(_xml_element_Floating, _floating, false);
		}
		#region JSON Serialization

		/// <summary>
		/// Adds the base properties first, then this class's. Value members pass a default that
		/// equals their field initializer (5.0, 7.0, false, 70.0, 0.0, 0.0), while object members
		/// are passed without a default.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The literal 5.0 must stay equal to the _cornerRadius initializer; the same holds for
			// 7.0 and 70.0 below.
			jObject.AddValueProperty(_json_property_cornerRadius, _cornerRadius, 5.0, settings);
			jObject.AddCIMObjectProperty(_json_property_backgroundSymbol, _backgroundSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_margin, _margin, settings);
			jObject.AddValueProperty(_json_property_dartWidth, _dartWidth, 7.0, settings);
			jObject.AddCIMObjectProperty(_json_property_dartSymbol, _dartSymbol, settings);
			jObject.AddValueProperty(_json_property_snapLeaderToCornersOnly, _snapLeaderToCornersOnly, false, settings);
			jObject.AddValueProperty(_json_property_leaderLinePercentage, _leaderLinePercentage, 70.0, settings);
			jObject.AddCIMObjectProperty(_json_property_leaderLineSymbol, _leaderLineSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_shadowSymbol, _shadowSymbol, settings);
			jObject.AddValueProperty(_json_property_shadowXOffset, _shadowXOffset, 0.0, settings);
			jObject.AddValueProperty(_json_property_shadowYOffset, _shadowYOffset, 0.0, settings);
			jObject.AddCIMObjectProperty(_json_property_middle, _middle, settings);
			jObject.AddCIMObjectProperty(_json_property_topLeft, _topLeft, settings);
			jObject.AddCIMObjectProperty(_json_property_top, _top, settings);
			jObject.AddCIMObjectProperty(_json_property_topRight, _topRight, settings);
			jObject.AddCIMObjectProperty(_json_property_right, _right, settings);
			jObject.AddCIMObjectProperty(_json_property_left, _left, settings);
			jObject.AddCIMObjectProperty(_json_property_bottomLeft, _bottomLeft, settings);
			jObject.AddCIMObjectProperty(_json_property_bottom, _bottom, settings);
			jObject.AddCIMObjectProperty(_json_property_bottomRight, _bottomRight, settings);
			jObject.AddCIMObjectProperty(_json_property_floating, _floating, settings);
		}
	
		/// <summary>
		/// Reads the base members, then looks up each member of this class by its JSON name.
		/// Property order in the JSON therefore has no effect. Value members use
		/// TrySetSimpleMember; nested objects use TrySetCIMObjectMember, which also receives the
		/// settings.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// The field is passed by ref so the helper can assign it in place.
			jObject.TrySetSimpleMember<double>(_json_property_cornerRadius, ref _cornerRadius);
			jObject.TrySetCIMObjectMember<CIMPolygonSymbol>(_json_property_backgroundSymbol, ref _backgroundSymbol, settings);
			jObject.TrySetCIMObjectMember<CIMTextMargin>(_json_property_margin, ref _margin, settings);
			jObject.TrySetSimpleMember<double>(_json_property_dartWidth, ref _dartWidth);
			jObject.TrySetCIMObjectMember<CIMPolygonSymbol>(_json_property_dartSymbol, ref _dartSymbol, settings);
			jObject.TrySetSimpleMember<bool>(_json_property_snapLeaderToCornersOnly, ref _snapLeaderToCornersOnly);
			jObject.TrySetSimpleMember<double>(_json_property_leaderLinePercentage, ref _leaderLinePercentage);
			jObject.TrySetCIMObjectMember<CIMLineSymbol>(_json_property_leaderLineSymbol, ref _leaderLineSymbol, settings);
			jObject.TrySetCIMObjectMember<CIMPolygonSymbol>(_json_property_shadowSymbol, ref _shadowSymbol, settings);
			jObject.TrySetSimpleMember<double>(_json_property_shadowXOffset, ref _shadowXOffset);
			jObject.TrySetSimpleMember<double>(_json_property_shadowYOffset, ref _shadowYOffset);
			// Each text-part slot is read with the same concrete type used by the XML and binary
			// readers.
			jObject.TrySetCIMObjectMember<CIMCompositeTextPartPosition>(_json_property_middle, ref _middle, settings);
			jObject.TrySetCIMObjectMember<CIMCompositeTextPartPosition>(_json_property_topLeft, ref _topLeft, settings);
			jObject.TrySetCIMObjectMember<CIMCompositeTextPartPosition>(_json_property_top, ref _top, settings);
			jObject.TrySetCIMObjectMember<CIMCompositeTextPartPosition>(_json_property_topRight, ref _topRight, settings);
			jObject.TrySetCIMObjectMember<CIMCompositeTextPartPosition>(_json_property_right, ref _right, settings);
			jObject.TrySetCIMObjectMember<CIMCompositeTextPartPosition>(_json_property_left, ref _left, settings);
			jObject.TrySetCIMObjectMember<CIMCompositeTextPartPosition>(_json_property_bottomLeft, ref _bottomLeft, settings);
			jObject.TrySetCIMObjectMember<CIMCompositeTextPartPosition>(_json_property_bottom, ref _bottom, settings);
			jObject.TrySetCIMObjectMember<CIMCompositeTextPartPosition>(_json_property_bottomRight, ref _bottomRight, settings);
			jObject.TrySetCIMObjectMember<CIMCompositeTextPartPosition>(_json_property_floating, ref _floating, settings);
		}
		/// <summary>
		/// Creates a <see cref="CIMCompositeCallout"/> from the specified JSON.
		/// </summary>
		/// <param name="json">The JSON string.</param>
		/// <param name="settings">The deserialization settings.  If null, a default settings instance is used.</param>
		/// <returns>The <see cref="CIMCompositeCallout"/>.</returns>
		public static CIMCompositeCallout FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Thin wrapper that fixes the generic type so callers get a CIMCompositeCallout back
			// without casting.
			return JsonUtils.FromJson<CIMCompositeCallout>(json, settings);
		}
		/// <summary>
		/// Serializes this <see cref="CIMCompositeCallout"/> to JSON.
		/// </summary>
		/// <param name="settings">The serialization settings. If null, a default settings instance is used.</param>
		/// <returns>The JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Overrides the base ToJson, so a call through a CIMCallout reference still reaches
			// this class's JSON helper call.
			return JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// Clones this <see cref="CIMCompositeCallout"/>. this is a deep clone.
		/// </summary>
		/// <returns>The new clone. </returns>
		public CIMCompositeCallout Clone()
		{
			// Delegates to ProJsonUtils.Clone. The result is typed as this class, so callers need
			// no cast.
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Serialization

		/// <summary>
		/// Positional format with no names or markers, so fields must be read in exactly the order
		/// Serialize writes them, right after the base data. This method does not read the CLSID
		/// that Serialize may write first; that tag has to be consumed before this method is
		/// reached. A field added, removed or reordered on one side but not the other shifts every
		/// later read.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Raw 8-byte double. It pairs with writer.Write(_cornerRadius) and must stay in this
			// slot.
			_cornerRadius = reader.ReadDouble();
			// The as cast turns an object of an unexpected type into null rather than throwing, so
			// a mismatched stream can leave a member null without an error.
			_backgroundSymbol = (BinaryUtil.ReadCIMObject(reader) as CIMPolygonSymbol);
			_margin = (BinaryUtil.ReadCIMObject(reader) as CIMTextMargin);
			_dartWidth = reader.ReadDouble();
			_dartSymbol = (BinaryUtil.ReadCIMObject(reader) as CIMPolygonSymbol);
			// Uses the variant bool encoding to match WriteVariantBool on the writing side; a
			// plain ReadBoolean here would read a different width from the same stream.
			_snapLeaderToCornersOnly = BinaryUtil.ReadVariantBool(reader, true);
			_leaderLinePercentage = reader.ReadDouble();
			_leaderLineSymbol = (BinaryUtil.ReadCIMObject(reader) as CIMLineSymbol);
			_shadowSymbol = (BinaryUtil.ReadCIMObject(reader) as CIMPolygonSymbol);
			// Two raw doubles in X then Y order; swapping them would exchange the offsets without
			// any error.
			_shadowXOffset = reader.ReadDouble();
			_shadowYOffset = reader.ReadDouble();
			// The ten text-part slots follow in the same order as the writer: middle, topLeft,
			// top, topRight, right, left, bottomLeft, bottom, bottomRight, floating.
			_middle = (BinaryUtil.ReadCIMObject(reader) as CIMCompositeTextPartPosition);
			_topLeft = (BinaryUtil.ReadCIMObject(reader) as CIMCompositeTextPartPosition);
			_top = (BinaryUtil.ReadCIMObject(reader) as CIMCompositeTextPartPosition);
			_topRight = (BinaryUtil.ReadCIMObject(reader) as CIMCompositeTextPartPosition);
			_right = (BinaryUtil.ReadCIMObject(reader) as CIMCompositeTextPartPosition);
			_left = (BinaryUtil.ReadCIMObject(reader) as CIMCompositeTextPartPosition);
			_bottomLeft = (BinaryUtil.ReadCIMObject(reader) as CIMCompositeTextPartPosition);
			_bottom = (BinaryUtil.ReadCIMObject(reader) as CIMCompositeTextPartPosition);
			_bottomRight = (BinaryUtil.ReadCIMObject(reader) as CIMCompositeTextPartPosition);
			_floating = (BinaryUtil.ReadCIMObject(reader) as CIMCompositeTextPartPosition);
		}

		/// <summary>
		/// Writes an optional type tag, then the base fields, then this class's fields in the order
		/// Deserialize reads them.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// With writeCLSID left at its default of true, the 16-byte Guid comes first.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Passes false so the base writes its fields without a tag of its own, leaving a
			// single type tag at the front of the payload.
			base.Serialize(writer, false);
			// BinaryWriter writes a double as 8 bytes, so the default 5.0 takes 8 bytes here, with
			// no length or name prefix.
			writer.Write(_cornerRadius);
			BinaryUtil.WriteCIMObject(_backgroundSymbol, writer);
			BinaryUtil.WriteCIMObject(_margin, writer);
			writer.Write(_dartWidth);
			BinaryUtil.WriteCIMObject(_dartSymbol, writer);
			// The variant bool form is used here and in Deserialize; both sides must change
			// together.
			BinaryUtil.WriteVariantBool(_snapLeaderToCornersOnly, writer);
			writer.Write(_leaderLinePercentage);
			BinaryUtil.WriteCIMObject(_leaderLineSymbol, writer);
			BinaryUtil.WriteCIMObject(_shadowSymbol, writer);
			writer.Write(_shadowXOffset);
			writer.Write(_shadowYOffset);
			// Null text parts are still passed to WriteCIMObject, so every slot takes its place in
			// the sequence and later slots keep their positions.
			BinaryUtil.WriteCIMObject(_middle, writer);
			BinaryUtil.WriteCIMObject(_topLeft, writer);
			BinaryUtil.WriteCIMObject(_top, writer);
			BinaryUtil.WriteCIMObject(_topRight, writer);
			BinaryUtil.WriteCIMObject(_right, writer);
			BinaryUtil.WriteCIMObject(_left, writer);
			BinaryUtil.WriteCIMObject(_bottomLeft, writer);
			BinaryUtil.WriteCIMObject(_bottom, writer);
			BinaryUtil.WriteCIMObject(_bottomRight, writer);
			// Last field written, matching the last field read in Deserialize.
			BinaryUtil.WriteCIMObject(_floating, writer);
		}
		#endregion
		#endregion
	}
}
