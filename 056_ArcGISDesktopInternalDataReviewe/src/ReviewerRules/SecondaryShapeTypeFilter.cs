/*
 * Accepts a map member with the same geometry type as a primary map member; the primary's type is
 * fetched once, started in the constructor, and every check awaits that shared task.
 */
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class SecondaryShapeTypeFilter : ReviewerRuleResourceFilter
  {
    private readonly Task<GeometryType> _primaryShapeTypeTask;

    public SecondaryShapeTypeFilter(MapMember primaryMapMember)
    {
      _primaryShapeTypeTask = QueuedTask.Run(() => ReviewerUtils.GetShapeTypeFromObject(primaryMapMember));
    }

    protected override async Task<bool> CanAddImpl(object objResource)
    {
      var primaryShapeType = await _primaryShapeTypeTask;

      var secondaryFcShapeType = await QueuedTask.Run(() =>
      {
        var obj = objResource as MapMember;
        // A non-MapMember resource is rejected without a lookup.
        return obj != null && primaryShapeType == ReviewerUtils.GetShapeTypeFromObject(obj);
      });

      return secondaryFcShapeType;
    }
  }
}
