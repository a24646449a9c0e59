using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Interfaces
{
  /// <summary>
  /// A suitability analysis layer as the suitability pane edits it: its criteria (written back to the
  /// layer by UpdateCriteria) and the final score range that filters its sites.
  /// </summary>
  internal interface ISuitabilityModel
  {
    IReadOnlyList<ICriterionModel> Criteria { get; }

    void UpdateCriteria();

    void SetFinalScoreFilterRange(FinalScoreFilterRange range);

    Task<FinalScoreFilterRange> GetFinalScoreFilterRangeAsync();

    Task<bool> IsScoreFieldsExistAsync();
  }
}
