/*
 * Defines two serializable objects for a view animation. The first is a keyframe holding a track
 * time, a camera, range, time and weather objects, and arrays of layer, surface and analysis
 * entries. The second is a track that owns an array of those keyframes along with screen graphics,
 * a reference resolution, an export type and four frame-timing doubles. Each class encodes the
 * same private fields three ways: XML, JSON through a JObject, and a binary stream; each encoding
 * handles the base class's members first and then its own fields in one fixed order. Property
 * setters store the value and raise a change notification named by the XML element constant, while
 * all three readers assign the fields directly, so loading raises no notifications.
 */
using System.IO;
using System.Xml; 
using System; 
using Newtonsoft.Json; 
using Newtonsoft.Json.Converters; 
using Newtonsoft.Json.Linq; 
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM; 
using ArcGIS.Shared.Internal.CIM; 
 
namespace ArcGIS.Core.CIM 
{ 	public  class CIMViewKeyframe : CIMObject 
	{ 
		#region Serialization Names 
		/// <summary>
		/// The XML element names double as the names passed to RaisePropertyChanged, so renaming
		/// one changes both the XML tag and the notification name.
		/// </summary>
		private const string _xml_element_TrackTime = "TrackTime"; 
		private const string _xml_element_Camera = "Camera"; 
		private const string _xml_element_Layers = "Layers"; 
		private const string _xml_element_Range = "Range"; 
		private const string _xml_element_Time = "Time"; 
		private const string _xml_element_Surfaces = "Surfaces"; 
		private const string _xml_element_ExploratoryAnalysis = "ExploratoryAnalysis"; 
		private const string _xml_element_Weather = "Weather"; 
		/// <summary>
		/// JSON names are a separate set of constants from the XML names, so a change to one set
		/// leaves the other encoding unchanged.
		/// </summary>
		private const string _json_property_trackTime = "trackTime"; 
		private const string _json_property_camera = "camera"; 
		private const string _json_property_layers = "layers"; 
		private const string _json_property_range = "range"; 
		private const string _json_property_time = "time"; 
		private const string _json_property_surfaces = "surfaces"; 
		private const string _json_property_exploratoryAnalysis = "exploratoryAnalysis"; 
		private const string _json_property_weather = "weather"; 
		#endregion 
		#region Common Member Variables 
		/// <summary>
		/// Track time has no initializer, so it starts at 0.0, the same value Serialize(JObject)
		/// passes as its default.
		/// </summary>
		private double _trackTime; 
		public double TrackTime 
		{ 
			get { return _trackTime; } 
			// The setter raises the notification on every assignment, including one that stores
			// the value already held.
			set { _trackTime = value; RaisePropertyChanged(_xml_element_TrackTime); } 
		} 
		private CIMKeyframeCamera _camera; 
		public CIMKeyframeCamera Camera 
		{ 
			get { return _camera; } 
			set { _camera = value; RaisePropertyChanged(_xml_element_Camera); } 
		} 
		/// <summary>
		/// The getter returns the stored array itself, so editing its elements changes this
		/// keyframe without raising any notification.
		/// </summary>
		private CIMKeyframeLayer[] _layers; 
		public CIMKeyframeLayer[] Layers 
		{ 
			get { return _layers; } 
			set { _layers = value; RaisePropertyChanged(_xml_element_Layers); } 
		} 
		private CIMKeyframeRange _range; 
		public CIMKeyframeRange Range 
		{ 
			get { return _range; } 
			set { _range = value; RaisePropertyChanged(_xml_element_Range); } 
		} 
		private CIMKeyframeTime _time; 
		public CIMKeyframeTime Time 
		{ 
			get { return _time; } 
			set { _time = value; RaisePropertyChanged(_xml_element_Time); } 
		} 
		private CIMKeyframeSurface[] _surfaces; 
		public CIMKeyframeSurface[] Surfaces 
		{ 
			get { return _surfaces; } 
			set { _surfaces = value; RaisePropertyChanged(_xml_element_Surfaces); } 
		} 
		private CIMKeyframeAnalysis[] _exploratoryAnalysis; 
		public CIMKeyframeAnalysis[] ExploratoryAnalysis 
		{ 
			get { return _exploratoryAnalysis; } 
			set { _exploratoryAnalysis = value; RaisePropertyChanged(_xml_element_ExploratoryAnalysis); } 
		} 
		private CIMWeatherEffect _weather; 
		public CIMWeatherEffect Weather 
		{ 
			get { return _weather; } 
			set { _weather = value; RaisePropertyChanged(_xml_element_Weather); } 
		} 
		#endregion 
 
		#region Xml Serialization 
		/// <summary>
		/// Called per child element. The base class gets the first chance to claim it, and only
		/// when the base declines are this class's names compared. Each match reads into the field
		/// rather than the property, so no notification fires during a load. Returning false means
		/// neither level recognized the element.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader) 
		{ 
			if (base.ReadXmlElement(reader)) 
				return true; 
 
			// C# string equality is ordinal and case-sensitive, so an element spelled trackTime
			// matches no branch and falls through to false.
			if (reader.Name == _xml_element_TrackTime) 
			{ 
				_trackTime = reader.ReadBasicElement<double>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_Camera) 
			{ 
				_camera = reader.ReadCIMElement<CIMKeyframeCamera>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_Layers) 
			{ 
				_layers = reader.ReadCIMArrayElement<CIMKeyframeLayer>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_Range) 
			{ 
				_range = reader.ReadCIMElement<CIMKeyframeRange>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_Time) 
			{ 
				_time = reader.ReadCIMElement<CIMKeyframeTime>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_Surfaces) 
			{ 
				_surfaces = reader.ReadCIMArrayElement<CIMKeyframeSurface>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_ExploratoryAnalysis) 
			{ 
				_exploratoryAnalysis = reader.ReadCIMArrayElement<CIMKeyframeAnalysis>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_Weather) 
			{ 
				_weather = reader.ReadCIMElement<CIMWeatherEffect>(); 
				return true; 
			} 
			return false; 
		} 
 
		/// <summary>
		/// Writes the base elements first, then this class's eight elements. The reader matches by
		/// name, so this order shapes the output document but not whether it can be read back.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer) 
		{ 
			base.WriteXmlElements(writer); 
 
			writer.WriteElement<double>(_xml_element_TrackTime, _trackTime, false); 
			writer.WriteElement<CIMKeyframeCamera>(_xml_element_Camera, _camera, false); 
			writer.WriteArrayElement<CIMKeyframeLayer>(_xml_element_Layers, _layers, false); 
			writer.WriteElement<CIMKeyframeRange>(_xml_element_Range, _range, false); 
			writer.WriteElement<CIMKeyframeTime>(_xml_element_Time, _time, false); 
			writer.WriteArrayElement<CIMKeyframeSurface>(_xml_element_Surfaces, _surfaces, false); 
			writer.WriteArrayElement<CIMKeyframeAnalysis>(_xml_element_ExploratoryAnalysis, _exploratoryAnalysis, false); 
			writer.WriteElement<CIMWeatherEffect>(_xml_element_Weather, _weather, false); 
		} 
		#endregion 
 
		#region JSON Serialization & Deserialization 
		/// <summary>
		/// Adds the base properties to the same JObject, then one property per field. Objects and
		/// arrays go through the CIM helpers, and the lone scalar goes through AddValueProperty
		/// with a default of 0.0 that equals the field's starting value.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings) 
		{ 
			base.Serialize(jObject, settings); 
 
			jObject.AddValueProperty(_json_property_trackTime, _trackTime, new double?(0.0), settings); //double 
			jObject.AddCIMObjectProperty(_json_property_camera, _camera, settings); // CIMKeyframeCamera 
			jObject.AddCIMObjectArrayProperty(_json_property_layers, _layers, settings); // CIMKeyframeLayer[] 
			jObject.AddCIMObjectProperty(_json_property_range, _range, settings); // CIMKeyframeRange 
			jObject.AddCIMObjectProperty(_json_property_time, _time, settings); // CIMKeyframeTime 
			jObject.AddCIMObjectArrayProperty(_json_property_surfaces, _surfaces, settings); // CIMKeyframeSurface[] 
			jObject.AddCIMObjectArrayProperty(_json_property_exploratoryAnalysis, _exploratoryAnalysis, settings); // CIMKeyframeAnalysis[] 
			jObject.AddCIMObjectProperty(_json_property_weather, _weather, settings); // CIMWeatherEffect 
		} 
 
		/// <summary>
		/// Mirror of Serialize(JObject). Each call takes the field by ref, so values are stored
		/// without going through the property setters.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) 
		{ 
			base.Deserialize(jObject, settings); 
 
			jObject.TrySetSimpleMember<double>(_json_property_trackTime, ref _trackTime); 
			jObject.TrySetCIMObjectMember<CIMKeyframeCamera>(_json_property_camera, ref _camera, settings); 
			jObject.TrySetCIMObjectArrayMember<CIMKeyframeLayer>(_json_property_layers, ref _layers, settings); 
			jObject.TrySetCIMObjectMember<CIMKeyframeRange>(_json_property_range, ref _range, settings); 
			jObject.TrySetCIMObjectMember<CIMKeyframeTime>(_json_property_time, ref _time, settings); 
			jObject.TrySetCIMObjectArrayMember<CIMKeyframeSurface>(_json_property_surfaces, ref _surfaces, settings); 
			jObject.TrySetCIMObjectArrayMember<CIMKeyframeAnalysis>(_json_property_exploratoryAnalysis, ref _exploratoryAnalysis, settings); 
			jObject.TrySetCIMObjectMember<CIMWeatherEffect>(_json_property_weather, ref _weather, settings); 
		} 
 
		/// <summary>
		/// Builds a new keyframe from a JSON string through JsonUtils; settings may be left null.
		/// </summary>
		public static CIMViewKeyframe FromJson(string json, JsonDeserializationSettings settings = null) 
		{ 
			return JsonUtils.FromJson<CIMViewKeyframe>(json, settings); 
		} 
		public override string ToJson(JsonSerializationSettings settings = null) 
		{ 
			return JsonUtils.ToJson(this, settings); 
		} 
		/// <summary>
		/// The copy is produced by ProJsonUtils.Clone typed to CIMViewKeyframe; this class copies
		/// no field itself.
		/// </summary>
		public CIMViewKeyframe Clone() 
		{ 
			return ProJsonUtils.Clone<CIMViewKeyframe>(this); 
		} 
		#endregion 
		#region Binary Serialization & Deserialization 
		/// <summary>
		/// Reads the fields in exactly the order Serialize(BinaryWriter) writes them, and the
		/// stream carries no names between them, so adding, removing or reordering a field on one
		/// side only misaligns every later read. No GUID is read here, so the reader must already
		/// be positioned past the CLSID that Serialize writes first.
		/// </summary>
		internal override void Deserialize(BinaryReader reader) 
		{ 
			base.Deserialize(reader); 
 
			_trackTime = reader.ReadDouble(); 
			// The object is read untyped and narrowed with as, so a stored object of another type
			// yields null rather than an exception.
			_camera = BinaryUtil.ReadCIMObject(reader) as CIMKeyframeCamera; 
			// Array fields are filled through a ref parameter rather than by assigning a return
			// value.
			BinaryUtil.ReadCIMObjectArray<CIMKeyframeLayer>(ref _layers, reader); 
			_range = BinaryUtil.ReadCIMObject(reader) as CIMKeyframeRange; 
			_time = BinaryUtil.ReadCIMObject(reader) as CIMKeyframeTime; 
			BinaryUtil.ReadCIMObjectArray<CIMKeyframeSurface>(ref _surfaces, reader); 
			BinaryUtil.ReadCIMObjectArray<CIMKeyframeAnalysis>(ref _exploratoryAnalysis, reader); 
			_weather = BinaryUtil.ReadCIMObject(reader) as CIMWeatherEffect; 
		} 
 
		/// <summary>
		/// When writeCLSID is true, this type's GUID leads the payload. The base is then called
		/// with false so it is not asked to write a GUID of its own ahead of its members.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true) 
		{ 
			if (writeCLSID) 
			BinaryUtil.WriteGuid(CLSID, writer); 
 
			base.Serialize(writer, false); 
 
			// BinaryWriter.Write(double) emits 8 bytes, which the matching ReadDouble in
			// Deserialize consumes.
			writer.Write(_trackTime); 
			BinaryUtil.WriteCIMObject(_camera, writer); 
			BinaryUtil.WriteCIMObjectArray<CIMKeyframeLayer>(_layers, writer); 
			BinaryUtil.WriteCIMObject(_range, writer); 
			BinaryUtil.WriteCIMObject(_time, writer); 
			BinaryUtil.WriteCIMObjectArray<CIMKeyframeSurface>(_surfaces, writer); 
			BinaryUtil.WriteCIMObjectArray<CIMKeyframeAnalysis>(_exploratoryAnalysis, writer); 
			BinaryUtil.WriteCIMObject(_weather, writer); 
		} 
		#endregion 
 
		#region Constructors 
		public CIMViewKeyframe() : base() 
		{ 
		} 
		#endregion 
 
		/// <summary>
		/// Fixed GUID identifying this type in the binary stream, written first by
		/// Serialize(BinaryWriter) when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(3869387411u, 53387, 18249, 153, 98, 152, 17, 13, 129, 88, 139); 
	} 
	/// <summary>
	/// A named track of keyframes plus screen graphics and output settings. It uses the same three
	/// encodings as the keyframe, with the keyframe array nested inside each one.
	/// </summary>
	public  class CIMViewTrack : CIMObject 
	{ 
		#region Serialization Names 
		private const string _xml_element_Name = "Name"; 
		private const string _xml_element_Keyframes = "Keyframes"; 
		private const string _xml_element_ScreenGraphics = "ScreenGraphics"; 
		private const string _xml_element_ReferenceResolutionWidth = "ReferenceResolutionWidth"; 
		private const string _xml_element_ReferenceResolutionHeight = "ReferenceResolutionHeight"; 
		private const string _xml_element_ExportType = "ExportType"; 
		private const string _xml_element_FrameRate = "FrameRate"; 
		private const string _xml_element_DataRateFactor = "DataRateFactor"; 
		private const string _xml_element_StartFrameTime = "StartFrameTime"; 
		private const string _xml_element_EndFrameTime = "EndFrameTime"; 
		private const string _json_property_name = "name"; 
		private const string _json_property_keyframes = "keyframes"; 
		private const string _json_property_screenGraphics = "screenGraphics"; 
		private const string _json_property_referenceResolutionWidth = "referenceResolutionWidth"; 
		private const string _json_property_referenceResolutionHeight = "referenceResolutionHeight"; 
		private const string _json_property_exportType = "exportType"; 
		private const string _json_property_frameRate = "frameRate"; 
		private const string _json_property_dataRateFactor = "dataRateFactor"; 
		private const string _json_property_startFrameTime = "startFrameTime"; 
		private const string _json_property_endFrameTime = "endFrameTime"; 
		#endregion 
		#region Common Member Variables 
 
