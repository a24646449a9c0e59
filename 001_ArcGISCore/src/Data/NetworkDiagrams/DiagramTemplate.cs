using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

using ArcGIS.Core.Data.Exceptions;
namespace ArcGIS.Core.Data.NetworkDiagrams
{

  /// <summary>
  /// A diagram template that resides within a diagram manager.
  /// </summary>
  /// <remarks>
  /// The diagram template is the main object that is used to create new network diagrams.  It acts as a template for the new diagram.   Often templates are set up to create a diagram for an entire network, but it is also possible to have templates that initially hold only specific features from the network.  When the diagram is created the appropriate templates from the current workspace should be provided to a call to <see cref="DiagramManager.CreateNetworkDiagram"/>.
  /// <code>
  /// public void CreateDiagram(DiagramManager diagramManager, IEnumerable&lt;Guid&gt; globalIDs)
  /// {
  ///   IEnumerable&lt;DiagramTemplate&gt; templates = diagramManager.GetDiagramTemplates();
  ///   if (templates.Count() > 0)
  ///   {
  ///     // this example will create a network diagram using the first diagram template
  ///     // encountered.
  ///     DiagramTemplate diagramTemplate = templates.First();
  ///     NetworkDiagram diagram = diagramManager.CreateNetworkDiagram(diagramTemplate, globalIDs);
  ///   }
  /// }
  /// </code>
  /// </remarks>
  public sealed class DiagramTemplate : CoreObjectsBase
  {
    /// <summary>
    /// Gets the CLSID GUID for the COM object that implements this class.
    /// </summary>
    /// <value>
    /// The CLSID GUID for the COM object.
    /// </value>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      // An empty CLSID means no COM object is created from a class ID; the template only wraps a
      // native handle.
      return Guid.Empty;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramTemplate(IntPtr datasetHandle)
    {
      if (datasetHandle == IntPtr.Zero)
      {
        throw new ArgumentNullException("datasetHandle");
      }

      Attach(datasetHandle);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramTemplate()
    {
    }

    /// <summary>
    /// Retrieves the diagram manager that contains this diagram template.
    /// </summary>
    public DiagramManager DiagramManager
    {
      get
      {
        return GetDiagramManager();
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramManager GetDiagramManager()
    {
      ValidateCall();

      try
      {
        // Each call returns a new manager wrapper; the caller owns it and should dispose it.
        return new DiagramManager(ArcGIS.Core.Internal.Interop.DiagramTemplate.DiagramTemplate_GetDiagramDataset(Handle));
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// The diagram template name.
    /// </summary>
    public string Name
    {
      get
      {
        return GetName();
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal string GetName()
    {
      ValidateCall();

      try
      {
        return ArcGIS.Core.Internal.Interop.DiagramTemplate.DiagramTemplate_GetName(Handle);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Retrieves the diagram having the specified name.
    /// </summary>
    /// <param name="name">Diagram name.</param>
    /// <returns>
    /// A NetworkDiagram object, or null if no diagram of this template has the specified name.
    /// </returns>
    /// <exception cref="GeodatabaseException">The diagram could not be retrieved.</exception>
    public NetworkDiagram GetNetworkDiagram(string name)
    {
      // Looks the diagram up through the whole manager, then keeps it only if its template name
      // matches this template's name. Any diagram that fails the check is disposed before null is
      // returned.
      ValidateCall();

      DiagramManager manager = null;
      DiagramTemplate diagramTemplate = null;
      NetworkDiagram networkDiagram = null;
      try
      {
        manager = GetDiagramManager();
        if (manager != null)
        {
          networkDiagram = manager.GetNetworkDiagram(name);
        }

        if (networkDiagram != null)
        {
          diagramTemplate = networkDiagram.GetDiagramTemplate();
          // The match is on template name; a diagram with no template counts as a non-match.
          if ((diagramTemplate == null) || (diagramTemplate.GetName() != GetName()))
          {
            if (networkDiagram != null)
            {
              networkDiagram.Dispose();
            }
            networkDiagram = null;
          }
        }

        return networkDiagram;
      }
      catch (COMException ex)
      {
        if (networkDiagram != null)
        {
          networkDiagram.Dispose();
        }
        networkDiagram = null;
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      catch (Exception ex)
      {
        if (networkDiagram != null)
        {
          networkDiagram.Dispose();
        }
        networkDiagram = null;
        // Rethrowing with throw ex resets the stack trace. The diagram is disposed first so that
        // no half-returned wrapper is left behind.
        throw ex;
      }
      finally
      {
        // The manager and the looked-up template are temporary and are released on every path. The
        // diagram is not released here, because it is returned to the caller.
        if (manager != null)
        {
          manager.Dispose();
        }
        if (diagramTemplate != null)
        {
          diagramTemplate.Dispose();
        }
      }
    }

    /// <summary>
    /// Retrieves the list of diagrams contained in this template.
    /// </summary>
    /// <returns></returns>
    public IReadOnlyList<NetworkDiagram> GetNetworkDiagrams()
    {
      ValidateCall();

      try
      {
        IntPtr[] handles = ArcGIS.Core.Internal.Interop.DiagramTemplate.DiagramTemplate_GetNetworkDiagrams(Handle);
        // A null handle array from the native call means the template has no diagrams and gives an
        // empty list.
        if (handles == null)
        {
          return new List<NetworkDiagram>(0).AsReadOnly();
        }

        List<NetworkDiagram> items = new List<NetworkDiagram>();
        for (int i = 0; i < handles.Length; i++)
        {
          items.Add(new NetworkDiagram(handles[i]));
        }
        return items.AsReadOnly();
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }
  }
}
