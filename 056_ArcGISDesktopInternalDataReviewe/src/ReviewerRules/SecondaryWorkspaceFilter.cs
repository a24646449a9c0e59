/*
 * Accepts a map member in the same workspace as the primary, comparing the strings ReviewerUtils
 * returns; the primary's string comes from a task started once in the constructor.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class SecondaryWorkspaceFilter : ReviewerRuleResourceFilter
  {
    private readonly Task<string> _primaryWorkspaceStringTask;

    public SecondaryWorkspaceFilter(MapMember primaryMapMember)
    {
      _primaryWorkspaceStringTask = GetWorkspaceStringAsync(primaryMapMember);
    }

    /// <summary>
    /// Gets the member's workspace connection, then queries its workspace string with no
    /// progressor.
    /// </summary>
    private static async Task<string> GetWorkspaceStringAsync(MapMember mapMember)
    {
      var workspaceConnection = await ReviewerUtils.GetWorkspaceConnectionFromSource(mapMember);
      return await ReviewerUtils.QueryWorkspaceFromWorkspaceConnectionAsync(workspaceConnection, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
    }

    protected override async Task<bool> CanAddImpl(object objResource)
    {
      try
      {
        var primaryWorkSpaceString = await _primaryWorkspaceStringTask;
        var objMapMember = objResource as MapMember;

        // Invariant-culture, case-sensitive comparison; a non-MapMember is rejected before
        // querying.
        var currentResourceIsSameWorkspaceAsPrimaryResource = objMapMember is not null &&
                                                      StringComparer.InvariantCulture.Equals(primaryWorkSpaceString, await GetWorkspaceStringAsync(objMapMember));

        return currentResourceIsSameWorkspaceAsPrimaryResource;
      }
      catch (Exception)
      {
        // Any exception, including one from the primary's task, is reported as false.
        return false;
      }
    }
  }
}
