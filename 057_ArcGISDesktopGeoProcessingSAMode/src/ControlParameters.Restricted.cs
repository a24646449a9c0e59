using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using static ArcGIS.Desktop.GeoProcessing.SAModels.AreasParameters;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>The control panel's restricted areas: their query rows, the restricted map made from them and its applied (masked) map.</summary>
  internal partial class ControlParameters
  {
    /// <summary>The restricted areas' query rows and the rows last applied (the model file's "RestrictedQueries", "RestrictedAppliedQueries").</summary>
    public ObservableCollection<RestrictedItemsQueryClause> RestrictedQueryRows { get; set; } = new ObservableCollection<RestrictedItemsQueryClause>();
    public ObservableCollection<RestrictedItemsQueryClause> RestrictedAppliedRows { get; set; } = new ObservableCollection<RestrictedItemsQueryClause>();

    /// <summary>The model group's group layer (RestrictedAreasGroupName) that holds the restricted map and its applied map.</summary>
    public GroupLayer RestrictedAreasGroup { get; set; }

    /// <summary>Drops the rows whose layer's data no longer opens; the first row left shows no conjunction.</summary>
    internal void ValidateRestrictedQueryRows()
    {
      foreach (var rows in new[] { RestrictedQueryRows, RestrictedAppliedRows })
      {
        if (rows == null)
          continue;
        foreach (var row in rows.Where(r => string.IsNullOrEmpty(r.LayerConnect) || !GeoprocessingModule.SAService.IsValidDataConnection(r.LayerConnect)).ToList())
          rows.Remove(row);
        if (rows.Count > 0)
        {
          rows[0].EQShowConjunction = false;
          rows[0].EQShowFiller = true;
        }
      }
    }

    /// <summary>
    /// Makes the restricted map from the query rows (else the rows last applied) as the validate query tab makes its query
    /// layer, through the engine's suitability query; it stands in the restricted areas' group as RestrictedMapLayerName and
    /// its connection is the model's restricted map. The rows become the applied ones.
    /// </summary>
    internal async Task ApplyRestrictedQueries()
    {
      var rows = RestrictedQueryRows?.Count > 0 ? RestrictedQueryRows : RestrictedAppliedRows;
      var srv = GeoprocessingModule.SAService;
      INativePropertySet qo = rows?.Count > 0 ? srv?.CreateNativePropertySet() : null;
      if (qo == null)
        return;
      var clauses = rows.Select(GetWhereClause).ToList();
      qo.AddKeyValue("QueryDataConnects", rows.Select(r => r.LayerConnect).ToArray());
      qo.AddKeyValue("QueryTableConnects", rows.Select(r => r.TableConnect).ToArray());
      qo.AddKeyValue("HasJoins", rows.Select(r => r.HasJoin).ToArray());
      qo.AddKeyValue("QueryValueFields", rows.Select(r => r.EQValueField).ToArray());
      qo.AddKeyValue("QueryFields", rows.Select(GetField).ToArray());
      qo.AddKeyValue("QueryClauses", clauses.Select(c => c.Clause).ToArray());
      qo.AddKeyValue("QueryOperators", rows.Select(r => r.EQOperatorSymbol).ToArray());
      qo.AddKeyValue("QueryScalars", clauses.Select(c => c.Scalar).ToArray());
      qo.AddKeyValue("QueryConjunctions", rows.Where(r => r.EQShowConjunction).Select(r => r.EQConjIndex == 0 ? "And" : "Or").ToArray());
      qo.AddKeyValue("QuerySelectionColor", XmlUtil.SerializeCartoXObject(CIMColor.CreateRGBColor(255, 115, 223, 100)));
      INativePropertySet oq = await QueuedTask.Run(() => srv.GetSuitabilityQuery(qo));
      string outConnXML = (string)oq?.GetValue("OutputConnectXML");
      if (string.IsNullOrEmpty(outConnXML))
        return;
      var colorizer = XmlUtil.DeserializeXMLEx<CIMRasterColorizer>((string)oq.GetValue("ColorizerXML"), false);
      var util = new SAModelsUtil();
      var model = util.GetSuitabilityModelLayer();
      if (RestrictedAreasGroup == null && model != null)
      {
        RestrictedAreasGroup = model.Layers.OfType<GroupLayer>().FirstOrDefault(x => x.Name == SaModelsResources.RestrictedAreasGroupName)
          ?? await util.CreateGroupLayer(SaModelsResources.RestrictedAreasGroupName, false, 0, true, model);
      }
      if (RestrictedAreasGroup == null)
        return;
      bool isNew = RestrictedAreasGroup.Layers.FirstOrDefault(x => x.Name == SaModelsResources.RestrictedMapLayerName) == null;
      await util.AddOrRefreshModelLayer(isNew, SaModelsResources.RestrictedMapLayerName, outConnXML, RestrictedAreasGroup, colorizer, false, true);
      RestrictedMapConnect = outConnXML;
      RestrictedAppliedRows = new ObservableCollection<RestrictedItemsQueryClause>(rows);
    }

    /// <summary>
    /// Applies the restricted map to the model: masked by the suitability environments' mask (ApplyMaskToSuitabilityData), it
    /// stands in the restricted areas' group as RestrictedMaskLayerName, and its connection and dataset path are what the
    /// model's runs restrict to. With showProgress a progress dialog shows meanwhile.
    /// </summary>
    internal async Task ApplyRestrictedAreasToModel(bool showProgress)
    {
      if (RestrictedAreasGroup == null || string.IsNullOrEmpty(RestrictedMapConnect))
        return;
      var util = new SAModelsUtil();
      using (var progDlg = new ProgressDialog(SaModelsResources.ProgressRestrictedAreasMsg, SaModelsResources.ProgressCancelMsg, false))
      {
        if (showProgress)
          progDlg.Show();
        string applied = await QueuedTask.Run(() => util.ApplyMaskToSuitabilityData(RestrictedMapConnect));
        if (!string.IsNullOrEmpty(applied))
        {
          bool isNew = RestrictedAreasGroup.Layers.FirstOrDefault(x => x.Name == SaModelsResources.RestrictedMaskLayerName) == null;
          var layer = await util.AddOrRefreshModelLayer(isNew, SaModelsResources.RestrictedMaskLayerName, applied, RestrictedAreasGroup, null, false, false);
          RestrictedAppliedMapConnect = applied;
          RestrictedDatasetPath = await util.GetDatasetPathFromLayer(layer);
          UseRestrictedAreas = true;
        }
        progDlg.Hide();
      }
    }

    /// <summary>The row's field: the one at its index among its fields, else the text it shows.</summary>
    private static string GetField(RestrictedItemsQueryClause row)
    {
      return row.EQFieldItems != null && row.EQFieldIndex >= 0 && row.EQFieldIndex < row.EQFieldItems.Count ? row.EQFieldItems[row.EQFieldIndex] : row.EQFieldText;
    }

    /// <summary>
    /// The row's where clause and value, as the validate query tab writes them: text quoted (quotes doubled), operators 6 and 7
    /// passing the value on, numbers in the invariant culture ("0" when none); "in" wraps the value, null tests take none.
    /// </summary>
    private static (string Clause, string Scalar) GetWhereClause(RestrictedItemsQueryClause row)
    {
      string field = GetField(row);
      string op = row.EQOperatorSymbol ?? string.Empty;
      bool isStr = row.EQFieldTypes != null && row.EQFieldIndex >= 0 && row.EQFieldTypes.Count > row.EQFieldIndex && row.EQFieldTypes[row.EQFieldIndex] == 4;
      string scalar;
      if (isStr)
        scalar = "'" + (row.EQSelectedValue ?? string.Empty).Replace("'", "''") + "'";
      else if (row.EQOperatorIndex == 6 || row.EQOperatorIndex == 7)
        scalar = row.EQSelectedValue;
      else
        scalar = double.TryParse(row.EQSelectedValue, out double value) ? value.ToString(CultureInfo.InvariantCulture) : "0";
      if (Regex.IsMatch(op, "in", RegexOptions.IgnoreCase))
        return (field + " " + op + "(" + scalar + ")", scalar);
      if (Regex.IsMatch(op, "is null|is not null", RegexOptions.IgnoreCase))
        return (field + " " + op, scalar);
      return (field + " " + op + " " + scalar, scalar);
    }
  }
}
