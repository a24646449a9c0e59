/*
 * Accepts a resource only when ReviewerUtils reports both VCS and Z values for it, checked in one
 * QueuedTask; the Z check is skipped once the VCS check fails.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class HasVcsAndZMapMemberFilter : ReviewerRuleResourceFilter
  {
    protected override async Task<bool> CanAddImpl(object objResource)
    {
      var fcHasZValuesAndVCS = await QueuedTask.Run(() => ReviewerUtils.HasVCSFromObject(objResource) && ReviewerUtils.HasZFromObject(objResource));

      return fcHasZValuesAndVCS;
    }
  }
}
