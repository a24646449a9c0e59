using System.Xml;
using Newtonsoft.Json.Linq;
using System.IO;
using ArcGIS.Shared.Internal.CIM;

using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  ///The general properties for the placement
  ///of labels associated with a feature.
  /// </summary>
  public abstract class CIMGeneralPlacementProperties : CIMObject
  {
    #region XMLMembers
    /// <summary>
    /// The XML element names double as the property names passed to RaisePropertyChanged, so
    /// renaming one changes both the XML format and the change notifications.
    /// </summary>
    private const string _xml_element_DrawUnplacedLabels = "DrawUnplacedLabels";
    private const string _xml_element_InvertedLabelTolerance = "InvertedLabelTolerance";
    private const string _xml_element_RotateLabelWithDisplay = "RotateLabelWithDisplay";
    private const string _xml_element_UnplacedLabelColor = "UnplacedLabelColor";

    private bool _drawUnplacedLabels;
    /// <summary>
    /// A new instance starts at 2.0, and the JSON writer treats 2.0 as the default, so a tolerance
    /// left at 2.0 may be left out of the JSON output.
    /// </summary>
    private double _invertedLabelTolerance = 2.0;
    private bool _rotateLabelWithDisplay;
    private CIMColor _unplacedLabelColor;

    /// <summary>
    ///Flag that specifies whether unplaced labels are drawn in the map.
    ///If the flag is true, labels that are not placed are drawn using the UnplacedLabelColor in the rule. As such, the general placement properties in the label class must be configured to allow the labels to be drawn as collided.
    /// </summary>
    public bool DrawUnplacedLabels
    {
      get
      {
        return _drawUnplacedLabels;
      }
      set
      {
        _drawUnplacedLabels = value;
        RaisePropertyChanged(_xml_element_DrawUnplacedLabels);
      }
    }

    /// <summary>
    ///The tolerance for inverting the angle of the label. An inverted label is a label that is aligned to the top instead of the bottom of a line.
    ///The allowed values vary from 1 to 90. A value of 90 will not invert labels. A value of 1 will invert all labels.
    /// </summary>
    public double InvertedLabelTolerance
    {
      get
      {
        return _invertedLabelTolerance;
      }
      set
      {
        _invertedLabelTolerance = value;
        RaisePropertyChanged(_xml_element_InvertedLabelTolerance);
      }
    }

    ///<summary>
    ///Gets or Sets the flag as to whether or not labels should rotate 
    ///with the display.
    ///<para>True: Labels will rotate with the display, so that all labels are 
    ///aligned with the display. Labels remain fixed relative
    ///to each other.</para>
    ///<para>False: Labels remain fixed relative to the page. So if the 
    ///user rotates the data frame, labels of the same text will not
    ///collide with each other. Leaving this value false keeps the 
    ///text reading.
    ///Note: the feature type is marker setting will not change labels that are 
    ///not rotated with the display.</para>
    ///<para/>
    ///</summary>
    public bool RotateLabelWithDisplay
    {
      get
      {
        return _rotateLabelWithDisplay;
      }
      set
      {
        _rotateLabelWithDisplay = value;
        RaisePropertyChanged(_xml_element_RotateLabelWithDisplay);
      }
    }


    /// <summary>
    ///The color to use when drawing unplaced labels. Unplaced labels are drawn only when the DrawUnplacedLabels flag is true.
    /// </summary>
    public CIMColor UnplacedLabelColor
    {
      get
      {
        return _unplacedLabelColor;
      }
      set
      {
        _unplacedLabelColor = value;
        RaisePropertyChanged(_xml_element_UnplacedLabelColor);
      }
    }

    #endregion

    /// <summary>
    /// Returns true when the current element was taken by this class or a base class, and false so
    /// that a derived class or the caller can handle it. Fields are assigned directly, so no change
    /// notification is raised while reading.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets first claim on each element, so an element name that a base class also
      // reads would never reach the checks below.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_DrawUnplacedLabels)
      {
        _drawUnplacedLabels = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_InvertedLabelTolerance)
      {
        _invertedLabelTolerance = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_RotateLabelWithDisplay)
      {
        _rotateLabelWithDisplay = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_UnplacedLabelColor)
      {
        _unplacedLabelColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_DrawUnplacedLabels, _drawUnplacedLabels, false);
      writer.WriteElement(_xml_element_InvertedLabelTolerance, _invertedLabelTolerance, false);
      writer.WriteElement(_xml_element_RotateLabelWithDisplay, _rotateLabelWithDisplay, false);
      writer.WriteElement(_xml_element_UnplacedLabelColor, _unplacedLabelColor, false);
    }

    #region Json members
    private const string _json_property_drawUnplacedLabels = "drawUnplacedLabels";
    private const string _json_property_invertedLabelTolerance = "invertedLabelTolerance";
    private const string _json_property_rotateLabelWithDisplay = "rotateLabelWithDisplay";
    private const string _json_property_unplacedLabelColor = "unplacedLabelColor";

    #endregion
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_drawUnplacedLabels, _drawUnplacedLabels, false, settings);
      // The third argument is the default value for this property, and it must match the field's
      // initial 2.0. If the two differ, a value that was omitted on write comes back on read as
      // whatever the field was initialised to.
      jObject.AddValueProperty(_json_property_invertedLabelTolerance, _invertedLabelTolerance, 2.0, settings);
      jObject.AddValueProperty(_json_property_rotateLabelWithDisplay, _rotateLabelWithDisplay, false, settings);
      jObject.AddCIMObjectProperty(_json_property_unplacedLabelColor, _unplacedLabelColor, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // TrySetSimpleMember takes a ref so that a missing property leaves the field at its initial
      // value.
      jObject.TrySetSimpleMember(_json_property_drawUnplacedLabels, ref _drawUnplacedLabels);
      jObject.TrySetSimpleMember(_json_property_invertedLabelTolerance, ref _invertedLabelTolerance);
      jObject.TrySetSimpleMember(_json_property_rotateLabelWithDisplay, ref _rotateLabelWithDisplay);
      // Unlike the value fields above, the color is replaced outright by the lookup's result
      // rather than kept when the member is absent.
      _unplacedLabelColor = jObject.TryGetCIMColorMember(_json_property_unplacedLabelColor, settings);
    }
    #region Binary Members
    /// <summary>
    /// The binary format has no names or tags, so the read order must exactly match the write order
    /// in Serialize below, one field after another.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _drawUnplacedLabels = reader.ReadVariantBool();
      _invertedLabelTolerance = reader.ReadDouble();
      _rotateLabelWithDisplay = reader.ReadVariantBool();
      _unplacedLabelColor = reader.ReadCIMObject() as CIMColor;
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID is never written here, whatever the caller passes, because this abstract class
      // has no identifier of its own. The concrete subclass is expected to write its own
      // identifier before calling this.
      base.Serialize(writer, false);
      writer.WriteVariantBool(_drawUnplacedLabels);
      // The tolerance is written as a raw 8-byte double, with no range check against 1 to 90.
      writer.Write(_invertedLabelTolerance);
      writer.WriteVariantBool(_rotateLabelWithDisplay);
      writer.WriteCIMObject(_unplacedLabelColor);
    }
    #endregion
  }
}
