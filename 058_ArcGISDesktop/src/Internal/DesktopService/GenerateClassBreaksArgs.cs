namespace ArcGIS.Desktop.Internal.DesktopService
{
  using ArcGIS.Desktop.Mapping;
  using ArcGIS.Desktop.Internal.Mapping;
  using System.ComponentModel;
  using System.Runtime.InteropServices;


  #region Automatically generated. Do NOT edit - refer to header.nref 
  [EditorBrowsable(EditorBrowsableState.Never)]
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
  internal partial struct GenerateClassBreaksArgs
  {
    public int repositoryID;
    [MarshalAs(UnmanagedType.BStr)]
    public string mapURI;
    [MarshalAs(UnmanagedType.BStr)]
    public string layerURI;
    public int cimClassBreakType;
    public int cimClassificationMethod;
    [MarshalAs(UnmanagedType.BStr)]
    public string breakField;
    [MarshalAs(UnmanagedType.BStr)]
    public string breakExpression;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool expressionTypeIsArcade;
    public int cimDataNormalizationMethod;
    [MarshalAs(UnmanagedType.BStr)]
    public string normalizationField;
    public int requestedNumberOfBreaksOrHistogramBins;
    public int sampleSize;
    public double standardDeviationIntervalSize;
    public double definedIntervalSize;
    public double minimumSymbolSize;
    public double maximumSymbolSize;
    [MarshalAs(UnmanagedType.BStr)]
    public string symbolTemplateXML;
    [MarshalAs(UnmanagedType.BStr)]
    public string colorRampXML;
    public double activeMapViewScale;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool tryPreserveSymbols;
    public RendererTarget rendererTarget;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool isTrueProportional;
    [MarshalAs(UnmanagedType.BStr)]
    public string numberFormatXML;
    [MarshalAs(UnmanagedType.BStr)]
    public string exclusionClause;
    public UseClassBreaksPropertiesFrom propertiesComeFrom;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool showClassGaps;
  }
  #endregion
}
