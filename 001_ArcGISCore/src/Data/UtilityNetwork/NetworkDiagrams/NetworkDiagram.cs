using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Core.Data.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
namespace ArcGIS.Core.Data.UtilityNetwork.NetworkDiagrams
{
  /// <summary>Object that represents a network diagram.</summary>
  /// <remarks>
  /// <para> The Network Diagram Object exposes operations and properties used for managing a network diagram and its content. A NetworkDiagram object can be used to 
  /// apply layouts to the diagram by using a layout engine, to save the layout of the diagram, to deleted the diagram, or to update 
  /// the diagram content. </para>
  /// <para> The NetworkDiagram object is usually obtained from the <see cref="DiagramTemplate"/>
  /// or from the <see cref="DiagramManager"/>.</para>
  /// </remarks>
  public sealed class NetworkDiagram : CoreObjectsBase
  {

        /// <summary>
        /// No class identifier is exposed for this wrapper, so an empty GUID is returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Guid GetCLSID()
        {
          return Guid.Empty;
        }

        #region constructor/destructor
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal NetworkDiagram(IntPtr datasetHandle)
        {
          // A diagram wrapper must wrap a live native object; a zero handle is rejected
          // immediately.
          if (datasetHandle == IntPtr.Zero)
            throw new ArgumentNullException("datasetHandle");

          this.Attach(datasetHandle);
        }

        /// <summary>
        /// Leaves the object detached; a handle must be attached before any member that calls
        /// ValidateCall is used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal NetworkDiagram()
        {

        }
        #endregion

    /// <summary>
    /// The name of the network diagram.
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
            return ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetName(this.Handle);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RefreshVersion()
        {
          try
          {
            // Only stored diagrams trigger a refresh, and only when the parent geodatabase is a
            // service; any failure here is swallowed so a completed edit never surfaces an error
            // from the refresh step.
            if (GetDiagramInfo().IsStored)
            {
              Geodatabase diagramParentGDB = (Geodatabase)DiagramManager.GetDatastoreInternal();

              if (diagramParentGDB.GetGeodatabaseType() == GeodatabaseType.Service)
                ArcGIS.Core.Internal.Interop.Version.Version_Refresh(diagramParentGDB.Handle);
            }
          }
          catch (Exception) { }
        }

