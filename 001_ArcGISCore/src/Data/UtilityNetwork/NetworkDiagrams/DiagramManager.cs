using ArcGIS.Core.Data.Exceptions;
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.UtilityNetwork.NetworkDiagrams
{
  /// <summary>
  /// Manages contents and exposes information about all diagram types and instances in the geodatabase.
  /// </summary>
  /// <remarks>The <see cref="UtilityNetwork.GetDiagramManager"/> method can be used to to obtain an instance of the DiagramManager.</remarks>
  public sealed class DiagramManager : CoreObjectsBase
  {
    #region private constructors

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }
    #endregion private constructors

    #region internal constructors
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramManager(IntPtr datasetHandle)
    {
      if (datasetHandle == IntPtr.Zero)
        throw new ArgumentNullException("datasetHandle");
      this.Attach(datasetHandle);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramManager()
    {
    }
    #endregion internal constructors

    #region internal methods
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal bool IsInServiceMode
    {
      // Each read creates a new UtilityNetwork wrapper through GetNetwork.
      get { return GetNetwork<UtilityNetwork>().IsInServiceMode; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Datastore GetDatastoreInternal()
    {
      return GetNetwork<UtilityNetwork>().GetDatastoreInternal();
    }
    #endregion internal methods

    #region public methods

    /// <summary>
    /// Gets the utility network to which the diagram manager belongs. 
    /// </summary>
    /// <typeparam name="T">The utility network type.</typeparam>
    /// <returns>The utility network instance.</returns>
    public T GetNetwork<T>() where T : Dataset
    {
      ValidateCall();
      Type t = typeof(T);
      try
      {
        return new UtilityNetwork(Interop.DiagramDataset.DiagramDataset_GetNetwork(this.Handle), null) as T;
      }
      catch (InvalidCastException)
      {
        throw new InvalidOperationException(String.Format("Could not get the network as type {0}.  Please make sure the dataset type is correct.", t.Name));
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>
    /// Gets an existing network diagram.
    /// </summary>
    /// <param name="name">Network diagram's name.</param>
    /// <returns>The existing network diagram, null if none exists with the specified name.</returns>
    public NetworkDiagram GetNetworkDiagram(string name)
    {
      ValidateCall();
      // Names that are null or only whitespace are rejected. The untrimmed name is what gets
      // passed to the native lookup.
      if ((name == null ? string.Empty : name.Trim()).Length <= 0)
        throw new ArgumentException("The 'name' argument cannot be null or an empty string.");

      try
      {
        var diagramHandle = Interop.DiagramDataset.DiagramDataset_GetNetworkDiagram(this.Handle, name);
        // A zero handle means no diagram has that name, and the method returns null instead of
        // throwing.
        return (diagramHandle == IntPtr.Zero) ? null : new NetworkDiagram(diagramHandle);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
    /// <summary>
    /// Creates a new network diagram by copying the specified diagram template.
    /// </summary>
    /// <param name="diagramTemplate">The diagram template to use for diagram creation. This value cannot be null.</param>
    /// <param name="globalIDs">Network feature global IDs.</param>
    /// <returns>A new network diagram.</returns>
    /// <remarks>Use the <see cref="NetworkDiagram.Delete"/> method to delete a stored diagram. </remarks>
    public NetworkDiagram CreateNetworkDiagram(DiagramTemplate diagramTemplate, IReadOnlyList<Guid> globalIDs)
    {
      ValidateCall();
      // Diagram creation is refused while an edit operation is open on the geodatabase. This check
      // runs before the argument checks.
      GeodatabaseUtil.ThrowIfEditOperationIsInProgress((Geodatabase)this.GetDatastoreInternal());

      if (diagramTemplate == null)
        throw new ArgumentNullException("diagramTemplate");

      if (globalIDs == null || globalIDs.Count == 0)
        throw new ArgumentException("The 'globalIDs' argument cannot be null or an empty list.");
      try
      {
        // GlobalIDs are passed as braced "B" strings, such as {xxxxxxxx-...}, in the casing
        // Guid.ToString gives.
        string[] strGlobalIDs = new string[globalIDs.Count];
        for (int i = 0; i < globalIDs.Count; i++)
          strGlobalIDs[i] = globalIDs[i].ToString("B");

        return new NetworkDiagram(Interop.DiagramDataset.DiagramDataset_CreateDiagram(this.Handle, diagramTemplate.Handle, strGlobalIDs));
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>
    /// Gets an existing diagram template.
    /// </summary>
    /// <param name="name">Diagram template's name.</param>
    /// <returns>The existing diagram template.</returns>
    public DiagramTemplate GetDiagramTemplate(string name)
    {
      ValidateCall();
      string trimmedName = name == null ? string.Empty : name.Trim();
      if (trimmedName.Length <= 0)
        throw new ArgumentException("The 'name' argument cannot be null or an empty string.");

      // Matches on the trimmed name with case-sensitive equality. Enumerable.First throws
      // InvalidOperationException when no template matches, so this method never returns null.
      return GetDiagramTemplates().First(x => x.GetName().Equals(trimmedName));
    }

    /// <summary>
    /// Returns diagram templates associated with the utility network.
    /// </summary>
    /// <returns>
    /// A collection of network diagram templates associated with the utility network.
    /// </returns>
    public IReadOnlyList<DiagramTemplate> GetDiagramTemplates()
    {
      ValidateCall();

      try
      {
        var handles = Interop.DiagramDataset.DiagramDataset_GetDiagramTemplates(this.Handle);

        // A null array from the native side means there are no templates, and an empty read-only
        // list is returned.
        if (handles == null)
          return new List<DiagramTemplate>(0).AsReadOnly();

        var templates = new List<DiagramTemplate>(handles.Length);
        for (int i = 0; i < handles.Length; i++)
          templates.Add(new DiagramTemplate(handles[i]));

        return templates.AsReadOnly();
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>
    /// Returns network diagrams associated with the utility network.
    /// </summary>
    /// <returns>
    /// A collection of network diagrams associated with the utility network.
    /// </returns>
    public IReadOnlyList<NetworkDiagram> GetNetworkDiagrams()
    {
      ValidateCall();
      return GetNetworkDiagramsInternal(false, null, null);
    }

    /// <summary>
    /// Returns network diagrams associated with the utility network that overlap a given extent of interest.
    /// </summary>
    /// <param name="extentOfInterest">The extent with which to test the diagrams' geometries for overlap</param>
    /// <returns>
    /// A collection of network diagrams associated with the utility network.
    /// </returns>
    /// <remarks>
    /// The extent of interest must have an associated <see cref="ArcGIS.Core.Geometry.SpatialReference">SpatialReference</see>.</remarks>
    public IReadOnlyList<NetworkDiagram> GetNetworkDiagrams(Envelope extentOfInterest)
    {
      // Arguments are checked before ValidateCall in these overloads, unlike GetNetworkDiagram.
      if (extentOfInterest == null)
        throw new ArgumentNullException("extentOfInterest");
      ValidateCall();
      return GetNetworkDiagramsInternal(false, extentOfInterest, null);
    }

    /// <summary>
    /// Returns the network diagrams for the given network feature global IDs.
    /// </summary>
    /// <param name="globalIDs">Network feature global IDs.</param>
    /// <returns>
    /// A collection of network diagrams associated with the utility network.
    /// </returns>
    public IReadOnlyList<NetworkDiagram> GetNetworkDiagrams(IReadOnlyList<Guid> globalIDs)
    {
      if (globalIDs == null || globalIDs.Count == 0)
        throw new ArgumentException("The 'globalIDs' argument cannot be null or an empty list.");
      ValidateCall();
      return GetNetworkDiagramsInternal(false, null, globalIDs);
    }

    /// <summary>
    /// Returns the network diagrams for the given network feature global IDs that overlap a given extent of interest.
    /// </summary>
    /// <param name="extentOfInterest">The extent with which to test the diagrams' geometries for overlap</param>
    /// <param name="globalIDs">Network feature global IDs.</param>
    /// <returns>
    /// A collection of network diagrams associated with the utility network.
    /// </returns>
    public IReadOnlyList<NetworkDiagram> GetNetworkDiagrams(Envelope extentOfInterest, IReadOnlyList<Guid> globalIDs)
    {
      if (extentOfInterest == null)
        throw new ArgumentNullException("extentOfInterest");
      if (globalIDs == null || globalIDs.Count == 0)
        throw new ArgumentException("The 'globalIDs' argument cannot be null or an empty list.");
      ValidateCall();
      return GetNetworkDiagramsInternal(false, extentOfInterest, globalIDs);
    }
    #endregion public methods

    #region  internal methods

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IReadOnlyList<NetworkDiagram> GetNetworkDiagramsInternal(bool excludeSystemDiagrams, Envelope extentOfInterest, IReadOnlyList<Guid> globalIDs)
    {
      try
      {
        string[] strGlobalIDs = null;
        // A null or empty list leaves strGlobalIDs null, which means no filter by feature.
        if (globalIDs != null && globalIDs.Count > 0)
        {
          strGlobalIDs = new string[globalIDs.Count];
          for (int i = 0; i < globalIDs.Count; i++)
            strGlobalIDs[i] = globalIDs[i].ToString("B").ToUpper();
        }

        // The extent is sent as a geometry blob. Null means no spatial filter.
        byte[] envelopeBlob = (extentOfInterest == null) ? null :
          Utilities.BufferFromGeometry(extentOfInterest);

        var handles = Interop.DiagramDataset.DiagramDataset_GetNetworkDiagrams(this.Handle, excludeSystemDiagrams, envelopeBlob, strGlobalIDs);

        // A null handle array gives an empty list, not null.
        if (handles == null)
          return new List<NetworkDiagram>(0).AsReadOnly();

        var networkDiagrams = new List<NetworkDiagram>(handles.Length);
        for (int i = 0; i < handles.Length; i++)
          networkDiagrams.Add(new NetworkDiagram(handles[i]));

        return networkDiagrams.AsReadOnly();
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    #endregion  internal methods
  }
}
