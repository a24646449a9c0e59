/*
 * Extends the base layer with a point-cloud renderer, a scene data connection, points-per-inch and
 * points-budget numbers, an array of filters and a snappable flag. Each ReadXmlElement call lets
 * the base try first and then matches one element by name, while writing emits the base elements
 * and then these six in a fixed order. The renderer, data connection and filters are nested CIM
 * objects.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMPointCloudLayer : CIMBaseLayer
  {
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Renderer)
      {
        // The declared renderer type is abstract, so the object read here is a concrete renderer
        // such as the RGB, stretch, unique-value or class-breaks renderer.
        _renderer = reader.ReadCIMElement<CIMPointCloudRenderer>();
        return true;
      }
      if (reader.Name == _xml_element_DataConnection)
      {
        _dataConnection = reader.ReadCIMElement<CIMSceneDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_PointsPerInch)
      {
        _pointsPerInch = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_PointsBudget)
      {
        _pointsBudget = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_Filters)
      {
        // Filters come back as an array whose element type is abstract, so each entry is a
        // concrete filter such as the return or value filter.
        _filters = reader.ReadCIMArrayElement<CIMPointCloudFilter>();
        return true;
      }
      if (reader.Name == _xml_element_Snappable)
      {
        _snappable = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Renderer, _renderer);
      writer.WriteElement(_xml_element_DataConnection, _dataConnection);
      writer.WriteElement(_xml_element_PointsPerInch, _pointsPerInch);
      writer.WriteElement(_xml_element_PointsBudget, _pointsBudget);
      // Filters use the array writer rather than WriteElement, matching the array reader used on
      // input.
      writer.WriteArrayElement(_xml_element_Filters, _filters);
      writer.WriteElement(_xml_element_Snappable, _snappable);
    }

    #region Private

    private const string _xml_element_Renderer = "Renderer";
    private const string _xml_element_DataConnection = "DataConnection";
    private const string _xml_element_PointsPerInch = "PointsPerInch";
    private const string _xml_element_PointsBudget = "PointsBudget";
    private const string _xml_element_Filters = "Filters";
    private const string _xml_element_Snappable = "Snappable";

    private CIMPointCloudRenderer _renderer;
    private CIMSceneDataConnection _dataConnection;
    /// <summary>
    /// Defaults are 10 points per inch, a budget of 1,000,000 points and Snappable true;
    /// PointsBudget is an int, so it can hold at most 2,147,483,647.
    /// </summary>
    private double _pointsPerInch = 10;
    private int _pointsBudget = 1000000;
    private CIMPointCloudFilter[] _filters;
    private bool _snappable = true;

    #endregion

    #region CIMPointCloudLayer
    public CIMPointCloudRenderer Renderer
    {
      get { return _renderer; }
      set
      {
        _renderer = value;
        RaisePropertyChanged(_xml_element_Renderer);
      }
    }
    public CIMSceneDataConnection DataConnection
    {
      get { return _dataConnection; }
      set
      {
        _dataConnection = value;
        RaisePropertyChanged(_xml_element_DataConnection);
      }
    }
    /// <summary>
    /// Setters store the value unchecked and raise the notification even when it is unchanged; no
    /// range is enforced, so a zero or negative PointsPerInch is accepted.
    /// </summary>
    public double PointsPerInch
    {
      get { return _pointsPerInch; }
      set
      {
        _pointsPerInch = value;
        RaisePropertyChanged(_xml_element_PointsPerInch);
      }
    }
    public int PointsBudget
    {
      get { return _pointsBudget; }
      set
      {
        _pointsBudget = value;
        RaisePropertyChanged(_xml_element_PointsBudget);
      }
    }
    public CIMPointCloudFilter[] Filters
    {
      get { return _filters; }
      set
      {
        _filters = value;
        RaisePropertyChanged(_xml_element_Filters);
      }
    }
    public bool Snappable
    {
      get { return _snappable; }
      set
      {
        _snappable = value;
        RaisePropertyChanged(_xml_element_Snappable);
      }
    }
    #endregion

    #region Static Methods

    public static CIMPointCloudLayer FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMPointCloudLayer>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }


    #endregion
  }
}
