using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>The steps that AddToNewLinkChart_Explicit_Internal awaits while a new link chart is filled.</summary>
  internal static class LinkChartOpeningSteps
  {
    extension(FrameworkApplication)
    {
      /// <summary>Completes once the UI thread has run what was queued before it at the priority.</summary>
      internal static Task GetAfterIdle(DispatcherPriority priority)
        => Application.Current.Dispatcher.InvokeAsync(() => { }, priority).Task;
    }

    /// <summary>Shows the message on the progressor (and its dialog).</summary>
    internal static Task ShowAfterAsync(this Progressor progressor, string message)
    {
      progressor.Message = message;
      return Task.CompletedTask;
    }
  }
}
