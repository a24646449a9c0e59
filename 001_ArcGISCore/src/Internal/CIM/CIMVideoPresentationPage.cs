using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.IO;
using ArcGIS.Core.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// A Presentation Video Page is a Presentation Page that is dedicated to showing video.
  /// </summary>
  /// <remarks>
  /// - A Presentation Video Page's background color and margin is transparent.
  /// - A Presentation Video Page currently only supports a Source Asset from a file folder (i.e. no portal)
  /// - This page supports the FitType property which determines how the source media fills up the bounds of the page.  Scene and Map pages by default maintain their aspect ratio when exported, and fill in the rest of the page with a declared BackgroundColor.
  /// </remarks>
  public class CIMVideoPresentationPage : CIMPresentationPage
  {
    #region XML element names
    private const string _xml_element_VideoSource = "VideoSource";
    private const string _xml_element_FitType = "FitType";
    private const string _xml_element_StartTime = "StartTime";
    private const string _xml_element_EndTime = "EndTime";
    private const string _xml_element_Loop = "Loop";
    #endregion

    #region JSON property names
    private const string _json_property_videoSource = "videoSource";
    private const string _json_property_fitType = "fitType";
    private const string _json_property_startTime = "startTime";
    private const string _json_property_endTime = "endTime";
    private const string _json_property_loop = "loop";
    #endregion

    /// <summary>
    /// Defaults are a null source, FitType None (0), StartTime 0, EndTime double.MaxValue and Loop
    /// true.
    /// </summary>
    private CIMVideoDataConnection _videoSource = default(CIMVideoDataConnection);
    private PresentationMediaContentFitType _fitType = default(PresentationMediaContentFitType);
    private double _startTime = 0.0;
    /// <summary>
    /// No position in a file exceeds double.MaxValue, so by default nothing after StartTime is cut
    /// off. The JSON Serialize passes this same value.
    /// </summary>
    private double _endTime = double.MaxValue;
    private bool _loop = true;

    #region CimObject overrides
    /// <summary>
    /// Identifies this class in the binary stream. It is written once, by the outermost Serialize
    /// call.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{81AAD0A0-2349-4BAA-B9E2-7EE651FF5828}");

    #region XML

    /// <summary>
    /// Reads the xml from the reader and creates the object instance and sets its properties
    /// </summary>
    /// <param name="reader">The xml reader</param>
    /// <returns>true if the element was read; false otherwise</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Page elements such as HoldTime and Extent are handled first by CIMPresentationPage. The
      // names below must not collide with any of them.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_VideoSource)
      {
        _videoSource = reader.ReadCIMElement<CIMVideoDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_FitType)
      {
        _fitType = reader.ReadBasicElement<PresentationMediaContentFitType>();
        return true;
      }
      if (reader.Name == _xml_element_StartTime)
      {
        _startTime = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_EndTime)
      {
        _endTime = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Loop)
      {
        _loop = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Writes the class members to the xml
    /// </summary>
    /// <param name="writer">The xml writer</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_VideoSource, _videoSource, false);
      writer.WriteElement(_xml_element_FitType, _fitType, false);
      writer.WriteElement(_xml_element_StartTime, _startTime, false);
      writer.WriteElement(_xml_element_EndTime, _endTime, false);
      writer.WriteElement(_xml_element_Loop, _loop, false);
    }
    #endregion

    #region JSON

    /// <summary>
    /// Serializes the members of this object to a json object
    /// </summary>
    /// <param name="jObject">The Json object to add members to. Use the extension function ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddProperty to add members to the Json object </param>
    /// <param name="settings">The json serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_videoSource, _videoSource, settings);
      // This is written every time as the member name, so renaming a
      // PresentationMediaContentFitType member changes the JSON.
      jObject[_json_property_fitType] = _fitType.ToString();
      jObject.AddValueProperty(_json_property_startTime, _startTime, 0);
      // This matches the double.MaxValue default of _endTime.
      jObject.AddValueProperty(_json_property_endTime, _endTime, double.MaxValue);
      jObject.AddValueProperty(_json_property_loop, _loop, true);
    }

    /// <summary>
    /// Deserializes the members of this object from a json object
    /// </summary>
    /// <param name="jObject">The Json object to read members from. Use the extension functions like JObject.TryGetString to read members form the Json object </param>
    /// <param name="settings">The json deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectMember(_json_property_videoSource, ref _videoSource, settings);
      jObject.TrySetEnumMember(_json_property_fitType, ref _fitType);
      jObject.TrySetSimpleMember(_json_property_startTime, ref _startTime);
      jObject.TrySetSimpleMember(_json_property_endTime, ref _endTime);
      jObject.TrySetSimpleMember(_json_property_loop, ref _loop);
    }

    /// <summary>
    /// Creates the CIM object instance from its json string representation
    /// </summary>
    /// <param name="json">The json string representation. </param>
    /// <param name="settings">Settings to be used while deserializing from Json. The default is CIM_v3Defaults that can be found in the DeserializationSettings class</param>
    /// <returns>The CIM object instance from the json string</returns>
    public static CIMVideoPresentationPage FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMVideoPresentationPage>(json, settings) as CIMVideoPresentationPage;
    }

    /// <summary>
    /// Serializes the CIM object instance to a json string.
    /// </summary>
    /// <param name="settings">Settings to be used while serializing to Json. The default is JsonUtils.CimVersion</param>
    /// <returns>The json representation of the CIM object that this function is being called on</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Creates a new deep copy of the CIM object that this function is being called on
    /// </summary>
    /// <returns>The deep copy</returns>
    public CIMVideoPresentationPage Clone()
    {
      return JsonUtils.Clone(this);
    }
    #endregion

    #region Binary

    /// <summary>
    /// Deserializes the object's members from the specified binary reader
    /// </summary>
    /// <param name="reader">The binary reader</param>
    internal override void Deserialize(BinaryReader reader)
    {
      // The base reads every page field first, so in the stream the video fields sit after
      // ColorVisionDeficiencyMode. The reads below must mirror Serialize one for one.
      base.Deserialize(reader);

      _videoSource = BinaryUtil.ReadCIMObject(reader) as CIMVideoDataConnection;
      // This is an unchecked cast from the stored int.
      _fitType = (PresentationMediaContentFitType)reader.ReadInt32();
      _startTime = reader.ReadDouble();
      _endTime = reader.ReadDouble();
      _loop = BinaryUtil.ReadVariantBool(reader, true);
    }

    /// <summary>
    /// Serializes the object members to the specified binary writer
    /// </summary>
    /// <param name="writer">The binary writer</param>
    /// <param name="writeCLSID">If true then the CLSID of the object will also be written</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // Passing false keeps the page CLSID out, so only this class's CLSID precedes the page and
      // video data.
      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObject(_videoSource, writer);
      // Stored numerically: None is 0, Fill 1, StretchToFill 2 and Center 3. Renumbering the enum
      // changes stored data.
      writer.Write(Convert.ToInt32(_fitType));
      writer.Write(_startTime);
      writer.Write(_endTime);
      BinaryUtil.WriteVariantBool(_loop, writer);
    }
    #endregion
    #endregion

    #region Properties

    /// <summary>
    /// The data connection for the video data source.  Only the full path on disk to the video data is supported.
    /// </summary>
    public CIMVideoDataConnection VideoSource
    {
      get
      {
        return _videoSource;
      }

      set
      {
        _videoSource = value;
        RaisePropertyChanged(_xml_element_VideoSource);
      }
    }

    /// <summary>
    /// Specifies how (or if) to stretch the video to fill in the page.
    /// </summary>
    public PresentationMediaContentFitType FitType
    {
      get
      {
        return _fitType;
      }

      set
      {
        _fitType = value;
        RaisePropertyChanged(_xml_element_FitType);
      }
    }

    /// <summary>
    /// Time into the video in time from which to play the video.  If this value is 0, then the video will start playing at the beginning of the file.  Useful for playing only a section of a video.
    /// </summary>
    public double StartTime
    {
      get
      {
        return _startTime;
      }

      set
      {
        // This is not compared with EndTime, so a start later than the end is stored as given.
        // With StartTime 30 and EndTime 45, the selected section is 15 long.
        _startTime = value;
        RaisePropertyChanged(_xml_element_StartTime);
      }
    }

    /// <summary>
    /// Time into the video from which to stop the video.  Useful for playing only a section of a video.
    /// </summary>
    public double EndTime
    {
      get
      {
        return _endTime;
      }

      set
      {
        _endTime = value;
        RaisePropertyChanged(_xml_element_EndTime);
      }
    }

    /// <summary>
    /// Whether or not the video should replay when it reaches the end.
    /// </summary>
    public bool Loop
    {
      get
      {
        return _loop;
      }

      set
      {
        _loop = value;
        RaisePropertyChanged(_xml_element_Loop);
      }
    }
    #endregion
  }
}
