using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// CIMMarker specialization that uses other graphics to construct a marker.
	/// </summary>
	public class CIMVectorMarker : CIMMarker
	{
		#region Constructor

		/// <summary>
		/// Creates a CIMVectorMarker instance.
		/// </summary>
		public CIMVectorMarker() { }

		#endregion

		#region CLSID

		/// <summary>
		/// Written ahead of the fields in the binary form when Serialize is called with writeCLSID
		/// true, so a reader can tell which type follows. Changing it breaks reading of binary data
		/// already written.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("9480ec5d-93ee-40b7-8c4e-261d0c3fb5ed");

		#endregion

		#region XML Member names

		private const string _xml_element_Depth3D = "Depth3D";
		private const string _xml_element_Frame = "Frame";
		private const string _xml_element_MarkerGraphics = "MarkerGraphics";
		private const string _xml_element_VerticalOrientation3D = "VerticalOrientation3D";
		private const string _xml_element_ScaleSymbolsProportionally = "ScaleSymbolsProportionally";
		private const string _xml_element_RespectFrame = "RespectFrame";
		private const string _xml_element_ClippingPath = "ClippingPath";

		#endregion

		#region Members

		/// <summary>
		/// Field order here has no effect on any format; each serializer fixes its own order below.
		/// </summary>
		private double _depth3D;
		private Envelope _frame;
		private CIMMarkerGraphic[] _markerGraphics;
		private bool _verticalOrientation3D;
		private bool _scaleSymbolsProportionally;
		/// <summary>
		/// Defaults to true, so a new marker and one whose JSON or XML omits respectFrame both keep
		/// graphics sized to the frame.
		/// </summary>
		private bool _respectFrame = true;
		private CIMClippingPath _clippingPath;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the depth in points at the default symbol size to extrude this 2D marker.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This property has no effect if the symbol is not displayed in a 3D scene.
		/// </para>
		/// </remarks>
		public double Depth3D
		{
			get { return _depth3D; }
			set
			{
				_depth3D = value;
				RaisePropertyChanged(_xml_element_Depth3D);
			}
		}

		/// <summary>
		/// Gets and sets the frame for the vector marker.
		/// </summary>
		public Envelope Frame
		{
			get { return _frame; }
			set
			{
				_frame = value;
				RaisePropertyChanged(_xml_element_Frame);
			}
		}

		/// <summary>
		/// Gets and sets the array of marker graphics that compose the vector marker.
		/// </summary>
		public CIMMarkerGraphic[] MarkerGraphics
		{
			get { return _markerGraphics; }
			set
			{
				_markerGraphics = value;
				RaisePropertyChanged(_xml_element_MarkerGraphics);
			}
		}

		/// <summary>
		/// Gets or sets the flag to indicate the elevation in 3D of this 2D marker.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This property is ignored if the Depth3D is 0.0 and AnchorPoint.Z is set to 0.0.
		/// </para>
		/// <para>
		/// This property has no effect if the symbol is not displayed in a 3D scene.
		/// </para>
		/// </remarks>
		public bool VerticalOrientation3D
		{
			get { return _verticalOrientation3D; }
			set
			{
				_verticalOrientation3D = value;
				RaisePropertyChanged(_xml_element_VerticalOrientation3D);
			}
		}

		/// <summary>
		/// Gets or sets whether symbol sizes should scale as a fraction of the frame for symbols.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Some symbols, such as a point or a text symbol, have an explicit size.  Other symbols, like fill symbols, are
		/// defined by a shape that has no explicit size.  These symbols are scaled by the ratio between this marker's Size
		/// and the marker's Frame size.  For example, if the Size is 8 and the Frame size is 32, then the symbol with no
		/// explicit size is scaled to 25% of its defined vectors.
		/// </para>
		/// </remarks>
		public bool ScaleSymbolsProportionally
		{
			get { return _scaleSymbolsProportionally; }
			set
			{
				_scaleSymbolsProportionally = value;
				RaisePropertyChanged(_xml_element_ScaleSymbolsProportionally);
			}
		}

		/// <summary>
		/// Gets or sets whether the marker graphics must be sized such that they all appear in the frame.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If this flag is false and marker graphic geometries are bigger than this frame, then they are clipped.
		/// </para>
		/// </remarks>
		public bool RespectFrame
		{
			get { return _respectFrame; }
			set
			{
				_respectFrame = value;
				RaisePropertyChanged(_xml_element_RespectFrame);
			}
		}

		/// <summary>
		/// Gets and sets the clippingpath defining the region on which painting should occur.
		/// </summary>
		/// <remarks>
		/// The clipping path is specified in marker relative coordinates and will thus be scaled and
		/// translated to match marker placement.
		/// </remarks>
		public CIMClippingPath ClippingPath
		{
			get { return _clippingPath; }
			set
			{
				_clippingPath = value;
				RaisePropertyChanged(_xml_element_ClippingPath);
			}
		}

		#endregion
		#region Read/Write XML

		/// <summary>
		/// Returns true only when the element was consumed here or by a base class. False tells the
		/// caller the name is unknown to this type.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Read base class first, then subclass.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Depth3D)
			{
				// Fields are set directly rather than through the properties, so reading raises no
				// change notices.
				_depth3D = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Frame)
			{
				_frame = reader.ReadGeometryElement<Envelope>();
				return true;
			}
			if (reader.Name == _xml_element_MarkerGraphics)
			{
				_markerGraphics = reader.ReadCIMArrayElement<CIMMarkerGraphic>();
				return true;
			}
			if (reader.Name == _xml_element_VerticalOrientation3D)
			{
				_verticalOrientation3D = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ScaleSymbolsProportionally)
			{
				_scaleSymbolsProportionally = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_RespectFrame)
			{
				_respectFrame = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ClippingPath)
			{
				_clippingPath = reader.ReadCIMElement<CIMClippingPath>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Every field is written each time, whatever its value, unlike the JSON form, which passes
		/// a default for each value property.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Write base class first, then subclass
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Depth3D, _depth3D);
			writer.WriteGeometryElement(_xml_element_Frame, _frame);
			writer.WriteArrayElement(_xml_element_MarkerGraphics, _markerGraphics);
			writer.WriteElement(_xml_element_VerticalOrientation3D, _verticalOrientation3D);
			writer.WriteElement(_xml_element_ScaleSymbolsProportionally, _scaleSymbolsProportionally);
			writer.WriteElement(_xml_element_RespectFrame, _respectFrame);
			writer.WriteElement(_xml_element_ClippingPath, _clippingPath);
		}

		#endregion

		#region Read/Write JSON

		#region JSON Member names

		private const string _json_property_depth3D = "depth3D";
		private const string _json_property_frame = "frame";
		private const string _json_property_markerGraphics = "markerGraphics";
		private const string _json_property_verticalOrientation3D = "verticalOrientation3D";
		private const string _json_property_scaleSymbolsProportionally = "scaleSymbolsProportionally";
		private const string _json_property_respectFrame = "respectFrame";
		private const string _json_property_clippingPath = "clippingPath";

		#endregion

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The third argument is the default for each value property: 0 for depth3D, false for
			// the two orientation and scaling flags, and true for respectFrame, matching the field
			// initialisers.
			jObject.AddValueProperty(_json_property_depth3D, _depth3D, 0, settings);
			jObject.AddExternalObjectProperty(_json_property_frame, _frame, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_markerGraphics, _markerGraphics, settings);
			jObject.AddValueProperty(_json_property_verticalOrientation3D, _verticalOrientation3D, false, settings);
			jObject.AddValueProperty(_json_property_scaleSymbolsProportionally, _scaleSymbolsProportionally, false, settings);
			jObject.AddValueProperty(_json_property_respectFrame, _respectFrame, true, settings);
			jObject.AddCIMObjectProperty(_json_property_clippingPath, _clippingPath, settings);
		}

		/// <summary>
		/// Each member is set only when present, so a missing key leaves the field as constructed.
		/// A missing respectFrame stays true rather than becoming false.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// The order of these calls does not matter, since JSON members are looked up by name.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_depth3D, ref _depth3D);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_respectFrame, ref _respectFrame);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_scaleSymbolsProportionally, ref _scaleSymbolsProportionally);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_verticalOrientation3D, ref _verticalOrientation3D);

			ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_frame, ref _frame);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_markerGraphics, ref _markerGraphics, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_clippingPath, ref _clippingPath, settings);
		}

		#region Methods

		/// <summary>
		/// Creates a CIMVectorMarker instance from the serialized Json string.
		/// </summary>
		/// <param name="json">JSON string to deserialize.</param>
		/// <param name="settings">Optional. Specifies deserialization settings. If not specified, default settings are used.</param>
		/// <returns>Deserialized CIMVectorMarker instance.</returns>
		public static new CIMVectorMarker FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMVectorMarker>(json, settings);
		}

		/// <summary>
		/// Creates a serialized Json string for this CIMVectorMarker.
		/// </summary>
		/// <param name="settings">Optional. Specifies serialization settings. If not specified, default settings are used.</param>
		/// <returns></returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns a deep copy of this CIMVectorMarker instance.
		/// </summary>
		/// <returns>A deep copy of this CIMVectorMarker instance.</returns>
		public CIMVectorMarker Clone()
		{
			// The copy is made by a JSON round trip through ProJsonUtils.
			return ProJsonUtils.Clone<CIMVectorMarker>(this);
		}

		#endregion Methods

		#endregion
		#region Read/Write Binary

		/// <summary>
		/// The binary form is positional: fields must be read in exactly the order Serialize writes
		/// them, after the base class fields. Adding, removing or reordering a field on one side
		/// only shifts every later value.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_depth3D = reader.ReadDouble();

			BinaryUtil.ReadGeometry<Envelope>(ref _frame, reader);
			BinaryUtil.ReadCIMObjectArray<CIMMarkerGraphic>(ref _markerGraphics, reader);
			_verticalOrientation3D = BinaryUtil.ReadVariantBool(reader, true);
			_scaleSymbolsProportionally = BinaryUtil.ReadVariantBool(reader, true);
			_respectFrame = BinaryUtil.ReadVariantBool(reader, true);

			// The cast yields null when the stored object is not a CIMClippingPath.
			_clippingPath = BinaryUtil.ReadCIMObject(reader) as CIMClippingPath;
		}

		/// <summary>
		/// Only the outermost call writes the CLSID. The base class is passed false so its own
		/// CLSID is not written into the middle of this record.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			// Written raw as an 8-byte double, to match ReadDouble in Deserialize.
			writer.Write(_depth3D);
			BinaryUtil.WriteGeometry(_frame, writer);
			BinaryUtil.WriteCIMObjectArray(_markerGraphics, writer);
			BinaryUtil.WriteVariantBool(_verticalOrientation3D, writer);
			BinaryUtil.WriteVariantBool(_scaleSymbolsProportionally, writer);
			BinaryUtil.WriteVariantBool(_respectFrame, writer);

			BinaryUtil.WriteCIMObject(_clippingPath, writer);
		}

		#endregion
	}
}
