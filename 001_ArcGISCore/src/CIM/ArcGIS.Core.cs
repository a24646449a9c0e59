/*
 * Defines four CIM model classes (a presentation transition, a video presentation page, a service
 * connection and a building-discipline scene layer), each pairing public properties with private
 * backing fields and converting them to and from XML, JSON and a binary stream. Each setter stores
 * its value and then raises a property-changed notification keyed by that property's XML element
 * name, while every reader writes the backing fields directly and so raises none. Each class first
 * lets its base class read or write the inherited data and then handles its own fields. In the
 * binary format the read order must mirror the write order field for field, because the stream
 * carries no names.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.TextFormatting;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

#pragma warning disable 1574, 1591

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Holds the timing and style of a transition: a duration, a transition type, a swipe direction
  /// and a fly mode; the two enum fields for the swipe and fly styles start at Right and Hop rather
  /// than at their enums' zero values.
  /// </summary>
  public class CIMPresentationTransition : CIMObject 
  {
    // <summary>Time in milliseconds.</summary>
    public double Duration
    {
      get { return _duration; }
      // Notification passes the XML element name constant, so the property name reported to
      // listeners and the XML tag stay the same string.
      set { _duration = value; RaisePropertyChanged(_xml_element_Duration); }
    }
    private double _duration; 
    
    // <summary>Gets or sets transition type</summary>
    public PresentationTransitionType TransitionType
    {
      get { return _transitionType; }
      set { _transitionType = value; RaisePropertyChanged(_xml_element_TransitionType); }
    }
    /// <summary>
    /// default(PresentationTransitionType) is the enum's zero value, which is also what the binary
    /// reader produces when it reads an Int32 of 0.
    /// </summary>
    private PresentationTransitionType _transitionType = default(PresentationTransitionType);

    /// <summary>The direction of the swipe for Swipe transitions</summary>
    public SwipeDirection SwipeDirection
    {
      get { return _swipeDirection; }
      set { _swipeDirection = value; RaisePropertyChanged(_xml_element_SwipeDirection); }
    }
    private SwipeDirection _swipeDirection = SwipeDirection.Right; 

    /// <summary>Transition modes for fly transitions</summary>
    public AnimationTransition FlyTransitionMode
    {
      get { return _flyTransitionMode; }
      set { _flyTransitionMode = value; RaisePropertyChanged(_xml_element_FlyTransitionMode); }
    }
    private AnimationTransition _flyTransitionMode = AnimationTransition.Hop; 
    /// <summary>
    /// The class's GUID is written in front of the binary data only when Serialize is called with
    /// writeCLSID true, so whatever reads the stream can tell which class follows.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(@"517a55bd-0a8b-4271-bfb4-02ded2f32ac2");
    /// <summary>
    /// These constants do double duty, naming both the XML elements and the property-change
    /// notifications, so renaming one changes the saved XML format as well.
    /// </summary>
    private const string _xml_element_Duration = @"Duration";
    private const string _xml_element_TransitionType = @"TransitionType";
    private const string _xml_element_SwipeDirection = @"SwipeDirection";
    private const string _xml_element_FlyTransitionMode = @"FlyTransitionMode";
    /// <summary>Initializes a new instance of <see cref='CIMPresentationTransition'/> class</summary>
    public CIMPresentationTransition(){}
    /// <summary>reads a xml element</summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element; only if it does not claim the
      // element is it compared against this class's own names.
      if (base.ReadXmlElement(reader))
        return true;
      // Each branch consumes the element into the backing field without going through the setter,
      // so loading from XML raises no property-change notifications.
      if (reader.Name == _xml_element_Duration)
        _duration = reader.ReadBasicElement<double>();
      else if (reader.Name == _xml_element_TransitionType)
        _transitionType = reader.ReadBasicElement<PresentationTransitionType>();
      else if (reader.Name == _xml_element_SwipeDirection)
        _swipeDirection = reader.ReadBasicElement<SwipeDirection>();
      else if (reader.Name == _xml_element_FlyTransitionMode)
        _flyTransitionMode = reader.ReadBasicElement<AnimationTransition>();
      else
        return false;
      // Returning false for an unknown name tells the caller this class did not consume the
      // element, so it can be handled or skipped there.
      return true;
    }

    /// <summary>Writes elements of this class to the specified XmlWriter</summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Elements are written in declaration order after the base class's elements; the reader
      // matches by name, so XML order is not what ties the two sides together.
      writer.WriteElement(_xml_element_Duration, _duration, false);
      writer.WriteElement(_xml_element_TransitionType, _transitionType, false);
      writer.WriteElement(_xml_element_SwipeDirection, _swipeDirection, false);
      writer.WriteElement(_xml_element_FlyTransitionMode, _flyTransitionMode, false);
    }
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // JSON property names are camel-case versions of the XML element names and are repeated as
      // locals in Deserialize, so a rename must be made in both methods to keep the round trip
      // working.
      const string _json_property_duration = @"duration";
      const string _json_property_transitionType = @"transitionType";
      const string _json_property_swipeDirection = @"swipeDirection";
      const string _json_property_flyTransitionMode = @"flyTransitionMode";

      // The duration is passed with 0.0 as its default value, the same value a new instance's
      // field holds.
      jObject.AddValueProperty(_json_property_duration, _duration, 0.0, settings);
      // The three enums go out as their member names via ToString, so a renamed enum member
      // changes the JSON text, whereas the binary form stores only the integer value.
      jObject[_json_property_transitionType] = _transitionType.ToString();
      jObject[_json_property_swipeDirection] = _swipeDirection.ToString();
      jObject[_json_property_flyTransitionMode] = _flyTransitionMode.ToString();
    }
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      const string _json_property_duration = @"duration";
      const string _json_property_transitionType = @"transitionType";
      const string _json_property_swipeDirection = @"swipeDirection";
      const string _json_property_flyTransitionMode = @"flyTransitionMode";

      // Fields are passed by ref so the helpers write straight into the backing fields, skipping
      // the setters and their notifications.
      jObject.TrySetSimpleMember(_json_property_duration, ref _duration);
      jObject.TrySetEnumMember(_json_property_transitionType, ref _transitionType);
      jObject.TrySetEnumMember(_json_property_swipeDirection, ref _swipeDirection);
      jObject.TrySetEnumMember(_json_property_flyTransitionMode, ref _flyTransitionMode);
    }

    /// <summary>
    /// Parses a JSON string into a new instance by delegating to JsonUtils.FromJson with this type;
    /// settings may be left null.
    /// </summary>
    static public CIMPresentationTransition FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMPresentationTransition>(json, settings);
    }

    /// <summary>
    /// Overrides the base ToJson and delegates to JsonUtils.ToJson, passing this instance and the
    /// optional settings.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #region Copy/Clone Support

    /// <summary>
    /// Clone (Deep) the current object
    /// </summary>
    /// <returns> A deep copy of this object. </returns>
    public new CIMPresentationTransition Clone()
    {
      // Declared with new, so it hides the base Clone and returns this exact type without a cast;
      // the copy is produced by ProJsonUtils.Clone.
      return ProJsonUtils.Clone<CIMPresentationTransition>(this);
    }
    #endregion Copy/Clone Support

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // No GUID is read here: the stream must already be positioned past this class's identifier,
      // and the four values must come in the same order Serialize wrote them: double, then three
      // Int32 enum values.
      _duration = reader.ReadDouble();
      _transitionType = (PresentationTransitionType)reader.ReadInt32();
      _swipeDirection = (SwipeDirection)reader.ReadInt32();
      _flyTransitionMode = (AnimationTransition)reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the GUID; a caller embedding this object can pass false
      // when the type is already known.
      if (writeCLSID) { BinaryUtil.WriteGuid(CLSID, writer); }

      // The base class is always told not to write its own identifier, so exactly one GUID, this
      // class's, precedes the inherited data.
      base.Serialize(writer, false);

      writer.Write(_duration);
      // Enums are stored as Int32 through Convert.ToInt32 and read back by casting, so reordering
      // or renumbering enum members changes what existing binary data decodes to.
      writer.Write(Convert.ToInt32(_transitionType));
      writer.Write(Convert.ToInt32(_swipeDirection));
      writer.Write(Convert.ToInt32(_flyTransitionMode));
    }
    #endregion Binary Serialization

  }

}

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Describes a presentation page that plays a video: where the video comes from, how it is
  /// fitted, which time range plays, and whether it loops or starts by itself.
  /// </summary>
  public class CIMVideoPresentationPage : CIMPresentationPage 
  {
    /// <summary>The video source.</summary>
    public CIMVideoDataConnection VideoSource
    {
      get { return _videoSource; }
      // VideoSource holds a nested CIM object rather than a simple value, so it is read and
      // written through the CIM object helpers in every format.
      set { _videoSource = value; RaisePropertyChanged(_xml_element_VideoSource); }
    }
    private CIMVideoDataConnection _videoSource; 

    /// <summary>Determines whether to scale, adjust aspect ratio or crop the video to fit.</summary>
    public PresentationMediaContentFitType FitType
    {
      get { return _fitType; }
      set { _fitType = value; RaisePropertyChanged(_xml_element_FitType); }
    }
    private PresentationMediaContentFitType _fitType = default(PresentationMediaContentFitType);

    /// <summary>Start time in seconds.</summary>
    public double StartTime
    {
      get { return _startTime; }
      set { _startTime = value; RaisePropertyChanged(_xml_element_StartTime); }
    }
    private double _startTime = 0.0; 

    /// <summary>End time in seconds.</summary>
    public double EndTime
    {
      get { return _endTime; }
      set { _endTime = value; RaisePropertyChanged(_xml_element_EndTime); }
    }
    /// <summary>
    /// double.MaxValue as the end time means no end is set on a new page; with StartTime at 0.0 the
    /// default range runs from the start onward.
    /// </summary>
    private double _endTime = double.MaxValue; 

    /// <summary>Whether video playback loops after reaching the end</summary>
    public bool Loop
    {
      get { return _loop; }
      set { _loop = value; RaisePropertyChanged(_xml_element_Loop); }
    }
    /// <summary>
    /// A new page loops by default but does not start on its own; the JSON writer passes these same
    /// values, true and false, as the defaults for loop and autoPlay.
    /// </summary>
    private bool _loop = true; 

    /// <summary>Whether video playback starts automatically when navigating to a page</summary>
    public bool AutoPlay
    {
      get { return _autoPlay; }
      set { _autoPlay = value; RaisePropertyChanged(_xml_element_AutoPlay); }
    }
    private bool _autoPlay = false; 
    /// <summary>
    /// GUID that Serialize writes before this page's binary data when writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(@"81aad0a0-2349-4baa-b9e2-7ee651ff5828");
    private const string _xml_element_VideoSource = @"VideoSource";
    private const string _xml_element_FitType = @"FitType";
    private const string _xml_element_StartTime = @"StartTime";
    private const string _xml_element_EndTime = @"EndTime";
    private const string _xml_element_Loop = @"Loop";
    private const string _xml_element_AutoPlay = @"AutoPlay";
    /// <summary>Initializes a new instance of <see cref='CIMVideoPresentationPage'/> class</summary>
    public CIMVideoPresentationPage(){}
    /// <summary>reads a xml element</summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Anything the base presentation page class recognises is handled there first; only the six
      // video-specific elements reach the checks below.
      if (base.ReadXmlElement(reader))
        return true;
      // The video source is read as a nested CIM element, while the other five fields are plain
      // values.
      if (reader.Name == _xml_element_VideoSource)
        _videoSource = reader.ReadCIMElement<CIMVideoDataConnection>();
      else if (reader.Name == _xml_element_FitType)
        _fitType = reader.ReadBasicElement<PresentationMediaContentFitType>();
      else if (reader.Name == _xml_element_StartTime)
        _startTime = reader.ReadBasicElement<double>();
      else if (reader.Name == _xml_element_EndTime)
        _endTime = reader.ReadBasicElement<double>();
      else if (reader.Name == _xml_element_Loop)
        _loop = reader.ReadBasicElement<bool>();
      else if (reader.Name == _xml_element_AutoPlay)
        _autoPlay = reader.ReadBasicElement<bool>();
      else
        return false;
      return true;
    }

    /// <summary>Writes elements of this class to the specified XmlWriter</summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // The nested connection object is written through the same WriteElement call as the plain
      // values.
      writer.WriteElement(_xml_element_VideoSource, _videoSource, false);
      writer.WriteElement(_xml_element_FitType, _fitType, false);
      writer.WriteElement(_xml_element_StartTime, _startTime, false);
      writer.WriteElement(_xml_element_EndTime, _endTime, false);
      writer.WriteElement(_xml_element_Loop, _loop, false);
      writer.WriteElement(_xml_element_AutoPlay, _autoPlay, false);
    }
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      const string _json_property_videoSource = @"videoSource";
      const string _json_property_fitType = @"fitType";
      const string _json_property_startTime = @"startTime";
      const string _json_property_endTime = @"endTime";
      const string _json_property_loop = @"loop";
      const string _json_property_autoPlay = @"autoPlay";

      // The nested video connection is converted through AddCIMObjectProperty with the settings,
      // unlike the plain values that follow.
      jObject.AddCIMObjectProperty(_json_property_videoSource, _videoSource, settings);
      jObject[_json_property_fitType] = _fitType.ToString();
      jObject.AddValueProperty(_json_property_startTime, _startTime, 0.0, settings);
      // Passing double.MaxValue as the default keeps the JSON writer's default in step with the
      // field initializer; changing one without the other makes the two disagree.
      jObject.AddValueProperty(_json_property_endTime, _endTime, double.MaxValue, settings);
      jObject.AddValueProperty(_json_property_loop, _loop, true, settings);
      jObject.AddValueProperty(_json_property_autoPlay, _autoPlay, false, settings);
    }
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      const string _json_property_videoSource = @"videoSource";
      const string _json_property_fitType = @"fitType";
      const string _json_property_startTime = @"startTime";
      const string _json_property_endTime = @"endTime";
      const string _json_property_loop = @"loop";
      const string _json_property_autoPlay = @"autoPlay";

      // The nested connection is rebuilt with the same settings passed in, so any deserialization
      // options also apply to the connection.
      jObject.TrySetCIMObjectMember(_json_property_videoSource, ref _videoSource, settings);
      jObject.TrySetEnumMember(_json_property_fitType, ref _fitType);
      jObject.TrySetSimpleMember(_json_property_startTime, ref _startTime);
      jObject.TrySetSimpleMember(_json_property_endTime, ref _endTime);
      jObject.TrySetSimpleMember(_json_property_loop, ref _loop);
      jObject.TrySetSimpleMember(_json_property_autoPlay, ref _autoPlay);
    }

    static public CIMVideoPresentationPage FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMVideoPresentationPage>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #region Copy/Clone Support

    /// <summary>
    /// Clone (Deep) the current object
    /// </summary>
    /// <returns> A deep copy of this object. </returns>
    public new CIMVideoPresentationPage Clone()
    {
      return ProJsonUtils.Clone<CIMVideoPresentationPage>(this);
    }
    #endregion Copy/Clone Support

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // ReadCIMObject returns a base-typed object; the as cast yields null if the stream held an
      // object of another type instead of throwing.
      _videoSource = BinaryUtil.ReadCIMObject(reader) as CIMVideoDataConnection;
      _fitType = (PresentationMediaContentFitType)reader.ReadInt32();
      _startTime = reader.ReadDouble();
      _endTime = reader.ReadDouble();
      // Both flags are read with ReadVariantBool and written with WriteVariantBool, so the read
      // and write helpers must stay matched for the stream to round-trip.
      _loop = BinaryUtil.ReadVariantBool(reader, true);
      _autoPlay = BinaryUtil.ReadVariantBool(reader, true);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID) { BinaryUtil.WriteGuid(CLSID, writer); }

      base.Serialize(writer, false);

      // Write order here is source, fit type, start, end, loop, auto-play; Deserialize reads in
      // exactly this order, so inserting a field means changing both methods at the same position.
      BinaryUtil.WriteCIMObject(_videoSource, writer);
      writer.Write(Convert.ToInt32(_fitType));
      writer.Write(_startTime);
      writer.Write(_endTime);
      BinaryUtil.WriteVariantBool(_loop, writer);
      BinaryUtil.WriteVariantBool(_autoPlay, writer);
    }
    #endregion Binary Serialization

  }

}

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Describes a connection to a service object: its name, type, URL and capabilities, a nested
  /// server connection, a geodatabase version name and an array of custom key/value parameter maps.
  /// </summary>
  public class CIMAGSServiceConnection : CIMServiceConnection 
  {
    /// <summary>Custom parameters required for the connection, such as windows authentication</summary>
    public CIMStringMap[] CustomParameters
    {
      get { return _customParameters; }
      set { _customParameters = value; RaisePropertyChanged(_xml_element_CustomParameters); }
    }
    /// <summary>
    /// An array of CIM string maps; it is read and written through the CIM array helpers rather
    /// than the plain-value ones.
    /// </summary>
    private CIMStringMap[] _customParameters; 

    /// <summary>Name of the object at the end of the connection.</summary>
    public string ObjectName
    {
      get { return _objectName; }
      set { _objectName = value; RaisePropertyChanged(_xml_element_ObjectName); }
    }
    private string _objectName; 

    /// <summary>
    /// Free-form string like the other connection strings; no check is made on what it contains.
    /// </summary>
    public string ObjectType
    {
      get { return _objectType; }
      set { _objectType = value; RaisePropertyChanged(_xml_element_ObjectType); }
    }
    private string _objectType; 

    /// <summary>Full URL of the object at the end of the connection.</summary>
    public string URL
    {
      get { return _uRL; }
      set { _uRL = value; RaisePropertyChanged(_xml_element_URL); }
    }
    private string _uRL; 

    /// <summary>Capabilities of the object at the end of the connection.</summary>
    public string Capabilities
    {
      get { return _capabilities; }
      set { _capabilities = value; RaisePropertyChanged(_xml_element_Capabilities); }
    }
    private string _capabilities; 

    /// <summary>Server connection</summary>
    public CIMServerConnection ServerConnection
    {
      get { return _serverConnection; }
      set { _serverConnection = value; RaisePropertyChanged(_xml_element_ServerConnection); }
    }
    private CIMServerConnection _serverConnection; 

    /// <summary>Version of the Geodatase to use, defaults to Default version. Values other than 
    /// Default version should be the fully qualified version name, specified in the following 
    /// format:  Owner.VersionName</summary>
    public string GdbVersion
    {
      get { return _gdbVersion; }
      set { _gdbVersion = value; RaisePropertyChanged(_xml_element_GdbVersion); }
    }
    private string _gdbVersion; 
    /// <summary>
    /// GUID that Serialize writes before this connection's binary data when writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(@"17483b0d-533f-4757-85e6-09194b6401f7");
    private const string _xml_element_CustomParameters = @"CustomParameters";
    private const string _xml_element_ObjectName = @"ObjectName";
    private const string _xml_element_ObjectType = @"ObjectType";
    private const string _xml_element_URL = @"URL";
    private const string _xml_element_Capabilities = @"Capabilities";
    private const string _xml_element_ServerConnection = @"ServerConnection";
    private const string _xml_element_GdbVersion = @"GdbVersion";
    /// <summary>Initializes a new instance of <see cref='CIMAGSServiceConnection'/> class</summary>
    public CIMAGSServiceConnection(){}
    /// <summary>reads a xml element</summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      // Custom parameters are read as an array of CIM elements and the server connection as a
      // single nested element; the other five fields are plain strings.
      if (reader.Name == _xml_element_CustomParameters)
        _customParameters = reader.ReadCIMArrayElement<CIMStringMap>();
      else if (reader.Name == _xml_element_ObjectName)
        _objectName = reader.ReadBasicElement<string>();
      else if (reader.Name == _xml_element_ObjectType)
        _objectType = reader.ReadBasicElement<string>();
      else if (reader.Name == _xml_element_URL)
        _uRL = reader.ReadBasicElement<string>();
      else if (reader.Name == _xml_element_Capabilities)
        _capabilities = reader.ReadBasicElement<string>();
      else if (reader.Name == _xml_element_ServerConnection)
        _serverConnection = reader.ReadCIMElement<CIMServerConnection>();
      else if (reader.Name == _xml_element_GdbVersion)
        _gdbVersion = reader.ReadBasicElement<string>();
      else
        return false;
      return true;
    }

    /// <summary>Writes elements of this class to the specified XmlWriter</summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // In XML and JSON the custom parameters are the first field after the base data, but in the
      // binary form they come last.
      writer.WriteArrayElement(_xml_element_CustomParameters, _customParameters, false);
      writer.WriteElement(_xml_element_ObjectName, _objectName, false);
      writer.WriteElement(_xml_element_ObjectType, _objectType, false);
      writer.WriteElement(_xml_element_URL, _uRL, false);
      writer.WriteElement(_xml_element_Capabilities, _capabilities, false);
      writer.WriteElement(_xml_element_ServerConnection, _serverConnection, false);
      writer.WriteElement(_xml_element_GdbVersion, _gdbVersion, false);
    }
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      const string _json_property_customParameters = @"customParameters";
      const string _json_property_objectName = @"objectName";
      const string _json_property_objectType = @"objectType";
      const string _json_property_url = @"url";
      const string _json_property_capabilities = @"capabilities";
      const string _json_property_serverConnection = @"serverConnection";
      const string _json_property_gdbVersion = @"gdbVersion";

      // The parameter array and server connection receive the settings so their nested objects are
      // converted with the same options.
      jObject.AddCIMObjectArrayProperty(_json_property_customParameters, _customParameters, settings);
      // Each string property is passed with true as its third argument, while the nested objects
      // and the array go through their own helpers.
      jObject.AddValueProperty(_json_property_objectName, _objectName, true);
      jObject.AddValueProperty(_json_property_objectType, _objectType, true);
      jObject.AddValueProperty(_json_property_url, _uRL, true);
      jObject.AddValueProperty(_json_property_capabilities, _capabilities, true);
      jObject.AddCIMObjectProperty(_json_property_serverConnection, _serverConnection, settings);
      jObject.AddValueProperty(_json_property_gdbVersion, _gdbVersion, true);
    }
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      const string _json_property_customParameters = @"customParameters";
      const string _json_property_objectName = @"objectName";
      const string _json_property_objectType = @"objectType";
      const string _json_property_url = @"url";
      const string _json_property_capabilities = @"capabilities";
      const string _json_property_serverConnection = @"serverConnection";
      const string _json_property_gdbVersion = @"gdbVersion";

      // The array is rebuilt through TrySetCIMObjectArrayMember, writing straight into the backing
      // field by ref.
      jObject.TrySetCIMObjectArrayMember(_json_property_customParameters, ref _customParameters, settings);
      jObject.TrySetSimpleMember(_json_property_objectName, ref _objectName);
      jObject.TrySetSimpleMember(_json_property_objectType, ref _objectType);
      jObject.TrySetSimpleMember(_json_property_url, ref _uRL);
      jObject.TrySetSimpleMember(_json_property_capabilities, ref _capabilities);
      jObject.TrySetCIMObjectMember(_json_property_serverConnection, ref _serverConnection, settings);
      jObject.TrySetSimpleMember(_json_property_gdbVersion, ref _gdbVersion);
    }

    static public CIMAGSServiceConnection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMAGSServiceConnection>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #region Copy/Clone Support

    /// <summary>
    /// Clone (Deep) the current object
    /// </summary>
    /// <returns> A deep copy of this object. </returns>
    public new CIMAGSServiceConnection Clone()
    {
      return ProJsonUtils.Clone<CIMAGSServiceConnection>(this);
    }
    #endregion Copy/Clone Support

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // Strings are read with a character-count length prefix, matching the CharacterCount size
      // type used by Serialize; using a different size type on either side breaks every field
      // after it.
      _objectName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _objectType = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _uRL = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _capabilities = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The nested server connection comes between the capabilities and version strings, mirroring
      // the write order; the as cast leaves null if the object read is not a server connection.
      _serverConnection = BinaryUtil.ReadCIMObject(reader) as CIMServerConnection;
      _gdbVersion = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The parameter array is read last because Serialize writes it last, and it is filled
      // through a ref argument rather than a return value.
      BinaryUtil.ReadCIMObjectArray<CIMStringMap>(ref _customParameters, reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID) { BinaryUtil.WriteGuid(CLSID, writer); }

      base.Serialize(writer, false);

      // Binary write order is name, type, URL, capabilities, server connection, version, then
      // custom parameters, which is the exact sequence Deserialize expects.
      BinaryUtil.WriteString(_objectName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_objectType, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_uRL, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_capabilities, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_serverConnection, writer);
      BinaryUtil.WriteString(_gdbVersion, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObjectArray<CIMStringMap>(_customParameters, writer);
    }
    #endregion Binary Serialization

  }

}

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Describes a building-discipline scene layer by a list of sublayer name strings and a single
  /// sublayer id, where -1 stands for no sublayers.
  /// </summary>
  public class CIMBuildingDisciplineSceneLayer : CIMBaseLayer
  {
    /// <summary>String array of sublayers for this layer</summary>
    public string[] SubLayers
    {
      get { return _subLayers; }
      set { _subLayers = value; RaisePropertyChanged(_xml_element_SubLayers); }
    }
    private string[] _subLayers; 

    /// <summary>The SubLayer Id.  -1 means no sub layers</summary>
    public int SubLayerID
    {
      get { return _subLayerID; }
      set { _subLayerID = value; RaisePropertyChanged(_xml_element_SubLayerID); }
    }
    /// <summary>
    /// -1 is both the field's initial value and the default passed to the JSON writer, so the two
    /// must change together.
    /// </summary>
    private int _subLayerID = -1; 

    /// <summary>
    /// GUID that Serialize writes before this layer's binary data when writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(@"cdb3a5b4-f795-4dbc-9311-521536983447");
    private const string _xml_element_SubLayers = @"SubLayers";
    private const string _xml_element_SubLayerID = @"SubLayerID";
    /// <summary>Initializes a new instance of <see cref='CIMBuildingDisciplineSceneLayer'/> class</summary>
    public CIMBuildingDisciplineSceneLayer(){}
    /// <summary>reads a xml element</summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      // Sublayers are read as an array of simple string values rather than CIM objects, so they
      // use the simple-array reader.
      if (reader.Name == _xml_element_SubLayers)
        _subLayers = reader.ReadCIMSimpleArrayElement<string>();
      else if (reader.Name == _xml_element_SubLayerID)
        _subLayerID = reader.ReadBasicElement<int>();
      else
        return false;
      return true;
    }

    /// <summary>Writes elements of this class to the specified XmlWriter</summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // The string array goes through WriteArrayElement, the same call the service connection uses
      // for its array of CIM maps.
      writer.WriteArrayElement(_xml_element_SubLayers, _subLayers, false);
      writer.WriteElement(_xml_element_SubLayerID, _subLayerID, false);
    }
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      const string _json_property_subLayers = @"subLayers";
      const string _json_property_subLayerID = @"subLayerID";

      // The string array uses the simple-array JSON helper and takes no settings, unlike the CIM
      // object arrays elsewhere in the file.
      jObject.AddSimpleArrayProperty(_json_property_subLayers, _subLayers);
      jObject.AddValueProperty(_json_property_subLayerID, _subLayerID, -1, settings);
    }
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      const string _json_property_subLayers = @"subLayers";
      const string _json_property_subLayerID = @"subLayerID";

      // Both values are written straight into the backing fields by ref, so loading raises no
      // property-change notifications.
      jObject.TrySetSimpleArrayMember(_json_property_subLayers, ref _subLayers);
      jObject.TrySetSimpleMember(_json_property_subLayerID, ref _subLayerID);
    }

    static public CIMBuildingDisciplineSceneLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBuildingDisciplineSceneLayer>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #region Copy/Clone Support

    /// <summary>
    /// Clone (Deep) the current object
    /// </summary>
    /// <returns> A deep copy of this object. </returns>
    public new CIMBuildingDisciplineSceneLayer Clone()
    {
      return ProJsonUtils.Clone<CIMBuildingDisciplineSceneLayer>(this);
    }
    #endregion Copy/Clone Support

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // The string array is read first and the Int32 id second, matching the order Serialize
      // writes them.
      _subLayers = BinaryUtil.ReadStringArray(reader);
      _subLayerID = reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID) { BinaryUtil.WriteGuid(CLSID, writer); }

      base.Serialize(writer, false);

      // WriteSimpleArray and ReadStringArray form the matched pair for this field; replacing one
      // means replacing the other, or the id that follows is read from the wrong position.
      BinaryUtil.WriteSimpleArray(_subLayers, writer);
      writer.Write(_subLayerID);
    }
    #endregion Binary Serialization

  }

}