		/// <summary>
		/// Name and ExportType are the only string fields. Both are written to JSON with a true
		/// flag in place of a typed default, and to binary with a character-count size type.
		/// </summary>
		private string _name; 
		public string Name 
		{ 
			get { return _name; } 
			set { _name = value; RaisePropertyChanged(_xml_element_Name); } 
		} 
		/// <summary>
		/// As with the keyframe arrays, the getter hands out the stored array, so replacing an
		/// element in place raises no notification; assigning a new array through the setter does.
		/// </summary>
		private CIMViewKeyframe[] _keyframes; 
		public CIMViewKeyframe[] Keyframes 
		{ 
			get { return _keyframes; } 
			set { _keyframes = value; RaisePropertyChanged(_xml_element_Keyframes); } 
		} 
		private CIMAnimationScreenGraphic[] _screenGraphics; 
		public CIMAnimationScreenGraphic[] ScreenGraphics 
		{ 
			get { return _screenGraphics; } 
			set { _screenGraphics = value; RaisePropertyChanged(_xml_element_ScreenGraphics); } 
		} 
		/// <summary>
		/// The width and height start at 0, the same default Serialize(JObject) passes for both.
		/// </summary>
		private int _referenceResolutionWidth; 
		public int ReferenceResolutionWidth 
		{ 
			get { return _referenceResolutionWidth; } 
			set { _referenceResolutionWidth = value; RaisePropertyChanged(_xml_element_ReferenceResolutionWidth); } 
		} 
		private int _referenceResolutionHeight; 
		public int ReferenceResolutionHeight 
		{ 
			get { return _referenceResolutionHeight; } 
			set { _referenceResolutionHeight = value; RaisePropertyChanged(_xml_element_ReferenceResolutionHeight); } 
		} 
		private string _exportType; 
		public string ExportType 
		{ 
			get { return _exportType; } 
			set { _exportType = value; RaisePropertyChanged(_xml_element_ExportType); } 
		} 
		/// <summary>
		/// FrameRate, DataRateFactor, StartFrameTime and EndFrameTime all start at -1.0, and
		/// Serialize(JObject) passes -1.0 as each one's default. Changing an initializer here
		/// therefore also means changing the matching value there.
		/// </summary>
		private double _frameRate = -1.0; 
		public double FrameRate 
		{ 
			get { return _frameRate; } 
			set { _frameRate = value; RaisePropertyChanged(_xml_element_FrameRate); } 
		} 
		private double _dataRateFactor = -1.0; 
		public double DataRateFactor 
		{ 
			get { return _dataRateFactor; } 
			set { _dataRateFactor = value; RaisePropertyChanged(_xml_element_DataRateFactor); } 
		} 
		private double _startFrameTime = -1.0; 
		public double StartFrameTime 
		{ 
			get { return _startFrameTime; } 
			set { _startFrameTime = value; RaisePropertyChanged(_xml_element_StartFrameTime); } 
		} 
		private double _endFrameTime = -1.0; 
		public double EndFrameTime 
		{ 
			get { return _endFrameTime; } 
			set { _endFrameTime = value; RaisePropertyChanged(_xml_element_EndFrameTime); } 
		} 
		#endregion 
 
