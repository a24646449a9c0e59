using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace Geoprocessing.Controls
{
  /// <summary>The geocoding controls' calls to the engine's field mapper (IGeocodingMLService).</summary>
  internal static class geocGPHelper
  {
    static IGeocodingMLService service()
    {
      var srv = ServiceManager.Find<IGeocodingMLService>();
      srv?.Initialize();
      return srv;
    }

    /// <summary>Whether the engine can map tables' fields to the locator's role fields.</summary>
    internal static Task<bool> IsCLTAutoMapperAvailable()
    {
      return QueuedTask.Run(() => service()?.IsCLTFieldMapperAvailable() ?? false);
    }

    /// <summary>
    /// For each table path, the table field mapped to each of its role fields (in the role fields'
    /// order, TableFieldIndex -1 where none fits). The engine first classifies the tables' fields,
    /// reporting to the progressor (its count the tables' fields) and stopping when it is canceled.
    /// </summary>
    internal static Task<Dictionary<string, List<GeocMappedLocatorField>>> MapFieldsAsync(
      Dictionary<string, (List<string> KeyFields, List<string> TableFields)> tableFieldsByPath, int totalFields, CancelableProgressorSource progressorSource)
    {
      return QueuedTask.Run(() =>
      {
        var result = new Dictionary<string, List<GeocMappedLocatorField>>();
        var srv = service();
        if (srv == null)
          return result;
        var progressor = (CancelableProgressor)progressorSource.Progressor;
        progressor.Max = (uint)totalFields;
        srv.ClassifyTableFields(tableFieldsByPath.Keys.ToArray(), new progress_sync(progressor));
        foreach (var (path, fields) in tableFieldsByPath)
        {
          if (progressor.IsCanceled)
            break;
          var indexes = srv.GetFieldMapping(path, fields.KeyFields.ToArray()) ?? new int[0];
          result[path] = fields.KeyFields.Select((role, i) =>
          {
            int index = i < indexes.Length ? indexes[i] : -1;
            bool found = index >= 0 && index < fields.TableFields.Count;
            return new GeocMappedLocatorField
            {
              RoleField = role,
              TableField = found ? fields.TableFields[index] : null,
              TableFieldIndex = found ? index : -1
            };
          }).ToList();
        }
        return result;
      });
    }

    /// <summary>Hands the engine's progress to the progressor and its cancel back to the engine.</summary>
    sealed class progress_sync : IGeocodingProgressSync
    {
      readonly CancelableProgressor _progressor;
      internal progress_sync(CancelableProgressor progressor) => _progressor = progressor;

      public void OnBegin(int steps) { _progressor.Max = (uint)steps; _progressor.Value = 0; }
      public void OnEnd() => _progressor.Value = _progressor.Max;
      public void OnProgressStep(int step) => _progressor.Value = (uint)step;
      public void OnProgressMessage(string msg) => _progressor.Message = msg;
      public int Canceled() => _progressor.IsCanceled ? 1 : 0;
      public void Step(int incrementBy) => _progressor.Value += (uint)incrementBy;
    }
  }
}
