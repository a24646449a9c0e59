using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Analyst3D
{
  public partial class Analyst3DModule
  {
    /// <summary>The engine's 3D analyst service calls, in the forms the LAS filter code awaits.</summary>
    internal static Analyst3DServiceCalls Analyst3DService { get; } = new Analyst3DServiceCalls();

    /// <summary>The class code that LAS point reclassification gives (-1: the class is left as it is).</summary>
    internal static int NewClassCode { get; set; } = -1;

    /// <summary>Turns an aborted engine call into a cancellation (the COM exception inside); the rest as the translator gives them.</summary>
    internal static Exception Translate(COMException e)
    {
      return ExceptionTranslator.Translate(e, hr => hr == unchecked((int)0x80004004) ? new OperationCanceledException(e.Message, e) : null);
    }

    internal class Analyst3DServiceCalls
    {
      private static ServiceContracts.IAnalyst3DService Service => Internal.Framework.Utilities.ServiceManager.Find<ServiceContracts.IAnalyst3DService>();

      /// <summary>
      /// The LAS layer's class code and return statistics and filter: statistics class codes, filter class codes,
      /// statistics returns, filter returns, class flag point counts, the header's miscellaneous values (LAS major
      /// and minor version, point record format, statistics up to date) and the flags.
      /// </summary>
      public Task<Tuple<int[], int[], int[], int[], double[], int[], int>> GetLASStatsAndFilter(string lasLayerPath)
      {
        var projectID = Project.Current.GetID();
        return QueuedTask.Run(() =>
        {
          Service.GetLASStatsAndFilter(projectID, lasLayerPath, out int[] statsCodes, out int[] filterCodes, out int[] statsReturns,
            out int[] filterReturns, out double[] cFlagPoints, out int[] miscInfo, out int flags);
          return Tuple.Create(statsCodes, filterCodes, statsReturns, filterReturns, cFlagPoints, miscInfo, flags);
        });
      }
    }
  }
}

namespace ArcGIS.Desktop.Analyst3D
{
  public partial class Analyst3DModule
  {
    /// <summary>
    /// The statistics (minimum, maximum, mean, standard deviation) of a LAS attribute of the layer, one item each
    /// histogram the engine gives (its CIM XML), without a heading; null when it gives none.
    /// </summary>
    internal static Task<Internal.Analyst3D.Symbology.StatisticsItem[]> InternalLoadLasAttributeStatistics(int projectID, string mapPath, string layerPath,
      Internal.Analyst3D.LasAttributeTypeInternal lasAttribute, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        var histograms = SurfaceLayerService.GetAttributeStatsFromLasDatasetLayer(projectID, mapPath, layerPath, lasAttribute);
        return histograms?.Select(xml => new Internal.Analyst3D.Symbology.StatisticsItem(
          string.Empty, ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.StatsHistogram>(xml, false))).ToArray();
      }, progressor);
    }
  }
}
