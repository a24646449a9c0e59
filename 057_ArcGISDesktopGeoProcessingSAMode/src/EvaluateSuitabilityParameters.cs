using System.Collections.ObjectModel;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The evaluate panel's suitability settings ("EvaluateSuitability" among the dock pane's panels): the layers its
  /// queries read and the query rows' choices (conjunctions, operators and their where-clause symbols, in the same
  /// order) and column layout.
  /// </summary>
  internal class EvaluateSuitabilityParameters : SuitabilityBase
  {
    /// <summary>The names of the layers the evaluate queries read.</summary>
    public ObservableCollection<string> EvaluateQueryLayers { get; set; } = new ObservableCollection<string>();

    /// <summary>The layers the evaluate queries read, one item a name of EvaluateQueryLayers.</summary>
    public ObservableCollection<LayerItemInfo> EvaluateLayers { get; set; } = new ObservableCollection<LayerItemInfo>();

    public ObservableCollection<string> EvaluateQueryConjunctions { get; } = new ObservableCollection<string>
    {
      SaModelsResources.QueryConjAnd, SaModelsResources.QueryConjOr
    };

    public ObservableCollection<string> EvaluateQueryOperators { get; } = new ObservableCollection<string>
    {
      SaModelsResources.QueryOpEq, SaModelsResources.QueryOpNotEq, SaModelsResources.QueryOpGrt, SaModelsResources.QueryOpGrtEq,
      SaModelsResources.QueryOpLess, SaModelsResources.QueryOpLessEq, SaModelsResources.QueryOpInc, SaModelsResources.QueryOpNotInc,
      SaModelsResources.QueryOpNull, SaModelsResources.QueryOpNotNull
    };

    public ObservableCollection<string> EvaluateQueryOperatorSymbols { get; } = new ObservableCollection<string>
    {
      "=", "<>", ">", ">=", "<", "<=", "IN", "NOT IN", "IS NULL", "IS NOT NULL"
    };

    public int EvaluateQuerySpecialCharCol { get; set; } = 3;
    public int EvaluateQueryOperatorCol { get; set; } = 4;
    public int EvaluateQueryValueCol { get; set; } = 5;
    public int EvaluateQueryRemoveCol { get; set; } = 6;
    public bool EvaluateQueryShowSpecialChar { get; set; }
    public string EvaluateQuerySpecialChar { get; set; } = string.Empty;

    /// <summary>Lets go of the layers the evaluate queries read (when the evaluate environment is taken down).</summary>
    internal void ForceDispose()
    {
      EvaluateLayers.Clear();
      EvaluateQueryLayers.Clear();
    }

    /// <summary>
    /// The model's criteria as the evaluate maps show them: their names (the criteria rows' rasters, in order) and one
    /// color each from the suitability ramp; both null while the model has no criteria.
    /// </summary>
    internal void GetCriteriaMappings(out string[] cls, out ArcGIS.Core.CIM.CIMColor[] outColors)
    {
      cls = null;
      outColors = null;
      var sp = new SAModelsUtil().GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
      if (sp?.SuitRows == null || sp.SuitRows.Count == 0)
        return;
      cls = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(sp.SuitRows, x => x.RasterName));
      if (SAMColors.Instance.colors.TryGetValue(cls.Length, out var colors))
        outColors = colors;
    }

    /// <summary>A layer the evaluate queries read: its connection (and a joined table's), its fields and their types.</summary>
    internal class LayerItemInfo
    {
      public Layer LayerItem { get; set; }
      public string LayerConnect { get; set; }
      public string TableConnect { get; set; }
      public string[] FieldNames { get; set; }
      public int[] FieldTypes { get; set; }
      public string ValueField { get; set; }
      public bool IsInteger { get; set; }
      public bool HasJoin { get; set; }
    }
  }
}
