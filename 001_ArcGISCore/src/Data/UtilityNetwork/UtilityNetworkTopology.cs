using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Internal.CIM;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Data.UtilityNetwork
{
  /// <summary>
  /// Provides read-access to the network elements that comprise a utility network topology.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Queries against topology operate on a previously extracted snapshot of changes
  /// (known as dirty areas) in the topology. Unlike queries against other workspaces, such
  /// as queries against a <see cref="Geodatabase"/>, queries against the topology will not
  /// add or remove changes in the utility network.
  /// </para>
  /// </remarks>
  internal sealed class UtilityNetworkTopology : CoreObjectsBase
  {
    #region CoreObjectsBase Implementation

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      // If I did not define this, the default behaviour in CoreObjectsBase is to 
      // call the Initialized() within the Attach() method. That would lead to having 
      // null values for NetworkSource and AssetGroup. So we want the utility network
      // to call Initialize() when a topology is associated with it
      return Guid.Empty;
    }

    #endregion CoreObjectsBase Implementation

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal UtilityNetworkTopology(IntPtr utilityNetworkTopologyHandle, UtilityNetwork utilityNetwork)
    {
      if (utilityNetworkTopologyHandle == IntPtr.Zero)
        throw new ArgumentNullException("utilityNetworkTopologyHandle");

      // The handle is attached before the network argument is checked, so a null network throws
      // after the native object is already attached.
      Attach(utilityNetworkTopologyHandle);

      GeodatabaseUtil.ThrowIfArgumentIsNull(utilityNetwork, "utilityNetwork");

      UtilityNetwork = utilityNetwork;
      // The definition is cached once here; every element and evaluator lookup below resolves ids
      // against this cached definition.
      Definition = utilityNetwork.Definition;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private UtilityNetwork UtilityNetwork { get; set; }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private UtilityNetworkDefinition Definition { get; set; }

    #region Public Methods

    /// <summary>
    /// Gets the collection of network elements associated with the global id of a feature in a source.
    /// </summary>
    public IReadOnlyList<NetworkElement> GetNetworkElements(Guid globalID)
    {
      // Every public query starts with ValidateCall so it fails before touching the native handle.
      ValidateCall();

      try
      {
        long[] eids;
        int[] elementTypes;
        ArcGIS.Core.Internal.Interop.UtilityNetworkTopology.UtilityNetworkTopology_GetNetworkElements(Handle, globalID, out eids, out elementTypes);

        // A null or mismatched pair of arrays from the native call yields an empty list instead of
        // an exception, so callers cannot tell "no elements" from an inconsistent reply.
        if (eids == null || elementTypes == null || eids.Length != elementTypes.Length)
          return (new List<NetworkElement>(0)).AsReadOnly();

        var elements = new List<NetworkElement>(eids.Length);
        for (var i = 0; i < eids.Length; i++)
          elements.Add(new NetworkElement(eids[i], (ElementType) elementTypes[i]));

        return elements.AsReadOnly();
      }
      catch (COMException ex)
      {
        // Native COM failures are translated so callers only see the library's geodatabase
        // exceptions.
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets element information for the provided <paramref name="networkElement"/> in the utility network topology.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The provided <paramref name="networkElement"/> can be queried from a <see cref="ArcGIS.Core.Data.UtilityNetwork.Trace.TraceResult"/>
    /// or obtained directly via <see cref="NetworkElement"/> constructors or
    /// other <see cref="UtilityNetworkTopology"/> operations.
    /// </para>
    /// </remarks>
    public Element GetElement(NetworkElement networkElement)
    {
      ValidateCall();

      if (networkElement == null)
        throw new ArgumentNullException(nameof(networkElement));

      try
      {
        int networkSourceID, assetGroupID, assetTypeID, terminalID;
        Guid globalID;
        ArcGIS.Core.Internal.Interop.UtilityNetworkTopology.UtilityNetworkTopology_GetElement(Handle, networkElement.Type, networkElement.ID, out networkSourceID,
          out assetGroupID, out assetTypeID, out globalID, out terminalID);

        // Resolves the numeric ids returned by the native call into definition objects for the
        // element.
        var elementHelper = Definition.CreateElement(networkSourceID, assetGroupID, assetTypeID, globalID, terminalID);

        // Telecom sources get the richer telecom element only when the helper really is a telecom
        // helper; otherwise it falls back to a plain element.
        if (elementHelper.NetworkSource.IsFromTelecomDomain)
        {
          var telecomHelper = elementHelper as Telecom.TelecomElementHelper;
          if (telecomHelper != null)
            return new Telecom.TelecomElement(telecomHelper);
        }

        return new Element(elementHelper);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Get the junctions the edge is connected to based on the direction of the higher-level structure the edge represents.
    /// </summary>
    public Tuple<NetworkElement, NetworkElement> GetConnectedFromAndToJunctions(NetworkElement edgeNetworkElement)
    {
      ValidateCall();

      if (edgeNetworkElement == null)
        throw new ArgumentNullException("edgeNetworkElement");

      try
      {
        long fromEID;
        long toEID;
        // Only the edge id is passed; the element type is not checked, so a junction input goes to
        // the native call as if it were an edge.
        ArcGIS.Core.Internal.Interop.UtilityNetworkTopology.UtilityNetworkTopology_GetFromAndToJunctions(Handle, edgeNetworkElement.ID, out fromEID, out toEID);

        // Both ends are always typed as junctions, whatever ids the native call returns.
        var fromElement = new NetworkElement(fromEID, ElementType.Junction);
        var toElement = new NetworkElement(toEID, ElementType.Junction);

        return Tuple.Create(fromElement, toElement);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Get the network elements connected to the junction based on network topology where the traversability is not considered.
    /// </summary>
    /// <param name="junctionNetworkElement">Junction element in utility network.</param>
    public IReadOnlyList<NetworkElement> GetConnectedEdgesAndJunctions(NetworkElement junctionNetworkElement)
    {
      // The public overload always ignores traversability.
      return GetConnectedEdgesAndJunctions(junctionNetworkElement, true);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IReadOnlyList<NetworkElement> GetConnectedEdgesAndJunctions(NetworkElement junctionNetworkElement, bool ignoreTraversability)
    {
      ValidateCall();

      if (junctionNetworkElement == null)
        throw new ArgumentNullException(nameof(junctionNetworkElement));

      // Only edges are rejected, so any non-edge type is accepted as a junction.
      if (junctionNetworkElement.Type == ElementType.Edge)
        throw new ArgumentException("Input cannot be an edge network element.");

      try
      {
        long[] edgeEIDs;
        long[] junctionEIDs;

        ArcGIS.Core.Internal.Interop.UtilityNetworkTopology.UtilityNetworkTopology_GetConnectedEdgesAndJunctions(Handle, junctionNetworkElement.ID, ignoreTraversability,
          out edgeEIDs, out junctionEIDs);

        // Result order is all junctions first, then all edges, not the order of connection.
        return UtilityNetworkUtil.CreateNetworkElements(junctionEIDs, edgeEIDs);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the utility network containers (edges, junctions, or subnetwork controllers) that are in a container relationship with the network element.
    /// </summary>
    /// <remarks>
    /// <para>Container objects are objects whose geometry surrounds one or more other objects. In a utility network, a container feature class
    /// participates in a container-content association. For example, a building footprint feature class could be a container for a phone junction feature class.</para>
    /// </remarks>
    /// <param name="contentNetworkElement">The network element that is the content in the containment association. The <see cref="NetworkElement.Type"/> must
    /// be <see cref="ElementType.Edge"/> or <see cref="ElementType.Junction"/>.</param>
    /// <example>
    /// This example shows how to get the containers of a network element.
    /// <code language="C#">
    /// IReadOnlyList&lt;NetworkElement&gt; containers = topology.GetContainers(junction);
    /// foreach (var container in containers)
    /// {
    ///   Element element = topology.GetElement(container);
    /// }
    /// </code>
    /// </example>
    public IReadOnlyList<NetworkElement> GetContainers(NetworkElement contentNetworkElement)
    {
      ValidateCall();

      if (contentNetworkElement == null)
        throw new ArgumentNullException(nameof(contentNetworkElement));

      try
      {
        long[] eids;
        int[] elementTypes;
        ArcGIS.Core.Internal.Interop.UtilityNetworkTopology.UtilityNetworkTopology_GetContainers(Handle, contentNetworkElement.ID, contentNetworkElement.Type, out eids,
          out elementTypes);

        if (eids == null || elementTypes == null || eids.Length != elementTypes.Length)
          return (new List<NetworkElement>(0)).AsReadOnly();

        var elements = new List<NetworkElement>(eids.Length);
        for (var i = 0; i < eids.Length; i++)
          elements.Add(new NetworkElement(eids[i], (ElementType) elementTypes[i]));

        return elements.AsReadOnly();
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the utility network contents, either junctions, edges, or subnetwork controllers, that are in a container relationship with the network element. 
    /// </summary>
    /// <param name="containerNetworkElement">The network element that is the container in the containment association. The <see cref="NetworkElement.Type"/> must
    /// be <see cref="ElementType.Edge"/> or <see cref="ElementType.Junction"/>.</param>
    public IReadOnlyList<NetworkElement> GetContents(NetworkElement containerNetworkElement)
    {
      ValidateCall();

      if (containerNetworkElement == null)
        throw new ArgumentNullException(nameof(containerNetworkElement));

      try
      {
        long[] eids;
        int[] elementTypes;
        ArcGIS.Core.Internal.Interop.UtilityNetworkTopology.UtilityNetworkTopology_GetContents(Handle, containerNetworkElement.ID, containerNetworkElement.Type, out eids,
          out elementTypes);

        if (eids == null || elementTypes == null || eids.Length != elementTypes.Length)
          return (new List<NetworkElement>(0)).AsReadOnly();

        var elements = new List<NetworkElement>(eids.Length);
        for (var i = 0; i < eids.Length; i++)
          elements.Add(new NetworkElement(eids[i], (ElementType) elementTypes[i]));

        return elements.AsReadOnly();
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the structures associated with a network element.
    /// </summary>
    /// <remarks>
    /// <para>
    /// In a utility network, structures are represented as device features attached to a cable network.
    /// Contrast this with a spatial structure, which is a feature class (for example, a transmission tower) that is in a spatial containment association with other features.
    /// Structure attachments are associations between a utility network feature and a utility network device that represents a structure.
    /// </para>
    /// </remarks>
    /// <param name="attachedFeatureNetworkElement">The network element for which structures will be fetched. The <see cref="NetworkElement.Type"/> must be <see cref="ElementType.Edge"/> or <see cref="ElementType.Junction"/>.</param>
    /// <example>
    /// This example shows how to get all structures for a network element.
    /// <code language="C#">
    /// IEnumerable&lt;NetworkElement&gt; structures = topology.GetStructures(junction);
    /// foreach (var structure in structures)
    /// {
    ///   Element element = topology.GetElement(structure);
    /// }
    /// </code>
    /// </example>
    public IReadOnlyList<NetworkElement> GetStructures(NetworkElement attachedFeatureNetworkElement)
    {
      ValidateCall();

      if (attachedFeatureNetworkElement == null)
        throw new ArgumentNullException(nameof(attachedFeatureNetworkElement));

      try
      {
        long[] eids;
        int[] elementTypes;
        ArcGIS.Core.Internal.Interop.UtilityNetworkTopology.UtilityNetworkTopology_GetStructures(Handle, attachedFeatureNetworkElement.ID, attachedFeatureNetworkElement.Type,
          out eids, out elementTypes);

        if (eids == null || elementTypes == null || eids.Length != elementTypes.Length)
          return (new List<NetworkElement>(0)).AsReadOnly();

        var elements = new List<NetworkElement>(eids.Length);
        for (var i = 0; i < eids.Length; i++)
          elements.Add(new NetworkElement(eids[i], (ElementType) elementTypes[i]));

        return elements.AsReadOnly();
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the attached features for a utility network structure.
    /// </summary>
    /// <remarks>
    /// <para>
    /// In a utility network, structures are represented as device features attached to a cable network.
    /// Contrast this with a spatial structure, which is a feature class (for example, a transmission tower) that is in a spatial containment association with other features.
    /// Structure attachments are associations between a utility network feature and a utility network device that represents a structure.
    /// </para>
    /// </remarks>
    /// <param name="structureNetworkElement">The structure network element. This <see cref="NetworkElement.Type"/> must be <see cref="ElementType.Junction"/>.</param>
    public IReadOnlyList<NetworkElement> GetAttachedFeatures(NetworkElement structureNetworkElement)
    {
      ValidateCall();

      if (structureNetworkElement == null)
        throw new ArgumentNullException(nameof(structureNetworkElement));

      try
      {
        long[] eids;
        int[] elementTypes;
        ArcGIS.Core.Internal.Interop.UtilityNetworkTopology.UtilityNetworkTopology_GetAttachedFeatures(Handle, structureNetworkElement.ID, structureNetworkElement.Type,
          out eids, out elementTypes);

        if (eids == null || elementTypes == null || eids.Length != elementTypes.Length)
          return (new List<NetworkElement>(0));

        var elements = new List<NetworkElement>(eids.Length);
        for (var i = 0; i < eids.Length; i++)
          elements.Add(new NetworkElement(eids[i], (ElementType) elementTypes[i]));

        return elements;
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the utility network source element (junction or edge) that supplies electric.
    /// </summary>
    /// <remarks>
    /// <para>This member retrieves the circuit source with the given name.</para>
    /// </remarks>
    /// <param name="circuitName">The name of the circuit defined by a circuit source.</param>
    public CircuitSourceElement GetCircuitSource(string circuitName)
    {
      ValidateCall();

      try
      {
        int networkSourceID;
        Guid globalID;
        string networkSourceName, assetGroupName, assetTypeName;
        ArcGIS.Core.Internal.Interop.UtilityNetworkTopology.UtilityNetworkTopology_GetCircuitSourceByCircuitName(Handle, circuitName, out networkSourceID, out globalID,
          out networkSourceName, out assetGroupName, out assetTypeName);

        // The asset group name from the native call is read but not passed on.
        return new CircuitSourceElement(circuitName, networkSourceID, globalID, networkSourceName,
          assetTypeName);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the utility network source element (junction or edge) that supplies electric.
    /// </summary>
    /// <remarks>
    /// <para>This member retrieves the source element by providing its global ID.</para>
    /// </remarks>
    /// <param name="sourceGlobalID">The global ID that identifies the utility network source element.</param>
    public CircuitSourceElement GetCircuitSource(Guid sourceGlobalID)
    {
      ValidateCall();

      try
      {
        string circuitName;
        int networkSourceID;
        string networkSourceName, assetTypeName;
        ArcGIS.Core.Internal.Interop.UtilityNetworkTopology.UtilityNetworkTopology_GetCircuitSourceBySourceGlobalID(Handle, sourceGlobalID, out circuitName,
          out networkSourceID, out networkSourceName, out assetTypeName);

        // The caller's global id is reused for the result rather than one returned by the native
        // call.
        return new CircuitSourceElement(circuitName, networkSourceID, sourceGlobalID, networkSourceName,
          assetTypeName);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets a network evaluator for the given network element and network attribute. The network element must be part of this instance.
    /// </summary>
    /// <param name="networkElement">The network element.</param>
    /// <param name="networkAttribute">The network attribute to evaluate.</param>
    /// <returns>A network evaluator that can be used for evaluations of the network attribute.</returns>
    public NetworkEvaluator GetNetworkEvaluator(NetworkElement networkElement, NetworkAttribute networkAttribute)
    {
      ValidateCall();

      if (networkElement == null)
        throw new ArgumentNullException(nameof(networkElement));

      if (networkAttribute == null)
        throw new ArgumentNullException(nameof(networkAttribute));

      // The attribute is validated as well as the topology, since the evaluator is built from
      // both.
      networkAttribute.ValidateCall();

      try
      {
        object value;
        int networkSourceID;
        int dataType;
        value = ArcGIS.Core.Internal.Interop.UtilityNetworkTopology.UtilityNetworkTopology_GetNetworkAttributeValue(Handle, networkElement.Type, networkElement.ID,
          networkAttribute.Name, out networkSourceID, out dataType);

        // The value's network source comes from the native reply, so the evaluator is tied to the
        // element's actual source, not one chosen by the caller.
        return networkAttribute.CreateEvaluator(Definition.GetNetworkSourceInternal(networkSourceID), dataType, value);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    #endregion Public Methods
  }
}
