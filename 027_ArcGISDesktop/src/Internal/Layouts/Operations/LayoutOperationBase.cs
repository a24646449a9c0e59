using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.Operations
{
  /// <summary>
  /// The base of the layout and element operations whose work runs on the worker thread: it
  /// gives them the progressor to run it with, a progress dialog named after the operation when
  /// the operation was made to show progress, and none otherwise.
  /// </summary>
  internal abstract class LayoutOperationBase : Operation
  {
    private readonly bool _showProgress;

    protected LayoutOperationBase(bool showProgress)
    {
      _showProgress = showProgress;
    }

    protected Progressor Progressor => _showProgress ? new ProgressorSource(Name, true).Progressor : Progressor.None;
  }
}
