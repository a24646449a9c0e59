/*
 * Accepts a map member whose table has a string field other than the editor-tracking editor and
 * creator fields; any exception yields false.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class RegularExpressionMapMemberFilter : ReviewerRuleResourceFilter
  {
    protected override async Task<bool> CanAddImpl(object objResource)
    {
      try
      {
        var mapMember = objResource as MapMember;
        // Read on the QueuedTask; a non-MapMember gives null and is rejected.
        var layerConnection = await QueuedTask.Run(() => mapMember?.GetDataConnection());
        if (layerConnection is null)
          return false;

        var mapMemberTable = await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetTableFromDataConnectionAsync(layerConnection.ToXml());
        // Names compare case-insensitively, and the tracking fields are excluded only when
        // tracking is enabled; a null table, field collection or array yields false.
        return mapMemberTable?.Fields?.FieldArray?.Where(x => x.Type == esriFieldType.esriFieldTypeString)
                              .Where(x => !mapMemberTable.EditorTrackingEnabled ||
                                          string.Compare(mapMemberTable.EditorFieldName, x.Name, true) != 0 &&
                                          string.Compare(mapMemberTable.CreatorFieldName, x.Name, true) != 0)
                              .Any() ?? false;
      }
      catch (System.Exception)
      {
        return false;
      }
    }
  }
}
