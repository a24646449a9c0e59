/*
 * Holds a polygon frame and a graphic frame for an element and moves both through XML, JSON and
 * binary forms, always after the base element's own data. Each reader and writer calls the base
 * first and then handles Frame before GraphicFrame, so the binary read and write must keep that
 * same order to stay aligned.
 */
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public abstract  class CIMFrameElement : CIMElement
  {
    #region public properties
    /// <summary>
    /// Setting either property stores the value and raises a change notification named after its
    /// XML element constant, which matches the property name.
    /// </summary>
    public Polygon Frame
    {
      get { return _frame; }
      set { _frame = value; RaisePropertyChanged(_xml_element_Frame); }
    }
    public CIMGraphicFrame GraphicFrame
    {
      get { return _graphicFrame; }
      set { _graphicFrame = value; RaisePropertyChanged(_xml_element_GraphicFrame); }
    }
    #endregion

	#region protected
	protected override bool ReadXmlElement(XmlReader reader)
	{
		// The base class gets the first chance at each element; true means the element was
		// consumed here or above, false means neither this class nor its bases recognized the
		// element name.
		if (base.ReadXmlElement(reader))
			return true;

    if (reader.Name == _xml_element_Frame)
    {
      _frame = reader.ReadGeometryElement<Polygon>();
      return true;
    }

    if (reader.Name == _xml_element_GraphicFrame)
    {
      _graphicFrame = reader.ReadCIMElement<CIMGraphicFrame>();
      return true;
    }

    return false;
	}

	protected override void WriteXmlElements(XmlWriter writer)
	{
		base.WriteXmlElements(writer);

		//Frame
    writer.WriteGeometryElement(_xml_element_Frame, _frame);

		//GraphicFrame
		writer.WriteElement(_xml_element_GraphicFrame, _graphicFrame);
	}


	internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
	{
		base.Serialize(jObject, settings);

    jObject.AddExternalObjectProperty(_json_property_frame, _frame, settings);
    jObject.AddCIMObjectProperty(_json_property_graphicFrame, _graphicFrame, settings);
  }

	internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
	{
		base.Deserialize(jObject, settings);

    jObject.TrySetExternalObjectMember(_json_property_frame, ref _frame);
    jObject.TrySetCIMObjectMember(_json_property_graphicFrame, ref _graphicFrame, settings);
  }

	internal override void Deserialize(BinaryReader reader)
	{
		base.Deserialize(reader);

    // Reads must follow the write order in Serialize below: base data, frame geometry, then
    // graphic frame; a stored object of another type becomes null through the as cast.
    BinaryUtil.ReadGeometry<Polygon>(ref _frame, reader);
    _graphicFrame = BinaryUtil.ReadCIMObject(reader) as CIMGraphicFrame;
  }

  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
	{
		// Base classes are told not to write a class identifier, and nothing at this level writes
		// one.
		base.Serialize(writer, false);

    BinaryUtil.WriteGeometry<Polygon>(_frame, writer);
    BinaryUtil.WriteCIMObject(_graphicFrame, writer);
  }
  #endregion

  #region private
    private const string _xml_element_Frame = "Frame";
    private const string _xml_element_GraphicFrame = "GraphicFrame";
    private const string _json_property_frame = "frame";
    private const string _json_property_graphicFrame = "graphicFrame";

    private Polygon _frame;
    private CIMGraphicFrame _graphicFrame;
    #endregion
  }
}
