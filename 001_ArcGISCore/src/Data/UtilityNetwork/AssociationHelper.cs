/*
 * Holds one association between two network elements as a mutable record. The constructor stores
 * its type, the from and to endpoint helpers, the visibility flag, object ID, global ID and
 * percent-along value, and each can be reassigned afterwards.
 */
namespace ArcGIS.Core.Data.UtilityNetwork
{
  /// <summary>
  /// An association with additional information.
  /// </summary>
  internal sealed class AssociationHelper
  {
    /// <summary>
    /// Arguments are stored as given with no null or range checks, so null endpoint helpers are
    /// accepted.
    /// </summary>
    internal AssociationHelper(AssociationType associationType, ElementHelper fromElementHelper, ElementHelper toElementHelper,
        bool isContentVisible, long objectID, System.Guid globalID, double percentAlong)
    {
      AssociationType = associationType;
      FromElementHelper = fromElementHelper;
      ToElementHelper = toElementHelper;
      IsContentVisible = isContentVisible;
      ObjectID = objectID;
      GlobalID = globalID;
      PercentAlong = percentAlong;
    }

    internal AssociationType AssociationType { get; set; }

    internal ElementHelper FromElementHelper { get; set; }

    internal ElementHelper ToElementHelper { get; set; }

    internal bool IsContentVisible { get; set; }

    internal long ObjectID { get; set; }

    internal System.Guid GlobalID { get; set; }

    internal double PercentAlong { get; set; }
  }
}
