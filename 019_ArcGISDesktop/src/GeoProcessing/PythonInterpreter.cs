using System.Threading.Tasks;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// Stand-in for the engine's Python interpreter (its notebook service, connection files, kernels and notebook server),
  /// which no source here gives: there is no notebook service, so the notebook's interpreter state manager stops at its
  /// first step with a failure; a connection file is never made, and a kernel or a server is never launched.
  /// </summary>
  public sealed class PythonInterpreter
  {
    private static readonly PythonInterpreter _interpreter = new PythonInterpreter();

    private PythonInterpreter() { }

    public static PythonInterpreter GetInterpreter() => _interpreter;

    /// <summary>The engine's notebook service: none here.</summary>
    public object GetNotebookService() => null;

    /// <summary>The failure value that the state manager reads as no connection file.</summary>
    public Task<string> CreateConnectionFile() => Task.FromResult("failed_create_connection_path");

    /// <summary>A negative result: no kernel launched.</summary>
    public Task<int> LaunchNotebookKernel(string connectionFile) => Task.FromResult(-1);

    /// <summary>No server launched: no address.</summary>
    public Task<string> LaunchNotebookServer(string code) => Task.FromResult<string>(null);

    public void InterruptKernel() { }
  }
}
