using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// A Map Extent Indicator represents one map frame's spatial footprint on another map frame using two variations of rectangles. A rectangle indicates a map frame's padded extent and a different rectangle displays the actual extent of a map frame.<ul><li><see cref="T:ArcGIS.Core.CIM.CIMExtentIndicator" /> is a CIMObject.</li><li> <see cref="T:ArcGIS.Core.CIM.CIMExtentIndicator" /> includes all of the properties of <see cref="T:ArcGIS.Core.CIM.CIMObject" />.</li></ul> 
    /// </summary>
    /// <remarks>
    /// <para>
    ///  A map extent indicator represents one map frame's spatial footprint on another map frame using two variations of rectangles. A rectangle indicates a map frame's padded extent and a different rectangle displays the actual extent of a map frame.You can modify all properties of the map extent indicator (type : <see cref="T:ArcGIS.Core.CIM.CIMExtentIndicator" />) when you can get the map extent indicator by calling  <see cref="M:ArcGIS.Desktop.Mapping.Extensions.GetElementById(ArcGIS.Desktop.Mapping.Layout,System.String)" /> on a MapExtentIndicator in a layout.
    /// </para>
    /// </remarks>
    public class CIMExtentIndicator : CIMObject
    {
        #region SourceMapFrame
        #region Dependent Properties
        private const string _xml_element_SourceMapFrame = @"SourceMapFrame";
        private const string _json_property_sourceMapFrame = @"sourceMapFrame";
        private string _sourceMapFrame;

        /// <summary>
        /// The URI path to the map frame associated with this MapExtentIndicator - this is the map frame that this MapExtentIndicator indicates the extent for
        /// </summary>
        public string SourceMapFrame
        {
            get
            {
                return _sourceMapFrame;
            }
            set
            {
                _sourceMapFrame = value;
                RaisePropertyChanged(_xml_element_SourceMapFrame);
            }
        }
        #endregion
        #endregion

        #region Symbol
        #region Dependent Properties
        private const string _xml_element_Symbol = @"Symbol";
        private const string _json_property_symbol = @"symbol";
        private CIMSymbolReference _symbol;

        /// <summary>
        /// The symbol used to draw the rectangle corresponding to this identifier.
        /// </summary>
        public CIMSymbolReference Symbol
        {
            get
            {
                return _symbol;
            }
            set
            {
                _symbol = value;
                RaisePropertyChanged(_xml_element_Symbol);
            }
        }
        #endregion
        #endregion

        #region LeaderType
        #region Dependent Properties
        private const string _xml_element_LeaderType = @"LeaderType";
        private const string _json_property_leaderType = @"leaderType";
        private LeaderType _leaderType;

        /// <summary>
        /// The type of leader linking the map extent indicator rectangle and the inset map.
        /// </summary>
        public LeaderType LeaderType
        {
            get
            {
                return _leaderType;
            }
            set
            {
                _leaderType = value;
                RaisePropertyChanged(_xml_element_LeaderType);
            }
        }
        #endregion
        #endregion

        #region LeaderSymbol
        #region Dependent Properties
        private const string _xml_element_LeaderSymbol = @"LeaderSymbol";
        private const string _json_property_leaderSymbol = @"leaderSymbol";
        private CIMSymbolReference _leaderSymbol;

        /// <summary>
        /// The symbol used to draw the leader linking the map extent indicator rectangle and the inset map.
        /// </summary>
        public CIMSymbolReference LeaderSymbol
        {
            get
            {
                return _leaderSymbol;
            }
            set
            {
                _leaderSymbol = value;
                RaisePropertyChanged(_xml_element_LeaderSymbol);
            }
        }
        #endregion
        #endregion

        #region CollapseSize
        #region Dependent Properties
        private const string _xml_element_CollapseSize = @"CollapseSize";
        private const string _json_property_collapseSize = @"collapseSize";
        /// <summary>
        /// Default 0.0 is also the JSON omission default and the value kept when no collapseSize
        /// property or element is present.
        /// </summary>
        private double _collapseSize = 0.0;

        /// <summary>
        /// The largest allowed size of the extent rectangle relative to the source map frame where the extent rectangle will be collapsed into a point.
        /// </summary>
        public double CollapseSize
        {
            get
            {
                return _collapseSize;
            }
            set
            {
                _collapseSize = value;
                RaisePropertyChanged(_xml_element_CollapseSize);
            }
        }
        #endregion
        #endregion

        #region PointSymbol
        #region Dependent Properties
        private const string _xml_element_PointSymbol = @"PointSymbol";
        private const string _json_property_pointSymbol = @"pointSymbol";
        private CIMSymbolReference _pointSymbol;

        /// <summary>
        /// The symbol used to draw the collapsed point associated with this identifier. This is only valid when collapse is enabled.
        /// </summary>
        public CIMSymbolReference PointSymbol
        {
            get
            {
                return _pointSymbol;
            }
            set
            {
                _pointSymbol = value;
                RaisePropertyChanged(_xml_element_PointSymbol);
            }
        }
        #endregion
        #endregion

        #region Name
        #region Dependent Properties
        private const string _xml_element_Name = @"Name";
        private const string _json_property_name = @"name";
        private string _name;

        /// <summary>
        /// The name of the MapExtentIndicator.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged(_xml_element_Name);
            }
        }
        #endregion
        #endregion

        #region IsVisible
        #region Dependent Properties
        private const string _xml_element_IsVisible = @"IsVisible";
        private const string _json_property_isVisible = @"isVisible";
        /// <summary>
        /// Default true is shared with the JSON default argument and the binary read fallback;
        /// change all together.
        /// </summary>
        private bool _isVisible = true;

        /// <summary>
        /// Whether or not the MapExtentIndicator is visible.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
                RaisePropertyChanged(_xml_element_IsVisible);
            }
        }
        #endregion
        #endregion

        #region AvoidLabelConflict
        #region Dependent Properties
        private const string _xml_element_AvoidLabelConflict = @"AvoidLabelConflict";
        private const string _json_property_avoidLabelConflict = @"avoidLabelConflict";
        /// <summary>
        /// Default true, mirrored in the JSON default argument.
        /// </summary>
        private bool _avoidLabelConflict = true;

        /// <summary>
        /// Whether or not to move the rectangle towards the map frame's interior to avoid overlapping with labels of the source or destination map frame. This has no effect when the rectangle is collapsed.
        /// </summary>
        public bool AvoidLabelConflict
        {
            get
            {
                return _avoidLabelConflict;
            }
            set
            {
                _avoidLabelConflict = value;
                RaisePropertyChanged(_xml_element_AvoidLabelConflict);
            }
        }
        #endregion
        #endregion

        #region SymbolizeExterior
        #region Dependent Properties
        private const string _xml_element_SymbolizeExterior = @"SymbolizeExterior";
        private const string _json_property_symbolizeExterior = @"symbolizeExterior";
        /// <summary>
        /// Default false, mirrored in the JSON default argument; the binary read still falls back
        /// to true.
        /// </summary>
        private bool _symbolizeExterior = false;

        /// <summary>
        /// Whether or to symbolize the area of the map frame's extent that sticks outside of the destination map frame's extent.
        /// </summary>
        public bool SymbolizeExterior
        {
            get
            {
                return _symbolizeExterior;
            }
            set
            {
                _symbolizeExterior = value;
                RaisePropertyChanged(_xml_element_SymbolizeExterior);
            }
        }
        #endregion
        #endregion

        #region ExtentIndicatorType
        #region Dependent Properties
        private const string _xml_element_ExtentIndicatorType = @"ExtentIndicatorType";
        private const string _json_property_extentIndicatorType = @"extentIndicatorType";
        /// <summary>
        /// No initializer, so the default is the enum member whose value is 0, which is also what
        /// an absent JSON or XML value leaves in place.
        /// </summary>
        private ExtentIndicatorType _extentIndicatorType;

        /// <summary>
        /// The locations of the source map frame rectangles. The default is to draw it on the destination map frame rectangle, but you can also have it drawn on the source rectangle, or on both rectangles
        /// <para>Not used</para>
        /// </summary>
        public ExtentIndicatorType ExtentIndicatorType
        {
            get
            {
                return _extentIndicatorType;
            }
            set
            {
                _extentIndicatorType = value;
                RaisePropertyChanged(_xml_element_ExtentIndicatorType);
            }
        }
        #endregion
        #endregion

        #region Read-Write Members

        /// <summary>
        /// Retrieves or sets the contents of this object from the corresponding xml element.
        /// </summary>     
        /// <example>
        /// Create and set a CIMTexture's properties from xml element values on a XmlReader.  These properties are stored in the Xml Element &lt;TextureURL&gt.
        /// <code language="C#">
        /// CIMTexture theTexture = new CIMTexture();
        /// while (reader.Read())
        /// {
        ///   theTexture.ReadXml(reader);
        ///   //The CIMTexture's properties are to set from the XmlReader reader.
        /// }
        /// </code>
        /// </example>
        /// <returns>True if the current xml was successfully read into this object.</returns>       
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets the first chance at each element; only names it does not claim
            // are matched here. Returning false tells the caller the element is unknown to this
            // type.
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_SourceMapFrame)
            {
                // Elements may arrive in any order and any subset; a missing element leaves its
                // field at the initializer, and a repeated element keeps the last value read.
                _sourceMapFrame = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_Symbol)
            {
                _symbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }
            if (reader.Name == _xml_element_LeaderType)
            {
                _leaderType = reader.ReadBasicElement<LeaderType>();
                return true;
            }
            if (reader.Name == _xml_element_LeaderSymbol)
            {
                _leaderSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }
            if (reader.Name == _xml_element_CollapseSize)
            {
                _collapseSize = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_PointSymbol)
            {
                _pointSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }
            if (reader.Name == _xml_element_Name)
            {
                _name = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_IsVisible)
            {
                _isVisible = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_AvoidLabelConflict)
            {
                _avoidLabelConflict = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_SymbolizeExterior)
            {
                _symbolizeExterior = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_ExtentIndicatorType)
            {
                _extentIndicatorType = reader.ReadBasicElement<ExtentIndicatorType>();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the members of this object to xml child elements.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            // XML is written as named elements in this order; reading matches by name, so order
            // matters for stable output but not for loading.
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_SourceMapFrame, _sourceMapFrame);
            writer.WriteElement(_xml_element_Symbol, _symbol);
            writer.WriteElement(_xml_element_LeaderType, _leaderType);
            writer.WriteElement(_xml_element_LeaderSymbol, _leaderSymbol);
            writer.WriteElement(_xml_element_CollapseSize, _collapseSize);
            writer.WriteElement(_xml_element_PointSymbol, _pointSymbol);
            writer.WriteElement(_xml_element_Name, _name);
            writer.WriteElement(_xml_element_IsVisible, _isVisible);
            writer.WriteElement(_xml_element_AvoidLabelConflict, _avoidLabelConflict);
            writer.WriteElement(_xml_element_SymbolizeExterior, _symbolizeExterior);
            writer.WriteElement(_xml_element_ExtentIndicatorType, _extentIndicatorType);
        }

        /// <summary>
        /// Serializes the CIM object to a JSON object using the value and object properties of this object.
        /// </summary>
        /// <param name="jObject">Output <see cref="JObject" /></param>
        /// <param name="settings"><see cref="JsonSerializationSettings" /></param>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // The trailing true applies to the string members; null strings and symbols are
            // handled by the helpers rather than by a check here.
            jObject.AddValueProperty(_json_property_sourceMapFrame, _sourceMapFrame, true);
            jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
            // Enums are written by name, not number, and always emitted, so a renamed enum member
            // changes the JSON and must still parse in TrySetEnumMember on read.
            jObject[_json_property_leaderType] = _leaderType.ToString();
            jObject.AddCIMObjectProperty(_json_property_leaderSymbol, _leaderSymbol, settings);
            // The third argument is the default: a collapse size of 0.0 may be left out of the
            // JSON, and on read a missing property leaves the field at its initializer of 0.0, so
            // the round trip holds.
            jObject.AddValueProperty(_json_property_collapseSize, _collapseSize, 0.0, settings);
            jObject.AddCIMObjectProperty(_json_property_pointSymbol, _pointSymbol, settings);
            jObject.AddValueProperty(_json_property_name, _name, true);
            // The defaults passed here (true, true, false) match the field initializers; if an
            // initializer changes without this argument, an omitted property would read back as a
            // different value.
            jObject.AddValueProperty(_json_property_isVisible, _isVisible, true, settings);
            jObject.AddValueProperty(_json_property_avoidLabelConflict, _avoidLabelConflict, true, settings);
            jObject.AddValueProperty(_json_property_symbolizeExterior, _symbolizeExterior, false, settings);
            jObject[_json_property_extentIndicatorType] = _extentIndicatorType.ToString();
        }

        /// <summary>
        /// Deserializes a given JSON object and sets the object properties of this object.
        /// </summary>
        /// <param name="jObject">Input <see cref="JObject" /></param>
        /// <param name="settings"><see cref="JsonDeserializationSettings" /></param>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            // Each member is only set when its property is present, so anything absent keeps the
            // value it had before the call, which for a fresh object is the field initializer.
            jObject.TrySetSimpleMember(_json_property_sourceMapFrame, ref _sourceMapFrame);
            jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
            jObject.TrySetEnumMember(_json_property_leaderType, ref _leaderType);
            jObject.TrySetCIMObjectMember(_json_property_leaderSymbol, ref _leaderSymbol, settings);
            jObject.TrySetSimpleMember(_json_property_collapseSize, ref _collapseSize);
            jObject.TrySetCIMObjectMember(_json_property_pointSymbol, ref _pointSymbol, settings);
            jObject.TrySetSimpleMember(_json_property_name, ref _name);
            jObject.TrySetSimpleMember(_json_property_isVisible, ref _isVisible);
            jObject.TrySetSimpleMember(_json_property_avoidLabelConflict, ref _avoidLabelConflict);
            jObject.TrySetSimpleMember(_json_property_symbolizeExterior, ref _symbolizeExterior);
            jObject.TrySetEnumMember(_json_property_extentIndicatorType, ref _extentIndicatorType);
        }

        /// <summary>
        /// Deserialize to <see cref="T:CIMExtentIndicator" /> via JSON string
        /// </summary>
        /// <param name="json"><see cref="T:CIMExtentIndicator" /> in JSON string to deserialize</param>
        /// <returns><see cref="T:CIMExtentIndicator" /> deserialized from input JSON string</returns>
        public static new CIMExtentIndicator FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMExtentIndicator>(json, settings);
        }

        /// <summary>
        /// Serialize this <see cref="T:CIMExtentIndicator" /> to a JSON string
        /// </summary>
        /// <returns>JSON string to serialized <see cref="T:CIMExtentIndicator" /></returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Clone to <see cref="T:CIMExtentIndicator" /> from the current one
        /// </summary>
        /// <returns><see cref="T:CIMExtentIndicator" /> cloned from current object</returns>
        public new CIMExtentIndicator Clone() => ProJsonUtils.Clone<CIMExtentIndicator>(this);

        /// <summary>
        /// Retrieves or sets the contents of this <see cref="T:ArcGIS.Core.CIM.CIMExtentIndicator" /> to a binary stream
        /// </summary>
        /// <param name="reader">The binary representation of this object</param>
        internal override void Deserialize(BinaryReader reader)
        {
            // Fields are read in the same order Serialize(BinaryWriter) writes them. The GUID is
            // not read here, so the caller has already consumed it to choose this type.
            base.Deserialize(reader);
            _sourceMapFrame = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
            // The enum travels as a raw Int32 and is cast back without a range check, so a stored
            // value with no matching LeaderType member still loads as that number.
            _leaderType = (LeaderType)reader.ReadInt32();
            _leaderSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
            // Raw 8-byte double with no default substitution, unlike the JSON path which omits
            // 0.0.
            _collapseSize = reader.ReadDouble();
            _pointSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
            _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // Each of these three flags is read with a fallback of true, even SymbolizeExterior
            // whose field default is false; the fallback only matters when the helper cannot take
            // a value from the stream.
            _isVisible = BinaryUtil.ReadVariantBool(reader,true);
            _avoidLabelConflict = BinaryUtil.ReadVariantBool(reader,true);
            _symbolizeExterior = BinaryUtil.ReadVariantBool(reader,true);
            // Same unchecked Int32-to-enum cast as the leader type; this is the last field, so
            // anything a derived type writes follows it.
            _extentIndicatorType = (ExtentIndicatorType)reader.ReadInt32();
        }

        /// <summary>
        /// Serializes contents of this <see cref="T:ArcGIS.Core.CIM.CIMExtentIndicator"/> to a binary stream
        /// </summary>
        /// <param name="writer">BinaryWriter to write this object</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The binary layout is positional: the GUID (when requested), then base fields, then
            // these fields in exactly this order. Deserialize(BinaryReader) reads the same
            // sequence with no tags, so reordering, inserting or removing a write here without the
            // matching change there shifts every later field and corrupts the read.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            // writeCLSID is passed as false to the base so only one GUID precedes the object; the
            // base would otherwise write its own identifier in the middle of this object's data.
            base.Serialize(writer,false);
            BinaryUtil.WriteString(_sourceMapFrame, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObject(_symbol, writer);
            writer.Write(System.Convert.ToInt32(_leaderType));
            BinaryUtil.WriteCIMObject(_leaderSymbol, writer);
            writer.Write((_collapseSize));
            BinaryUtil.WriteCIMObject(_pointSymbol, writer);
            BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteVariantBool(_isVisible, writer);
            BinaryUtil.WriteVariantBool(_avoidLabelConflict, writer);
            BinaryUtil.WriteVariantBool(_symbolizeExterior, writer);
            writer.Write(System.Convert.ToInt32(_extentIndicatorType));
        }

        /// <summary>
        /// Written ahead of the binary data so a reader can pick this type; changing it breaks
        /// loading of existing binary streams.
        /// </summary>
        internal static System.Guid CLSID { get; } = new System.Guid("7C8F59BB-14F3-43B9-AE9B-47A186812436");

        #endregion
    } // end of CIMExtentIndicator

    /// <summary>Defines a tick that is displayed on the outer edge of one or more map frame edges.<ul><li><see cref="T:ArcGIS.Core.CIM.CIMExteriorTick" /> is a CIMOject.</li><li> <see cref="T:ArcGIS.Core.CIM.CIMExteriorTick" /> includes all of the properties of <see cref="T:ArcGIS.Core.CIM.CIMTick" />.</li></ul></summary>
    /// <remarks><para>Defines a tick that is displayed on the outer edge of one or more map frame edges.You can modify all properties of an exterior tick (type : <see cref="T:ArcGIS.Core.CIM.CIMExteriorTick" />) when you get the exterior tick by calling <see cref="M:ArcGIS.Desktop.Mapping.Extensions.GetElementById(ArcGIS.Desktop.Mapping.Layout,System.String)" /> on a MapGridFrame in a layout.</para></remarks>
    public class CIMExteriorTick : CIMTick
    {
        #region EdgeAffinity
        #region Dependent Properties
        private const string _xml_element_EdgeAffinity = @"EdgeAffinity";
        private const string _json_property_edgeAffinity = @"edgeAffinity";
        /// <summary>
        /// No initializer and no length check: the array may be null, and nothing here enforces the
        /// four-entry top, right, bottom, left layout described for the property.
        /// </summary>
        private int[] _edgeAffinity;

        /// <summary>The list of edges that the tick should be placed on. The first value is the top edge, the second value is the right edge, the third value is the bottom edge, and the fourth value is the left edge. A zero value in this edge affinity list indicates that the tick should not be drawn on that edge. A non-zero value in this edge affinity list indicates that the tick should be drawn on that edge.</summary>
        public int[] EdgeAffinity
        {
            get
            {
                return _edgeAffinity;
            }
            set
            {
                _edgeAffinity = value;
                // The setter stores the caller's array reference; later edits to that array change
                // this object without raising PropertyChanged.
                RaisePropertyChanged(_xml_element_EdgeAffinity);
            }
        }
        #endregion
        #endregion

        #region DrawPerpendicular
        #region Dependent Properties
        private const string _xml_element_DrawPerpendicular = @"DrawPerpendicular";
        private const string _json_property_drawPerpendicular = @"drawPerpendicular";
        private bool _drawPerpendicular;

        /// <summary>Flag indicating whether the exterior tick should be oriented perpendicular to the edge. A value of false indicates that the tick should be oriented vertically.</summary>
        public bool DrawPerpendicular
        {
            get
            {
                return _drawPerpendicular;
            }
            set
            {
                _drawPerpendicular = value;
                RaisePropertyChanged(_xml_element_DrawPerpendicular);
            }
        }
        #endregion
        #endregion

        #region Read-Write Members

        /// <summary>
        /// Retrieves or sets the contents of this object from the corresponding xml element.
        /// </summary>     
        /// <exception cref="T:System.Xml.XmlException">The reader has to be within the boundary of the XML fragment that is to be converted to a CIM object.</exception>
        /// <exception cref="T:System.IO.EndOfStreamException">Failed to find end element for {element name}.</exception>
        /// <example>
        /// Create and set a CIMExteriorTick's properties from xml element values on a XmlReader.  These properties are stored in the Xml Element &lt;EdgeAffinity&gt.
        /// <code language="C#">
        /// CIMExteriorTick theExteriorTick = new CIMExteriorTick();
        /// while (reader.Read())
        /// {
        ///   theExteriorTick.ReadXml(reader);
        ///   //The CIMExteriorTick's properties are to set from the XmlReader reader.
        /// }
        /// </code>
        /// </example>
        /// <returns>True if the current xml was successfully read into this object.</returns>       
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_EdgeAffinity)
            {
                // The array is replaced as a whole by what the element holds, not merged with an
                // existing one.
                _edgeAffinity = reader.ReadCIMSimpleArrayElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_DrawPerpendicular)
            {
                _drawPerpendicular = reader.ReadBasicElement<bool>();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the members of this object to xml child elements.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteArrayElement(_xml_element_EdgeAffinity, _edgeAffinity);
            writer.WriteElement(_xml_element_DrawPerpendicular, _drawPerpendicular);
        }

        /// <summary>
        /// Serializes the CIM object to a JSON object using the value and object properties of this object.
        /// </summary>
        /// <param name="jObject">Output <see cref="JObject" /></param>
        /// <param name="settings"><see cref="JsonSerializationSettings" /></param>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // Written with no default argument, unlike the flag below; how a null array is emitted
            // is left to the helper.
            jObject.AddSimpleArrayProperty(_json_property_edgeAffinity, _edgeAffinity);
            // A false flag may be left out of the JSON; since the field default is false, reading
            // it back without the property still gives false.
            jObject.AddValueProperty(_json_property_drawPerpendicular, _drawPerpendicular, false, settings);
        }

        /// <summary>
        /// Deserializes a given JSON object and sets the object properties of this object.
        /// </summary>
        /// <param name="jObject">Input <see cref="JObject" /></param>
        /// <param name="settings"><see cref="JsonDeserializationSettings" /></param>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            // An absent property leaves the previous array in place rather than clearing it.
            jObject.TrySetSimpleArrayMember(_json_property_edgeAffinity, ref _edgeAffinity);
            jObject.TrySetSimpleMember(_json_property_drawPerpendicular, ref _drawPerpendicular);
        }

        /// <summary>
        /// Deserialize to <see cref="T:CIMExteriorTick" /> via JSON string
        /// </summary>
        /// <param name="json"><see cref="T:CIMExteriorTick" /> in JSON string to deserialize</param>
        /// <returns><see cref="T:CIMExteriorTick" /> deserialized from input JSON string</returns>
        public static new CIMExteriorTick FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMExteriorTick>(json, settings);
        }

        /// <summary>
        /// Serialize this <see cref="T:CIMExteriorTick" /> to a JSON string
        /// </summary>
        /// <returns>JSON string to serialized <see cref="T:CIMExteriorTick" /></returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Clone to <see cref="T:CIMExteriorTick" /> from the current one
        /// </summary>
        /// <returns><see cref="T:CIMExteriorTick" /> cloned from current object</returns>
        public new CIMExteriorTick Clone() => ProJsonUtils.Clone<CIMExteriorTick>(this);

        /// <summary>
        /// Retrieves or sets the contents of this <see cref="T:ArcGIS.Core.CIM.CIMExteriorTick" /> to a binary stream
        /// </summary>
        /// <param name="reader">The binary representation of this object</param>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // Reads a length-prefixed array in the form WriteSimpleArray produces; it must stay
            // before the flag to match the write order.
            _edgeAffinity = BinaryUtil.ReadIntArray(reader);
            // Fallback of true for this flag although its field default is false; it only applies
            // when the helper cannot take a value from the stream.
            _drawPerpendicular = BinaryUtil.ReadVariantBool(reader,true);
        }

        /// <summary>
        /// Serializes contents of this <see cref="T:ArcGIS.Core.CIM.CIMExteriorTick"/> to a binary stream
        /// </summary>
        /// <param name="writer">BinaryWriter to write this object</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // Same positional layout rule: GUID, base fields with no second GUID, the edge array,
            // then the flag, matched exactly by Deserialize(BinaryReader).
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer,false);
            BinaryUtil.WriteSimpleArray(_edgeAffinity, writer);
            BinaryUtil.WriteVariantBool(_drawPerpendicular, writer);
        }

        /// <summary>
        /// Identifies this type in binary streams; it must stay fixed for stored data to load.
        /// </summary>
        internal static System.Guid CLSID { get; } = new System.Guid("99952513-09A1-4590-BFD5-64C9ADC8FD24");

        #endregion
    } // end of CIMExteriorTick
} // end of ArcGIS.Core.CIM
