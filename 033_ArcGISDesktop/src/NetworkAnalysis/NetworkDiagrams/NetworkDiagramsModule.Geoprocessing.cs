using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  internal sealed partial class NetworkDiagramsModule : Module
  {
    /// <summary>
    /// Runs a diagram tool of the new diagram steps under a cancelable progress dialog, as the other
    /// diagram commands run theirs: outputs overwritten, the run added to the history. A canceled or
    /// failed run gives null (a failure shows the tool's warnings and errors); warnings of a run that
    /// succeeded are shown as one notification.
    /// </summary>
    internal static async Task<IGPResult> ExecuteWithProgressSourceAsync(string toolName, IReadOnlyList<string> parameters)
    {
      using (var progressDlg = new ProgressDialog(Resources.Progressor_GenerateNewDiagram, Resources.CancelingMessage, true))
      using (var cps = new CancelableProgressorSource(progressDlg))
      {
        var result = await Geoprocessing.ExecuteToolAsync(toolName, parameters, NetworkDiagramsUtil.OverwriteOutput(), cps.Progressor, GPExecuteToolFlags.AddToHistory);
        if (result == null || result.IsCanceled)
          return null;

        if (result.IsFailed || result.ErrorCode > 1)
        {
          Geoprocessing.ShowMessageBox(result.Messages.Where(msg => msg.Type is GPMessageType.Error or GPMessageType.Warning), Resources.NewDiagramTitle, GPMessageBoxStyle.Error);
          return null;
        }

        if (result.HasWarnings)
        {
          string message = "";
          foreach (var msg in result.Messages.Where(msg => msg.Type == GPMessageType.Warning))
            message += msg.Text + "\n";
          FrameworkApplication.AddNotification(new Notification()
          {
            ImageSource = Application.Current.Resources["Warning_Toast48"] as System.Windows.Media.ImageSource,
            Title = Resources.NewDiagramTitle,
            Message = message
          });
        }
        return result;
      }
    }
  }
}
