/*
 * Holds settings for an elevation surface, a list of source-layer strings, an elevation mode, a
 * vertical exaggeration factor, a colour, two flags, a TIN shading mode and a surface effect, and
 * converts them to and from XML, JSON and a binary stream. Each format calls the base-class
 * handler first and then processes the eight fields in one fixed order; the binary pair must stay
 * in lockstep because it stores no field names. Setters raise a change notification named after
 * the XML element, while readers assign the backing fields directly and raise none.
 */
using System;
using System.Xml;
using static System.Runtime.CompilerServices.RuntimeHelpers;

using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	public class CIMElevationSurfaceLayer : CIMBaseLayer
	{
		#region Constants
		/// <summary>
		/// Written only by the outermost Serialize call; the base is told not to write its own, so
		/// the stream holds this GUID, then the base fields, then this class's fields.
		/// </summary>
		static internal System.Guid CLSID { get; } = new System.Guid("66D7C2C9-2879-4B92-A097-3E6A3BDE7FCB"); //CIMElevationSurfaceLayer
		/// <summary>
		/// XML element names also serve as the change-notification names in the setters, so a
		/// rename affects both the XML format and any listener keyed on the name.
		/// </summary>
		private const string _xml_element_ElevationSourceLayers = "ElevationSourceLayers";
		private const string _xml_element_ElevationMode = "ElevationMode";
		private const string _xml_element_VerticalExaggeration = "VerticalExaggeration";
		private const string _xml_element_Color = "Color";
		private const string _xml_element_EnableSurfaceShading = "EnableSurfaceShading";
		private const string _xml_element_SurfaceTINShadingMode = "SurfaceTINShadingMode";
		private const string _xml_element_UseSurfaceEffect = "UseSurfaceEffect";
		private const string _xml_element_SurfaceEffect = "SurfaceEffect";

		/// <summary>
		/// JSON keys are a separate camel-case set; renaming one leaves JSON written under the old
		/// key unread.
		/// </summary>
		private const string _json_property_elevationSourceLayers = "elevationSourceLayers";
		private const string _json_property_elevationMode = "elevationMode";
		private const string _json_property_verticalExaggeration = "verticalExaggeration";
		private const string _json_property_color = "color";
		private const string _json_property_enableSurfaceShading = "enableSurfaceShading";
		private const string _json_property_surfaceTINShadingMode = "surfaceTINShadingMode";
		private const string _json_property_useSurfaceEffect = "useSurfaceEffect";
		private const string _json_property_surfaceEffect = "surfaceEffect";
		#endregion

		#region Fields
		private string[] _elevationSourceLayers;
		/// <summary>
		/// Initializers run before any reader; in XML an absent element leaves them in place,
		/// giving CustomSurface here and 1 for the exaggeration below.
		/// </summary>
		private ElevationMode _elevationMode = ArcGIS.Core.CIM.ElevationMode.CustomSurface;
		/// <summary>
		/// The JSON writer passes the same 1 as its third argument, so the two values agree.
		/// </summary>
		private double _verticalExaggeration = 1d;
		private CIMColor _color;
		private bool _enableSurfaceShading;
		/// <summary>
		/// Has no initializer, so it starts at the enum's zero value.
		/// </summary>
		private SurfaceTINShadingMode _surfaceTINShadingMode;
		private bool _useSurfaceEffect;
		private CIMSurfaceEffect _surfaceEffect;
		#endregion

		#region Properties

		/// <summary>
		/// The ElevationSourceLayers property.
		/// </summary>
		public string[] ElevationSourceLayers
		{
			get
			{
				return _elevationSourceLayers;
			}
			set
			{
				_elevationSourceLayers = value;
				RaisePropertyChanged(_xml_element_ElevationSourceLayers);
			}
		}

		/// <summary>
		/// The ElevationMode property.
		/// </summary>
		public ElevationMode ElevationMode
		{
			get
			{
				return _elevationMode;
			}
			set
			{
				_elevationMode = value;
				RaisePropertyChanged(_xml_element_ElevationMode);
			}
		}

		/// <summary>
		/// The VerticalExaggeration property.
		/// </summary>
		public double VerticalExaggeration
		{
			get
			{
				return _verticalExaggeration;
			}
			set
			{
				_verticalExaggeration = value;
				RaisePropertyChanged(_xml_element_VerticalExaggeration);
			}
		}

		/// <summary>
		/// The Color property.
		/// </summary>
		public ArcGIS.Core.CIM.CIMColor Color
		{
			get
			{
				return _color;
			}
			set
			{
				_color = value;
				RaisePropertyChanged(_xml_element_Color);
			}
		}

		/// <summary>
		/// The EnableSurfaceShading property.
		/// </summary>
		public bool EnableSurfaceShading
		{
			get
			{
				return _enableSurfaceShading;
			}
			set
			{
				_enableSurfaceShading = value;
				RaisePropertyChanged(_xml_element_EnableSurfaceShading);
			}
		}

		/// <summary>
		/// The SurfaceTINShadingMode property.
		/// </summary>
		public SurfaceTINShadingMode SurfaceTINShadingMode
		{
			get
			{
				return _surfaceTINShadingMode;
			}
			set
			{
				_surfaceTINShadingMode = value;
				RaisePropertyChanged(_xml_element_SurfaceTINShadingMode);
			}
		}

		/// <summary>
		/// The UseSurfaceEffect property.
		/// </summary>
		public bool UseSurfaceEffect
		{
			get
			{
				return _useSurfaceEffect;
			}
			set
			{
				_useSurfaceEffect = value;
				RaisePropertyChanged(_xml_element_UseSurfaceEffect);
			}
		}

		/// <summary>
		/// The SurfaceEffect property.
		/// </summary>
		public ArcGIS.Core.CIM.CIMSurfaceEffect SurfaceEffect
		{
			get
			{
				return _surfaceEffect;
			}
			set
			{
				_surfaceEffect = value;
				RaisePropertyChanged(_xml_element_SurfaceEffect);
			}
		}
		#endregion

		#region Methods

		/// <override />
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Pass to parent
			if (base.ReadXmlElement(reader))
				return true;

			// Each branch handles one element by exact ordinal name match and returns true once it
			// is consumed; the source layers are read as a simple string array.
			if (reader.Name == _xml_element_ElevationSourceLayers)
			{
				_elevationSourceLayers = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ElevationMode)
			{
				_elevationMode = reader.ReadBasicElement<ElevationMode>();
				return true;
			}
			if (reader.Name == _xml_element_VerticalExaggeration)
			{
				_verticalExaggeration = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Color)
			{
				_color = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMColor>();
				return true;
			}
			if (reader.Name == _xml_element_EnableSurfaceShading)
			{
				_enableSurfaceShading = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_SurfaceTINShadingMode)
			{
				_surfaceTINShadingMode = reader.ReadBasicElement<SurfaceTINShadingMode>();
				return true;
			}
			if (reader.Name == _xml_element_UseSurfaceEffect)
			{
				_useSurfaceEffect = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_SurfaceEffect)
			{
				_surfaceEffect = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMSurfaceEffect>();
				return true;
			}

			// Unknown element names fall through to false, leaving them to the caller.
			return false;
		}

		/// <override />
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements go out first, then this class's eight in declaration order.
			base.WriteXmlElements(writer);
			writer.WriteArrayElement<string>(_xml_element_ElevationSourceLayers, _elevationSourceLayers);
			writer.WriteElement(_xml_element_ElevationMode, _elevationMode);
			writer.WriteElement(_xml_element_VerticalExaggeration, _verticalExaggeration);
			writer.WriteElement<ArcGIS.Core.CIM.CIMColor>(_xml_element_Color, _color);
			writer.WriteElement(_xml_element_EnableSurfaceShading, _enableSurfaceShading);
			writer.WriteElement(_xml_element_SurfaceTINShadingMode, _surfaceTINShadingMode);
			writer.WriteElement(_xml_element_UseSurfaceEffect, _useSurfaceEffect);
			writer.WriteElement<ArcGIS.Core.CIM.CIMSurfaceEffect>(_xml_element_SurfaceEffect, _surfaceEffect);
		}

		/// <override />
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddSimpleArrayProperty<string>(_json_property_elevationSourceLayers, this._elevationSourceLayers);
			// Enums go to JSON by member name via ToString, while the binary form stores the Int32
			// value; renaming a member affects JSON, renumbering affects binary.
			jObject[_json_property_elevationMode] = _elevationMode.ToString();
			// The nullable third argument matches each field's starting value: 1 here, as in the
			// initializer, and false for both flags, the bool default.
			jObject.AddValueProperty(_json_property_verticalExaggeration, this._verticalExaggeration, new double?(1), settings);
			jObject.AddCIMObjectProperty(_json_property_color, this._color, settings);
			jObject.AddValueProperty(_json_property_enableSurfaceShading, this._enableSurfaceShading, new bool?(false), settings);
			jObject[_json_property_surfaceTINShadingMode] = _surfaceTINShadingMode.ToString();
			jObject.AddValueProperty(_json_property_useSurfaceEffect, this._useSurfaceEffect, new bool?(false), settings);
			jObject.AddCIMObjectProperty(_json_property_surfaceEffect, this._surfaceEffect, settings);
		}

		/// <override />
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleArrayMember<string>(_json_property_elevationSourceLayers, ref this._elevationSourceLayers);
			jObject.TrySetEnumMember<ElevationMode>(_json_property_elevationMode, ref this._elevationMode);
			jObject.TrySetSimpleMember<double>(_json_property_verticalExaggeration, ref this._verticalExaggeration);
			// Unlike the ref-based members, the colour field is replaced by the returned value on
			// every call, whatever it held before.
			this._color = jObject.TryGetCIMColorMember(_json_property_color, settings);
			jObject.TrySetSimpleMember<bool>(_json_property_enableSurfaceShading, ref this._enableSurfaceShading);
			jObject.TrySetEnumMember<SurfaceTINShadingMode>(_json_property_surfaceTINShadingMode, ref this._surfaceTINShadingMode);
			jObject.TrySetSimpleMember<bool>(_json_property_useSurfaceEffect, ref this._useSurfaceEffect);
			jObject.TrySetCIMObjectMember<ArcGIS.Core.CIM.CIMSurfaceEffect>(_json_property_surfaceEffect, ref this._surfaceEffect, settings);
		}

		/// <summary>
		/// Loads a CIMElevationSurfaceLayer from JSON string.
		/// </summary>
		/// <param name="json">JSON string</param>
		/// <param name="settings">settings affecting how objects are deserialized</param>
		/// <returns>a new CIMElevationSurfaceLayer with properties loaded from the JSON string</returns>
		/// <remarks>For very large datasets, consider using <see cref="DeserializeFromStream{T}(FileStream, JsonDeserializationSettings)"/> to limit memory consumption.</remarks>
		static public CIMElevationSurfaceLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMElevationSurfaceLayer>(json, settings);
		}

		/// <summary>
		/// Gets the properties of this CIMElevationSurfaceLayer as a JSON string.
		/// </summary>
		/// <param name="settings">settings affecting how objects are serialized</param>
		/// <returns>the JSON string</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep copy of this CIMElevationSurfaceLayer by copying all of its properties to a new CIMElevationSurfaceLayer object
		/// </summary>
		public CIMElevationSurfaceLayer Clone()
		{
			return ProJsonUtils.Clone<CIMElevationSurfaceLayer>(this);
		}

		/// <override />
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// Binary fields are read in exactly the order Serialize writes them; a change on one
			// side alone shifts every later read.
			_elevationSourceLayers = BinaryUtil.ReadStringArray(reader);
			// Casting an Int32 to an enum checks no range, so any stored number becomes a mode
			// value; the TIN shading mode below is read the same way.
			_elevationMode = (ElevationMode)reader.ReadInt32();
			_verticalExaggeration = reader.ReadDouble();
			// The as cast yields null instead of throwing when the stored object is not a
			// CIMColor; the surface effect is read the same way.
			_color = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			// Both flags are read through the variant-bool helper and written through
			// WriteVariantBool rather than BinaryWriter.Write(bool), so reader and writer must
			// keep using the same helper pair.
			_enableSurfaceShading = BinaryUtil.ReadVariantBool(reader, true);
			_surfaceTINShadingMode = (SurfaceTINShadingMode)reader.ReadInt32();
			_useSurfaceEffect = BinaryUtil.ReadVariantBool(reader, true);
			_surfaceEffect = BinaryUtil.ReadCIMObject(reader) as CIMSurfaceEffect;
		}

		/// <override />
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Passing false keeps the base class from writing a second GUID inside this object's
			// data.
			base.Serialize(writer, false);
			BinaryUtil.WriteSimpleArray(_elevationSourceLayers, writer);
			writer.Write(Convert.ToInt32(_elevationMode));
			// The exaggeration is stored as a raw 8-byte double, matching ReadDouble in
			// Deserialize.
			writer.Write(_verticalExaggeration);
			BinaryUtil.WriteCIMObject(_color, writer);
			BinaryUtil.WriteVariantBool(_enableSurfaceShading, writer);
			writer.Write(Convert.ToInt32(_surfaceTINShadingMode));
			BinaryUtil.WriteVariantBool(_useSurfaceEffect, writer);
			BinaryUtil.WriteCIMObject(_surfaceEffect, writer);
		}

		#endregion
	}
}
