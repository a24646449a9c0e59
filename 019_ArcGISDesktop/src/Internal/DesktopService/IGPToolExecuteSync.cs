using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// What the engine calls back while it runs a tool for another host (the notebook's kernel): its progress, messages,
  /// the question whether to cancel, and the run's start and end. The engine's declaration is not in the first commit:
  /// the members are the ones the implementers give.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IGPToolExecuteSync
  {
    void OnProgressMessage([In, MarshalAs(UnmanagedType.BStr)] string txt);

    void OnProgressPos([In] int pos);

    /// <summary>-1 where the run is to be cancelled, else 0.</summary>
    int IsCanceled();

    /// <summary>A message of the run as XML.</summary>
    void OnMessage([In, MarshalAs(UnmanagedType.BStr)] string xml);

    /// <summary>The run starts: the id of its history item.</summary>
    void OnBeginExecute([In, MarshalAs(UnmanagedType.BStr)] string path_id);

    /// <summary>The run ended: its result as XML.</summary>
    void OnEndExecute([In, MarshalAs(UnmanagedType.BStr)] string ret_xml);

    /// <summary>A command of the service to its host; 0 where it is not handled.</summary>
    int ServiceCommand([In, MarshalAs(UnmanagedType.BStr)] string cmd);
  }

  /// <summary>What the engine's Python service calls back with: the text that its interpreter writes, with its kind (output or error).</summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IPythonServiceSync
  {
    void OnOutput([In, MarshalAs(UnmanagedType.BStr)] string txt, [In] int type);
  }
}
