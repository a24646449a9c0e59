using System;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.CIM;
using ArcGIS;
namespace ArcGIS.Core.Internal.CIM
{
  public class CIMChartDataClockSeries : CIMChartSeries
  {
    #region NamesInXmlForReal
    private const string _xml_element_WedgeTimeUnits = "WedgeTimeUnits";
    private const string _xml_element_RingTimeUnits = "RingTimeUnits";
    private const string _xml_element_NullPolicy = "NullPolicy";
    private const string _xml_element_NoDataColor = "NoDataColor";
    private const string _xml_element_ClassificationMethod = "ClassificationMethod";
    private const string _xml_element_BreaksCount = "BreaksCount";
    private const string _xml_element_MinimumBreak = "MinimumBreak";
    private const string _xml_element_Breaks = "Breaks";
    private const string _xml_element_BreakColors = "BreakColors";
    private const string _xml_element_ColorRamp = "ColorRamp";
    #endregion
    #region Members
    private esriTimeUnits _wedgeTimeUnits;
    private esriTimeUnits _ringTimeUnits;
    private ChartNullPolicy _nullPolicy;
    private CIMColor _noDataColor;
    private ClassificationMethod _classificationMethod = ClassificationMethod.GeometricalInterval;
    private int _breaksCount;
    private double _minimumBreak;
    private double[] _breaks;
    private CIMColor[] _breakColors;
    private CIMColorRamp _colorRamp;
    #endregion
    #region Properties
    public esriTimeUnits WedgeTimeUnits
    {
      get { return _wedgeTimeUnits; }
      set
      {
        _wedgeTimeUnits = value;
        RaisePropertyChanged(_xml_element_WedgeTimeUnits);
      }
    }

    public esriTimeUnits RingTimeUnits
    {
      get { return _ringTimeUnits; }
      set
      {
        _ringTimeUnits = value;
        RaisePropertyChanged(_xml_element_RingTimeUnits);
      }
    }

    public ChartNullPolicy NullPolicy
    {
      get { return _nullPolicy; }
      set
      {
        _nullPolicy = value;
        RaisePropertyChanged(_xml_element_NullPolicy);
      }
    }

    public CIMColor NoDataColor
    {
      get { return _noDataColor; }
      set
      {
        _noDataColor = value;
        RaisePropertyChanged(_xml_element_NoDataColor);
      }
    }

    public ClassificationMethod ClassificationMethod
    {
      get { return _classificationMethod; }
      set
      {
        _classificationMethod = value;
        RaisePropertyChanged(_xml_element_ClassificationMethod);
      }
    }

    public int BreaksCount
    {
      get { return _breaksCount; }
      set
      {
        _breaksCount = value;
        RaisePropertyChanged(_xml_element_BreaksCount);
      }
    }

    public double MinimumBreak
    {
      get { return _minimumBreak; }
      set
      {
        _minimumBreak = value;
        RaisePropertyChanged(_xml_element_MinimumBreak);
      }
    }

    public double[] Breaks
    {
      get { return _breaks; }
      set
      {
        _breaks = value;
        RaisePropertyChanged(_xml_element_Breaks);
      }
    }

    public CIMColor[] BreakColors
    {
      get { return _breakColors; }
      set
      {
        _breakColors = value;
        RaisePropertyChanged(_xml_element_BreakColors);
      }
    }

    public CIMColorRamp ColorRamp
    {
      get { return _colorRamp; }
      set
      {
        _colorRamp = value;
        RaisePropertyChanged(_xml_element_ColorRamp);
      }
    }

    #endregion
    #region Serialization
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) return true; // must call the base class

      if (reader.Name == _xml_element_WedgeTimeUnits)
      {
        _wedgeTimeUnits = reader.ReadBasicElement<esriTimeUnits>();
        return true;
      }
      if (reader.Name == _xml_element_RingTimeUnits)
      {
        _ringTimeUnits = reader.ReadBasicElement<esriTimeUnits>();
        return true;
      }
      if (reader.Name == _xml_element_NullPolicy)
      {
        _nullPolicy = reader.ReadBasicElement<ChartNullPolicy>();
        return true;
      }
      if (reader.Name == _xml_element_NoDataColor)
      {
        _noDataColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_ClassificationMethod)
      {
        _classificationMethod = reader.ReadBasicElement<ClassificationMethod>();
        return true;
      }
      if (reader.Name == _xml_element_BreaksCount)
      {
        _breaksCount = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_MinimumBreak)
      {
        _minimumBreak = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Breaks)
      {
        _breaks = reader.ReadCIMSimpleArrayElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_BreakColors)
      {
        _breakColors = reader.ReadCIMArrayElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_ColorRamp)
      {
        _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer); // must call the base class
      writer.WriteElement(_xml_element_WedgeTimeUnits, _wedgeTimeUnits);
      writer.WriteElement(_xml_element_RingTimeUnits, _ringTimeUnits);
      writer.WriteElement(_xml_element_NullPolicy, _nullPolicy);
      writer.WriteElement(_xml_element_NoDataColor, _noDataColor);
      writer.WriteElement(_xml_element_ClassificationMethod, _classificationMethod);
      writer.WriteElement(_xml_element_BreaksCount, _breaksCount);
      writer.WriteElement(_xml_element_MinimumBreak, _minimumBreak);
      writer.WriteArrayElement(_xml_element_Breaks, _breaks);
      writer.WriteArrayElement(_xml_element_BreakColors, _breakColors);
      writer.WriteElement(_xml_element_ColorRamp, _colorRamp);
    }

    public static CIMChartDataClockSeries FromXml(String xml)
    {
      return xml.FromXml<CIMChartDataClockSeries>();
    }

    public override string ToXml()
    {
      return this.ToXml<CIMChartDataClockSeries>();
    }
    #endregion Serialization
  }

}
