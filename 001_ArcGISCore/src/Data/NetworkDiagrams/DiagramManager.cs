using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// The diagram manager is the main entry point for working with network diagrams.
  /// </summary>
  /// <remarks>
  /// The diagram manager offers several methods of creating a new network diagram.   The most basic method is <see cref="DiagramManager.CreateNetworkDiagram"/>. For example, this call will create a diagram by passing in the diagram template that applies to the network and the global IDs of the network features to include.
  /// <code>
  /// public void CreateNetworkDiagram(DiagramManager diagramManager, IEnumerable&lt;Guid&gt; globalIDs)
  /// {
  ///   IReadOnlyList&lt;DiagramTemplate&gt; diagramTemplates = diagramManager.GetDiagramTemplates();
  ///   if (diagramTemplates.Count > 0)
  ///   {
  ///     // typically there is one default template per network
  ///     DiagramTemplate diagramTemplate = diagramTemplates[0];
  ///     diagramManager.CreateNetworkDiagram(diagramTemplate, globalIDs);
  ///   }
  /// }
  /// </code>
  /// </remarks>
  public sealed class DiagramManager : CoreObjectsBase
  {
    /// <inheritdoc/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      // An empty CLSID means no COM object is created from a class ID; the instance only wraps a
      // handle passed to Attach.
      return Guid.Empty;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramManager(IntPtr datasetHandle)
    {
      // A zero handle is rejected up front, so a constructed manager always wraps a native
      // dataset.
      if (datasetHandle == IntPtr.Zero)
      {
        throw new ArgumentNullException("datasetHandle");
      }

      Attach(datasetHandle);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramManager()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal bool IsInServiceMode
    {
      get
      {
        // Each access builds a new UtilityNetwork wrapper through GetNetwork.
        return GetNetwork<UtilityNetwork.UtilityNetwork>().IsInServiceMode;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Datastore GetDatastoreInternal()
    {
      return GetNetwork<UtilityNetwork.UtilityNetwork>().GetDatastoreInternal();
    }

    /// <summary>
    /// The <see cref="UtilityNetwork.UtilityNetwork"/> to which this diagram pertains.
    /// </summary>
    /// <exception cref="InvalidOperationException">
    /// When the network type does not match <typeparamref name="T"/>.
    /// </exception>
    /// <returns></returns>
    public T GetNetwork<T>()
      where T : Dataset
    {
      ValidateCall();

      Type typeOfNetwork = typeof(T);
      try
      {
        // Always builds a UtilityNetwork with no datastore. The cast throws InvalidCastException
        // when T is a Dataset type that UtilityNetwork is not.
        return (T)(Dataset)new UtilityNetwork.UtilityNetwork(DiagramDataset.DiagramDataset_GetNetwork(Handle), (Datastore)null);
      }
      catch (InvalidCastException)
      {
        throw new InvalidOperationException(string.Format("Could not get the network as type {0}.  Please make sure the dataset type is correct.", typeOfNetwork.Name));
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Retrieves a network diagram by name.
    /// </summary>
    /// <param name="name">The diagram name.</param>
    /// <returns>
    /// Null if no network diagram with the specified name was found.
    /// </returns>
    /// <exception cref="ArgumentException">The <paramref name="name"/> parameter cannot be null or an empty.</exception>
    public NetworkDiagram GetNetworkDiagram(string name)
    {
      ValidateCall();

      // Null and whitespace-only names are both rejected, and the trimmed name is what gets looked
      // up.
      string trimmedName = (name != null) ? name.Trim() : string.Empty;
      if (trimmedName.Length <= 0)
      {
        throw new ArgumentException("The 'name' argument cannot be null or an empty string.");
      }

      try
      {
        IntPtr networkDiagramHandle = DiagramDataset.DiagramDataset_GetNetworkDiagram(Handle, trimmedName);
        // A zero handle from the native call means no diagram has that name, and is reported as
        // null rather than as an error.
        return networkDiagramHandle == IntPtr.Zero ? null : new NetworkDiagram(networkDiagramHandle);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Creates a new network diagram and inserts the new diagram into its workspace.
    /// </summary>
    /// <param name="diagramTemplate">The diagram template to use for the new diagram.</param>
    /// <param name="globalIDs">A collection of specific network feature global IDs that will be included in the new diagram.</param>
    /// <returns>
    /// The new network diagram object.
    /// </returns>
    /// <exception cref="ArgumentException">The <paramref name="globalIDs"/> argument cannot be null or an empty list.</exception>
    /// <exception cref="ArgumentNullException">The <paramref name="diagramTemplate"/> parameter cannot be null.</exception>
    /// <exception cref="GeodatabaseException">The diagram could not be created.</exception>
    public NetworkDiagram CreateNetworkDiagram(DiagramTemplate diagramTemplate, IEnumerable<Guid> globalIDs)
    {
      ValidateCall();

      // Creation is refused while an edit operation is in progress, and this check runs before the
      // arguments are validated.
      GeodatabaseUtil.ThrowIfEditOperationIsInProgress((Geodatabase)GetDatastoreInternal());

      if (diagramTemplate == null)
      {
        throw new ArgumentNullException("diagramTemplate");
      }

      // Count() may enumerate a lazy sequence; the loop below calls Count() and ElementAt again,
      // so the source is walked several times and should give the same items each time.
      if ((globalIDs == null) || (globalIDs.Count() == 0))
      {
        throw new ArgumentException("The 'globalIDs' argument cannot be null or an empty list.");
      }

      try
      {
        string[] strGlobalIDs = new string[globalIDs.Count()];
        for (int i = 0; i < globalIDs.Count(); i++)
        {
          // "B" format wraps the GUID in braces with hyphens. Case is left as it is here, unlike
          // the diagram query, which upper-cases.
          strGlobalIDs[i] = globalIDs.ElementAt(i).ToString("B");
        }

        return new NetworkDiagram(DiagramDataset.DiagramDataset_CreateDiagram(Handle, diagramTemplate.Handle, strGlobalIDs));
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Creates a new network diagram and inserts the new diagram into its workspace.
    /// </summary>
    /// <param name="diagramTemplate">The diagram template to use for the new diagram.</param>
    /// <param name="startingPointsTable">A table view or feature class view or table containing the starting trace locations for the diagram.</param>
    /// <param name="stoppingPointsTable">A table view or feature class view or table containing the stopping trace locations for the diagram.</param>
    /// <param name="barriersTable">A table view or feature class view or table containing the barriers for the diagram.</param>
    /// <returns>
    /// The new network diagram object.
    /// </returns>
    /// <exception cref="ArgumentNullException">The <paramref name="startingPointsTable"/> and <paramref name="diagramTemplate"/> parameters cannot be null.</exception>
    /// <exception cref="GeodatabaseException">The diagram could not be created.</exception>
    public NetworkDiagram CreateNetworkDiagramFromTraceLocations(DiagramTemplate diagramTemplate,
                                                                 Table startingPointsTable,
                                                                 Table stoppingPointsTable,
                                                                 Table barriersTable)
    {
      ValidateCall();

      GeodatabaseUtil.ThrowIfEditOperationIsInProgress((Geodatabase)GetDatastoreInternal());

      if (diagramTemplate == null)
      {
        throw new ArgumentNullException("diagramTemplate");
      }

      if (startingPointsTable == null)
      {
        throw new ArgumentNullException("startingPointsTable");
      }

      // The stopping points and barriers tables are optional; a null table is passed to the native
      // call as a zero handle.
      IntPtr ptrStoppingPointsTable = (stoppingPointsTable != null) ? stoppingPointsTable.Handle : IntPtr.Zero;
      IntPtr ptrBarriersTable = (barriersTable != null) ? barriersTable.Handle : IntPtr.Zero;

      try
      {
        return new NetworkDiagram(DiagramDataset.DiagramDataset_CreateDiagramFromTraceLocations(Handle, diagramTemplate.Handle, startingPointsTable.Handle, ptrStoppingPointsTable, ptrBarriersTable));
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Creates a new network diagram using the circuit name passed into the method.
    /// </summary>
    /// <param name="diagramTemplate">The diagram template to use for the new diagram.</param>
    /// <param name="circuitName">The name of the circuit to use for the starting, stopping, and barrier points of the diagram.</param>
    /// <returns>
    /// The new network diagram object.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// The <paramref name="diagramTemplate"/> parameter is null or the <paramref name="circuitName"/> parameter is empty.
    /// </exception>
    /// <exception cref="GeodatabaseException">The diagram could not be created or the circuit name is not valid.</exception>
    public NetworkDiagram CreateNetworkDiagramFromCircuitName(DiagramTemplate diagramTemplate,
                                                              string circuitName)
    {
      ValidateCall();

      GeodatabaseUtil.ThrowIfEditOperationIsInProgress((Geodatabase)GetDatastoreInternal());

      if (diagramTemplate == null)
      {
        throw new ArgumentNullException("diagramTemplate");
      }

      // Only the empty string is rejected here; a null or whitespace-only name reaches the native
      // call and fails there if it is invalid.
      if (circuitName == string.Empty)
      {
        throw new ArgumentNullException("circuitName");
      }

      try
      {
        return new NetworkDiagram(DiagramDataset.DiagramDataset_CreateDiagramFromCircuitName(Handle, diagramTemplate.Handle, circuitName));
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Retrieves the diagram template for the network diagram having the specified name.
    /// </summary>
    /// <param name="name">The template name.</param>
    /// <returns>
    /// the diagram template for the network diagram having the specified name.
    /// </returns>
    /// <exception cref="ArgumentException">The <paramref name="name"/> parameter cannot be null or empty.</exception>
    public DiagramTemplate GetDiagramTemplate(string name)
    {
      ValidateCall();

      string trimmedName = (name != null) ? name.Trim() : string.Empty;
      if (trimmedName.Length <= 0)
      {
        throw new ArgumentException("The 'name' argument cannot be null or an empty string.");
      }

      // Matching is exact and case-sensitive on the trimmed name. First throws
      // InvalidOperationException when no template matches, rather than returning null.
      return GetDiagramTemplates().First(x => x.GetName().Equals(trimmedName));
    }

    /// <summary>
    /// The list of diagram templates contained in this diagram manager.
    /// </summary>
    /// <returns>
    /// The diagram templates contained in this manager.
    /// </returns>
    public IReadOnlyList<DiagramTemplate> GetDiagramTemplates()
    {
      ValidateCall();

      try
      {
        IntPtr[] handles = DiagramDataset.DiagramDataset_GetDiagramTemplates(Handle);
        // A null handle array from the native call means no templates and gives an empty list.
        if (handles == null)
        {
          return new List<DiagramTemplate>(0).AsReadOnly();
        }

        List<DiagramTemplate> items = new List<DiagramTemplate>(handles.Length);
        for(int i=0; i < handles.Length; i++)
        {
          items.Add(new DiagramTemplate(handles[i]));
        }
        return items.AsReadOnly();
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// The list of existing network diagrams in this workspace.
    /// </summary>
    /// <returns></returns>
    public IReadOnlyList<NetworkDiagram> GetNetworkDiagrams()
    {
      ValidateCall();

      return GetNetworkDiagramsInternal(false, null, null);
    }

    /// <summary>
    /// The list of existing network diagrams in this workspace.
    /// </summary>
    /// <param name="extentOfInterest">An envelope specifying the search extent.</param>
    /// <returns>The list of existing network diagrams in this workspace.</returns>
    /// <exception cref="ArgumentNullException">The <paramref name="extentOfInterest"/> cannot be null.</exception>
    public IReadOnlyList<NetworkDiagram> GetNetworkDiagrams(Envelope extentOfInterest)
    {
      // Arguments are checked before ValidateCall here, the reverse of the parameterless overload.
      if (extentOfInterest == null)
      {
        throw new ArgumentNullException("extentOfInterest");
      }
      ValidateCall();

      return GetNetworkDiagramsInternal(false, extentOfInterest, null);
    }

    /// <summary>
    /// The list of existing network diagrams in this workspace.
    /// </summary>
    /// <param name="globalIDs">The list of feature globalIDs to query.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentException">The <paramref name="globalIDs"/> argument cannot be null or an empty list.</exception>
    public IReadOnlyList<NetworkDiagram> GetNetworkDiagrams(IEnumerable<Guid> globalIDs)
    {
      if ((globalIDs == null) || (globalIDs.Count() == 0))
      {
        throw new ArgumentException("The 'globalIDs' argument cannot be null or an empty list.");
      }

      ValidateCall();

      return GetNetworkDiagramsInternal(false, null, globalIDs);
    }

    /// <summary>
    /// The list of existing network diagrams in this workspace.
    /// </summary>
    /// <param name="extentOfInterest">An envelope specifying the search extent.</param>
    /// <param name="globalIDs">The list of feature globalIDs to query.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">The <paramref name="extentOfInterest"/> cannot be null.</exception>
    /// <exception cref="ArgumentException">The <paramref name="globalIDs"/> argument cannot be null or an empty list.</exception>
    public IReadOnlyList<NetworkDiagram> GetNetworkDiagrams(Envelope extentOfInterest, IEnumerable<Guid> globalIDs)
    {
      if (extentOfInterest == null)
      {
        throw new ArgumentNullException("extentOfInterest");
      }

      if ((globalIDs == null) || (globalIDs.Count() == 0))
      {
        throw new ArgumentException("The 'globalIDs' argument cannot be null or an empty list.");
      }

      ValidateCall();

      return GetNetworkDiagramsInternal(false, extentOfInterest, globalIDs);
    }

    /// <summary>
    /// The list of existing network diagrams in this workspace.
    /// </summary>
    /// <param name="excludeSystemDiagrams">A flag specifying whether to exclude system diagrams</param>
    /// <param name="extentOfInterest">An optional Envelope. If specified, this will be used to spatially filter the diagrams.  The query extent need only intersect the diagram extent to be considered spatial match.</param>
    /// <param name="globalIDs">The list of diagram globalIDs. If specified, limits query to network diagrams that contain any of the globalIDs passed in.</param>
    /// <returns>The list of existing network diagrams in this workspace.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IReadOnlyList<NetworkDiagram> GetNetworkDiagramsInternal(bool excludeSystemDiagrams, Envelope extentOfInterest, IEnumerable<Guid> globalIDs)
    {
      try
      {
        string[] strGlobalIDs = null;
        // A null or empty ID list is sent as null, which means no ID filter; the public overloads
        // reject an empty list before getting here.
        if ((globalIDs != null) && (globalIDs.Count() > 0))
        {
          strGlobalIDs = new string[globalIDs.Count()];
          for (int i = 0; i < globalIDs.Count(); i++)
          {
            // IDs are sent in brace form and upper-cased for this query.
            strGlobalIDs[i] = globalIDs.ElementAt(i).ToString("B").ToUpper();
          }
        }

        // The extent is sent as a serialized geometry buffer, with null meaning no spatial filter.
        byte[] extentOfInterestPointBuffer = extentOfInterest == null ? null : Utilities.BufferFromGeometry(extentOfInterest);
        IntPtr[] handles = DiagramDataset.DiagramDataset_GetNetworkDiagrams(Handle, excludeSystemDiagrams, extentOfInterestPointBuffer, strGlobalIDs);
        if (handles == null)
        {
          return new List<NetworkDiagram>(0).AsReadOnly();
        }

        List<NetworkDiagram> items = new List<NetworkDiagram>(handles.Length);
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
