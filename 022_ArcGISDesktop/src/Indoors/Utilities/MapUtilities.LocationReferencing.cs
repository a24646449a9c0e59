using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
  internal static partial class MapUtilities
  {
    /// <summary>Lets the task run on without awaiting it; its failure is logged.</summary>
    internal static async void NonAwaitCall(Task task)
    {
      try
      {
        await task;
      }
      catch (Exception e)
      {
        Logger.Error(e);
      }
    }
  }
}