    /// <summary>
    /// The manager of the network diagram.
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
            IntPtr handle = ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetDiagramDataset(this.Handle);
            // A zero handle yields null instead of a wrapper around nothing. Each call creates a
            // new DiagramManager that the caller owns.
            return handle == IntPtr.Zero ? null : new DiagramManager(handle);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }
        }

    /// <summary>
    /// The network diagram template used to generate the network diagram.
    /// </summary>
    public DiagramTemplate DiagramTemplate
      {
        get
        {
          return GetDiagramTemplate();
        }
      }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal DiagramTemplate GetDiagramTemplate()
        {
          ValidateCall();
          try
          {
            IntPtr handle = ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetDiagramTemplate(this.Handle);
            // A zero handle yields null; a diagram may have no template.
            return handle == IntPtr.Zero ? null : new DiagramTemplate(handle);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }
        }

    /// <summary>
    /// Method that returns the aggregated features found in the network diagram.
    /// </summary>
    /// <returns>The aggregations the network diagram has.</returns>
    /// <remarks>
    /// <para>
    /// This method returns zero or more aggregations. Aggregates in a diagram are generated using the diagram Aggregate Links tool.
    /// </para>
    /// </remarks>
    public IReadOnlyList<DiagramAggregation> GetAggregations()
        {
          ValidateCall();
          try
          {
            List<DiagramAggregation> daggs = new List<DiagramAggregation>();
            // The enumerator is drained until Next returns null, then disposed; the returned list
            // is a detached snapshot.
            using (DiagramAggregationEnum daggsEnum = new DiagramAggregationEnum(ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetAggregationEnum(this.Handle)))
            {
              DiagramAggregation dagg = daggsEnum.Next();
              while (dagg != null)
              {
                daggs.Add(dagg);
                dagg = daggsEnum.Next();
              }
              return daggs.AsReadOnly();
            }
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }
        }

        /// <summary>
        /// Method that updates the network diagram by propagate changes in the underlying utility network to the diagram.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The Update method updates all of the network diagram symbol properties, constraint feature, connectivity associations, 
        /// attachments, and aggregates.
        /// Because this operation can potentially be lengthy, it is generally performed in the background. Once the operation completes,
        /// it is recommended that the diagram be redrawn.
        /// </para>
        /// </remarks>
        public void Update()
        {
          ValidateCall();

          // Every content-changing operation refuses to run while an edit session is open on the
          // parent geodatabase, and each is followed by a version refresh.
          GeodatabaseUtil.ThrowIfEditingIsInProgress((Geodatabase)DiagramManager.GetDatastoreInternal());
          try
          {
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_Update(this.Handle);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }

          // The refresh runs only after a successful update; a translated exception skips it.
          RefreshVersion();
        }

        /// <summary>
        /// Method that clears existing network content and populates the network diagram with the objects specified via their GUIDs.
        /// </summary>
        /// <param name="globalIDs"> The GUIDs of the utility features to add to the diagram after the content is cleared.</param>
        /// <remarks>
        /// <para>
        /// In contrast to the Append method, which adds network content to an existing Network Diagram, the Overwrite method clears all of a 
        /// diagram's network content and subsystem layers and replaces it with the specified network content.
        /// This is useful for re-populating a network diagram after its undderlying utility network has changed (e.g., the diagram was stored),
        /// or for applying the diagram template to the network and initializing a diagram from a diagram template. To populate a network
        /// diagram with a network trace, use the DiagramManager.PopulateNetworkDiagram or DiagramManager.PopulateNetworkDiagramHierarchy methods. 
        /// Populating diagrams with network traces will automatically create a child diagram for a hierarchy if it does not already exist.
        /// This operation can potentially be lengthy, so it is generally run in a background thread. Once the operation is complete, it is
        /// recommended that the diagram be redrawn. Overwrite can be used by network diagrams stored in a geodatabase version. 
        /// In such cases, the method will result in an Error upon version conflict.
        /// </para>
        /// </remarks>
        public void Overwrite(IReadOnlyList<Guid> globalIDs)
        {
          ValidateCall();

          GeodatabaseUtil.ThrowIfEditingIsInProgress((Geodatabase)DiagramManager.GetDatastoreInternal());
          if (globalIDs == null)
            throw new ArgumentNullException("globalIDs");

          // The null half of this test cannot be reached after the guard above; it only rejects an
          // empty list.
          if (globalIDs == null || globalIDs.Count == 0)
            throw new System.ArgumentException("The 'globalIDs' argument cannot be null or an empty list.");

          try
          {
            string[] strGUIDS = new string[globalIDs.Count];
            for (int i = 0; i < globalIDs.Count; i++)
              strGUIDS[i] = globalIDs[i].ToString("B").ToUpper();

            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_Overwrite(this.Handle, strGUIDS);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }
          RefreshVersion();
        }

    /// <summary>
    /// Method that populates the network diagram with the objects specified via their GUIDs.
    /// </summary>
    /// <param name="globalIDs"> The GUIDs of the utility features to add to the diagram. </param>
    /// <remarks>
    /// <para> In contrast to the Overwrite method, which overwrites existing network content in a Network Diagram, the Append method populates 
    /// the diagram with the specified network content and adds it to the existing content. Initializing a diagram from a diagram
    /// template can often be faster with Overwrite. </para>
    /// <para> If the objects specified already exist in the network diagram, the method will merge the contents. This operation can
    /// potentially be lengthy, so it is generally run in a background thread. Once the operation is complete, it is recommended
    /// that the diagram be redrawn. Append can be used by network diagrams stored in a geodatabase version.
    /// In such cases, the method will result in an Error upon version conflict.</para>
    /// </remarks>
    public void Append(IReadOnlyList<Guid> globalIDs)
        {
          ValidateCall();

          GeodatabaseUtil.ThrowIfEditingIsInProgress((Geodatabase)DiagramManager.GetDatastoreInternal());
          // Unlike Overwrite, a null list here raises ArgumentException rather than
          // ArgumentNullException.
          if (globalIDs == null || globalIDs.Count == 0)
            throw new System.ArgumentException("The 'globalIDs' argument cannot be null or an empty list.");

          try
          {
            string[] strGUIDS = new string[globalIDs.Count];
            for (int i = 0; i < globalIDs.Count; i++)
              strGUIDS[i] = globalIDs[i].ToString("B").ToUpper();

            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_Append(this.Handle, strGUIDS);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }

          RefreshVersion();
        }

        /// <summary>
        /// Method that extends a network diagram by trace.
        /// </summary>
        /// <param name="extendType">A value indicating the types of network traces that extend a diagram.</param>
        /// <param name="globalIDs"> The GUIDs of the starting utility objects for the selected trace functions.</param>
        /// <remarks>
        /// <para> A diagram hierarchy is a chain of diagrams that inherit their network content from parent diagrams. Extending a diagram 
        /// causes its hierarchy to expand. When you select a available traces for a diagram to extend by, you can select a number of 
        /// starting elements in the parent diagram where the applied trace will stop. When extending a diagram, the GUIDs refer to 
        /// either utility network features or diagram features and are determined by the NetworkDiagramExtendType.</para>
        /// <para>
        /// For this reason, all selected barrier manatees must be established in the parent diagram against which the trace extension
        /// is applied.This operation can potentially be lengthy, so it generally is run in a background thread.Once the operation is complete,
        /// it is recommended that the diagram be redrawn.Extend can be used by network diagrams stored in a geodatabase version.
        /// In such cases, the method will result in an Error upon version conflict.
        /// </para>
        /// </remarks>
        public void Extend(NetworkDiagramExtendType extendType, IReadOnlyList<Guid> globalIDs)
        {
          ValidateCall();

          GeodatabaseUtil.ThrowIfEditingIsInProgress((Geodatabase)DiagramManager.GetDatastoreInternal());

          // An empty list is rejected; extending without starting objects goes through the
          // overload that takes only the extend type.
          if (globalIDs == null || globalIDs.Count == 0)
            throw new System.ArgumentException("The 'globalIDs' argument cannot be null or an empty list.");

          try
          {
            string[] strGUIDS = new string[globalIDs.Count];
            for (int i = 0; i < globalIDs.Count; i++)
              strGUIDS[i] = globalIDs[i].ToString("B").ToUpper();

            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_Extend(this.Handle, (int)extendType, strGUIDS);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }

          RefreshVersion();
        }

        /// <summary>
        /// Method that extends a diagram using frontier junction ratios.
        /// </summary>
        /// <param name="extendType">A value indicating the types of network traces which extend a diagram.</param>
        /// <remarks>
        /// <para>
        /// Using this extension type of network diagram, the network content of its parent diagram is used unchanged.
        /// NetworkDiagramExtendType.FrontierJunctionsOnly uses the network content of a parent diagram. This operation can potentially be lengthy,
        /// so it is generally run in a background thread. Once the operation is complete, it is recommended 
        /// that the diagram be redrawn. Extend can be used by network diagrams stored in a geodatabase version.
        /// In such cases, the method will result in an Error upon version conflict. 
        /// </para>
        /// </remarks>
        public void Extend(NetworkDiagramExtendType extendType)
        {
          ValidateCall();
          GeodatabaseUtil.ThrowIfEditingIsInProgress((Geodatabase)DiagramManager.GetDatastoreInternal());

          try
          {
            // A null GUID array tells the native extend to work from the parent diagram's existing
            // content.
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_Extend(this.Handle, (int)extendType, null);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }

          RefreshVersion();
        }

        /// <summary>
        /// Method that deletes a network diagram.
        /// </summary>
        /// <remarks>
        /// <para> The Delete method removes the diagram from the geodatabase.</para>
        /// </remarks>
        public void Delete()
        {
          ValidateCall();

          GeodatabaseUtil.ThrowIfEditingIsInProgress((Geodatabase)DiagramManager.GetDatastoreInternal());
          // Read before the delete call, because once the diagram is deleted its info can no
          // longer be queried through this handle.
          bool isStored = GetDiagramInfo().IsStored;
          try
          {
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_Delete(this.Handle);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }

          // The refresh after delete is inlined rather than calling RefreshVersion, which would
          // query the info of a diagram that no longer exists.
          try
          {
            if (isStored)
            {
              Geodatabase diagramParentGDB = (Geodatabase)DiagramManager.GetDatastoreInternal();
              if (diagramParentGDB.GetGeodatabaseType() == GeodatabaseType.Service)
                ArcGIS.Core.Internal.Interop.Version.Version_Refresh(diagramParentGDB.Handle);
            }
          }
          catch (Exception) { }

        }

        /// <summary>
        /// Method that stores a network diagram.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Store saves a network diagram in a geodatabase or enterprise geodatabase.
        /// Information about the diagram type, accessibility, owner, and layout are saved with the diagram.
        /// Once a network diagram is stored, it cannot be made transient using a DiagramManager.
        /// In addition, once it is stored, it can be saved in a geodatabase version.
        /// </para>
        /// </remarks>
        public void Store(string name, NetworkDiagramAccessType accessType, string tag)
        {
          ValidateCall();

          GeodatabaseUtil.ThrowIfEditingIsInProgress((Geodatabase)DiagramManager.GetDatastoreInternal());

          DiagramManager diagramManager = null;
          try
          {
            // Storing produces a new persisted diagram; the handle held so far still refers to the
            // transient one, so it is replaced below.
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_Store(this.Handle, name, (int)accessType, tag);

            diagramManager = GetDiagramManager();
            IntPtr diagramManagerHandle = diagramManager == null ? IntPtr.Zero : diagramManager.Handle;

            //Attach to the new Disk-Based network diagram
            this.Attach(ArcGIS.Core.Internal.Interop.DiagramDataset.DiagramDataset_GetNetworkDiagram(diagramManagerHandle, name));
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }
          finally
          {
            // The manager obtained here is only used to reach the stored diagram and is released
            // in all cases, including when the store or lookup throws.
            if (diagramManager != null)
              diagramManager.Dispose();
          }
          // Runs after re-attaching, so IsStored is read from the stored diagram and the version
          // refresh takes place.
          RefreshVersion();
        }

        /// <summary>
        /// Method that saves the layout for subsets of the diagram (diagram element subsets) and not for an entire diagram. 
        /// </summary>
        /// <param name="subset">A subset object containing network diagram elements.</param>
        /// <param name="keepVertices">Specifies whether manually set vertices are preserved when the diagram is saved.
        /// Setting the value to true overrides the lock vertices option.</param>
        /// <remarks>
        /// <para> Saving the layout causes the network diagram's geometry to change in accordance with the network.</para>
        /// </remarks>
        public void SaveLayout(NetworkDiagramSubset subset, bool keepVertices)
        {
          ValidateCall();
          GeodatabaseUtil.ThrowIfEditingIsInProgress((Geodatabase)DiagramManager.GetDatastoreInternal());

          // Each of the three lists may be null, but at least one must be present; a subset with
          // all three null is rejected before the save session starts.
          if (subset.DiagramJunctionElements == null && subset.DiagramEdgeElements == null && subset.DiagramContainerElements == null)
            throw new ArgumentNullException("DiagramJunctionElements, DiagramEdgeElements, DiagramContainerElements");

          try
          {
            // Start and Finish bracket every per-element save call; the element layouts are only
            // committed as a whole when FinishSavingLayout receives keepVertices.
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_StartSavingLayout(this.Handle);

            // Junction layouts carry their rotation as well as their shape; edges and containers
            // pass only their shape.
            if (subset.DiagramJunctionElements != null)
              foreach (DiagramJunctionElement junctionElement in subset.DiagramJunctionElements)
                ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_SaveJunctionLayout(this.Handle, junctionElement.ID, junctionElement.Shape.Handle, junctionElement.Rotation);

            if (subset.DiagramEdgeElements != null)
              foreach (DiagramEdgeElement edgeElement in subset.DiagramEdgeElements)
                ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_SaveEdgeLayout(this.Handle, edgeElement.ID, edgeElement.Shape.Handle);

            if (subset.DiagramContainerElements != null)
              foreach (DiagramContainerElement containerElement in subset.DiagramContainerElements)
                ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_SaveContainerLayout(this.Handle, containerElement.ID, containerElement.Shape.Handle);

            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_FinishSavingLayout(this.Handle, keepVertices);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }

          RefreshVersion();
        }

    /// <summary>
    /// Method that applies a layout engine to the layout of the network diagram and saves it.
    /// </summary>
    /// <param name="layoutParameters">A set of layout parameters to apply to the specified layout engine.</param>
    /// <remarks> The method causes the network diagram's geometry to change in accordance with the network.</remarks>
    public void ApplyLayout(DiagramLayoutParameters layoutParameters)
      {
        ValidateCall();

        this.ApplyLayoutInternal(layoutParameters, null);
      }

        /// <param name="layoutParameters">A set of layout parameters to apply to the specified layout engine.</param>
    /// <param name="invocationTarget">
    /// The target on which the layout method is carried out. The layout may be carried out synchronously on the diagram's datastore, 
    /// or a method (job) may be asynchronously invoked on the diagram's datastore if the datastore is an enterprise geodatabase.
    /// </param>
    public void ApplyLayout(DiagramLayoutParameters layoutParameters, InvocationTarget invocationTarget)
      {
        ValidateCall();

        this.ApplyLayoutInternal(layoutParameters, null, invocationTarget);
      }

        /// <summary>
        /// Method that applies a layout engine to the layout of the network diagram and saves it.
        /// </summary>
        /// <param name="layoutParameters">A set of layout parameters to apply to the specified layout engine.</param>
        /// <param name="subset">A subset object containing network diagram elements. The layout resulting from the operation is applied to 
        /// the specified network diagram elements.</param> 
        /// <remarks>
        /// <para> If the layout algorithm is dependent on other undesignated parts of the network, those who lie adjacent to the subsystem will have 
        /// their positions shifted to accommodate the layout.</para>
        /// </remarks>
        public void ApplyLayout(DiagramLayoutParameters layoutParameters, DiagramElementObjectIDs subset)
        {
          ValidateCall();

          ApplyLayoutInternal(layoutParameters, subset);
        }

        /// <param name="layoutParameters">A set of layout parameters to apply to the specified layout engine.</param>
    /// <param name="subset">A subset object containing network diagram elements.</param>
    /// <param name="invocationTarget">
    /// The target on which the layout method is carried out. The layout may be carried out synchronously on the diagram's datastore, 
    /// or a method (job) may be asynchronously invoked on the diagram's datastore if the datastore is an enterprise geodatabase.
    /// </param>
    public void ApplyLayout(DiagramLayoutParameters layoutParameters, DiagramElementObjectIDs subset, InvocationTarget invocationTarget)
        {
          ValidateCall();

          ApplyLayoutInternal(layoutParameters, subset, invocationTarget);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ApplyLayoutInternal(DiagramLayoutParameters layoutParameters, 
                                          DiagramElementObjectIDs subset, 
                                          InvocationTarget invocationTarget = InvocationTarget.SynchronousService)
        {
          GeodatabaseUtil.ThrowIfEditingIsInProgress((Geodatabase)DiagramManager.GetDatastoreInternal());

          bool isAsync = false;

          // The asynchronous job is only requested when the manager is in service mode; on any
          // other datastore the layout always runs synchronously, whatever target is asked for.
          if (this.DiagramManager.IsInServiceMode)
            isAsync = invocationTarget == InvocationTarget.AsynchronousService;

          // This check follows the editing and service-mode checks, so an open edit session is
          // reported before a null parameter set.
          if (layoutParameters == null)
            throw new ArgumentNullException("DiagramLayoutParameters");

          try
          {
            int[] junctionOids = null;
            int[] containerOids = null;
            int[] edgeOids = null;

            // A null subset, or any empty or null ID list, is passed through as a null array,
            // which lays out the whole diagram for that element kind.
            if (subset != null)
            {
              if (subset.JunctionObjectIDs != null && subset.JunctionObjectIDs.Count > 0)
              {
                junctionOids = new int[subset.JunctionObjectIDs.Count];
                for (int i = 0; i < subset.JunctionObjectIDs.Count; i++)
                  junctionOids[i] = (int)subset.JunctionObjectIDs[i];
              }

              if (subset.ContainerObjectIDs != null && subset.ContainerObjectIDs.Count > 0)
              {
                containerOids = new int[subset.ContainerObjectIDs.Count];
                for (int i = 0; i < subset.ContainerObjectIDs.Count; i++)
                  containerOids[i] = (int)subset.ContainerObjectIDs[i];
              }

              if (subset.EdgeObjectIDs != null && subset.EdgeObjectIDs.Count > 0)
              {
                edgeOids = new int[subset.EdgeObjectIDs.Count];
                for (int i = 0; i < subset.EdgeObjectIDs.Count; i++)
                  edgeOids[i] = (int)subset.EdgeObjectIDs[i];
              }
            }

            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_ApplyLayout(Handle, 
                                                        layoutParameters.LayoutName, 
                                                        layoutParameters.LayoutParameters, 
                                                        junctionOids, 
                                                        containerOids, 
                                                        edgeOids, 
                                                        isAsync);
          }
          catch (COMException comExc)
          {
            // Service-mode failures go through the service translator so job and server errors
            // keep their meaning; all other failures use the geodatabase translator.
            if(this.DiagramManager.IsInServiceMode)
              throw ServiceExceptionUtil.TranslateException(comExc);

            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }

          RefreshVersion();
        }

    /// <summary>
    /// The consistency state of the network diagram.
    /// </summary>
    /// <returns>The constancy state of the network diagram.
    /// </returns>
    /// <remarks>
    /// <para> Network diagrams may not be artitrarilly added, modified, or deleted by the user. Rather, they may only be changed as a result of underlying network changes
    /// related to the utility network infrastructure. For example, when a utility device (feature) in a utility network is moved or deleted, its corresponding
    /// representation in a diagram will be repositioned by ArcGIS or deleted by the diagram manager according to the rules spcified by its diagram template. It is possible,
    /// however, that a network change prevents a diagram from applying these rules. In these cases, the diagram will be marked as inconsistent by ArcGIS.
    /// For example, if a utility device (feature) in a utility network had no geometry and was deleted its related diagram content could not be automatically updated.
    /// </para>
    /// </remarks>
    public NetworkDiagramConsistencyState GetConsistencyState()
        {
          ValidateCall();
          try
          {
            return (NetworkDiagramConsistencyState)ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetConsistencyState(this.Handle);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }
        }

    /// <summary>
    /// Method that finds the network diagram flags.
    /// </summary>
    /// <param name="flagType">The network diagram flag type.</param>
    /// <returns>The flags a network diagram has.</returns>
    public IReadOnlyList<DiagramFlag> GetFlags(NetworkDiagramFlagType flagType)
        {
          ValidateCall();
          try
          {
            List<DiagramFlag> dfs = new List<DiagramFlag>();
            // Only flags of the requested type are enumerated; an empty result is an empty
            // read-only list.
            using (DiagramFlagEnum dfColl = new DiagramFlagEnum(ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetFlagEnum(this.Handle, (int)flagType)))
            {
              DiagramFlag df = dfColl.Next();
              while (df != null)
              {
                dfs.Add(df);
                df = dfColl.Next();
              }
              return dfs.AsReadOnly();
            }
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }

        }

    /// <summary>
    /// Method that gets the content of the network diagram in JSON format.
    /// </summary>
    /// <param name="addDiagramInfo">A value indicating if diagram metadata elements should be serialized add.</param>
    /// <param name="addGeometries">A value indicating if diagram geometry metadata elements should be serialized add.</param>
    /// <param name="addAttributes">A value indicating if diagram attribute metadata elements should be serialized add.</param>
    /// <param name="addAggregations">A value indicating if diagram aggregation metadata elements should be serialized add.</param>
    /// <returns> A JSON-formatted string representing the diagram.</returns>
    public string GetContent(bool addDiagramInfo, bool addGeometries, bool addAttributes, bool addAggregations)
        {
          ValidateCall();
          try
          {
            // This overload always sends false for coded value names, so raw coded values appear
            // in the JSON.
            return ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetContent(Handle, addDiagramInfo, addGeometries, addAttributes, addAggregations, false);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }
        }

    /// <summary>
    /// Method that gets the content of the network diagram in JSON format.
    /// </summary>
    /// <param name="addDiagramInfo">A value indicating if diagram metadata elements should be serialized add.</param>
    /// <param name="addGeometries">A value indicating if diagram geometry metadata elements should be serialized add.</param>
    /// <param name="addAttributes">A value indicating if diagram attribute metadata elements should be serialized add.</param>
    /// <param name="addAggregations">A value indicating if diagram aggregation metadata elements should be serialized add.</param>
    /// <param name="useCodedValueNames">A value indicating if coded value attribute names should be added to metadata.</param>
    /// <returns> A JSON-formatted string representing the diagram.</returns>
    public string GetContent(bool addDiagramInfo, bool addGeometries, bool addAttributes, bool addAggregations, bool useCodedValueNames)
        {
          ValidateCall();
          try
          {
            return ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetContent(Handle, addDiagramInfo, addGeometries, addAttributes, addAggregations, useCodedValueNames);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }
        }

    /// <summary>
    /// Method that gets the source attributes in JSON format.
    /// </summary>
    /// <param name="sourceName">The source for which attribute values are retrieved.</param>
    /// <param name="attributeNames">The attributes for which the values are retrieved.</param>
    /// <param name="useCodedValueNames">A value indicating if coded value attribute should be returned.</param>
    public string GetSourceAttributeValues(string sourceName, string[] attributeNames, bool useCodedValueNames)
        {
          ValidateCall();
          try
          {
            return ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetAttributesValues(Handle, sourceName, attributeNames, useCodedValueNames);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }
        }

    /// <summary>
    /// Method that adds a network diagram flag to the elements being flagged in a network diagram.
    /// </summary>
    /// <param name="flagType">The network diagram flag type.</param>
    /// <param name="diagramElementID">The diagram element id.</param>
    public void AddFlag(NetworkDiagramFlagType flagType, int diagramElementID)
        {
          ValidateCall();
          GeodatabaseUtil.ThrowIfEditingIsInProgress((Geodatabase)DiagramManager.GetDatastoreInternal());

          try
          {
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_AddFlag(this.Handle, (int)flagType, diagramElementID);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }

          RefreshVersion();
        }


    /// <summary>
    /// Method that removes a network diagram flag of a specific type from a network diagram.
    /// </summary>
    /// <param name="flagType">The network diagram flag type.</param>
    public void RemoveFlags(NetworkDiagramFlagType flagType)
        {
          ValidateCall();
          GeodatabaseUtil.ThrowIfEditingIsInProgress((Geodatabase)DiagramManager.GetDatastoreInternal());

          try
          {
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_ClearFlags(this.Handle, (int)flagType);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }

          RefreshVersion();
        }

    /// <summary>
    /// Method that removes a network diagram flag of a specific type and id from a network diagram.
    /// </summary>
    /// <param name="flagType">The network diagram flag type.</param>
    /// <param name="diagramElementID">The diagram element id.</param>
    public void RemoveFlag(NetworkDiagramFlagType flagType, int diagramElementID)
        {
          ValidateCall();
          GeodatabaseUtil.ThrowIfEditingIsInProgress((Geodatabase)DiagramManager.GetDatastoreInternal());

          try
          {
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_RemoveFlag(this.Handle, (int)flagType, diagramElementID);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }

          RefreshVersion();
        }

    /// <summary>
    /// Method that applies layouts specified by the network diagram template to subsets (subsystems) of the network diagram.
    /// </summary>
    /// <remarks>
    /// <para>The ApplyTemplateLayouts is used in conjunction with network diagram templates. It is only relevant in cases where the network diagram was derived 
    /// from a network diagram template. In these cases, relevant template layouts are applied to the network diagram.</para>
    /// </remarks>
    public void ApplyTemplateLayouts()
        {
          ValidateCall();
          GeodatabaseUtil.ThrowIfEditingIsInProgress((Geodatabase)DiagramManager.GetDatastoreInternal());

          try
          {
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_ApplyTemplateLayouts(this.Handle);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }

          RefreshVersion();
        }

    /// <summary>
    /// Method that gets the network diagram information.
    /// </summary>
    /// <returns> A NetworkDiagramInfo object containing the diagram information.
    /// </returns>
    public NetworkDiagramInfo GetDiagramInfo()
        {
          ValidateCall();
          try
          {
            // The native call fills a struct passed by reference, and the managed info object is
            // built from it.
            ArcGIS.Core.Internal.DiagramInfo diagramInfo = new ArcGIS.Core.Internal.DiagramInfo();
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetDiagramInfo(Handle, ref diagramInfo);

            return new NetworkDiagramInfo(diagramInfo);
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }
        }

        /// <summary>Method that finds the network objects corresponding to the supplied network diagram features.</summary>
        /// <param name="query">A query object containing the GUIDs of the diagram features.</param>
        /// <returns>A list of matching findings.
        /// </returns>
        public IReadOnlyList<FindResultItem> FindNetworkRows(FindNetworkRowQuery query)
        {
          ValidateCall();
          // The query itself is not null-checked; a null query throws NullReferenceException here.
          if (query.DiagramFeatureGlobalIDs == null || query.DiagramFeatureGlobalIDs.Count == 0)
            throw new System.ArgumentException("The 'DiagramRowGlobalIDs' argument cannot be null or an empty list.");
          try
          {
            string[] guids = new string[query.DiagramFeatureGlobalIDs.Count];
            for (int i = 0; i < query.DiagramFeatureGlobalIDs.Count; i++)
              guids[i] = query.DiagramFeatureGlobalIDs[i].ToString("B").ToUpper();

            string[] outGuids;
            int[] tableObjectIDs, oids;
            int[] geometryTypes;
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_FindNetworkObjects(this.Handle, guids, query.AddAggregations, out outGuids, out tableObjectIDs, out oids, out geometryTypes);
            // A null GUID array means no match; it yields an empty list rather than null.
            if (outGuids == null)
              return new List<FindResultItem>(0).AsReadOnly();
            List<FindResultItem> ret = new List<FindResultItem>(outGuids.Length);
            for (int i = 0; i < outGuids.Length; i++)
            {
              Guid findGuid;
              // The four output arrays are parallel and indexed together. A GUID string that does
              // not parse becomes Guid.Empty instead of failing the whole result.
              ret.Add(new FindResultItem(tableObjectIDs[i], oids[i], Guid.TryParse(outGuids[i], out findGuid) ? findGuid : Guid.Empty, (ArcGIS.Core.Geometry.MitaDorType)geometryTypes[i]));
            }
            return ret.AsReadOnly();
          }

          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }
        }

        /// <summary>Method that finds the first network diagram features for which underlying transactional utility network features exist.</summary>
        /// <returns>A list of matching findings.
        /// </returns>
        public IReadOnlyList<FindResultItem> FindInitialNetworkRows()
        {
          ValidateCall();
          try
          {
            string[] outGuids;
            int[] tableObjectIDs, oids;
            int[] geometryTypes;
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_FindInitialNetworkObjects(this.Handle, out outGuids, out tableObjectIDs, out oids, out geometryTypes);
            if (outGuids == null)
              return new List<FindResultItem>(0).AsReadOnly();
            List<FindResultItem> ret = new List<FindResultItem>(outGuids.Length);
            for (int i = 0; i < outGuids.Length; i++)
            {
              Guid findGuid;
              ret.Add(new FindResultItem(tableObjectIDs[i], oids[i], Guid.TryParse(outGuids[i], out findGuid) ? findGuid : Guid.Empty, (ArcGIS.Core.Geometry.MitaDorType)geometryTypes[i]));
            }
            return ret.AsReadOnly();
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }
        }

        /// <summary>Gets the network diagram features corresponding to supplied network features GUIDs.</summary>
        /// <param name="query">A query object containing the GUIDs of the network features.</param>
        /// <returns>A list of matching findings.
        /// </returns>
        public IReadOnlyList<FindResultItem> FindDiagramFeatures(FindDiagramFeatureQuery query)
        {
          ValidateCall();
          // An empty list of network feature GUIDs is rejected before any native call is made.
          if (query.NetworkRowGlobalIDs == null || query.NetworkRowGlobalIDs.Count == 0)
            throw new System.ArgumentException("The 'NetworkRowGlobalIDs' argument cannot be null or an empty list.");
          try
          {
            string[] guids = new string[query.NetworkRowGlobalIDs.Count];
            for (int i = 0; i < query.NetworkRowGlobalIDs.Count; i++)
              guids[i] = query.NetworkRowGlobalIDs[i].ToString("B").ToUpper();

            string[] outGuids;
            int[] tableObjectIDs, oids;
            int[] geometryTypes;
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_FindDiagramFeatures(this.Handle, guids, query.AddAggregations, query.AddConnectivityAssociations, query.AddStructuralAttachments, out outGuids, out tableObjectIDs, out oids, out geometryTypes);
            if (outGuids == null)
              return new List<FindResultItem>(0).AsReadOnly();
            List<FindResultItem> ret = new List<FindResultItem>(outGuids.Length);
            for (int i = 0; i < outGuids.Length; i++)
            {
              Guid findGuid;
              ret.Add(new FindResultItem(tableObjectIDs[i], oids[i], Guid.TryParse(outGuids[i], out findGuid) ? findGuid : Guid.Empty, (ArcGIS.Core.Geometry.MitaDorType)geometryTypes[i]));
            }
            return ret.AsReadOnly();
          }
          catch (COMException comExc)
          {
            throw GeodatabaseExceptionUtil.TranslateException(comExc);
          }
        }

    /// <summary>
    /// Method that queries for all diagram elements of the specified types.
    /// </summary>
    /// <param name="query">A query for diagram elements filtered by element types.</param>
    /// <returns>A list of diagram element matching query.
    /// </returns>
    public DiagramElementQueryResult QueryDiagramElements(DiagramElementQueryByElementTypes query)
      {
        // The null check runs before ValidateCall, so a null query is reported even on a detached
        // diagram.
        if (query == null)
          throw new ArgumentNullException("query");
        ValidateCall();

        // With no extent and no content expansion, this queries every element of the selected
        // kinds.
        return QueryDiagramElementsInternal(null,
                                            false,
                                            query.QueryDiagramJunctionElement, 
                                            query.QueryDiagramEdgeElement, 
                                            query.QueryDiagramContainerElement);
      }

    /// <summary>
    /// Method that queries for diagram features within the extent of interest area.
    /// </summary>
    /// <param name="query"> A query for diagram elements filtered by extent.</param>
    /// <returns>A list of diagram element matching query.</returns>
    public DiagramElementQueryResult QueryDiagramElements(DiagramElementQueryByExtent query)
      {
        if (query == null)
          throw new ArgumentNullException("query");
        // An extent is required here; a null one would turn this into an unfiltered query.
        if (query.ExtentOfInterest == null)
          throw new ArgumentNullException("ExtentOfInterest");

        ValidateCall();

        return QueryDiagramElementsInternal(query.ExtentOfInterest, 
                                            query.AddContents, 
                                            query.QueryDiagramJunctionElement, 
                                            query.QueryDiagramEdgeElement, 
                                            query.QueryDiagramContainerElement);
      }
      
    /// <summary>Method for finding network diagram features corresponding to the supplied object IDs.</summary>
    /// <param name="query">A set of object ids to query for. </param>
    /// <returns> A list of matching diagram elements.</returns>
    public DiagramElementQueryResult QueryDiagramElements(DiagramElementQueryByObjectIDs query)
      {
        if (query == null)
          throw new ArgumentNullException("query");
        ValidateCall();
        try
        {
          int[] jOids = null;
          int[] cOids = null;
          int[] eOids = null;

          if (query.JunctionObjectIDs != null && query.JunctionObjectIDs.Count > 0)
          {
            jOids = new int[query.JunctionObjectIDs.Count];
            for (int i = 0; i < query.JunctionObjectIDs.Count; i++)
              jOids[i] = (int)query.JunctionObjectIDs[i];
          }

          if (query.ContainerObjectIDs != null && query.ContainerObjectIDs.Count > 0)
          {
            cOids = new int[query.ContainerObjectIDs.Count];
            for (int i = 0; i < query.ContainerObjectIDs.Count; i++)
              cOids[i] = (int)query.ContainerObjectIDs[i];
          }

          if (query.EdgeObjectIDs != null && query.EdgeObjectIDs.Count > 0)
          {
            eOids = new int[query.EdgeObjectIDs.Count];
            for (int i = 0; i < query.EdgeObjectIDs.Count; i++)
              eOids[i] = (int)query.EdgeObjectIDs[i];
          }

          IntPtr jSet, eSet, cSet;
          // The native call returns its sets in junction, edge, container order, while the IDs are
          // passed in junction, container, edge order.
          ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_QueryDiagramElementsByObjectIDs(this.Handle,
                                                                          query.AddContents, 
                                                                          query.AddConnected, 
                                                                          jOids, 
                                                                          cOids, 
                                                                          eOids, 
                                                                          out jSet,
                                                                          out eSet, 
                                                                          out cSet);

          return BuildResultInternal(jSet, eSet, cSet);
        }
        catch (COMException comExc)
        {
          throw GeodatabaseExceptionUtil.TranslateException(comExc);
        }
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      internal DiagramElementQueryResult QueryDiagramElementsInternal(ArcGIS.Core.Geometry.Envelope extentOfInterest, 
                                                                     bool addContents,
                                                                     bool queryJunctions,
                                                                     bool queryEdges,
                                                                     bool queryContainers)
      {
        try
        {
          // A null extent passes a null buffer, so the query is filtered by element type alone;
          // the by-type overload relies on this.
          byte[] bytes = extentOfInterest == null ? null : ArcGIS.Core.Internal.Utilities.BufferFromGeometry(extentOfInterest);

          IntPtr junctions, edges, containers;
          ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_QueryDiagramElementsByExtent(this.Handle,
                                                                        bytes,
                                                                        addContents,
                                                                        queryJunctions,
                                                                        queryEdges,
                                                                        queryContainers,
                                                                        out junctions, 
                                                                        out edges, 
                                                                        out containers);

          return BuildResultInternal(junctions, edges, containers);
        }
        catch (COMException comExc)
        {
          throw GeodatabaseExceptionUtil.TranslateException(comExc);
        }
      }

      /// <summary>
      /// Each handle may be zero when that kind was not requested or not found; the matching list
      /// is then left empty rather than null.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      internal DiagramElementQueryResult BuildResultInternal(IntPtr junctionsHandle, IntPtr edgesHandle, IntPtr containersHandle)
      {
        List<DiagramEdgeElement> edges = new List<DiagramEdgeElement>();
        List<DiagramJunctionElement> junctions = new List<DiagramJunctionElement>();
        List<DiagramContainerElement> containers = new List<DiagramContainerElement>();
        //Junctions
        if (junctionsHandle != IntPtr.Zero)
        {
          // The enumerator takes the native handle and is disposed by the using block after its
          // elements have been read.
          using (DiagramJunctionElementEnum jEnum = new DiagramJunctionElementEnum(junctionsHandle))
          {
            DiagramJunctionElement diagramFeature = jEnum.Next();
            while (diagramFeature != null)
            {
              junctions.Add(diagramFeature);
              diagramFeature = jEnum.Next();
            }
          }
        }
        //EDGES
        if (edgesHandle != IntPtr.Zero)
        {
          using (DiagramEdgeElementEnum eEnum = new DiagramEdgeElementEnum(edgesHandle))
          {
            DiagramEdgeElement diagramFeature = eEnum.Next();
            while (diagramFeature != null)
            {
              edges.Add(diagramFeature);
              diagramFeature = eEnum.Next();
            }
          }
        }
        //CONTAINERS
        if (containersHandle != IntPtr.Zero)
        {
          using (DiagramContainerElementEnum cEnum = new DiagramContainerElementEnum(containersHandle))
          {
            DiagramContainerElement diagramFeature = cEnum.Next();
            while (diagramFeature != null)
            {
              containers.Add(diagramFeature);
              diagramFeature = cEnum.Next();
            }
          }
        }
        return new DiagramElementQueryResult(junctions.AsReadOnly(), edges.AsReadOnly(), containers.AsReadOnly());
      }

  }
}
