/*
 * Exposes a utility-network diagram template as a managed wrapper over a native handle. Each
 * accessor first calls ValidateCall, then calls into the interop layer, turning any COMException
 * into a geodatabase exception. GetNetworkDiagram looks a diagram up by name through a short-lived
 * DiagramManager and keeps it only if it belongs to this template. It also disposes every
 * temporary wrapper it creates.
 */
using static ArcGIS.Core.Internal.Interop;
using ArcGIS.Core.Data.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Data.UtilityNetwork.NetworkDiagrams
{
  public sealed class DiagramTemplate : CoreObjectsBase
  {
    #region ICoreObject

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramTemplate(IntPtr datasetHandle)
    {
      // A zero handle is rejected before Attach, so every instance built from a handle wraps a
      // non-zero native pointer.
      if (datasetHandle == IntPtr.Zero)
        throw new ArgumentNullException("datasetHandle");

      this.Attach(datasetHandle);
    }

    #endregion

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramTemplate() : base()
    {
    }

    #region Methods

    public DiagramManager DiagramManager { get { return GetDiagramManager(); } }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramManager GetDiagramManager()
    {
      ValidateCall();
      try
      {
        var handle = Internal.Interop.DiagramTemplate.DiagramTemplate_GetDiagramDataset(this.Handle);
        // Every call wraps a newly fetched dataset handle in its own DiagramManager;
        // GetNetworkDiagram disposes the one it receives.
        return new DiagramManager(handle);
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    public string Name { get { return GetName(); } }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal string GetName()
    {
      ValidateCall();
      try
      {
        return Internal.Interop.DiagramTemplate.DiagramTemplate_GetName(Handle);
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    public NetworkDiagram GetNetworkDiagram(string name)
    {
      ValidateCall();

      DiagramManager diagramManager = null;
      DiagramTemplate diagramTemplate = null;

      NetworkDiagram diagram = null;
      try
      {
        diagramManager = GetDiagramManager();
        if (diagramManager != null)
          diagram = diagramManager.GetNetworkDiagram(name);

        if (diagram != null)
        {
          diagramTemplate = diagram.GetDiagramTemplate();
          // The manager may find a diagram of that name under another template. For example,
          // asking template "A" for a diagram made from template "B" disposes that diagram and
          // returns null.
          if (diagramTemplate == null || diagramTemplate.GetName() != GetName())
          {
            if (diagram != null)
              diagram.Dispose();
            diagram = null;
          }
        }
      }
      catch (COMException e)
      {
        // A diagram is disposed on failure so a partly built result does not keep its native
        // object alive.
        if (diagram != null)
          diagram.Dispose();
        diagram = null;
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
      catch (Exception e)
      {
        if (diagram != null)
          diagram.Dispose();
        diagram = null;
        throw e;
      }
      finally
      {
        // This runs on every path and releases only the temporary manager and template; the
        // returned diagram belongs to the caller.
        if (diagramManager != null)
          diagramManager.Dispose();
        if (diagramTemplate != null)
          diagramTemplate.Dispose();
      }
      return diagram;
    }

    public IReadOnlyList<NetworkDiagram> GetNetworkDiagrams()
    {
      ValidateCall();
      try
      {
        IntPtr[] diagramHandles = Internal.Interop.DiagramTemplate.DiagramTemplate_GetNetworkDiagrams(Handle);

        // A null handle array becomes an empty read-only list, so callers never receive null.
        if (diagramHandles == null)
          return new List<NetworkDiagram>(0).AsReadOnly();

        List<NetworkDiagram> geodatabaseList = new List<NetworkDiagram>();
        for (int i = 0; i < diagramHandles.Length; i++)
        {
          // Each handle becomes one NetworkDiagram, in the order the interop call returned them.
          geodatabaseList.Add(new NetworkDiagram(diagramHandles[i]));
        }

        return geodatabaseList.AsReadOnly();
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    #endregion
  }
}
