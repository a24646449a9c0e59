/*
 * Holds the settings common to simulation layers and carries them through three serialized forms:
 * XML, JSON and a binary stream. Each read and write path first calls the CIMBaseLayer override
 * and then handles this class's own fields, so base data always comes before them. Property
 * setters store the value and raise a change notification, while every deserializer writes
 * straight into the backing fields. The binary pair depends on one fixed field order, whereas the
 * XML reader matches by element name and the JSON reader by key.
 */
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Defines the basic structure and behavior for simulation layers.
	/// </summary>
	public abstract class CIMSimulationLayer : CIMBaseLayer
	{
		#region Constant string names
		// If these constant string names are changed, the builder classes must be changed accordingly.
		private const string _xml_element_IsActive = "IsActive";
		/// <summary>
		/// Each XML constant is spelled the same as its property, so passing it to
		/// RaisePropertyChanged reports the property's own name to listeners; renaming a constant
		/// here changes that name as well as the serialized element name.
		/// </summary>
		private const string _xml_element_AreaOfInterest = "AreaOfInterest";
		private const string _xml_element_AreaOfInterestSymbol = "AreaOfInterestSymbol";
		private const string _xml_element_UseAutomaticCellResolution = "UseAutomaticCellResolution";
		private const string _xml_element_ManualCellResolution = "ManualCellResolution";
		private const string _xml_element_MaxAOIEdgeCellCount = "MaxAOIEdgeCellCount";
		private const string _xml_element_ElevationDownscalingFactor = "ElevationDownscalingFactor";
		private const string _xml_element_Duration = "Duration";
		private const string _xml_element_CurrentTime = "CurrentTime";
		private const string _xml_element_PlaybackSpeed = "PlaybackSpeed";
		private const string _xml_element_PlaybackStep = "PlaybackStep";
		private const string _xml_element_UseDefaultNumberOfCacheSlices = "UseDefaultNumberOfCacheSlices";
		private const string _xml_element_SecondsPerSimulationCacheSlice = "SecondsPerSimulationCacheSlice";
		private const string _xml_element_StartTime = "StartTime";
		/// <summary>
		/// The JSON keys are the camel-case forms of the XML names; a renamed key will not match
		/// data written under the old key.
		/// </summary>
		private const string _json_property_isActive = "isActive";
		private const string _json_property_areaOfInterest = "areaOfInterest";
		private const string _json_property_areaOfInterestSymbol = "areaOfInterestSymbol";
		private const string _json_property_useAutomaticCellResolution = "useAutomaticCellResolution";
		private const string _json_property_manualCellResolution = "manualCellResolution";
		private const string _json_property_maxAOIEdgeCellCount = "maxAOIEdgeCellCount";
		private const string _json_property_elevationDownscalingFactor = "elevationDownscalingFactor";
		private const string _json_property_duration = "duration";
		private const string _json_property_currentTime = "currentTime";
		private const string _json_property_playbackSpeed = "playbackSpeed";
		private const string _json_property_playbackStep = "playbackStep";
		private const string _json_property_useDefaultNumberOfCacheSlices = "useDefaultNumberOfCacheSlices";
		private const string _json_property_secondsPerSimulationCacheSlice = "secondsPerSimulationCacheSlice";
		private const string _json_property_startTime = "startTime";
		#endregion

		#region Member variables
		/// <summary>
		/// These initializers are the layer's defaults, and the same literals are passed again as
		/// the third argument of AddValueProperty in the JSON Serialize method; if one changes, the
		/// other must change with it.
		/// </summary>
		private bool _isActive = false;
		/// <summary>
		/// The area-of-interest polygon, its symbol and the start instant have no initializer, so
		/// they stay null until a setter or a deserializer assigns them.
		/// </summary>
		private ArcGIS.Core.Geometry.Polygon _areaOfInterest;
		private CIMPolygonSymbol _areaOfInterestSymbol;
		private bool _useAutomaticCellResolution = true;
		/// <summary>
		/// Manual resolution starts at 0 while automatic resolution starts true, so a fresh layer's
		/// default setup does not rely on this value.
		/// </summary>
		private double _manualCellResolution = 0d;
		/// <summary>
		/// Kept as an int and written with writer.Write(int), so the binary stream holds four bytes
		/// here; all the other numeric settings are doubles of eight bytes.
		/// </summary>
		private int _maxAOIEdgeCellCount = 4096;
		private double _elevationDownscalingFactor = 8d;
		private double _duration = 12d;
		private double _currentTime = 0d;
		private double _playbackSpeed = 10d;
		private double _playbackStep = 1d;
		private bool _useDefaultNumberOfCacheSlices = true;
		private double _secondsPerSimulationCacheSlice = 300d;
		/// <summary>
		/// TimeInstant is read as an external element in XML but as a CIM object in JSON and in the
		/// binary stream.
		/// </summary>
		private TimeInstant _startTime;
		#endregion

		#region Properties
		/// <summary>
		/// Set to True to include this layer in the running simulation
		/// </summary>
		public bool IsActive
		{
			get { return _isActive; }
			set
			{
				// The setter does not compare the old and new values, so assigning the same value
				// still raises a change notification.
				_isActive = value;
				RaisePropertyChanged(_xml_element_IsActive);
			}
		}
		/// <summary>
		/// Manually defined area over which to center the simulation
		/// </summary>
		public ArcGIS.Core.Geometry.Polygon AreaOfInterest
		{
			get { return _areaOfInterest; }
			set
			{
				_areaOfInterest = value;
				// Only the reference is stored; the polygon itself is not copied.
				RaisePropertyChanged(_xml_element_AreaOfInterest);
			}
		}
		/// <summary>
		/// The symbol used to render the AOI
		/// </summary>
		public CIMPolygonSymbol AreaOfInterestSymbol
		{
			get { return _areaOfInterestSymbol; }
			set
			{
				_areaOfInterestSymbol = value;
				RaisePropertyChanged(_xml_element_AreaOfInterestSymbol);
			}
		}
		/// <summary>
		/// Whether to automatically determine the resolution of the grid used in the simulation
		/// </summary>
		public bool UseAutomaticCellResolution
		{
			get { return _useAutomaticCellResolution; }
			set
			{
				_useAutomaticCellResolution = value;
				RaisePropertyChanged(_xml_element_UseAutomaticCellResolution);
			}
		}
		/// <summary>
		/// When UseAutomaticCellResolution is False, a manual input of the the resolution (in map units) of the grid used in the simulation - otherwise ignored
		/// </summary>
		public double ManualCellResolution
		{
			get { return _manualCellResolution; }
			set
			{
				_manualCellResolution = value;
				RaisePropertyChanged(_xml_element_ManualCellResolution);
			}
		}
		/// <summary>
		/// The maximum allowable number of grid cells in the simulation grid
		/// </summary>
		public int MaxAOIEdgeCellCount
		{
			get { return _maxAOIEdgeCellCount; }
			set
			{
				_maxAOIEdgeCellCount = value;
				RaisePropertyChanged(_xml_element_MaxAOIEdgeCellCount);
			}
		}
		/// <summary>
		/// Scalar reducing the input terrain resolution to improve simulation performance
		/// </summary>
		public double ElevationDownscalingFactor
		{
			get { return _elevationDownscalingFactor; }
			set
			{
				_elevationDownscalingFactor = value;
				RaisePropertyChanged(_xml_element_ElevationDownscalingFactor);
			}
		}
		/// <summary>
		/// The number of simulation seconds to run the simulation
		/// </summary>
		public double Duration
		{
			get { return _duration; }
			set
			{
				_duration = value;
				RaisePropertyChanged(_xml_element_Duration);
			}
		}
		/// <summary>
		/// The number of seconds into the simulation for the first frame to be displayed
		/// </summary>
		public double CurrentTime
		{
			get { return _currentTime; }
			set
			{
				_currentTime = value;
				RaisePropertyChanged(_xml_element_CurrentTime);
			}
		}
		/// <summary>
		/// The ratio of simulation seconds to wall clock seconds. The ratio 10 indicates 1 simulation second should equal 0.1 wall clock seconds.
		/// </summary>
		public double PlaybackSpeed
		{
			get { return _playbackSpeed; }
			set
			{
				_playbackSpeed = value;
				RaisePropertyChanged(_xml_element_PlaybackSpeed);
			}
		}
		/// <summary>
		/// The time increment at which frames are cached in seconds
		/// </summary>
		public double PlaybackStep
		{
			get { return _playbackStep; }
			set
			{
				_playbackStep = value;
				RaisePropertyChanged(_xml_element_PlaybackStep);
			}
		}
		/// <summary>
		/// Whether to automatically determine the number of simulation cache slices based on the system's hardware. Defaults to True
		/// </summary>
		public bool UseDefaultNumberOfCacheSlices
		{
			get { return _useDefaultNumberOfCacheSlices; }
			set
			{
				_useDefaultNumberOfCacheSlices = value;
				RaisePropertyChanged(_xml_element_UseDefaultNumberOfCacheSlices);
			}
		}
		/// <summary>
		/// Duration in seconds between two successively integrated time steps
		/// </summary>
		public double SecondsPerSimulationCacheSlice
		{
			get { return _secondsPerSimulationCacheSlice; }
			set
			{
				_secondsPerSimulationCacheSlice = value;
				RaisePropertyChanged(_xml_element_SecondsPerSimulationCacheSlice);
			}
		}
		/// <summary>
		/// TimeInstant when simulation started
		/// </summary>
		public TimeInstant StartTime
		{
			get { return _startTime; }
			set
			{
				_startTime = value;
				RaisePropertyChanged(_xml_element_StartTime);
			}
		}
		#endregion

		#region XML serialization and deserialization
		/// <summary>
		/// Reads the XML element.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <returns></returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// base element handling
			if (base.ReadXmlElement(reader))
				return true;

			// Names are tested one after another and the first match reads the element and returns
			// true. The base reader runs first, so an element name the base class already handles
			// would be taken there and never reach these branches.
			if (reader.Name == _xml_element_IsActive)
			{
				_isActive = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_AreaOfInterest)
			{
				_areaOfInterest = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Polygon>();
				return true;
			}
			if (reader.Name == _xml_element_AreaOfInterestSymbol)
			{
				_areaOfInterestSymbol = reader.ReadCIMElement<CIMPolygonSymbol>();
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
				// The element text is parsed as int; a fractional value such as 4096.5 is not
				// accepted as an int.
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
				// StartTime is the only field read with ReadExternalElement; the polygon uses
				// ReadGeometryElement and the symbol uses ReadCIMElement.
				_startTime = reader.ReadExternalElement<TimeInstant>();
				return true;
			}
			// Returning false lets the caller know that this element name belongs to none of this
			// class's fields.
			return false;
		}

		/// <summary>
		/// Writes the XML elements.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// base element save
			base.WriteXmlElements(writer);

			// Elements are written after the base elements and in declaration order;
			// ReadXmlElement matches by name, so it does not need this order, but keeping it makes
			// the output predictable.
			writer.WriteElement(_xml_element_IsActive, _isActive);
			writer.WriteGeometryElement(_xml_element_AreaOfInterest, _areaOfInterest);
			// The symbol and the start time go through the same WriteElement call as the plain
			// values, even though they are objects and may be null.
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
		#endregion

		#region JSON serialization and deserialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// base element save
			base.Serialize(jObject, settings);

			// The third argument repeats the field initializer (false, true, 0, 4096, 8, 12, 0,
			// 10, 1, true, 300) so that the helper can tell whether the current value differs from
			// the default.
			jObject.AddValueProperty(_json_property_isActive, _isActive, false, settings);
			// The polygon goes through the external-object helper, while the symbol and the start
			// time go through the CIM-object helpers, matching how each is read back in
			// Deserialize.
			jObject.AddExternalObjectProperty(_json_property_areaOfInterest, _areaOfInterest, settings);
			jObject.AddCIMObjectProperty(_json_property_areaOfInterestSymbol, _areaOfInterestSymbol, settings);
			jObject.AddValueProperty(_json_property_useAutomaticCellResolution, _useAutomaticCellResolution, true, settings);
			jObject.AddValueProperty(_json_property_manualCellResolution, _manualCellResolution, 0d, settings);
			jObject.AddValueProperty(_json_property_maxAOIEdgeCellCount, _maxAOIEdgeCellCount, 4096, settings);
			jObject.AddValueProperty(_json_property_elevationDownscalingFactor, _elevationDownscalingFactor, 8d, settings);
			jObject.AddValueProperty(_json_property_duration, _duration, 12d, settings);
			jObject.AddValueProperty(_json_property_currentTime, _currentTime, 0d, settings);
			jObject.AddValueProperty(_json_property_playbackSpeed, _playbackSpeed, 10d, settings);
			jObject.AddValueProperty(_json_property_playbackStep, _playbackStep, 1d, settings);
			jObject.AddValueProperty(_json_property_useDefaultNumberOfCacheSlices, _useDefaultNumberOfCacheSlices, true, settings);
			jObject.AddValueProperty(_json_property_secondsPerSimulationCacheSlice, _secondsPerSimulationCacheSlice, 300d, settings);
			jObject.AddCIMObjectProperty(_json_property_startTime, _startTime, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// base element save
			base.Deserialize(jObject, settings);

			// Each field is passed by ref, so the helper assigns the backing field directly and no
			// setter runs; loading JSON therefore raises no property-changed notifications.
			jObject.TrySetSimpleMember(_json_property_isActive, ref _isActive);
			jObject.TrySetExternalObjectMember(_json_property_areaOfInterest, ref _areaOfInterest);
			// Both CIM-object readers receive the deserialization settings, but the simple and
			// external readers do not.
			jObject.TrySetCIMObjectMember(_json_property_areaOfInterestSymbol, ref _areaOfInterestSymbol, settings);
			jObject.TrySetSimpleMember(_json_property_useAutomaticCellResolution, ref _useAutomaticCellResolution);
			jObject.TrySetSimpleMember(_json_property_manualCellResolution, ref _manualCellResolution);
			jObject.TrySetSimpleMember(_json_property_maxAOIEdgeCellCount, ref _maxAOIEdgeCellCount);
			jObject.TrySetSimpleMember(_json_property_elevationDownscalingFactor, ref _elevationDownscalingFactor);
			jObject.TrySetSimpleMember(_json_property_duration, ref _duration);
			jObject.TrySetSimpleMember(_json_property_currentTime, ref _currentTime);
			jObject.TrySetSimpleMember(_json_property_playbackSpeed, ref _playbackSpeed);
			jObject.TrySetSimpleMember(_json_property_playbackStep, ref _playbackStep);
			jObject.TrySetSimpleMember(_json_property_useDefaultNumberOfCacheSlices, ref _useDefaultNumberOfCacheSlices);
			jObject.TrySetSimpleMember(_json_property_secondsPerSimulationCacheSlice, ref _secondsPerSimulationCacheSlice);
			jObject.TrySetCIMObjectMember(_json_property_startTime, ref _startTime, settings);
		}

		#endregion

		#region Binary serialization and deserilization

		/// <summary>
		/// Unlike XML and JSON, the binary stream holds no names: fields are read strictly in the
		/// order Serialize writes them, so adding, removing or reordering a field on one side
		/// shifts every later read and corrupts the values.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// base element read
			base.Deserialize(reader);

			// Three booleans use the variant encoding on both sides, at the first, fourth and
			// twelfth positions after the base data.
			_isActive = reader.ReadVariantBool(true);
			BinaryUtil.ReadGeometry(ref _areaOfInterest, reader);
			// The as cast yields null instead of throwing when the stored object is not a
			// CIMPolygonSymbol, so a mismatched stream silently leaves the symbol empty.
			_areaOfInterestSymbol = reader.ReadCIMObject() as CIMPolygonSymbol;
			_useAutomaticCellResolution = reader.ReadVariantBool(true);
			_manualCellResolution = reader.ReadDouble();
			// Reads four bytes to match writer.Write on the int field; the doubles around it each
			// read eight bytes.
			_maxAOIEdgeCellCount = reader.ReadInt32();
			_elevationDownscalingFactor = reader.ReadDouble();
			_duration = reader.ReadDouble();
			_currentTime = reader.ReadDouble();
			_playbackSpeed = reader.ReadDouble();
			_playbackStep = reader.ReadDouble();
			_useDefaultNumberOfCacheSlices = reader.ReadVariantBool(true);
			_secondsPerSimulationCacheSlice = reader.ReadDouble();
			// Like the symbol, the start time falls back to null through the as cast if the stored
			// object has another type.
			_startTime = reader.ReadCIMObject() as TimeInstant;
		}

		/// <summary>
		/// The writeCLSID flag is not consulted and no class identifier is written here. The base
		/// call passes false so that no base identifier enters the stream either, leaving the
		/// concrete layer's own Serialize to write any identifier before this data.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// base element save
			base.Serialize(writer, false);

			// The write sequence mirrors Deserialize field for field: bool, geometry, symbol,
			// bool, five doubles with one int in second place, bool, double, then the start time.
			BinaryUtil.WriteVariantBool(_isActive, writer);
			BinaryUtil.WriteGeometry(_areaOfInterest, writer);
			BinaryUtil.WriteCIMObject(_areaOfInterestSymbol, writer);
			BinaryUtil.WriteVariantBool(_useAutomaticCellResolution, writer);
			writer.Write(_manualCellResolution);
			// This overload of Write is chosen by the field's int type; changing the field to long
			// or double would change the byte count and break the matching ReadInt32.
			writer.Write(_maxAOIEdgeCellCount);
			writer.Write(_elevationDownscalingFactor);
			writer.Write(_duration);
			writer.Write(_currentTime);
			writer.Write(_playbackSpeed);
			writer.Write(_playbackStep);
			BinaryUtil.WriteVariantBool(_useDefaultNumberOfCacheSlices, writer);
			writer.Write(_secondsPerSimulationCacheSlice);
			// The start time is written last, so it is the final value the reader consumes for
			// this class.
			BinaryUtil.WriteCIMObject(_startTime, writer);
		}

		#endregion
	}
}