		#region Xml Serialization 
		/// <summary>
		/// Same dispatch as the keyframe reader: the base class first, then one branch per element
		/// name, each storing into the field and returning true. On a new instance, a document that
		/// omits FrameRate or a timing element leaves that field at -1.0, because no branch runs
		/// for it.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader) 
		{ 
			if (base.ReadXmlElement(reader)) 
				return true; 
 
			if (reader.Name == _xml_element_Name) 
			{ 
				_name = reader.ReadBasicElement<string>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_Keyframes) 
			{ 
				_keyframes = reader.ReadCIMArrayElement<CIMViewKeyframe>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_ScreenGraphics) 
			{ 
				_screenGraphics = reader.ReadCIMArrayElement<CIMAnimationScreenGraphic>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_ReferenceResolutionWidth) 
			{ 
				_referenceResolutionWidth = reader.ReadBasicElement<int>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_ReferenceResolutionHeight) 
			{ 
				_referenceResolutionHeight = reader.ReadBasicElement<int>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_ExportType) 
			{ 
				_exportType = reader.ReadBasicElement<string>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_FrameRate) 
			{ 
				_frameRate = reader.ReadBasicElement<double>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_DataRateFactor) 
			{ 
				_dataRateFactor = reader.ReadBasicElement<double>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_StartFrameTime) 
			{ 
				_startFrameTime = reader.ReadBasicElement<double>(); 
				return true; 
			} 
			if (reader.Name == _xml_element_EndFrameTime) 
			{ 
				_endFrameTime = reader.ReadBasicElement<double>(); 
				return true; 
			} 
			return false; 
		} 
 
