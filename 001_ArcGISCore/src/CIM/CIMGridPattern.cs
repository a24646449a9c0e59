using System;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{

  /// <summary>
  /// Defines the grid pattern for a grid line group.
  /// <see cref="CIMGridLine"/>
  /// </summary>
  public class CIMGridPattern : CIMObject
  {
    #region Member Variables

    /// <summary>
    /// Interval is in map units. Start and Stop are parameters between 0.0 and 1.0, so the initial
    /// 0.0 to 1.0 covers the whole grid line.
    /// </summary>
    private double _interval;
    private double _start;
    /// <summary>
    /// The 1.0 here must match the default given for stop in the JSON Serialize below.
    /// </summary>
    private double _stop = 1.0;
    private double _gap;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the interval at which to tick mark along the line.   
    /// </summary>
    /// <value>
    /// The interval in map units.
    /// </value>
    public double Interval
    {
      get { return _interval; }
      set
      {
        // There is no range or sign check: zero, negative or non-finite values are stored as
        // given.
        _interval = value;
        RaisePropertyChanged(_xml_element_Interval);
      }
    }

    /// <summary>
    /// Gets or sets the part of the grid line at which to start the grid pattern.   
    /// </summary>
    /// <value>
    /// The parameter between 0.0 and 1.0.
    /// </value>
    public double Start
    {
      get { return _start; }
      set
      {
        // The 0.0 to 1.0 range is not enforced, and Start is not compared with Stop.
        _start = value;
        RaisePropertyChanged(_xml_element_Start);
      }
    }

    /// <summary>
    /// Gets or sets the part of the grid line at which to stop the grid pattern.      
    /// </summary>
    /// <value>
    /// The parameter between 0.0 and 1.0.
    /// </value>
    public double Stop
    {
      get { return _stop; }
      set
      {
        _stop = value;
        RaisePropertyChanged(_xml_element_Stop);
      }
    }

    /// <summary>
    /// Gets or sets the gap in map units between the ends of the grid line and the nearest point on the grid pattern.      
    /// </summary>
    /// <value>
    /// The gap in map units.
    /// </value>
    public double Gap
    {
      get { return _gap; }
      set
      {
        _gap = value;
        RaisePropertyChanged(_xml_element_Gap);
      }
    }



    #endregion

    #region Fromxml/Toxml serialization methods

    /// <summary>
    /// Method to read the Xml Element and convert the Cim Parameters. 
    /// </summary>
    /// <param name="reader">  You are responsible for ensuring that the reader is advanced to the correct XML element. </param>
    /// <exclude />
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Elements absent from the XML leave the initial values in place: 0.0 for interval, start
      // and gap, and 1.0 for stop.
      if (reader.Name == _xml_element_Interval)
      {
        _interval = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Start)
      {
        _start = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Stop)
      {
        _stop = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Gap)
      {
        _gap = reader.ReadBasicElement<double>();
        return true;
      }

      return false;
    }


    /// <summary>
    /// Method to convert to cim xml format.
    /// </summary>
    /// <param name="writer">XmlWriter object to write to</param>      
    /// <exclude />
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements come first. The reader dispatches by name, so element order is not what
      // reading relies on.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Interval, _interval);
      writer.WriteElement(_xml_element_Start, _start);
      writer.WriteElement(_xml_element_Stop, _stop);
      writer.WriteElement(_xml_element_Gap, _gap);

    }
    #endregion //Fromxml/Toxml serialization methods

    #region Fromjson/Tojson serialization methods

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The third argument repeats each member's initial value (0.0, 0.0, 1.0, 0.0). Keep these
      // equal to the field initializers when a default changes.
      jObject.AddValueProperty(_json_property_interval, _interval, 0.0, settings);
      jObject.AddValueProperty(_json_property_start, _start, 0.0, settings);
      jObject.AddValueProperty(_json_property_stop, _stop, 1.0, settings);
      jObject.AddValueProperty(_json_property_gap, _gap, 0.0, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_interval, ref _interval);
      jObject.TrySetSimpleMember(_json_property_start, ref _start);
      jObject.TrySetSimpleMember(_json_property_stop, ref _stop);
      jObject.TrySetSimpleMember(_json_property_gap, ref _gap);
    }

    /// <summary>
    /// Converts a JSON representation of the instance.
    /// </summary>
    /// <param name="json">The json representation of the object.</param>
    /// <param name="settings">Custom deserialization settings for models with union properties</param>
    /// <returns>
    /// The result of the conversion.
    /// </returns>      
    public static CIMGridPattern FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMGridPattern>(json, settings);
    }

    /// <summary>
    /// Converts an instance to its JSON representation.
    /// </summary>
    /// <returns> Example text :
    /// {
    ///   "type":"CIMGridPattern",
    ///   "interval":"grid_pattern_interval",
    ///   "start":"grid_pattern_start",
    ///   "stop":"grid_pattern_stop",
    ///   "gap":"grid_pattern_gap",
    /// }
    ///</returns>
    /// <param name="settings">Custom serialization settings</param>      
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// A deep copy of this object.
    /// </summary>      
    public CIMGridPattern Clone()
    {
      return ProJsonUtils.Clone<CIMGridPattern>(this);
    }

    #endregion //Fromjson/Tojson serialization methods

    #region BinaryIO

    /// <summary>
    /// Reads the CIMObject from its binary or native definition
    /// </summary>
    /// <param name="reader">  You are responsible for ensuring that the reader is positioned before the typeId </param>
    /// <exclude />
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // Call base implementation to deserialize base members 
      base.Deserialize(reader);

      // The layout is four 8-byte doubles, 32 bytes after the base members, in exactly the order
      // Serialize writes them.
      _interval = reader.ReadDouble();
      _start = reader.ReadDouble();
      _stop = reader.ReadDouble();
      _gap = reader.ReadDouble();
    }

    /// <summary>
    /// Writes the CIM object in its native or binary definition.
    /// </summary>
    /// <param name="writer"> </param>
    /// <param name="writeCLSID">if true, writes CLSID of this object to writer first</param> 
    /// <exclude />
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The type id is written only when requested. Base gets false, so the id appears at most
      // once.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // Call base implementation to serialize its CIM members 
      base.Serialize(writer, false);

      writer.Write(_interval);
      writer.Write(_start);
      writer.Write(_stop);
      writer.Write(_gap);
    }

    #endregion



    #region Constants

    /// <summary>
    /// This id is written ahead of the members. Changing it makes streams already written carry a
    /// different id from the one this class writes.
    /// </summary>
    internal static Guid CLSID { get; } = new System.Guid(0x8CFD0C8Bu, 0x7519, 0x4D4E, 0xBE, 0xBD, 0x1F, 0xE7, 0x06, 0x3C, 0x5D, 0xF7);
    /// <summary>
    /// These strings are the stored keys and are matched exactly and case-sensitively. Renaming one
    /// stops existing documents from filling that member.
    /// </summary>
    private const string _xml_element_Interval = "Interval";
    private const string _xml_element_Start = "Start";
    private const string _xml_element_Stop = "Stop";
    private const string _xml_element_Gap = "Gap";

    private const string _json_property_interval = "interval";
    private const string _json_property_start = "start";
    private const string _json_property_stop = "stop";
    private const string _json_property_gap = "gap";

    #endregion
  }
}
