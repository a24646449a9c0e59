/*
 * Holds the settings shared by simulation layers, on top of the base layer's own: an active flag,
 * an area-of-interest polygon and its symbol, cell-resolution controls, timing and playback
 * values, and cache-slice settings. These settings are carried through three formats: XML, JSON
 * and a binary stream. Each format has a read method and a write method. Each one first calls the
 * base class and then handles the fields declared here, so base content is always processed before
 * this class's fields. The public properties raise change notifications, while all three readers
 * assign the backing fields directly. XML and JSON each use their own table of names; the binary
 * form uses no names and depends only on the order of the fields.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;

namespace ArcGIS.Core.Internal.CIM
{
    /// <summary>
    /// Abstract, so only derived layer types are created; they inherit every field below along with
    /// its serialization, which follows the pattern of calling the base class first.
    /// </summary>
    public abstract class CIMSimulationLayer : ArcGIS.Core.CIM.CIMBaseLayer
    {
        /// <summary>
        /// Each setter stores the value and then raises a change notification keyed by the XML
        /// element name. There is no equality check, so assigning the current value still notifies,
        /// and no property here validates its range.
        /// </summary>
        public bool IsActive { get => _isActive; set { _isActive = value; RaisePropertyChanged(_xml_element_IsActive); } }
        public ArcGIS.Core.Geometry.Polygon AreaOfInterest { get => _areaOfInterest; set { _areaOfInterest = value; RaisePropertyChanged(_xml_element_AreaOfInterest); } }
        public ArcGIS.Core.CIM.CIMPolygonSymbol AreaOfInterestSymbol { get => _areaOfInterestSymbol; set { _areaOfInterestSymbol = value; RaisePropertyChanged(_xml_element_AreaOfInterestSymbol); } }
        public bool UseAutomaticCellResolution { get => _useAutomaticCellResolution; set { _useAutomaticCellResolution = value; RaisePropertyChanged(_xml_element_UseAutomaticCellResolution); } }
        public double ManualCellResolution { get => _manualCellResolution; set { _manualCellResolution = value; RaisePropertyChanged(_xml_element_ManualCellResolution); } }
        public int MaxAOIEdgeCellCount { get => _maxAOIEdgeCellCount; set { _maxAOIEdgeCellCount = value; RaisePropertyChanged(_xml_element_MaxAOIEdgeCellCount); } }
        public double ElevationDownscalingFactor { get => _elevationDownscalingFactor; set { _elevationDownscalingFactor = value; RaisePropertyChanged(_xml_element_ElevationDownscalingFactor); } }
        public double Duration { get => _duration; set { _duration = value; RaisePropertyChanged(_xml_element_Duration); } }
        public double CurrentTime { get => _currentTime; set { _currentTime = value; RaisePropertyChanged(_xml_element_CurrentTime); } }
        public double PlaybackSpeed { get => _playbackSpeed; set { _playbackSpeed = value; RaisePropertyChanged(_xml_element_PlaybackSpeed); } }
        public double PlaybackStep { get => _playbackStep; set { _playbackStep = value; RaisePropertyChanged(_xml_element_PlaybackStep); } }
        public bool UseDefaultNumberOfCacheSlices { get => _useDefaultNumberOfCacheSlices; set { _useDefaultNumberOfCacheSlices = value; RaisePropertyChanged(_xml_element_UseDefaultNumberOfCacheSlices); } }
        public double SecondsPerSimulationCacheSlice { get => _secondsPerSimulationCacheSlice; set { _secondsPerSimulationCacheSlice = value; RaisePropertyChanged(_xml_element_SecondsPerSimulationCacheSlice); } }
        public ArcGIS.Core.CIM.TimeInstant StartTime { get => _startTime; set { _startTime = value; RaisePropertyChanged(_xml_element_StartTime); } }

        /// <summary>
        /// Called with the reader on one element. The base class gets the first chance at it; then
        /// the element name is compared against this class's names and the value is read straight
        /// into the backing field. Returning false tells the caller the element isn't known at this
        /// level. Because fields are set directly, loading from XML raises no property-change
        /// notifications.
        /// </summary>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Base elements are matched first, so if a base element shared a name with one here,
            // the base would take it.
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_IsActive)
            {
                _isActive = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_AreaOfInterest)
            {
                // The polygon uses the geometry-specific read helper rather than ReadCIMElement,
                // pairing with WriteGeometryElement on output.
                _areaOfInterest = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Polygon>();
                return true;
            }
            if (reader.Name == _xml_element_AreaOfInterestSymbol)
            {
                _areaOfInterestSymbol = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMPolygonSymbol>();
                return true;
            }
            if (reader.Name == _xml_element_UseAutomaticCellResolution)
            {
                _useAutomaticCellResolution = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_ManualCellResolution)
            {
                _manualCellResolution = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_MaxAOIEdgeCellCount)
            {
                _maxAOIEdgeCellCount = reader.ReadBasicElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_ElevationDownscalingFactor)
            {
                _elevationDownscalingFactor = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_Duration)
            {
                _duration = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_CurrentTime)
            {
                _currentTime = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_PlaybackSpeed)
            {
                _playbackSpeed = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_PlaybackStep)
            {
                _playbackStep = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_UseDefaultNumberOfCacheSlices)
            {
                _useDefaultNumberOfCacheSlices = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_SecondsPerSimulationCacheSlice)
            {
                _secondsPerSimulationCacheSlice = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_StartTime)
            {
                _startTime = reader.ReadExternalElement<ArcGIS.Core.CIM.TimeInstant>();
                return true;
            }
            // Unrecognized names fall through to false without any read call, so nothing is
            // consumed from the reader in that case.
            return false;
        }

        /// <summary>
        /// Writes the base elements, then one element per field. ReadXmlElement matches by name
        /// rather than position, so the element order here is not what lets XML load correctly.
        /// What matters is that these names equal the ones the reader compares against, and both
        /// sides use the same constants to guarantee that.
        /// </summary>
        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_IsActive, _isActive);
            writer.WriteGeometryElement(_xml_element_AreaOfInterest, _areaOfInterest);
            writer.WriteElement(_xml_element_AreaOfInterestSymbol, _areaOfInterestSymbol);
            writer.WriteElement(_xml_element_UseAutomaticCellResolution, _useAutomaticCellResolution);
            writer.WriteElement(_xml_element_ManualCellResolution, _manualCellResolution);
            writer.WriteElement(_xml_element_MaxAOIEdgeCellCount, _maxAOIEdgeCellCount);
            writer.WriteElement(_xml_element_ElevationDownscalingFactor, _elevationDownscalingFactor);
            writer.WriteElement(_xml_element_Duration, _duration);
            writer.WriteElement(_xml_element_CurrentTime, _currentTime);
            writer.WriteElement(_xml_element_PlaybackSpeed, _playbackSpeed);
            writer.WriteElement(_xml_element_PlaybackStep, _playbackStep);
            writer.WriteElement(_xml_element_UseDefaultNumberOfCacheSlices, _useDefaultNumberOfCacheSlices);
            writer.WriteElement(_xml_element_SecondsPerSimulationCacheSlice, _secondsPerSimulationCacheSlice);
            writer.WriteElement(_xml_element_StartTime, _startTime);
        }

        /// <summary>
        /// These strings serve as the XML element names and also as the property names sent with
        /// change notifications. Renaming one alters both the stored XML and what listeners
        /// receive.
        /// </summary>
        const string _xml_element_IsActive = "IsActive";
        const string _xml_element_AreaOfInterest = "AreaOfInterest";
        const string _xml_element_AreaOfInterestSymbol = "AreaOfInterestSymbol";
        const string _xml_element_UseAutomaticCellResolution = "UseAutomaticCellResolution";
        const string _xml_element_ManualCellResolution = "ManualCellResolution";
        const string _xml_element_MaxAOIEdgeCellCount = "MaxAOIEdgeCellCount";
        const string _xml_element_ElevationDownscalingFactor = "ElevationDownscalingFactor";
        const string _xml_element_Duration = "Duration";
        const string _xml_element_CurrentTime = "CurrentTime";
        const string _xml_element_PlaybackSpeed = "PlaybackSpeed";
        const string _xml_element_PlaybackStep = "PlaybackStep";
        const string _xml_element_UseDefaultNumberOfCacheSlices = "UseDefaultNumberOfCacheSlices";
        const string _xml_element_SecondsPerSimulationCacheSlice = "SecondsPerSimulationCacheSlice";
        const string _xml_element_StartTime = "StartTime";

        /// <summary>
        /// Initial values are what a new instance holds before any read. For example,
        /// _maxAOIEdgeCellCount starts at 4096 and _secondsPerSimulationCacheSlice at 300. An XML
        /// read leaves a field at its current value when its element is absent, since
        /// ReadXmlElement only assigns fields whose element appears.
        /// </summary>
        bool _isActive;
        ArcGIS.Core.Geometry.Polygon _areaOfInterest;
        ArcGIS.Core.CIM.CIMPolygonSymbol _areaOfInterestSymbol;
        bool _useAutomaticCellResolution = true;
        double _manualCellResolution;
        int _maxAOIEdgeCellCount = 4096;
        double _elevationDownscalingFactor = 8.0;
        double _duration = 12.0;
        double _currentTime;
        double _playbackSpeed = 10.0;
        double _playbackStep = 1.0;
        bool _useDefaultNumberOfCacheSlices = true;
        double _secondsPerSimulationCacheSlice = 300.0;
        ArcGIS.Core.CIM.TimeInstant _startTime;
        /// <summary>
        /// Adds the base properties, then one camelCase property per field. Each value property is
        /// passed a literal equal to that field's initializer (false, true, 0.0, 4096, 8.0, 12.0,
        /// 0.0, 10.0, 1.0, true, 300.0), so changing a field default without changing its literal
        /// here would make the two disagree. The polygon goes through the external-object helper;
        /// the symbol and start time go through the CIM-object helper.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddValueProperty(_json_property_isActive, _isActive, false, settings);
            jObject.AddExternalObjectProperty(_json_property_areaOfInterest, _areaOfInterest, settings);
            jObject.AddCIMObjectProperty(_json_property_areaOfInterestSymbol, _areaOfInterestSymbol, settings);
            jObject.AddValueProperty(_json_property_useAutomaticCellResolution, _useAutomaticCellResolution, true, settings);
            jObject.AddValueProperty(_json_property_manualCellResolution, _manualCellResolution, 0.0, settings);
            jObject.AddValueProperty(_json_property_maxAOIEdgeCellCount, _maxAOIEdgeCellCount, 4096, settings);
            jObject.AddValueProperty(_json_property_elevationDownscalingFactor, _elevationDownscalingFactor, 8.0, settings);
            jObject.AddValueProperty(_json_property_duration, _duration, 12.0, settings);
            jObject.AddValueProperty(_json_property_currentTime, _currentTime, 0.0, settings);
            jObject.AddValueProperty(_json_property_playbackSpeed, _playbackSpeed, 10.0, settings);
            jObject.AddValueProperty(_json_property_playbackStep, _playbackStep, 1.0, settings);
            jObject.AddValueProperty(_json_property_useDefaultNumberOfCacheSlices, _useDefaultNumberOfCacheSlices, true, settings);
            jObject.AddValueProperty(_json_property_secondsPerSimulationCacheSlice, _secondsPerSimulationCacheSlice, 300.0, settings);
            jObject.AddCIMObjectProperty(_json_property_startTime, _startTime, settings);
        }

        /// <summary>
        /// Each helper receives the field by ref so it can assign in place. The helper kind per
        /// field mirrors Serialize: external object for the polygon, CIM object for the symbol and
        /// start time. Only the CIM-object helpers are given the settings.
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember<bool>(_json_property_isActive, ref _isActive);
            jObject.TrySetExternalObjectMember<ArcGIS.Core.Geometry.Polygon>(_json_property_areaOfInterest, ref _areaOfInterest);
            jObject.TrySetCIMObjectMember<ArcGIS.Core.CIM.CIMPolygonSymbol>(_json_property_areaOfInterestSymbol, ref _areaOfInterestSymbol, settings);
            jObject.TrySetSimpleMember<bool>(_json_property_useAutomaticCellResolution, ref _useAutomaticCellResolution);
            jObject.TrySetSimpleMember<double>(_json_property_manualCellResolution, ref _manualCellResolution);
            jObject.TrySetSimpleMember<int>(_json_property_maxAOIEdgeCellCount, ref _maxAOIEdgeCellCount);
            jObject.TrySetSimpleMember<double>(_json_property_elevationDownscalingFactor, ref _elevationDownscalingFactor);
            jObject.TrySetSimpleMember<double>(_json_property_duration, ref _duration);
            jObject.TrySetSimpleMember<double>(_json_property_currentTime, ref _currentTime);
            jObject.TrySetSimpleMember<double>(_json_property_playbackSpeed, ref _playbackSpeed);
            jObject.TrySetSimpleMember<double>(_json_property_playbackStep, ref _playbackStep);
            jObject.TrySetSimpleMember<bool>(_json_property_useDefaultNumberOfCacheSlices, ref _useDefaultNumberOfCacheSlices);
            jObject.TrySetSimpleMember<double>(_json_property_secondsPerSimulationCacheSlice, ref _secondsPerSimulationCacheSlice);
            jObject.TrySetCIMObjectMember<ArcGIS.Core.CIM.TimeInstant>(_json_property_startTime, ref _startTime, settings);
        }

        const string _json_property_isActive = "isActive";
        const string _json_property_areaOfInterest = "areaOfInterest";
        const string _json_property_areaOfInterestSymbol = "areaOfInterestSymbol";
        const string _json_property_useAutomaticCellResolution = "useAutomaticCellResolution";
        const string _json_property_manualCellResolution = "manualCellResolution";
        const string _json_property_maxAOIEdgeCellCount = "maxAOIEdgeCellCount";
        const string _json_property_elevationDownscalingFactor = "elevationDownscalingFactor";
        const string _json_property_duration = "duration";
        const string _json_property_currentTime = "currentTime";
        const string _json_property_playbackSpeed = "playbackSpeed";
        const string _json_property_playbackStep = "playbackStep";
        const string _json_property_useDefaultNumberOfCacheSlices = "useDefaultNumberOfCacheSlices";
        const string _json_property_secondsPerSimulationCacheSlice = "secondsPerSimulationCacheSlice";
        const string _json_property_startTime = "startTime";

        /// <summary>
        /// Reads values by position with no names or markers, so the sequence must match
        /// Serialize(BinaryWriter) exactly. That sequence is: bool, geometry, CIM object, bool,
        /// double, int, five doubles, bool, double, CIM object. Adding, removing or reordering a
        /// field on one side only would shift every later read onto the wrong bytes.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            _isActive = BinaryUtil.ReadVariantBool(reader, true);
            BinaryUtil.ReadGeometry(ref _areaOfInterest, reader);
            // The as cast yields null rather than throwing when the object read is not a
            // CIMPolygonSymbol.
            _areaOfInterestSymbol = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMPolygonSymbol;
            _useAutomaticCellResolution = BinaryUtil.ReadVariantBool(reader, true);
            _manualCellResolution = reader.ReadDouble();
            // ReadInt32 consumes four bytes, matching BinaryWriter.Write(int) on the write side;
            // each ReadDouble consumes eight.
            _maxAOIEdgeCellCount = reader.ReadInt32();
            _elevationDownscalingFactor = reader.ReadDouble();
            _duration = reader.ReadDouble();
            _currentTime = reader.ReadDouble();
            _playbackSpeed = reader.ReadDouble();
            _playbackStep = reader.ReadDouble();
            _useDefaultNumberOfCacheSlices = BinaryUtil.ReadVariantBool(reader, true);
            _secondsPerSimulationCacheSlice = reader.ReadDouble();
            _startTime = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.TimeInstant;
        }

        /// <summary>
        /// Mirror of Deserialize(BinaryReader). Base content is written first, then each field in
        /// the same order and with the same primitive widths the reader expects.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            base.Serialize(writer, false);
            BinaryUtil.WriteVariantBool(_isActive, writer);
            BinaryUtil.WriteGeometry(_areaOfInterest, writer);
            BinaryUtil.WriteCIMObject(_areaOfInterestSymbol, writer);
            BinaryUtil.WriteVariantBool(_useAutomaticCellResolution, writer);
            writer.Write(_manualCellResolution);
            // _maxAOIEdgeCellCount is an int, so this overload writes four bytes. Changing the
            // field's type would change that width, and streams written before the change would no
            // longer line up with ReadInt32.
            writer.Write(_maxAOIEdgeCellCount);
            writer.Write(_elevationDownscalingFactor);
            writer.Write(_duration);
            writer.Write(_currentTime);
            writer.Write(_playbackSpeed);
            writer.Write(_playbackStep);
            BinaryUtil.WriteVariantBool(_useDefaultNumberOfCacheSlices, writer);
            writer.Write(_secondsPerSimulationCacheSlice);
            BinaryUtil.WriteCIMObject(_startTime, writer);
        }
    }
}