		/// <summary>
		/// All ten elements follow the base elements in declaration order. The reader matches them
		/// by name, so the order matters only to the shape of the written document.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer) 
		{ 
			base.WriteXmlElements(writer); 
 
			writer.WriteElement<string>(_xml_element_Name, _name, false); 
			writer.WriteArrayElement<CIMViewKeyframe>(_xml_element_Keyframes, _keyframes, false); 
			writer.WriteArrayElement<CIMAnimationScreenGraphic>(_xml_element_ScreenGraphics, _screenGraphics, false); 
			writer.WriteElement<int>(_xml_element_ReferenceResolutionWidth, _referenceResolutionWidth, false); 
			writer.WriteElement<int>(_xml_element_ReferenceResolutionHeight, _referenceResolutionHeight, false); 
			writer.WriteElement<string>(_xml_element_ExportType, _exportType, false); 
			writer.WriteElement<double>(_xml_element_FrameRate, _frameRate, false); 
			writer.WriteElement<double>(_xml_element_DataRateFactor, _dataRateFactor, false); 
			writer.WriteElement<double>(_xml_element_StartFrameTime, _startFrameTime, false); 
			writer.WriteElement<double>(_xml_element_EndFrameTime, _endFrameTime, false); 
		} 
		#endregion 
 
