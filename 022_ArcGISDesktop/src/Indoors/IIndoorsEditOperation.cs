using System.Threading.Tasks;

namespace ArcGIS.Desktop.Indoors
{
  /// <summary>The edit a view shown in the indoors pane runs: whether it can run, and running it (true when it completed).</summary>
  internal interface IIndoorsEditOperation
  {
    Task<bool> ExecuteAsync();

    bool ValidateRunnable();
  }
}
