using System;
using System.Linq;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.ViewModels.Criteria
{
  /// <summary>
  /// Keeps the criteria's weights at 100 percent in all.
  /// </summary>
  internal static class CriteriaUtils
  {
    private const double TotalWeight = 100;

    /// <summary>
    /// After a weight changed (the changed criterion's, or none), the unlocked criteria other than the
    /// changed one share what the locked ones and the changed one leave of 100 percent, in the
    /// proportions of their weights (evenly when these are all 0).
    /// </summary>
    public static void RecalculateWeights(ICriterionViewModelWeightInfo[] criteria, ICriterionViewModelWeightInfo changed)
    {
      ICriterionViewModelWeightInfo[] free = criteria.Where(criterion => !criterion.IsLocked && criterion != changed).ToArray();
      if (free.Length == 0)
        return;

      double remain = Math.Max(0, TotalWeight - criteria.Except(free).Sum(criterion => criterion.WeightInPercents));
      double freeWeight = free.Sum(criterion => criterion.WeightInPercents);
      foreach (ICriterionViewModelWeightInfo criterion in free)
        criterion.WeightInPercents = freeWeight > 0 ? criterion.WeightInPercents * remain / freeWeight : remain / free.Length;
    }
  }
}