		#region JSON Serialization & Deserialization 
		/// <summary>
		/// The strings pass true where the numbers pass a typed default. The int defaults of 0 and
		/// the double defaults of -1.0 equal the field initializers.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings) 
		{ 
			base.Serialize(jObject, settings); 
 
			jObject.AddValueProperty(_json_property_name, _name, true); // string 
			jObject.AddCIMObjectArrayProperty(_json_property_keyframes, _keyframes, settings); // CIMViewKeyframe[] 
			jObject.AddCIMObjectArrayProperty(_json_property_screenGraphics, _screenGraphics, settings); // CIMAnimationScreenGraphic[] 
			jObject.AddValueProperty(_json_property_referenceResolutionWidth, _referenceResolutionWidth, new int?(0), settings); //int 
			jObject.AddValueProperty(_json_property_referenceResolutionHeight, _referenceResolutionHeight, new int?(0), settings); //int 
			jObject.AddValueProperty(_json_property_exportType, _exportType, true); // string 
			jObject.AddValueProperty(_json_property_frameRate, _frameRate, new double?(-1.0), settings); //double 
			jObject.AddValueProperty(_json_property_dataRateFactor, _dataRateFactor, new double?(-1.0), settings); //double 
			jObject.AddValueProperty(_json_property_startFrameTime, _startFrameTime, new double?(-1.0), settings); //double 
			jObject.AddValueProperty(_json_property_endFrameTime, _endFrameTime, new double?(-1.0), settings); //double 
		} 
 
