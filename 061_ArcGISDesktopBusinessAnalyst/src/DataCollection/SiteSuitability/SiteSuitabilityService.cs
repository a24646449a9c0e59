/*
 * Builds an editable suitability model over an engine suitability layer, found through the
 * suitability analysis service. GetSiteSuitabilityModel looks the layer up by project ID, map URI
 * and layer URI and wraps it. The wrapper reads the criteria once, at construction, into
 * CriterionModel objects. The pane edits those in memory until UpdateCriteria writes the whole
 * list back in one call. Filter range and score-field queries go to the layer directly, and the
 * async ones run on the CIM thread.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ElraVo;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Interfaces;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Source;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability
{
  /// <summary>
  /// Gives the suitability model of a layer source: the engine's suitability analysis layer (through its
  /// suitability analysis service), its criteria read once; without a source or a service the model has
  /// no layer and no criteria.
  /// </summary>
  internal static class SiteSuitabilityService
  {
    public static ISuitabilityModel GetSiteSuitabilityModel(ISuitabilityLayerSource source)
    {
      // A null source and an unregistered service both give a null layer, so a model is still
      // returned, just with no criteria.
      ISuitabilityLayer layer = source == null ? null
        : ServiceManager.Find<ISuitabilityAnalysisService>()?.GetAnalysisLayer(source.ProjectID, source.MapUri, source.LayerUri);
      return new SuitabilityModel(layer);
    }

    private sealed class SuitabilityModel : ISuitabilityModel
    {
      private readonly ISuitabilityLayer _layer;
      private readonly List<CriterionModel> _criteria;

      public SuitabilityModel(ISuitabilityLayer layer)
      {
        _layer = layer;
        // Criteria are read by index from 0 up to GetCriteriaCount() - 1. From then on, Criteria
        // and UpdateCriteria use only this list.
        _criteria = layer == null ? new List<CriterionModel>()
          : Enumerable.Range(0, layer.GetCriteriaCount()).Select(i => new CriterionModel(layer.GetCriterion(i))).ToList();
      }

      public IReadOnlyList<ICriterionModel> Criteria => _criteria;

      public void UpdateCriteria()
      {
        // Every criterion is sent, edited or not, in list order and with the array length. Without
        // a layer the edits are dropped.
        CriterionInfo[] infos = _criteria.Select(criterion => criterion.Info).ToArray();
        _layer?.SetCriteriaProperties(infos, infos.Length);
      }

      public void SetFinalScoreFilterRange(FinalScoreFilterRange range)
      {
        if (_layer == null)
          return;
        // The engine's range type (041's ServiceContracts) is taken from the layer, as this part declares
        // another of that name.
        var layerRange = _layer.GetFinalScoreFilterRange();
        // Only Min and Max are overwritten on the object the layer gave back, so anything else it
        // holds goes back unchanged.
        layerRange.Min = range.Min;
        layerRange.Max = range.Max;
        _layer.SetFinalScoreFilterRange(layerRange);
      }

      public Task<FinalScoreFilterRange> GetFinalScoreFilterRangeAsync()
      {
        return ThreadTools.RunInCIMThreadAsync(() =>
        {
          var range = _layer.GetFinalScoreFilterRange();
          return new FinalScoreFilterRange { Min = range.Min, Max = range.Max };
        });
      }

      public Task<bool> IsScoreFieldsExistAsync()
      {
        // Answers false without asking the engine when there is no layer.
        return ThreadTools.RunInCIMThreadAsync(() => _layer != null && _layer.IsFinalScoreFieldExist());
      }
    }

    private sealed class CriterionModel : ICriterionModel
    {
      public CriterionInfo Info;

      public CriterionModel(CriterionInfo info)
      {
        Info = info;
      }

      public string Name => Info.Title;

      /// <summary>
      /// Weight and IsLocked write straight into Info, so an edit reaches the engine only when the
      /// owning model's UpdateCriteria sends Info back.
      /// </summary>
      public double Weight
      {
        get => Info.Weight;
        set => Info.Weight = value;
      }

      public bool IsLocked
      {
        get => Info.IsLocked;
        set => Info.IsLocked = value;
      }
    }
  }
}
