/*
 * Holds the settings of one custom elevation surface: its elevation sources, mode, name,
 * exaggeration, shading, visibility and surface effect. It converts them to and from XML and JSON.
 * Every property setter stores its value in a private field and then raises a property-changed
 * notification named by that property's XML element constant. The XML and JSON read and write
 * overrides call the base class first and then handle this type's own fields. The field
 * initializers at the end supply the starting values that a fresh instance carries into reading or
 * writing.
 */
using ArcGIS.Shared.Internal.CIM;
using System;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Definition of a custom surface.  Surface can be made up of one or more elevation sources.  Surface Tin setting can be set also.
	/// </summary>    
	public class CIMMapElevationSurface : CIMObject
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public CIMMapElevationSurface()
		{
		}

		#region CIM Element Properties

		/// <summary>
		/// Base sources of the custom surface.
		/// </summary>
		public CIMElevationSource[] BaseSources
		{
			get { return _baseSources; }
			// The array reference is stored exactly as passed, so later changes made to that
			// array's elements are not reported through RaisePropertyChanged.
			set { _baseSources = value; RaisePropertyChanged(_xml_element_BaseSources); }
		}

		/// <summary>
		/// Elevation mode used for this surface.
		/// </summary>
		public ElevationMode ElevationMode
		{
			get { return _elevationMode; }
			set { _elevationMode = value; RaisePropertyChanged(_xml_element_ElevationMode); }
		}

		/// <summary>
		/// Name of the surface.
		/// </summary>
		public String Name
		{
			get { return _name; }
			set { _name = value; RaisePropertyChanged(_xml_element_Name); }
		}

		/// <summary>
		/// Vertical exaggeration.
		/// </summary>
		public double VerticalExaggeration
		{
			get { return _verticalExaggeration; }
			set { _verticalExaggeration = value; RaisePropertyChanged(_xml_element_VerticalExaggeration); }
		}

		/// <summary>
		/// Unique id.
		/// </summary>
		public String MapElevationID
		{
			get { return _mapElevationID; }
			set { _mapElevationID = value; RaisePropertyChanged(_xml_element_MapElevationID); }
		}

		/// <summary>
		/// The displayed color of the surface. This is used only when surface shading is enabled.
		/// </summary>
		public CIMColor Color
		{
			get { return _color; }
			set { _color = value; RaisePropertyChanged(_xml_element_Color); }
		}


		/// <summary>
		/// Specifies if surface shading is enabled.
		/// </summary>
		public bool EnableSurfaceShading
		{
			get { return _enableSurfaceShading; }
			set { _enableSurfaceShading = value; RaisePropertyChanged(_xml_element_EnableSurfaceShading); }
		}


		/// <summary>
		/// The type of hill shading to apply to the surface for visualization. This property is only used when EnableSurfaceShading is true.
		/// </summary>
		public SurfaceTINShadingMode SurfaceTINShadingMode
		{
			get { return _surfaceTINShadingMode; }
			set { _surfaceTINShadingMode = value; RaisePropertyChanged(_xml_element_SurfaceTINShadingMode); }
		}

		/// <summary>
		/// Surface visibility.
		/// </summary>
		public Boolean Visibility
		{
			get { return _visibility; }
			set { _visibility = value; RaisePropertyChanged(_xml_element_Visibility); }
		}

		/// <summary>
		/// The metadata URI of the surface.
		/// </summary>
		public String MetadataURI
		{
			get { return _metadataURI; }
			set { _metadataURI = value; RaisePropertyChanged(_xml_element_MetadataURI); }
		}

		/// <summary>
		/// [Deprecated at 2.2. Offset is now set at the Elevation Source level]  Surface offset.
		/// </summary>
		[Obsolete("Offset is deprecated at 2.2. ")]
		public double Offset
		{
			// The value is kept in a field and is still written and read in both XML and JSON, so
			// documents that carry an offset keep it when read and written back.
			get { return _offset; }
			set { _offset = value; RaisePropertyChanged(_xml_element_Offset); }
		}

		/// <summary>
		/// Specifies if surface expanded.
		/// </summary>
		public Boolean Expanded
		{
			get { return _expanded; }
			set { _expanded = value; RaisePropertyChanged(_xml_element_Expanded); }
		}

        /// <summary>
        /// Defines whether elevation surface effects should be applied on the surface. 
        /// </summary>        
        public bool UseSurfaceEffect
        {
            get { return _useSurfaceEffect; }
            set { _useSurfaceEffect = value; RaisePropertyChanged(_xml_element_UseSurfaceEffect); }
        }

        /// <summary>
        /// Parameters used when applying rendering effects on an elevation surface. 
        /// </summary>
        public CIMSurfaceEffect SurfaceEffect
        {
            get { return _surfaceEffect; }
            set { _surfaceEffect = value; RaisePropertyChanged(_xml_element_SurfaceEffect); }
        }

		#region Overriding of Read/Write Xml and Read/Write Json functions 

		/// <summary>
		/// Each constant does two jobs: it is the XML element name and the name passed to
		/// RaisePropertyChanged. Renaming one changes both the serialized tag and the notification
		/// that listeners receive.
		/// </summary>
		private const string _xml_element_BaseSources = "BaseSources";
		private const string _xml_element_ElevationMode = "ElevationMode";
		private const string _xml_element_Name = "Name";
		private const string _xml_element_VerticalExaggeration = "VerticalExaggeration";
		private const string _xml_element_MapElevationID = "MapElevationID";
		private const string _xml_element_Color = "Color";
		private const string _xml_element_EnableSurfaceShading = "EnableSurfaceShading";
		private const string _xml_element_SurfaceTINShadingMode = "SurfaceTINShadingMode";
		private const string _xml_element_Visibility = "Visibility";
		private const string _xml_element_MetadataURI = "MetadataURI";
		private const string _xml_element_Offset = "Offset";
		private const string _xml_element_Expanded = "Expanded";
        private const string _xml_element_UseSurfaceEffect = "UseSurfaceEffect";
        private const string _xml_element_SurfaceEffect = "SurfaceEffect";

        /// <summary>
        /// Returns true when the element at the reader is one this class or its base recognises and
        /// has consumed. Returns false for any other name so the caller can deal with it. Names are
        /// matched by exact, case-sensitive string equality.
        /// </summary>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{            
			// The base class gets the first chance at each element, so an element name the base
			// handles is never matched against this class's constants.
			if (base.ReadXmlElement(reader)) return true;

			if (reader.Name == _xml_element_BaseSources)
			{
				// The whole field is replaced by the array that was read, not merged with any
				// sources already held.
				_baseSources = reader.ReadCIMArrayElement<CIMElevationSource>();
				return true;
			}
			if (reader.Name == _xml_element_ElevationMode)
			{
				_elevationMode = reader.ReadBasicElement<ElevationMode>();
				return true;
			}
			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<String>();
				return true;
			}
			if (reader.Name == _xml_element_VerticalExaggeration)
			{
				_verticalExaggeration = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MapElevationID)
			{
				_mapElevationID = reader.ReadBasicElement<String>();
				return true;
			}
			if (reader.Name == _xml_element_Color)
			{
				// Color and SurfaceEffect are read as nested CIM objects, whereas the plain values
				// below use ReadBasicElement.
				_color = reader.ReadCIMElement<CIMColor>();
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
			if (reader.Name == _xml_element_Visibility)
			{
				_visibility = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_MetadataURI)
			{
				_metadataURI = reader.ReadBasicElement<String>();
				return true;
			}
			// The obsolete offset is read into its field directly, without going through the
			// property, so no obsolete-member use and no change notification happen during
			// reading.
			if (reader.Name == _xml_element_Offset)
			{
				_offset = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Expanded)
			{
				_expanded = reader.ReadBasicElement<bool>();
				return true;
			}
            if (reader.Name == _xml_element_UseSurfaceEffect)
            {
                _useSurfaceEffect = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_SurfaceEffect)
            {
                _surfaceEffect = reader.ReadCIMElement<CIMSurfaceEffect>();
                return true;
            }

            // Unknown elements fall through to this point without changing any field.
            return false;
		}

		/// <summary>
		/// Base elements are written first, then this class's elements in a fixed order. Every
		/// field is passed to the writer whatever its value, including the obsolete offset.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteArrayElement<CIMElevationSource>(_xml_element_BaseSources, _baseSources);
			// ElevationMode is written with the same generic WriteElement used for the bool,
			// double and string fields.
			writer.WriteElement<ElevationMode>(_xml_element_ElevationMode, _elevationMode);
			writer.WriteElement<String>(_xml_element_Name, _name);
			writer.WriteElement<double>(_xml_element_VerticalExaggeration, _verticalExaggeration);
			writer.WriteElement<String>(_xml_element_MapElevationID, _mapElevationID);
			writer.WriteElement<CIMColor>(_xml_element_Color, _color);
			writer.WriteElement<bool>(_xml_element_EnableSurfaceShading, _enableSurfaceShading);
			writer.WriteElement<SurfaceTINShadingMode>(_xml_element_SurfaceTINShadingMode, _surfaceTINShadingMode);
			writer.WriteElement<bool>(_xml_element_Visibility, _visibility);
			writer.WriteElement<String>(_xml_element_MetadataURI, _metadataURI);
			writer.WriteElement<double>(_xml_element_Offset, _offset);
			writer.WriteElement<bool>(_xml_element_Expanded, _expanded);
            writer.WriteElement<bool>(_xml_element_UseSurfaceEffect, _useSurfaceEffect);
            writer.WriteElement<CIMSurfaceEffect>(_xml_element_SurfaceEffect, _surfaceEffect);
		}

		/// <summary>
		/// Reads an XML string and constructs an instance of CIMMapElevationSurface.
		/// </summary>
		/// <param name="xml">The XML string.</param>
		/// <returns>An instance of CIMMapElevationSurface.</returns>
		public static new CIMMapElevationSurface FromXml(string xml)
		{
			// Declared with new so that callers holding this type get a CIMMapElevationSurface
			// back rather than the base type.
			return xml.FromXml<CIMMapElevationSurface>();
		}

		/// <summary>
		/// Converts the CIMMapElevationSurface to an XML string.
		/// </summary>
		/// <returns>An XML string.</returns>
		public override string ToXml()
		{
			return this.ToXml<CIMMapElevationSurface>();
		}

		// json property names
		private const string _json_property_baseSources = "baseSources";
		/// <summary>
		/// JSON uses its own lower-camel-case names, separate from the XML element constants, so
		/// the two formats can be renamed independently.
		/// </summary>
		private const string _json_property_elevationMode = "elevationMode";
		private const string _json_property_name = "name";
		private const string _json_property_verticalExaggeration = "verticalExaggeration";
		private const string _json_property_mapElevationID = "mapElevationID";
		private const string _json_property_color = "color";
		private const string _json_property_enableSurfaceShading = "enableSurfaceShading";
		private const string _json_property_surfaceTINShadingMode = "surfaceTINShadingMode";
		private const string _json_property_visibility = "visibility";
		private const string _json_property_metadataURI = "metadataURI";
		private const string _json_property_offset = "offset";
		private const string _json_property_expanded = "expanded";
        private const string _json_property_useSurfaceEffect = "useSurfaceEffect";
        private const string _json_property_surfaceEffect = "surfaceEffect";

        /// <summary>
        /// Writes base members first, then this class's members onto the same JObject. Each third
        /// argument given to AddValueProperty matches the field's starting value: 1.0 for
        /// verticalExaggeration, true for visibility and expanded, and false or 0.0 for the others.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);			

			jObject.AddCIMObjectArrayProperty(_json_property_baseSources, _baseSources, settings);
			// The enum is assigned through the indexer as its name string, so this property is set
			// on every call, whatever its value. The same holds for surfaceTINShadingMode below.
			jObject[_json_property_elevationMode] = _elevationMode.ToString();
			jObject.AddValueProperty(_json_property_name, _name);
			// With a vertical exaggeration of 2.5 the value 2.5 is passed. With 1.0 the value
			// equals the supplied default of 1.0.
			jObject.AddValueProperty(_json_property_verticalExaggeration, _verticalExaggeration, 1.0);
			jObject.AddValueProperty(_json_property_mapElevationID, _mapElevationID);
			jObject.AddCIMObjectProperty(_json_property_color, _color, settings);
			jObject.AddValueProperty(_json_property_enableSurfaceShading, _enableSurfaceShading, false);
			jObject[_json_property_surfaceTINShadingMode] = _surfaceTINShadingMode.ToString();
			// The default passed here is true, matching the field initializer for _visibility,
			// unlike the false defaults used for the other bools.
			jObject.AddValueProperty(_json_property_visibility, _visibility, true);
			jObject.AddValueProperty(_json_property_metadataURI, _metadataURI);
			jObject.AddValueProperty(_json_property_offset, _offset, 0.0);
			jObject.AddValueProperty(_json_property_expanded, _expanded, true);
            jObject.AddValueProperty(_json_property_useSurfaceEffect, _useSurfaceEffect, false);
            jObject.AddCIMObjectProperty(_json_property_surfaceEffect, _surfaceEffect, settings);
		}

		/// <summary>
		/// Fills the fields from a JObject after the base class has taken its own members. Most
		/// members go through TrySet calls that take the field by ref, so the field's current
		/// value, such as an initializer, is what the call starts from.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);			

			jObject.TrySetCIMObjectArrayMember(_json_property_baseSources, ref _baseSources, settings);
			jObject.TrySetEnumMember<ElevationMode>(_json_property_elevationMode, ref _elevationMode);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_verticalExaggeration, ref _verticalExaggeration);
			jObject.TrySetSimpleMember(_json_property_mapElevationID, ref _mapElevationID);
			// Unlike the neighbouring ref-based calls, the color field is overwritten with
			// whatever this call returns.
			_color = jObject.TryGetCIMColorMember(_json_property_color, settings);
			jObject.TrySetSimpleMember(_json_property_enableSurfaceShading, ref _enableSurfaceShading);
			jObject.TrySetEnumMember<SurfaceTINShadingMode>(_json_property_surfaceTINShadingMode, ref _surfaceTINShadingMode);
			jObject.TrySetSimpleMember(_json_property_visibility, ref _visibility);
			jObject.TrySetSimpleMember(_json_property_metadataURI, ref _metadataURI);
			jObject.TrySetSimpleMember(_json_property_offset, ref _offset);
			jObject.TrySetSimpleMember(_json_property_expanded, ref _expanded);
            jObject.TrySetSimpleMember(_json_property_useSurfaceEffect, ref _useSurfaceEffect);
            jObject.TrySetCIMObjectMember(_json_property_surfaceEffect, ref _surfaceEffect, settings);
        }

		/// <summary>
		/// Reads a json string and constructs an instance of CIMMapElevationSurface.
		/// </summary>
		/// <param name="json">The json string.</param>
		/// <param name="settings">The deserialization settings.</param>
		/// <returns>An instance of CIMMapElevationSurface.</returns>
		public static new CIMMapElevationSurface FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Declared with new to hide the base static FromJson and return this concrete type. A
			// null settings argument is passed straight through to JsonUtils.
			return JsonUtils.FromJson<CIMMapElevationSurface>(json, settings);
		}

		/// <summary>
		/// Converts the CIMMapElevationSurface to a json string.
		/// </summary>
		/// <param name="settings">The serialization settings.</param>
		/// <returns>A json string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// The JSON produced here comes from the Serialize override above, through JsonUtils.
			return JsonUtils.ToJson(this, settings);
		}
		#endregion Overriding of Read/Write Xml and Read/Write Json functions        

		/// <summary>
		/// Fields without an initializer start at the language default: null for arrays, strings
		/// and objects, false for bools, 0.0 for the offset, and the zero value for
		/// SurfaceTINShadingMode.
		/// </summary>
		private CIMElevationSource[] _baseSources;
		private String _name;
		private String _mapElevationID;
		private CIMColor _color;
		private bool _enableSurfaceShading;
		private SurfaceTINShadingMode _surfaceTINShadingMode;
		private String _metadataURI;
		private double _offset;
		private bool _useSurfaceEffect;
		private CIMSurfaceEffect _surfaceEffect;
		/// <summary>
		/// These initializers set the non-default starting state of a new surface: a custom-surface
		/// mode, an exaggeration of 1.0, and both visible and expanded set to true. The JSON write
		/// defaults above line up with them.
		/// </summary>
		private ElevationMode _elevationMode = ElevationMode.CustomSurface;
		private double _verticalExaggeration = 1.0;
		private bool _visibility = true;
		private bool _expanded = true;
		#endregion
	}
}