		/// <summary>
		/// Each TrySet call takes the field by ref. On a new instance, any member a call leaves
		/// unassigned keeps its initializer: 0 for the ints and -1.0 for the four doubles.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) 
		{ 
			base.Deserialize(jObject, settings); 
 
			jObject.TrySetSimpleMember<string>(_json_property_name, ref _name); 
			jObject.TrySetCIMObjectArrayMember<CIMViewKeyframe>(_json_property_keyframes, ref _keyframes, settings); 
			jObject.TrySetCIMObjectArrayMember<CIMAnimationScreenGraphic>(_json_property_screenGraphics, ref _screenGraphics, settings); 
			jObject.TrySetSimpleMember<int>(_json_property_referenceResolutionWidth, ref _referenceResolutionWidth); 
			jObject.TrySetSimpleMember<int>(_json_property_referenceResolutionHeight, ref _referenceResolutionHeight); 
			jObject.TrySetSimpleMember<string>(_json_property_exportType, ref _exportType); 
			jObject.TrySetSimpleMember<double>(_json_property_frameRate, ref _frameRate); 
			jObject.TrySetSimpleMember<double>(_json_property_dataRateFactor, ref _dataRateFactor); 
			jObject.TrySetSimpleMember<double>(_json_property_startFrameTime, ref _startFrameTime); 
			jObject.TrySetSimpleMember<double>(_json_property_endFrameTime, ref _endFrameTime); 
		} 
 
