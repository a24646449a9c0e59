/*
 * Abstract base for the point-cloud renderers shown here, holding the settings they share: point
 * shape, a point-size algorithm, colour modulation, a field transform type and a field name.
 * Concrete renderers call into this class first when reading and writing XML, so these five
 * elements are written before their own. Having no FromXml, it is loaded only as part of a
 * subclass.
 */
using ArcGIS.Core.CIM;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public abstract class CIMPointCloudRenderer : CIMObject
  {
    /// <summary>
    /// PointShape and FieldTransformType are enums parsed by the basic reader, while the size
    /// algorithm and colour modulation are read as nested CIM objects.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_PointShape)
      {
        _pointShape = reader.ReadBasicElement<PointCloudShapeType>();
        return true;
      }
      if (reader.Name == _xml_element_PointSizeAlgorithm)
      {
        // Because CIMPointCloudAlgorithm is abstract, the object produced here is a concrete
        // algorithm such as the fixed-size or splat algorithm.
        _pointSizeAlgorithm = reader.ReadCIMElement<CIMPointCloudAlgorithm>();
        return true;
      }
      if (reader.Name == _xml_element_ColorModulation)
      {
        _colorModulation = reader.ReadCIMElement<CIMColorModulationInfo>();
        return true;
      }
      if (reader.Name == _xml_element_FieldTransformType)
      {
        _fieldTransformType = reader.ReadBasicElement<PointCloudFieldTransformType>();
        return true;
      }
      if (reader.Name == _xml_element_Field)
      {
        _field = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// The write order is PointShape, PointSizeAlgorithm, ColorModulation, FieldTransformType,
    /// Field, all after the elements written by CIMObject.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_PointShape, _pointShape);
      writer.WriteElement(_xml_element_PointSizeAlgorithm, _pointSizeAlgorithm);
      writer.WriteElement(_xml_element_ColorModulation, _colorModulation);
      writer.WriteElement(_xml_element_FieldTransformType, _fieldTransformType);
      writer.WriteElement(_xml_element_Field, _field);
    }

    #region Private

    private const string _xml_element_PointShape = "PointShape";
    private const string _xml_element_PointSizeAlgorithm = "PointSizeAlgorithm";
    private const string _xml_element_ColorModulation = "ColorModulation";
    private const string _xml_element_FieldTransformType = "FieldTransformType";
    /// <summary>
    /// This Field constant has the same text as the one in CIMPointCloudFilter, but the two classes
    /// belong to separate hierarchies, so the names never meet within one object.
    /// </summary>
    private const string _xml_element_Field = "Field";

    private PointCloudShapeType _pointShape;
    private CIMPointCloudAlgorithm _pointSizeAlgorithm;
    private CIMColorModulationInfo _colorModulation;
    private PointCloudFieldTransformType _fieldTransformType;
    private string _field;

    #endregion

    #region CIMPointCloudRenderer
    public PointCloudShapeType PointShape
    {
      get { return _pointShape; }
      set
      {
        _pointShape = value;
        RaisePropertyChanged(_xml_element_PointShape);
      }
    }
    public CIMPointCloudAlgorithm PointSizeAlgorithm
    {
      get { return _pointSizeAlgorithm; }
      set
      {
        _pointSizeAlgorithm = value;
        RaisePropertyChanged(_xml_element_PointSizeAlgorithm);
      }
    }
    public CIMColorModulationInfo ColorModulation
    {
      get { return _colorModulation; }
      set
      {
        _colorModulation = value;
        RaisePropertyChanged(_xml_element_ColorModulation);
      }
    }
    public PointCloudFieldTransformType FieldTransformType
    {
      get { return _fieldTransformType; }
      set
      {
        _fieldTransformType = value;
        RaisePropertyChanged(_xml_element_FieldTransformType);
      }
    }
    public string Field
    {
      get { return _field; }
      set
      {
        _field = value;
        RaisePropertyChanged(_xml_element_Field);
      }
    }
    #endregion
  }
}
