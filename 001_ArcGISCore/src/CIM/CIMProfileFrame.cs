using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// The profile frame map surround. The profile frame can contain one or more ProfileGrids
    /// with their associated label properties and display constraints.
    /// </summary>
    public class CIMProfileFrame : CIMMapSurround
    {
        #region Constants

        internal static Guid CLSID { get; } = new Guid(1460210259u, 51464, 18820, 132, 197, 56, 119, 206, 104, 238, 176);

        private const string _xml_element_HeightOption = "HeightOption";
        private const string _xml_element_Height = "Height";
        private const string _xml_element_HeightUnits = "HeightUnits";
        private const string _xml_element_Ratio = "Ratio";
        private const string _xml_element_RunwayDesignator = "RunwayDesignator";
        private const string _xml_element_PrimaryOISDescription = "PrimaryOISDescription";
        private const string _xml_element_SecondaryOISDescription = "SecondaryOISDescription";
        private const string _xml_element_PrimarySurfaceDescription = "PrimarySurfaceDescription";
        private const string _xml_element_OISLayerURI = "OISLayerURI";
        private const string _xml_element_Grid = "Grid";
        private const string _xml_element_Terrain = "Terrain";
        private const string _xml_element_Runway = "Runway";
        private const string _xml_element_OISSurfaces = "OISSurfaces";
        private const string _xml_element_Obstacles = "Obstacles";
        private const string _xml_element_ProfileType = "ProfileType";
        private const string _xml_element_ProfileStyle = "ProfileStyle";
        private const string _xml_element_RunwayEndLeftAsReference = "RunwayEndLeftAsReference";

        private const string _json_property_heightOption = "heightOption";
        private const string _json_property_height = "height";
        private const string _json_property_heightUnits = "heightUnits";
        private const string _json_property_ratio = "ratio";
        private const string _json_property_runwayDesignator = "runwayDesignator";
        private const string _json_property_primaryOISDescription = "primaryOISDescription";
        private const string _json_property_secondaryOISDescription = "secondaryOISDescription";
        private const string _json_property_primarySurfaceDescription = "primarySurfaceDescription";
        private const string _json_property_oISLayerURI = "oISLayerURI";
        private const string _json_property_grid = "grid";
        private const string _json_property_terrain = "terrain";
        private const string _json_property_runway = "runway";
        private const string _json_property_oISSurfaces = "oISSurfaces";
        private const string _json_property_obstacles = "obstacles";
        private const string _json_property_profileType = "profileType";
        private const string _json_property_profileStyle = "profileStyle";
        private const string _json_property_runwayEndLeftAsReference = "runwayEndLeftAsReference";

        #endregion

        #region Fields

        private ProfileFrameHeightOption _heightOption;
        private double _height = 2d;
        private LinearUnit _heightUnits;
        private double _ratio = 10d;
        private string _runwayDesignator;
        private string _primaryOISDescription;
        private string _secondaryOISDescription;
        private string _primarySurfaceDescription;
        private string _oISLayerURI;
        private CIMProfileGrid _grid;
        private CIMProfileTerrain _terrain;
        private CIMProfileRunway _runway;
        private CIMProfileOIS[] _oISSurfaces;
        private CIMProfileObstacle[] _obstacles;
        private ProfileFrameType _profileType;
        private ProfileFrameStyle _profileStyle;
        private bool _runwayEndLeftAsReference = true;

        #endregion

        #region Properties

        /// <summary>
        /// Determines if the height given is an absolute height or an agl height
        /// </summary>
        /// <value>
        /// The HeightOption
        /// </value>
        public ProfileFrameHeightOption HeightOption
        {
            get => _heightOption;
            set { _heightOption = value; RaisePropertyChanged(_xml_element_HeightOption); }
        }

        /// <summary>
        /// Gets or sets height of profile
        /// </summary>
        /// <remarks>XML default value: 2              JSON default value: 2</remarks>      
        public double Height
        {
            get => _height;
            set { _height = value; RaisePropertyChanged(_xml_element_Height); }
        }

        /// <summary>
        /// Gets or sets the height units.
        /// </summary>
        /// <value>
        /// The height units.
        /// </value>
        public LinearUnit HeightUnits
        {
            get => _heightUnits;
            set { _heightUnits = value; RaisePropertyChanged(_xml_element_HeightUnits); }
        }

        /// <summary>
        /// Length (or height) in visible map units
        /// </summary>
        /// <remarks>XML default value: 10.0                  JSON default value: 10.0</remarks>      
        public double Ratio
        {
            get => _ratio;
            set { _ratio = value; RaisePropertyChanged(_xml_element_Ratio); }
        }

        /// <summary>
        /// Runway designator used to set the viewpoint of the profile view, if runwayEndLeftAsReference is false
        /// </summary>
        /// <value>
        /// The designator of the runway used for determining the profile direction.
        /// </value>
        public string RunwayDesignator
        {
            get => _runwayDesignator;
            set { _runwayDesignator = value; RaisePropertyChanged(_xml_element_RunwayDesignator); }
        }

        /// <summary>
        /// The primary OIS description used in the profile
        /// </summary>
        /// <value>
        /// The description of the primary OIS surface.
        /// </value>
        public string PrimaryOISDescription
        {
            get => _primaryOISDescription;
            set { _primaryOISDescription = value; RaisePropertyChanged(_xml_element_PrimaryOISDescription); }
        }

        /// <summary>
        /// The secondary OIS description used in the profile
        /// </summary>
        /// <value>
        /// The description of the secondary OIS surface.
        /// </value>
        public string SecondaryOISDescription
        {
            get => _secondaryOISDescription;
            set { _secondaryOISDescription = value; RaisePropertyChanged(_xml_element_SecondaryOISDescription); }
        }

        /// <summary>
        /// The primary surface description used in the profile
        /// </summary>
        /// <value>
        /// The description of the primary surface.
        /// </value>
        public string PrimarySurfaceDescription
        {
            get => _primarySurfaceDescription;
            set { _primarySurfaceDescription = value; RaisePropertyChanged(_xml_element_PrimarySurfaceDescription); }
        }

        /// <summary>
        /// URI of the layer used for generating OIS surfaces
        /// </summary>
        /// <value>
        /// The URI.
        /// </value>
        public string OISLayerURI
        {
            get => _oISLayerURI;
            set { _oISLayerURI = value; RaisePropertyChanged(_xml_element_OISLayerURI); }
        }

        /// <summary>
        /// The ProfileGrid definition
        /// </summary>
        /// <value>
        /// The grid.
        /// </value>
        public CIMProfileGrid Grid
        {
            get => _grid;
            set { _grid = value; RaisePropertyChanged(_xml_element_Grid); }
        }

        /// <summary>
        /// The ProfileTerrain definition
        /// </summary>
        /// <value>
        /// The terrain.
        /// </value>
        public CIMProfileTerrain Terrain
        {
            get => _terrain;
            set { _terrain = value; RaisePropertyChanged(_xml_element_Terrain); }
        }

        /// <summary>
        /// The ProfileRunway definition
        /// </summary>
        /// <value>
        /// The runway.
        /// </value>
        public CIMProfileRunway Runway
        {
            get => _runway;
            set { _runway = value; RaisePropertyChanged(_xml_element_Runway); }
        }

        /// <summary>
        /// The ProfileOISSurface properties representing the OIS surfaces
        /// </summary>
        /// <value>
        /// The OIS surfaces.
        /// </value>
        public CIMProfileOIS[] OISSurfaces
        {
            get => _oISSurfaces;
            set { _oISSurfaces = value; RaisePropertyChanged(_xml_element_OISSurfaces); }
        }

        /// <summary>
        /// The ProfileObstacle property array for custom placed obstacles
        /// </summary>
        /// <value>
        /// The obstacles.
        /// </value>
        public CIMProfileObstacle[] Obstacles
        {
            get => _obstacles;
            set { _obstacles = value; RaisePropertyChanged(_xml_element_Obstacles); }
        }

        /// <summary>
        /// The profile view type displayed, 2D or 2.5D.
        /// </summary>
        /// <value>
        /// The type of the profile frame
        /// </value>
        public ProfileFrameType ProfileType
        {
            get => _profileType;
            set { _profileType = value; RaisePropertyChanged(_xml_element_ProfileType); }
        }

        /// <summary>
        /// Determines if the profile view graphics are projected or unprojected.
        /// </summary>
        /// <value>
        /// The profile frame style
        /// </value>
        public ProfileFrameStyle ProfileStyle
        {
            get => _profileStyle;
            set { _profileStyle = value; RaisePropertyChanged(_xml_element_ProfileStyle); }
        }

        /// <summary>
        /// Determines if the profile view is oriented from runway left end as reference.
        /// </summary>
        /// <value>
        /// If false, the profile is oriented from a runway end as defined by the RunwayDesignator
        /// </value>
        /// <remarks>XML default value: true              JSON default value: true</remarks>      
        public bool RunwayEndLeftAsReference
        {
            get => _runwayEndLeftAsReference;
            set { _runwayEndLeftAsReference = value; RaisePropertyChanged(_xml_element_RunwayEndLeftAsReference); }
        }

        #endregion

        #region Xml

        /// <summary>
        /// Matches one element by name and stores it straight into the backing field, so no
        /// property change notification is raised while loading. The base class is asked first; a
        /// false return means the element does not belong here.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader)) return true;

            //HeightOption
            if (reader.Name == _xml_element_HeightOption)
            {
                _heightOption = reader.ReadBasicElement<ProfileFrameHeightOption>();
                return true;
            }

            //Height
            if (reader.Name == _xml_element_Height)
            {
                _height = reader.ReadBasicElement<double>();
                return true;
            }

            //HeightUnits
            if (reader.Name == _xml_element_HeightUnits)
            {
                // Units are read through the geometry reader, unlike the basic values and the
                // nested CIM objects around them.
                _heightUnits = reader.ReadGeometryElement<LinearUnit>();
                return true;
            }

            //Ratio
            if (reader.Name == _xml_element_Ratio)
            {
                _ratio = reader.ReadBasicElement<double>();
                return true;
            }

            //RunwayDesignator
            if (reader.Name == _xml_element_RunwayDesignator)
            {
                _runwayDesignator = reader.ReadBasicElement<string>();
                return true;
            }

            //PrimaryOISDescription
            if (reader.Name == _xml_element_PrimaryOISDescription)
            {
                _primaryOISDescription = reader.ReadBasicElement<string>();
                return true;
            }

            //SecondaryOISDescription
            if (reader.Name == _xml_element_SecondaryOISDescription)
            {
                _secondaryOISDescription = reader.ReadBasicElement<string>();
                return true;
            }

            //PrimarySurfaceDescription
            if (reader.Name == _xml_element_PrimarySurfaceDescription)
            {
                _primarySurfaceDescription = reader.ReadBasicElement<string>();
                return true;
            }

            //OISLayerURI
            if (reader.Name == _xml_element_OISLayerURI)
            {
                _oISLayerURI = reader.ReadBasicElement<string>();
                return true;
            }

            //Grid
            if (reader.Name == _xml_element_Grid)
            {
                _grid = reader.ReadCIMElement<CIMProfileGrid>();
                return true;
            }

            //Terrain
            if (reader.Name == _xml_element_Terrain)
            {
                _terrain = reader.ReadCIMElement<CIMProfileTerrain>();
                return true;
            }

            //Runway
            if (reader.Name == _xml_element_Runway)
            {
                _runway = reader.ReadCIMElement<CIMProfileRunway>();
                return true;
            }

            //OISSurfaces
            if (reader.Name == _xml_element_OISSurfaces)
            {
                // The two arrays come from ReadCIMArrayElement, so each element of the XML array
                // is read as a CIM object of the given type.
                _oISSurfaces = reader.ReadCIMArrayElement<CIMProfileOIS>();
                return true;
            }

            //Obstacles
            if (reader.Name == _xml_element_Obstacles)
            {
                _obstacles = reader.ReadCIMArrayElement<CIMProfileObstacle>();
                return true;
            }

            //ProfileType
            if (reader.Name == _xml_element_ProfileType)
            {
                _profileType = reader.ReadBasicElement<ProfileFrameType>();
                return true;
            }

            //ProfileStyle
            if (reader.Name == _xml_element_ProfileStyle)
            {
                _profileStyle = reader.ReadBasicElement<ProfileFrameStyle>();
                return true;
            }

            //RunwayEndLeftAsReference
            if (reader.Name == _xml_element_RunwayEndLeftAsReference)
            {
                _runwayEndLeftAsReference = reader.ReadBasicElement<bool>();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Elements are written in declaration order after the base elements. Nested objects and
        /// arrays use the same false flag as the simple values.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            //HeightOption
            writer.WriteElement(_xml_element_HeightOption, _heightOption, false);

            //Height
            writer.WriteElement(_xml_element_Height, _height, false);

            //HeightUnits
            writer.WriteGeometryElement(_xml_element_HeightUnits, _heightUnits, false);

            //Ratio
            writer.WriteElement(_xml_element_Ratio, _ratio, false);

            //RunwayDesignator
            writer.WriteElement(_xml_element_RunwayDesignator, _runwayDesignator, false);

            //PrimaryOISDescription
            writer.WriteElement(_xml_element_PrimaryOISDescription, _primaryOISDescription, false);

            //SecondaryOISDescription
            writer.WriteElement(_xml_element_SecondaryOISDescription, _secondaryOISDescription, false);

            //PrimarySurfaceDescription
            writer.WriteElement(_xml_element_PrimarySurfaceDescription, _primarySurfaceDescription, false);

            //OISLayerURI
            writer.WriteElement(_xml_element_OISLayerURI, _oISLayerURI, false);

            //Grid
            writer.WriteElement(_xml_element_Grid, _grid, false);

            //Terrain
            writer.WriteElement(_xml_element_Terrain, _terrain, false);

            //Runway
            writer.WriteElement(_xml_element_Runway, _runway, false);

            //OISSurfaces
            writer.WriteArrayElement(_xml_element_OISSurfaces, _oISSurfaces, false);

            //Obstacles
            writer.WriteArrayElement(_xml_element_Obstacles, _obstacles, false);

            //ProfileType
            writer.WriteElement(_xml_element_ProfileType, _profileType, false);

            //ProfileStyle
            writer.WriteElement(_xml_element_ProfileStyle, _profileStyle, false);

            //RunwayEndLeftAsReference
            writer.WriteElement(_xml_element_RunwayEndLeftAsReference, _runwayEndLeftAsReference, false);

        }
        #endregion

        #region Json

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            //HeightOption
            jObject[_json_property_heightOption] = _heightOption.ToString();

            //Height
            jObject.AddValueProperty(_json_property_height, _height, new double?(2), settings); //Default is 2

            //HeightUnits
            jObject.AddExternalObjectProperty(_json_property_heightUnits, _heightUnits, settings);

            //Ratio
            jObject.AddValueProperty(_json_property_ratio, _ratio, new double?(10), settings); //Default is 10

            //RunwayDesignator
            jObject.AddValueProperty(_json_property_runwayDesignator, _runwayDesignator, true);

            //PrimaryOISDescription
            jObject.AddValueProperty(_json_property_primaryOISDescription, _primaryOISDescription, true);

            //SecondaryOISDescription
            jObject.AddValueProperty(_json_property_secondaryOISDescription, _secondaryOISDescription, true);

            //PrimarySurfaceDescription
            jObject.AddValueProperty(_json_property_primarySurfaceDescription, _primarySurfaceDescription, true);

            //OISLayerURI
            jObject.AddValueProperty(_json_property_oISLayerURI, _oISLayerURI, true);

            //Grid
            jObject.AddCIMObjectProperty(_json_property_grid, _grid, settings);

            //Terrain
            jObject.AddCIMObjectProperty(_json_property_terrain, _terrain, settings);

            //Runway
            jObject.AddCIMObjectProperty(_json_property_runway, _runway, settings);

            //OISSurfaces
            jObject.AddCIMObjectArrayProperty(_json_property_oISSurfaces, _oISSurfaces, settings);

            //Obstacles
            jObject.AddCIMObjectArrayProperty(_json_property_obstacles, _obstacles, settings);

            //ProfileType
            jObject[_json_property_profileType] = _profileType.ToString();

            //ProfileStyle
            jObject[_json_property_profileStyle] = _profileStyle.ToString();

            //RunwayEndLeftAsReference
            jObject.AddValueProperty(_json_property_runwayEndLeftAsReference, _runwayEndLeftAsReference, new bool?(true), settings); //Default is True
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            //HeightOption
            JsonUtils.TrySetEnumMember(jObject, _json_property_heightOption, ref _heightOption);

            //Height
            JsonUtils.TrySetSimpleMember(jObject, _json_property_height, ref _height);

            //HeightUnits
            ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_heightUnits, ref _heightUnits);

            //Ratio
            JsonUtils.TrySetSimpleMember(jObject, _json_property_ratio, ref _ratio);

            //RunwayDesignator
            JsonUtils.TrySetSimpleMember(jObject, _json_property_runwayDesignator, ref _runwayDesignator);

            //PrimaryOISDescription
            JsonUtils.TrySetSimpleMember(jObject, _json_property_primaryOISDescription, ref _primaryOISDescription);

            //SecondaryOISDescription
            JsonUtils.TrySetSimpleMember(jObject, _json_property_secondaryOISDescription, ref _secondaryOISDescription);

            //PrimarySurfaceDescription
            JsonUtils.TrySetSimpleMember(jObject, _json_property_primarySurfaceDescription, ref _primarySurfaceDescription);

            //OISLayerURI
            JsonUtils.TrySetSimpleMember(jObject, _json_property_oISLayerURI, ref _oISLayerURI);

            //Grid
            JsonUtils.TrySetCIMObjectMember(jObject, _json_property_grid, ref _grid, settings);

            //Terrain
            JsonUtils.TrySetCIMObjectMember(jObject, _json_property_terrain, ref _terrain, settings);

            //Runway
            JsonUtils.TrySetCIMObjectMember(jObject, _json_property_runway, ref _runway, settings);

            //OISSurfaces
            JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_oISSurfaces, ref _oISSurfaces, settings);

            //Obstacles
            JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_obstacles, ref _obstacles, settings);

            //ProfileType
            JsonUtils.TrySetEnumMember(jObject, _json_property_profileType, ref _profileType);

            //ProfileStyle
            JsonUtils.TrySetEnumMember(jObject, _json_property_profileStyle, ref _profileStyle);

            //RunwayEndLeftAsReference
            JsonUtils.TrySetSimpleMember(jObject, _json_property_runwayEndLeftAsReference, ref _runwayEndLeftAsReference);
        }

        /// <summary>
        /// Creates a new <see cref="CIMProfileFrame"/> instance from the JSON representation.
        /// </summary>
        /// <param name="json">The JSON.</param>
        /// <param name="settings">The deserialization settings.</param>      
        /// <returns>
        /// A new <see cref="CIMProfileFrame"/> instance deserialized from the JSON.
        /// </returns>
        /// <exception cref="JsonException">When there was an error parsing or deserializing the JSON.</exception>
        public static CIMProfileFrame FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMProfileFrame>(json, settings);
        }

        /// <summary>
        /// Creates the JSON representation from this instance.
        /// </summary>
        /// <param name="settings">The serialization settings.</param>
        /// <returns>
        /// The JSON representation of this instance.
        /// </returns>
        /// <exception cref="JsonException">When there was an error serializing or constructing the JSON.</exception>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>
        /// A fully independent clone of this instance.
        /// </returns>
        public CIMProfileFrame Clone() => ProJsonUtils.Clone<CIMProfileFrame>(this);
        #endregion

        #region internal binary

        /// <summary>
        /// Binary order has to mirror Serialize exactly: heightOption, height, units, ratio, five
        /// strings, grid, terrain, runway, the two arrays, type, style, then the flag. The format
        /// has no field names, so any mismatch corrupts every field read after it.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            // Enums are stored as raw Int32 values and cast back without a range check, so a
            // number with no named member is kept as it is.
            _heightOption = (ProfileFrameHeightOption)reader.ReadInt32();
            _height = reader.ReadDouble();
            BinaryUtil.ReadUnit<LinearUnit>(ref _heightUnits, reader);
            _ratio = reader.ReadDouble();
            _runwayDesignator = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _primaryOISDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _secondaryOISDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _primarySurfaceDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _oISLayerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // The `as` cast turns an object of an unexpected type into null rather than throwing,
            // so that field ends up empty.
            _grid = BinaryUtil.ReadCIMObject(reader) as CIMProfileGrid;
            _terrain = BinaryUtil.ReadCIMObject(reader) as CIMProfileTerrain;
            _runway = BinaryUtil.ReadCIMObject(reader) as CIMProfileRunway;
            BinaryUtil.ReadCIMObjectArray(ref _oISSurfaces, reader);
            BinaryUtil.ReadCIMObjectArray(ref _obstacles, reader);
            _profileType = (ProfileFrameType)reader.ReadInt32();
            _profileStyle = (ProfileFrameStyle)reader.ReadInt32();
            // The flag is read as a variant bool, and true is passed in as the default.
            _runwayEndLeftAsReference = BinaryUtil.ReadVariantBool(reader, true);
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The CLSID is written only when this is the outermost object, and the base is called
            // with false so that only one identifier comes before the data.
            if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);

            // Convert.ToInt32 writes each enum as a four-byte integer, which matches the ReadInt32
            // calls in Deserialize.
            writer.Write(Convert.ToInt32(_heightOption));
            writer.Write(_height);
            BinaryUtil.WriteUnit(_heightUnits, writer);
            writer.Write(_ratio);
            BinaryUtil.WriteString(_runwayDesignator, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_primaryOISDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_secondaryOISDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_primarySurfaceDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_oISLayerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObject(_grid, writer);
            BinaryUtil.WriteCIMObject(_terrain, writer);
            BinaryUtil.WriteCIMObject(_runway, writer);
            BinaryUtil.WriteCIMObjectArray(_oISSurfaces, writer);
            BinaryUtil.WriteCIMObjectArray(_obstacles, writer);
            writer.Write(Convert.ToInt32(_profileType));
            writer.Write(Convert.ToInt32(_profileStyle));
            BinaryUtil.WriteVariantBool(_runwayEndLeftAsReference, writer);

        }
        #endregion
    }
}