		/// <summary>
		/// Builds a new track from a JSON string through JsonUtils; settings may be left null.
		/// </summary>
		public static CIMViewTrack FromJson(string json, JsonDeserializationSettings settings = null) 
		{ 
			return JsonUtils.FromJson<CIMViewTrack>(json, settings); 
		} 
		public override string ToJson(JsonSerializationSettings settings = null) 
		{ 
			return JsonUtils.ToJson(this, settings); 
		} 
		/// <summary>
		/// The copy is produced by ProJsonUtils.Clone typed to CIMViewTrack, so the nested
		/// keyframes are handled there and not in this class.
		/// </summary>
		public CIMViewTrack Clone() 
		{ 
			return ProJsonUtils.Clone<CIMViewTrack>(this); 
		} 
		#endregion 
		#region Binary Serialization & Deserialization 
		/// <summary>
		/// Reads in the exact order Serialize(BinaryWriter) writes: name, the keyframe and
		/// screen-graphic arrays, two Int32 values, the export type, then four doubles. Both
		/// strings use the character-count size type on each side, so changing the size type on one
		/// side only shifts every field after it.
		/// </summary>
		internal override void Deserialize(BinaryReader reader) 
		{ 
			base.Deserialize(reader); 
 
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount); 
			BinaryUtil.ReadCIMObjectArray<CIMViewKeyframe>(ref _keyframes, reader); 
			BinaryUtil.ReadCIMObjectArray<CIMAnimationScreenGraphic>(ref _screenGraphics, reader); 
			// Each ReadInt32 consumes 4 bytes, matching writer.Write(int) for the width and
			// height.
			_referenceResolutionWidth = reader.ReadInt32(); 
			_referenceResolutionHeight = reader.ReadInt32(); 
			_exportType = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount); 
			_frameRate = reader.ReadDouble(); 
			_dataRateFactor = reader.ReadDouble(); 
			_startFrameTime = reader.ReadDouble(); 
			_endFrameTime = reader.ReadDouble(); 
		} 
 
		/// <summary>
		/// Same tagging rule as the keyframe: this type's GUID is written only when writeCLSID is
		/// true, and the base is always called with false.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true) 
		{ 
			if (writeCLSID) 
			BinaryUtil.WriteGuid(CLSID, writer); 
 
			base.Serialize(writer, false); 
 
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount); 
			// The keyframe array uses the same generic array helper as the keyframe's own arrays,
			// placed between the name and the screen graphics.
			BinaryUtil.WriteCIMObjectArray<CIMViewKeyframe>(_keyframes, writer); 
			BinaryUtil.WriteCIMObjectArray<CIMAnimationScreenGraphic>(_screenGraphics, writer); 
			writer.Write(_referenceResolutionWidth); 
			writer.Write(_referenceResolutionHeight); 
			BinaryUtil.WriteString(_exportType, writer, BinaryUtil.StringSizeType.CharacterCount); 
			// The four doubles form the 32-byte tail of this class's payload. A stream cut short
			// here makes the first ReadDouble that runs past its end throw EndOfStreamException.
			writer.Write(_frameRate); 
			writer.Write(_dataRateFactor); 
			writer.Write(_startFrameTime); 
			writer.Write(_endFrameTime); 
		} 
		#endregion 
 
		#region Constructors 
		public CIMViewTrack() : base() 
		{ 
		} 
		#endregion 
 
		/// <summary>
		/// Fixed GUID identifying the track type in the binary stream, written first by
		/// Serialize(BinaryWriter) when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(2939028182u, 30499, 17028, 157, 203, 164, 96, 131, 139, 248, 84); 
	} 
} 
