using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using static ArcGIS.Core.Internal.Interop;
namespace ArcGIS.Core.Data.NetworkDiagrams
{
  ///<summary>A NetworkDiagram is a model of a network that is independent of the actual geometry of the underlying features. </summary>
  /// <remarks>
  /// <para><b>Exceptions:</b></para>
  /// <para>List of possible geodatabase error codes.</para>
  ///<list type="table">
  /// <listheader>
  /// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
  /// </listheader>
  /// <item>
  /// <term>AeWorkspaceUpdateCancelled</term> <description> The retrieval/update/send of the network diagram has been cancelled through a progerss tracker.</description>
  /// </item>
  /// <item>
  /// <term>DeWorkspaceServerError</term> <description> An error occurred at the server end. Either the server rejected the request, or it was not possible to establish a connection with the server.</description>
  /// </item>
  /// <item>
  /// <term>AeDiagramLayoutLayoutOptionsMismatch</term> <description> The layout options are inconsistent with the layout method. </description>
  /// </item>
  /// <item>
  /// <term>AeSnapOptionsInconsistent</term><description> The options for snapping during a drag are inconsistent.</description>
  /// </item>
  /// <item>
  /// <term>AeDiagramLayoutEmptyOutputGroupLayer</term><description> The layout process resulted in an empty group layer. </description>
  /// </item>
  /// <item>
  /// <term>AeDiagramInconsistentDiagramFeatureSubset</term><description> The specified subset of diagram features is inconsistent. </description>
  /// </item>
  /// <item>
  /// <term>AeDiagramConvertNotContent</term><description> The current diagram type cannot be converted to a content store type.  </description>
  /// </item>
  /// <item>
  /// <term>AeDiagramCreateNotDefinition</term> <description> The current diagram type cannot be converted to a definition store type. </description>
  /// </item>
  /// <item>
  /// <term>AeDiagramConvertAlreadyContent</term> <description> The diagram is already a content diagram. </description>
  /// </item>
  /// <item>
  /// <term>AeDiagramCreateAlreadyDefinition</term> <description> The diagram is already a definition diagram. </description>
  /// </item>
  /// </list>
  /// </remarks>
  public sealed class NetworkDiagram : CoreObjectsBase
	{

		#region Constructors
		[EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
			return Guid.Empty;
    }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal NetworkDiagram(IntPtr datasetHandle)
		{
			// A zero handle is rejected so that no instance wraps a null native object.
			if (datasetHandle == IntPtr.Zero)
				throw new ArgumentNullException("datasetHandle");

			Attach(datasetHandle);
		}

		/// <summary>
		///	This constructor should never be used directly. It is implemented
		///	to keep the compiler from automatically generating a default constructor.
		/// This should never be called and is in fact never called.
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal NetworkDiagram() { }

		#endregion

		/// <summary>
		/// Gets the name of the NetworkDiagram.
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
				return ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetName(Handle);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void RefreshVersion()
    {
      // Every exception is swallowed, including from GetDiagramInfo or a null geodatabase cast. A
      // refresh problem therefore never masks the outcome of the edit that called this.
      try //avoid throwing an exception for non service mode or no errors.
      {
        // Unstored diagrams have nothing in the geodatabase version to refresh, so they are
        // skipped.
        if (GetDiagramInfo().IsStored) //Only call refreh in relevant cases (stored diagram)
        {
          var diagramManager = GetDiagramManager();
          var geodatabase = diagramManager.GetDatastoreInternal() as Geodatabase;
          // Only service geodatabases get a version refresh. Callers invoke this after a
          // successful native edit so the client sees the service's new state.
          if (geodatabase.GetGeodatabaseType() == GeodatabaseType.Service)
            ArcGIS.Core.Internal.Interop.Version.Version_Refresh(geodatabase.Handle);
        }
      }
      catch (Exception) { } //don't want to throw any exceptions due to a failed Refresh
    }

		/// <summary>
		/// The DiagramManager that controls this NetworkDiagram.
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
				IntPtr handle = ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetDiagramDataset(Handle);
				// A zero native handle is reported as a null manager rather than an exception.
				return (handle == IntPtr.Zero) ? null : new DiagramManager(handle);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Gets the DiagramTemplate that controls styling of the NetworkDiagram features. 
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
				IntPtr handle = ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetDiagramTemplate(Handle);
				// A null template is returned when the native handle is zero.
				return (handle == IntPtr.Zero) ? null : new DiagramTemplate(handle);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}


		/// <summary>
		/// Gets the diagram aggregations. 
		/// </summary>
    /// <returns>The diagram aggregations associated with diagram features in this NetworkDiagram.</returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
		public IReadOnlyList<DiagramAggregation> GetAggregations()
		{
			ValidateCall();

			try
			{
				var aggregationList = new List<DiagramAggregation>();

				// The enumerator is drained until Next returns null and is disposed on exit,
				// including when a COMException is thrown during iteration.
				using (var enumerator = new DiagramAggregationEnum(ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetAggregationEnum(Handle)))
				{
					var aggregation = enumerator.Next();
					while (aggregation != null)
					{
						aggregationList.Add(aggregation);
						aggregation = enumerator.Next();
					}

				  return aggregationList.AsReadOnly();
				}
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Updates the diagram. 
		/// </summary>
		/// <remarks>
    /// <para>This method will update the diagram only if the underlying network has changed since the last time the diagram was 
    /// updated, overwritten, or appended. This occurs, for example, when a diagram feature is deleted from a network feature class 
    /// outside of a Network Diagrams session.</para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible Diagram error codes.</para>
		///<list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeDiagramCreateNotDefinition</term> <description> Updating can only be applied to definition diagrams. </description>
		/// </item>
		/// <item>
		/// <term>AeD_EmptyDefinition</term> <description> The diagram definition is empty. The diagram may have been deleted.</description>
		/// </item>
		/// </list>
		/// </remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs (the diagram is not available).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
		public void Update()
		{
			ValidateCall();

			// Every editing operation refuses to run while an edit session is open on the owning
			// geodatabase, and this check comes before any argument checks.
			GeodatabaseUtil.ThrowIfEditingIsInProgress(DiagramManager.GetDatastoreInternal() as Geodatabase);

			try
			{
				ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_Update(Handle);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
      // The version is refreshed only after a successful update, because translated exceptions
      // skip this line.
      RefreshVersion();
		}

		/// <summary>
		/// Overwrites the NetworkDiagram with the specified network elements that have already been filtered.
		/// </summary>
		/// <remarks>
    /// <para>This method replaces diagram features that were previously created from the network features specified by the 
    /// network features' global IDs. Diagram features not considered may exist in the diagram. Since the diagram never directly 
    /// modifies the underlying network, that underlying content is unchanged.</para>
    /// <para>The method will set new global IDs on diagram features with the goal of preserving the diagram feature attributes.</para>
		/// <para>Attribute values of diagram features associated with, but not synchronized with, the network features will be preserved and are not affected. 
    /// Likewise, the attribute values of those network features corresponding to the replaced diagram features will not be overwritten. In general, 
    /// the geometries of the new diagram features will be generated new and not be derived from the geometries of the corresponding diagram features 
    /// geometries that are being replaced.</para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible Diagram error codes.</para>
		///<list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeDiagramCreateNotDefinition</term> <description> Updating can only be applied to definition diagrams. </description>
		/// </item>
		/// <item>
		/// <term>AeD_EmptyDefinition</term> <description> The diagram definition is empty. The diagram may have been deleted.</description>
		/// </item>
		/// <item>
		/// <term>AeDiagramOverwriteIsConvert</term> <description> Overwriting with the 'NetworkRows' parameter set to AllNetworkRows is equivalent to a conversion. Use NetworkDiagram::Convert for that case.</description>
		/// </item>
		/// <item>
		/// <term>AeDiagramConverToDefinitionFailed</term> <description> The content diagram could not be converted due to an error.</description>
		/// </item>
		/// </list>
		/// </remarks>
		/// <param name="globalIDs">
		/// A sequence of globally unique identifiers a for network objects paired to diagram feature global IDs. These instances of a Guid identify individual features in the underlying network.
		/// </param>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs (the diagram is not available).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public void Overwrite(IEnumerable<Guid> globalIDs)
		{
			ValidateCall();
			GeodatabaseUtil.ThrowIfEditingIsInProgress(DiagramManager.GetDatastoreInternal() as Geodatabase);

			if (globalIDs == null)
				throw new ArgumentNullException("globalIDs");

			// An empty sequence is rejected here. Null is already rejected by the earlier check
			// with ArgumentNullException.
			if ((globalIDs == null) || (globalIDs.Count() == 0))
				throw new ArgumentException("The 'globalIDs' argument cannot be null or an empty list.");

			try
			{
        // The sequence is enumerated once per Count() call and once per ElementAt() call. A
        // sequence that is lazy or changes between passes can give a different count or different
        // items.
        var globalIdsString = new string[globalIDs.Count()];
        for (int i = 0; i < globalIDs.Count(); i++)
          globalIdsString[i] = globalIDs.ElementAt(i).ToString("B").ToUpper(); // convert Guid to brace enclosed upper case representation of Guid which is what the core layer is expecting
				ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_Overwrite(Handle, globalIdsString);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
      RefreshVersion();
		}

		/// <summary>
		/// Appends a filtered selection of network features to the network diagram.
		/// </summary>
		/// <param name="globalIDs">
		/// A sequence of globally unique identifiers a for network objects paired to diagram feature global IDs. These instances of a Guid identify individual features in the underlying network.
		/// </param>
		/// <remarks>
    /// <para>If a diagram feature already exists in the destination diagram, which is identified by a global ID in the enumeration of Guid instances, the corresponding network feature is not appended.</para>
    /// <para>Previously appended features that have been deleted from the diagram can be restored by setting the feature's global ID to <i>Guid.Empty</i>. 
    /// Examples include features deleted through <see cref="ArcGIS.Core.Data.NetworkDiagrams.DiagramEdgeElement.Delete"/>, <see cref="ArcGIS.Core.Data.NetworkDiagrams.DiagramJunctionElement.Delete"/>, 
    /// and <see cref="ArcGIS.Core.Data.NetworkDiagrams.DiagramContainerElement.Delete"/> and the subordinate <see cref="ArcGIS.Core.Data.NetworkDiagrams.DiagramElementParts"/> objects.</para>
		/// <para>The append operation is much like the overwrite operation. However, there are a few differences:</para>
		/// <list type="bullet">
		/// <item><description>No diagram features in the diagram are replaced however. Appending simply adds new diagram features to an existing diagram.</description></item>
		/// <item><description>Container and associations are traversed, but any related network features that are omitted will not be appended.</description></item>
		/// </list>
    /// <para>You can incrementally append network features to a diagram and change any of the default options every time you append. The following use case is another scenario where you might use appending:</para>
    /// <para>You have a diagram with an existing set of network features. However, some features have been filtered out. To add a few filtered-out features back into the diagram, you select a node and append its connected features. You can continue to append more connected features as they are needed. The appended features maintain their shape, even if they were re-laid out previously. </para>
    /// <para><b>Exceptions:</b></para>
    /// <para>List of possible Diagram error codes.</para>
    ///<list type="table">
    /// <listheader>
    /// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
    /// </listheader>
    /// <item>
    /// <term>AeDiagramCreateNotDefinition</term> <description> Updating (appending) can only be applied to definition diagrams. </description>
    /// </item>
    /// <item>
    /// <term>AeD_EmptyDefinition</term> <description> The diagram definition is empty. The diagram may have deleted.</description>
    /// </item>
    /// <item>
    /// <term>AeDiagramAppendIsConvert</term> <description> Appending with the 'NetworkRows' parameter set to AllNetworkRows is equivalent to a conversion. Use NetworkDiagram::Convert for that case.</description>
    /// </item>
    /// <item>
    /// <term>AeDiagramConverToDefinitionFailed</term> <description> The content diagram could not be converted due to an error.</description>
    /// </item>
    /// </list>
    /// </remarks>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public void Append(IEnumerable<Guid> globalIDs)
		{
			ValidateCall();
			GeodatabaseUtil.ThrowIfEditingIsInProgress(DiagramManager.GetDatastoreInternal() as Geodatabase);

			// Null and empty both give ArgumentException here, unlike Overwrite, which reports
			// null separately.
			if ((globalIDs == null) || (globalIDs.Count() == 0))
				throw new ArgumentException("The 'globalIDs' argument cannot be null or an empty list.");

			try
			{
        // Each Guid is converted to its braced upper-case form for the native call. The sequence
        // is re-enumerated by Count() and ElementAt() on every step.
        var globalIdsString = new string[globalIDs.Count()];
        for (int i = 0; i < globalIDs.Count(); i++)
          globalIdsString[i] = globalIDs.ElementAt(i).ToString("B").ToUpper(); // convert Guid to brace enclosed upper case representation of Guid which is what the core layer is expecting
				ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_Append(Handle, globalIdsString);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      RefreshVersion();
    }

		/// <summary>
		/// Extends the network diagram with more network elements as specified by a filter.
		/// </summary>
		/// <remarks>
    /// <para>This method does not re-filter visible network elements but will add additional network elements as determined by the filter. 
    /// The extension usually traverses via junctions but can also traverse in other ways depending on the mode selected.</para>
    /// <para>The results are the same as running the append method for features connected to diagram features in a content diagram. </para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible Diagram error codes.</para>
		///<list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeDiagramCreateNotDefinition</term> <description> Updating (extending) can only be applied to definition diagrams. </description>
		/// </item>
		/// <item>
		/// <term>AeD_EmptyDefinition</term> <description> The diagram definition is empty. The diagram may have deleted.</description>
		/// </item>
		/// <item>
		/// <term>AeDiagramAppendIsConvert</term> <description> Appending with the 'NetworkRows' parameter set to AllNetworkRows is equivalent to a conversion. Use NetworkDiagram::Convert for that case.</description>
		/// </item>
		/// <item>
		/// <term>AeDiagramConverToDefinitionFailed</term> <description> The content diagram could not be converted due to an error.</description>
		/// </item>
		/// </list>
		/// 
		/// <para>List of possible geodatabase error codes.</para>
		///<list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeBadSelSet</term> <description> The id in the selected diagram features cannot be found.</description>
		/// </item>
		/// </list>
		/// </remarks>
		/// <param name="extendType">
		/// A value that indicates how the extend operation will take place.
		/// </param>
		/// <param name="globalIDs">
		/// A sequence of globally unique identifiers for diagram features in the "seed" set for the extend operation.
		/// Examples of network objects are rows from a network node feature class and rows from a network edge feature class.
		/// These instances of a Guid identify individual features that must be logically connected.
		/// </param>
		///<exception cref="ArgumentException">Thrown when an empty list is supplied as argument to the parameter, or the value of the parameter is null.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
		/// <exception cref="COMException">Thrown when the underlying native code failed to fetch the feature classes.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public void Extend(NetworkDiagramExtendType extendType, IEnumerable<Guid> globalIDs)
		{
			ValidateCall();
			GeodatabaseUtil.ThrowIfEditingIsInProgress(DiagramManager.GetDatastoreInternal() as Geodatabase);

			// Null and empty are rejected with ArgumentException. Use the single-argument overload
			// to extend without a seed set.
			if ((globalIDs == null) || (globalIDs.Count() == 0))
				throw new ArgumentException("The 'globalIDs' argument cannot be null or an empty list.");

			try
			{
        // The seed Guids are converted to braced upper-case strings, matching Overwrite and
        // Append.
        var globalIdsString = new string[globalIDs.Count()];
        for (int i = 0; i < globalIDs.Count(); i++)
          globalIdsString[i] = globalIDs.ElementAt(i).ToString("B").ToUpper(); // convert Guid to brace enclosed upper case representation of Guid which is what the core layer is expecting

				// The enum is passed as its integer value, so the native layer must use the same
				// numbering as NetworkDiagramExtendType.
				ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_Extend(Handle, (int)extendType, globalIdsString);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      RefreshVersion();
    }

		/// <summary>
		/// Extends the network diagram with more network elements as specified by a filter.
		/// </summary>
		/// <remarks>
    /// <para>This method does not re-filter visible network elements but will add additional network elements as determined by the filter. The extension usually traverses via junctions but can also traverse in other ways depending on the mode selected.</para>
    /// <para>The results are the same as running the append method for features connected to diagram features in a content diagram. </para>
    /// <para>Extending based on a selection set is the same as - but much faster than -  individually appending connected features for the selection set.</para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible Diagram error codes.</para>
		///<list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeDiagramCreateNotDefinition</term> <description> Updating (extending) can only be applied to definition diagrams. </description>
		/// </item>
		/// <item>
		/// <term>AeD_EmptyDefinition</term> <description> The diagram definition is empty. The diagram may have deleted.</description>
		/// </item>
		/// <item>
		/// <term>AeDiagramAppendIsConvert</term> <description> Appending with the 'NetworkRows' parameter set to AllNetworkRows is equivalent to a conversion. Use NetworkDiagram::Convert for that case.</description>
		/// </item>
		/// <item>
		/// <term>AeDiagramConverToDefinitionFailed</term> <description> The content diagram could not be converted due to an error.</description>
		/// </item>
		/// </list>
		/// 
		/// <para>List of possible geodatabase error codes.</para>
		///<list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeBadSelSet</term> <description> The id in the selected diagram features cannot be found.</description>
		/// </item>
		/// </list>
		/// </remarks>
		/// <param name="extendType">
		/// A value that indicates how the extend operation will take place.
		/// </param>
		///<exception cref="ArgumentException">Thrown when an empty list is supplied as argument to the parameter, or the value of the parameter is null.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
		/// <exception cref="COMException">Thrown when the underlying native code failed to fetch the feature classes.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public void Extend(NetworkDiagramExtendType extendType)
		{
			ValidateCall();

			GeodatabaseUtil.ThrowIfEditingIsInProgress(DiagramManager.GetDatastoreInternal() as Geodatabase);

			try
			{
				// A null ID array tells the native layer there is no explicit seed set.
				ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_Extend(Handle, (int)extendType, null);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      RefreshVersion();
    }

		/// <summary>
		/// Deletes the diagram. 
		/// </summary>
		/// <remarks>
    /// <para>This method does not delete the underlying network, only the diagram. </para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible Diagram error codes.</para>
		///<list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeD_EmptyDefinition</term> <description> The diagram definition is empty. The diagram may have deleted.</description>
		/// </item>
		/// </list>
		/// </remarks>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public void Delete()
		{
			ValidateCall();

			GeodatabaseUtil.ThrowIfEditingIsInProgress(DiagramManager.GetDatastoreInternal() as Geodatabase);

			// IsStored is read before deleting, because the diagram info is queried through the
			// handle that the delete invalidates. Afterwards it is used to decide whether the
			// version refresh is worthwhile.
			bool callRefresh = GetDiagramInfo().IsStored;
			var diagramManager = DiagramManager;


			try
			{
				ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_Delete(Handle);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
      // Refresh failures are swallowed so that a delete which already succeeded never reports an
      // error.
      try //avoid throwing an exception for non service mode or no errors.
      {
        if (callRefresh) //Only call refreh in relevant cases (stored diagram)
        {
          var geodatabase = diagramManager.GetDatastoreInternal() as Geodatabase;
          // The version is refreshed only for service geodatabases. Other geodatabase types skip
          // the refresh.
          if (geodatabase.GetGeodatabaseType() == GeodatabaseType.Service)
            ArcGIS.Core.Internal.Interop.Version.Version_Refresh(geodatabase.Handle);
        }
      }
      catch (Exception) { } //don't want to throw any exceptions due to a failed Refresh
    }

		/// <summary>
		/// Saves the current diagram and persists it.
		/// </summary>
		/// <remarks>
    /// <para>Once a diagram is saved it will persist in the geodatabase and can be accessed through a list of NetworkDiagram objects from DiagramManager.GetDistinctDiagrams(), for example. </para>
    /// <para>The save operation is only allowed for definition diagrams and not for content diagrams. </para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode error codes.</para>
		///<list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeD_EmptyDefinition</term> <description> The diagram definition is empty. The diagram may have deleted.</description>
		/// </item>
		/// <item>
		/// <term>AeDiagramConvertNotContent</term> <description> The current diagram type cannot be converted to a content store type. </description>
		/// </item>
		/// <item>
		/// <term>AeDiagramCreateAlreadyDefinition</term> <description> The diagram is already a definition diagram. </description>
		/// </item>
		/// </list>
		/// </remarks>
		/// <param name="name">
		/// The name of the network diagram. This name can show up in applications like OpsCenter.
		/// </param>
		/// <param name="accessType">
		/// Indicates if the newly created diagram will be private or public.
		/// </param>
		/// <param name="tag">
		/// A string that can be used by applications to filter diagram lists. 
		/// </param>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public void Store(string name, NetworkDiagramAccessType accessType, string tag)
		{
			ValidateCall();

			GeodatabaseUtil.ThrowIfEditingIsInProgress(DiagramManager.GetDatastoreInternal() as Geodatabase);

			DiagramManager diagramManager = null;
			try
			{
				// The diagram is stored under the given name first. The stored diagram is then
				// looked up again by that name and reattached, so this object afterwards refers to
				// the stored diagram rather than the previous in-memory one.
				ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_Store(Handle, name, (int)accessType, tag);
				diagramManager = GetDiagramManager();
				// A null manager becomes a zero handle, so the lookup call is still made.
				var diaMgrHandle = (diagramManager != null) ? diagramManager.Handle : IntPtr.Zero;
				var diagramDatasetHandle = ArcGIS.Core.Internal.Interop.DiagramDataset.DiagramDataset_GetNetworkDiagram(diaMgrHandle, name);
        // Attach replaces the handle this instance wraps. Later calls on this object operate on
        // the diagram found by name.
        Attach(diagramDatasetHandle);
      }
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
			finally
			{
				// The temporary DiagramManager is disposed on both success and failure. The
				// reattached diagram handle does not depend on keeping it alive.
				if (diagramManager != null)
					diagramManager.Dispose();
			}
      // The refresh runs only after a successful store, because a translated exception leaves the
      // method before reaching here.
      RefreshVersion();
    }

		/// <summary>
		/// Saves changes in diagram elements to the diagram layout.
		/// These changes can then be made persistent with NetworkDiagram::Store.
		/// </summary>
		/// <remarks>
    /// <para> Except for the boundary (container feature),changing a diagram feature's geometry will create a sketch-type layout
    /// for that diagram feature. When the sketch bit of a diagram feature is set, the position of the feature will stay fixed while
    /// other features are rearranged during optimization or other operations.</para>
		/// <para> Changing the rotation, name offsets, fonts-), however, does not set the sketch bit. 
    /// Unless the subset is specified when a new layout is generated only features with the sketch bit set will keep their custom locations.</para>
		/// <para> Any diagram feature that is not sketched will be rearranged to achieve an optimal layout. </para>
    /// <para> Pass a null container if no container has changed.</para>
    /// <para> Pass a null component if no features therein have changed.</para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode error codes.</para>
		///<list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeD_EmptyDefinition</term> <description> The diagram definition is empty. The diagram may have deleted.</description>
		/// </item>
		/// <item>
		/// <term>AeDiagramConvertNotContent</term> <description> The current diagram type cannot be converted to a content store type. </description>
		/// </item>
		/// <item>
		/// <term>AeDiagramCreateAlreadyDefinition</term> <description> The diagram is already a definition diagram. </description>
		/// </item>
		/// <item>
		/// <term>AeDiagramLayoutNoContainerFeatures</term> <description> No container features were supplied for saving the layout of containers.</description>
		/// </item>
		/// <item>
		/// <term>AeDiagramLayoutNoComponentFeatures</term> <description> No junction features were supplied for saving the layout of features.</description>
		/// </item>
		/// </list>
		/// </remarks>
		/// <param name="subset">
		/// A collection of diagram features with routines for  saving the diagram to shape files or a geodatabase.
		/// </param>
		/// <param name="keepVertices">
		/// Specify true if it is necessary to explicitly preserve the edge vertices of unchanged edges.
		/// </param>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public void SaveLayout(NetworkDiagramSubset subset, bool keepVertices) 
		{
			ValidateCall();

			GeodatabaseUtil.ThrowIfEditingIsInProgress(DiagramManager.GetDatastoreInternal() as Geodatabase);

      // At least one of the three element lists must be non-null. Any single null list is simply
      // skipped below.
      if ((subset.DiagramJunctionElements == null) && (subset.DiagramEdgeElements == null) && (subset.DiagramContainerElements == null))
				throw new ArgumentNullException("DiagramJunctionElements, DiagramEdgeElements, DiagramContainerElements");

			try
			{
				// Saving is bracketed by StartSavingLayout and FinishSavingLayout. Each
				// per-element save must fall between them, and keepVertices is applied only at the
				// finish.
				ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_StartSavingLayout(Handle);

        if (subset.DiagramJunctionElements != null)
        {
          foreach (var djp in subset.DiagramJunctionElements)
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_SaveJunctionLayout(Handle, djp.ID, djp.Shape.Handle, djp.Rotation);
        }

        if (subset.DiagramEdgeElements != null)
        {
          foreach (var dep in subset.DiagramEdgeElements)
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_SaveEdgeLayout(Handle, dep.ID, dep.Shape.Handle);
        }

				if (subset.DiagramContainerElements != null)
				{
          foreach (var dcp in subset.DiagramContainerElements)
            ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_SaveContainerLayout(Handle, dcp.ID, dcp.Shape.Handle);
				}

				// If a per-element save throws, this finish call is not reached, and the exception
				// is translated instead.
				ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_FinishSavingLayout(Handle, keepVertices);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      RefreshVersion();
    }

		/// <summary>
		/// Applies a layout to the diagram.
		/// </summary>
    /// <param name="layoutParameters"> The parameters for laying out the diagram.</param>
    /// <remarks>
    /// <para>This method does not re-filter or update the network diagram. This function assumes synchronous service synchronization type.</para>
    /// <para>Any layout that does not have sketched diagram features associated with it describes a sketch
    /// layout. Any diagram features that do have a sketch-bit associated will be snapped to the boundary
    /// container layer if they happen to have overlapped that boundary in their original position. Any
    /// diagram features that do not have a sketch-bit will be arranged in a fresh layout, which includes snapping to the border.</para>
    /// <para>Container features may be rearranged if any edge or junction feature belonging to a container is moved outside the container.</para>
		/// <para>Note: This function may fail in server mode if validation validation is triggered.</para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode error codes.</para>
    ///<list type="table">
    /// <listheader>
    /// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
    /// </listheader>
    /// <item>
    /// <term>AeWorkspaceUpdateCancelled</term> <description> The retrieval/update/send of the network diagram has been cancelled through a progerss tracker.</description>
    /// </item>
    /// <item>
    /// <term>DeWorkspaceServerError</term> <description> An error occurred at the server end. Either the server rejected the request, or it was not possible to establish a connection with the server.</description>
    /// </item>
    /// <item>
    /// <term>AeDiagramLayoutLayoutOptionsMismatch</term> <description> The layout options are inconsistent with the layout method. </description>
    /// </item>
    /// <item>
    /// <term>AeSnapOptionsInconsistent</term><description> The options for snapping during a drag are inconsistent.</description>
    /// </item>
    /// <item>
    /// <term>AeDiagramLayoutEmptyOutputGroupLayer</term><description> The layout process resulted in an empty group layer. </description>
    /// </item>
    /// <item>
    /// <term>AeDiagramInconsistentDiagramFeatureSubset</term><description> The specified subset of diagram features is inconsistent. </description>
    /// </item>
    /// </list>
    /// </remarks>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs (the diagram is not available).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public void ApplyLayout(DiagramLayoutParameters layoutParameters)
    {
      ValidateCall();
      // The cast picks the subset overload path with a null subset, which lays out all elements,
      // using the default synchronous mode.
      ApplyLayoutInternal(layoutParameters, (DiagramElementObjectIDs)null);
    }

    ///<summary>If network diagram is in service mode, whether layout should be done in synchronous or asynchronous type.</summary>
    ///<param name="layoutParameters">The parameters for laying out the diagram</param>
    ///<param name="serviceSynchronizationType">The type of synchronization to perform in server mode.</param>
    /// <remarks>
    /// <para>This method does not re-filter or update the network diagram.</para>
    /// <para>Any layout that does not have sketched diagram features associated with it describes a sketch
    /// layout. Any diagram features that do have a sketch-bit associated will be snapped to the boundary
    /// container layer if they happen to have overlapped that boundary in their original position. Any
    /// diagram features that do not have a sketch-bit will be arranged in a fresh layout, which includes snapping to the border.</para>
    /// <para>Container features may be rearranged if any edge or junction feature belonging to a container is moved outside the container.</para>
    /// <para>Note: This function may fail in server mode if validation validation is triggered.</para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode error codes.</para>
		///<list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeWorkspaceUpdateCancelled</term> <description> The retrieval/update/send of the network diagram has been cancelled through a progerss tracker.</description>
		/// </item>
		/// <item>
		/// <term>DeWorkspaceServerError</term> <description> An error occurred at the server end. Either the server rejected the request, or it was not possible to establish a connection with the server.</description>
		/// </item>
		/// <item>
		/// <term>AeDiagramLayoutLayoutOptionsMismatch</term> <description> The layout options are inconsistent with the layout method. </description>
		/// </item>
		/// <item>
		/// <term>AeSnapOptionsInconsistent</term><description> The options for snapping during a drag are inconsistent.</description>
		/// </item>
		/// <item>
		/// <term>AeDiagramLayoutEmptyOutputGroupLayer</term><description> The layout process resulted in an empty group layer. </description>
		/// </item>
		/// <item>
		/// <term>AeDiagramInconsistentDiagramFeatureSubset</term><description> The specified subset of diagram features is inconsistent. </description>
		/// </item>
		/// </list>
    /// </remarks>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs (the diagram is not available).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public void ApplyLayout(DiagramLayoutParameters layoutParameters, ServiceSynchronizationType serviceSynchronizationType)
    {
      ValidateCall();
      // A null subset lays out every element.
      ApplyLayoutInternal(layoutParameters, null, serviceSynchronizationType);
    }

    ///<summary>Applies a layout to a specific subset of the diagram.</summary>
    ///<param name="layoutParameters">The parameters for laying out the diagram</param>
    ///<param name="subset">The IDs of objects that need layout updates. Passing null will perform layout on all objects.</param>
    /// <remarks>
    /// <para>This method does not re-filter or update the network diagram. This function assumes synchronous service synchronization type.</para>
    /// <para>Any layout that does not have sketched diagram features associated with it describes a sketch
    /// layout. Any diagram features that do have a sketch-bit associated will be snapped to the boundary
    /// container layer if they happen to have overlapped that boundary in their original position. Any
    /// diagram features that do not have a sketch-bit will be arranged in a fresh layout, which includes snapping to the border.</para>
    /// <para>Container features may be rearranged if any edge or junction feature belonging to a container is moved outside the container.</para>
    /// <para>Note: This function may fail in server mode if validation validation is triggered.</para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode error codes.</para>
		///<list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeWorkspaceUpdateCancelled</term> <description> The retrieval/update/send of the network diagram has been cancelled through a progerss tracker.</description>
		/// </item>
		/// <item>
		/// <term>DeWorkspaceServerError</term> <description> An error occurred at the server end. Either the server rejected the request, or it was not possible to establish a connection with the server.</description>
		/// </item>
		/// <item>
		/// <term>AeDiagramLayoutLayoutOptionsMismatch</term> <description> The layout options are inconsistent with the layout method. </description>
		/// </item>
		/// <item>
		/// <term>AeSnapOptionsInconsistent</term><description> The options for snapping during a drag are inconsistent.</description>
		/// </item>
		/// <item>
		/// <term>AeDiagramLayoutEmptyOutputGroupLayer</term><description> The layout process resulted in an empty group layer. </description>
		/// </item>
		/// <item>
		/// <term>AeDiagramInconsistentDiagramFeatureSubset</term><description> The specified subset of diagram features is inconsistent. </description>
		/// </item>
		/// </list>
    /// </remarks>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs (the diagram is not available).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public void ApplyLayout(DiagramLayoutParameters layoutParameters, DiagramElementObjectIDs subset)
    {
      ValidateCall();
      ApplyLayoutInternal(layoutParameters, subset);
    }

    ///<summary>Applies a layout to a specific subset of the diagram.</summary>
    ///<param name="layoutParameters">The parameters for laying out the diagram</param>
    ///<param name="subset">The IDs of objects that need layout updates. Passing null will perform layout on all objects.</param>
    ///<param name="serviceSynchronizationType">The type of synchronization to perform when network diagram is in service mode.</param>
    /// <remarks>
    /// <para>This method does not re-filter or update the network diagram.</para>
    /// <para>Any layout that does not have sketched diagram features associated with it describes a sketch
    /// layout. Any diagram features that do have a sketch-bit associated will be snapped to the boundary
    /// container layer if they happen to have overlapped that boundary in their original position. Any
    /// diagram features that do not have a sketch-bit will be arranged in a fresh layout, which includes snapping to the border.</para>
    /// <para>Container features may be rearranged if any edge or junction feature belonging to a container is moved outside the container.</para>
    /// <para>Note: This function may fail in server mode if validation validation is triggered.</para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode error codes.</para>
		///<list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeWorkspaceUpdateCancelled</term> <description> The retrieval/update/send of the network diagram has been cancelled through a progerss tracker.</description>
		/// </item>
		/// <item>
		/// <term>DeWorkspaceServerError</term> <description> An error occurred at the server end. Either the server rejected the request, or it was not possible to establish a connection with the server.</description>
		/// </item>
		/// <item>
		/// <term>AeDiagramLayoutLayoutOptionsMismatch</term> <description> The layout options are inconsistent with the layout method. </description>
		/// </item>
		/// <item>
		/// <term>AeSnapOptionsInconsistent</term><description> The options for snapping during a drag are inconsistent.</description>
		/// </item>
		/// <item>
		/// <term>AeDiagramLayoutEmptyOutputGroupLayer</term><description> The layout process resulted in an empty group layer. </description>
		/// </item>
		/// <item>
		/// <term>AeDiagramInconsistentDiagramFeatureSubset</term><description> The specified subset of diagram features is inconsistent. </description>
		/// </item>
		/// </list>
    /// </remarks>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs (the diagram is not available).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public void ApplyLayout(DiagramLayoutParameters layoutParameters, DiagramElementObjectIDs subset, ServiceSynchronizationType serviceSynchronizationType)
    {
      ValidateCall();
      ApplyLayoutInternal(layoutParameters, subset, serviceSynchronizationType);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ApplyLayoutInternal(DiagramLayoutParameters layoutParameters, DiagramElementObjectIDs subset, ServiceSynchronizationType serviceSynchronizationType = ServiceSynchronizationType.Synchronous)
    {
      GeodatabaseUtil.ThrowIfEditingIsInProgress(DiagramManager.GetDatastoreInternal() as Geodatabase);

      // Asynchronous layout is used only when the diagram is in service mode and the caller asked
      // for it. Outside service mode the layout is always synchronous.
      bool asynchronousApplyLayout = false;
      if (DiagramManager.IsInServiceMode)
      {
        if(serviceSynchronizationType == ServiceSynchronizationType.Asynchronous)
        {
          asynchronousApplyLayout = true;
        }
      }

      // This check follows the edit-in-progress check, so an active edit is reported even when the
      // parameters are null.
      if (layoutParameters == null)
        throw new ArgumentNullException("DiagramLayoutParameters");

      try
      {
        long[] subsetJunctionIDs = null;
        long[] subsetContainerIDs = null;
        long[] subsetEdgeIDs = null;

        // A null subset, or an empty list for a kind, passes null for that kind to the native
        // call. An empty list and a missing list are therefore treated the same.
        if (subset != null)
        {
          if (subset.JunctionObjectIDs != null && subset.JunctionObjectIDs.Count > 0)
          {
            subsetJunctionIDs = new long[subset.JunctionObjectIDs.Count];
            for (int i = 0; i < subset.JunctionObjectIDs.Count; i++)
              subsetJunctionIDs[i] = subset.JunctionObjectIDs[i];
          }
          if (subset.ContainerObjectIDs != null && subset.ContainerObjectIDs.Count > 0)
          {
            subsetContainerIDs = new long[subset.ContainerObjectIDs.Count];
            for (int i = 0; i < subset.ContainerObjectIDs.Count; i++)
              subsetContainerIDs[i] = subset.ContainerObjectIDs[i];
          }
          if (subset.EdgeObjectIDs != null && subset.EdgeObjectIDs.Count > 0)
          {
            subsetEdgeIDs = new long[subset.EdgeObjectIDs.Count];
            for (int i = 0; i < subset.EdgeObjectIDs.Count; i++)
              subsetEdgeIDs[i] = subset.EdgeObjectIDs[i];
          }
        }

        ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_ApplyLayout(Handle, layoutParameters.LayoutName, layoutParameters.LayoutParameters,
          subsetJunctionIDs, subsetContainerIDs, subsetEdgeIDs, asynchronousApplyLayout);
      }
      catch (COMException ex)
      {
        // In service mode the error is translated as a service exception. Otherwise it is
        // translated as a geodatabase exception.
        if (DiagramManager.IsInServiceMode)
          throw ServiceExceptionUtil.TranslateException(ex);

        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      // The refresh happens only after a successful layout.
      RefreshVersion();
    }

		/// <summary>
		/// Checks the consistency state of the current diagram.
		/// </summary>
    /// <returns>A NetworkDiagramConsistencyState value of "Unknown", "Consistent" or "Inconsistent".</returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public NetworkDiagramConsistencyState GetConsistencyState()
    {
      ValidateCall();

      try
      {
        // The native integer is cast directly, so it must match the NetworkDiagramConsistencyState
        // numbering.
        return (NetworkDiagramConsistencyState)ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetConsistencyState(Handle);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }


		/// <summary>
		/// Retrieves all of the flags of the requested type that are embedded in the diagram.
		/// </summary>
		/// <param name="flagType">The type of flag to retrieve.</param>
    /// <returns>A list of DiagramFlag objects corresponding with the flag type specified.</returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs (the diagram is not available).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public IReadOnlyList<DiagramFlag> GetFlags(NetworkDiagramFlagType flagType)
    {
      ValidateCall();

      try
      {
        var flagList = new List<DiagramFlag>();
        // The flag type is passed as its integer value. The enumerator is drained until Next
        // returns null and is then disposed.
        using (var enumerator = new DiagramFlagEnum(ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetFlagEnum(Handle, (int)flagType)))
        {
          var flag = enumerator.Next();
          while (flag != null)
          {
            flagList.Add(flag);
            flag = enumerator.Next();
          }

          return flagList.AsReadOnly();
        }
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

		/// <summary>
		/// Get the content of the diagram in JSON format.
		/// The output string will (by default) include a root object "DiagramContent" which contains the full diagram content.
		/// This content includes - info (i.e. metadata), geometries, attributes and aggregations.
		/// Any of the sections can be excluded (or omitted) using one or more of the addBooleans. The default setting of addCodedValueNames is true.
		/// For setting this to false, use the overload which takes the addCodedValueNames loolean as argument.
		/// </summary>
		/// <remarks>
    /// <para>The root object has members of type NetworkElementCollection. The example below has elements with names "Nodes", "CustomEdges"</para><para>
    /// Each network element collection further contains the element set ("CurveEdges"/"Containers""Points", "References")</para><para>
    /// Each of the element sets contains a Diagram element ("NodeEdgeAreaElement","SimpleJunctionElement", "SimpleEdgeElement""ContainerElement")</para><para>
    /// Diagram element has members: - "Geometry" and/or "Attributes" and/or "AggregatedElements"</para><para>
    /// For a single ContainerElement, the structure looks like the example below</para><para>
    /// {"DiagramContent" : {"Containers" : {"ContainerElement" : {"Geometry" : {Here's a geometry}"Attributes":{<arrayOfStrings>}}}}</para><para>
    /// The number of members of attribute array equals the number of fields in the diagram (not an overall count for the container as might be expected)</para>
    /// <para>The attribute array and geometry are omitted in the output if they have not been included in the query.</para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode error codes.</para>

		/// <para>List of possible ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode error codes.</para>
		///<list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeQueryDiagramValuesOrAggregationsPoints</term> <description> An attempt has been made to query aggregations on points. </description>
		/// </item>
		/// </list>
		/// </remarks>
		/// <param name="addDiagramInfo">
		/// Indicates whether to add a DiagramInfo section.
		/// </param>
		/// <param name="addGeometries">
		/// Indicates whether to add a list of geometries in the JSON result for diagram features.
		/// </param>
		/// <param name="addAttributes">
		/// Indicates whether to add a list of attributes in the JSON result for diagram features.
		/// </param>
		/// <param name="addAggregations">
		/// Indicates whether to add a list of aggregated parts in the JSON result for diagram features.
		/// </param>
		///  /// <returns>
		/// A JSON representation of the diagram in string format.
		/// </returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs (the diagram is not available).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public string GetContent(bool addDiagramInfo, bool addGeometries, bool addAttributes, bool addAggregations)
    {
      // This overload always passes false for useCodedValueNames, so attribute values come back as
      // raw codes.
      return GetContent(addDiagramInfo, addGeometries, addAttributes, addAggregations, false);
    }


    /// <summary>
    /// Get the content of the diagram in JSON format.
    /// The output string will (by default) include a root object "DiagramContent" which contains the full diagram content.
    /// This content includes - info (i.e. metadata), geometries, attributes and aggregations.
    /// Any of the sections can be excluded (or omitted) using one or more of the addBooleans.
    /// </summary>
    /// <remarks>
    /// <para>The root object has members of type NetworkElementCollection. The example below has elements with names "Nodes", "CustomEdges"</para><para>
    /// Each network element collection further contains the element set ("CurveEdges"/"Containers""Points", "References")</para><para>
    /// Each of the element sets contains a Diagram element ("NodeEdgeAreaElement","SimpleJunctionElement", "SimpleEdgeElement""ContainerElement")</para><para>
    /// Diagram element has members: - "Geometry" and/or "Attributes" and/or "AggregatedElements"</para><para>
    /// For a single ContainerElement, the structure looks like the example below</para><para>
    /// {"DiagramContent" : {"Containers" : {"ContainerElement" : {"Geometry" : {Here's a geometry}"Attributes":{<arrayOfStrings>}}}}</para><para>
    /// The number of members of attribute array equals the number of fields in the diagram (not an overall count for the container as might be expected).</para>
    /// <para>The attribute array and geometry are omitted in the output if they have not been included in the query.</para>

    /// <para>If the query for the content does not include aggregations, then for diagram features that either have aggregations or are themselves aggregations, 
    /// the AggregatedElements section will be omitted in the outpu string.</para>
    /// <para>If <paramref name="useCodedValueNames"/> is true it is assumed that addAttributes is also true, otherwise no values will be returned. The set of
    /// queried attributes corresponds to all the fields contained in the diagram attribute table (in fact an attribute name not in the table will cause the
    /// query to return a null pointer).</para>
    /// </remarks>
    /// <param name="addDiagramInfo">
    /// Indicates whether to add a DiagramInfo section.
    /// </param>
    /// <param name="addGeometries">
    /// Indicates whether to add a list of geometries in the JSON result for diagram features.
    /// </param>
    /// <param name="addAttributes">
    /// Indicates whether to add a list of attributes in the JSON result for diagram features.
    /// </param>
    /// <param name="addAggregations">
    /// Indicates whether to add a list of aggregated parts in the JSON result for diagram features.
    /// </param>
    /// <param name="useCodedValueNames">
    /// Indicates whether coded value domain names should be used in returned attribute values.
    /// </param>
    /// <returns>
    /// A JSON representation of the diagram in string format.
    /// </returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs (the diagram is not available).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public string GetContent(bool addDiagramInfo, bool addGeometries, bool addAttributes, bool addAggregations, bool useCodedValueNames)
    {
      ValidateCall();

      try
      {
        return ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetContent(Handle, addDiagramInfo, addGeometries, addAttributes, addAggregations, useCodedValueNames);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Get the JSON string containing provided attribute values for diagram features derived from specified network source.
    /// </summary>
    /// <param name="sourceName">
    /// Name of the network source ("layer") for which to query the attribute values. The name typically is feature class name, e.g. "Distributionline".
    /// </param>
    /// <param name="attributeNames">
    /// An enumeration of strings corresponding to the field names for which to query the attribute values. These could include, for example, the network object ID, feature ID and source ID fields. If the argument enumeration is empty, values for all attribute names will be queried.
    /// </param>
    /// <param name="useCodedValueNames">
    /// Indicates whether coded value domain names should be used in returned attribute values.
    /// </param>
    /// <returns>
    /// JSON string containing the requested attributes for the specified source elements
    /// </returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs (the diagram is not available).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public string GetSourceAttributeValues(string sourceName, string[] attributeNames, bool useCodedValueNames)
    {
      ValidateCall();

      try
      {
        return ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetAttributesBySource(Handle, sourceName, attributeNames, useCodedValueNames);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

		/// <summary>
		/// Adds a flag to the diagram.
		/// </summary>
		/// <remarks>
		/// <para>After a flag is added use some method (e.g. Draw) to render the diagram with flags.</para>
		/// <para>This function operates on diagram features in memory. So changes introduced may need to be persisted with NetworkDiagram::Store to be saved to a file geodatabase.</para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible geodatabase error codes.</para>

		/// <para>List of possible ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode error codes.</para>
		///<list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeDiagramCreateNotDefinition</term> <description> Adding flags can only be applied to definition diagrams. </description>
		/// </item>
		/// </list>
		/// </remarks>
		/// <param name="flagType">
		/// The type of flag to be added.
		/// </param>
		/// <param name="diagramElementID">
		/// The ID of the diagram element for which to add a flag.
		/// </param>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public void AddFlag(NetworkDiagramFlagType flagType, int diagramElementID)
    {
      ValidateCall();

      GeodatabaseUtil.ThrowIfEditingIsInProgress(DiagramManager.GetDatastoreInternal() as Geodatabase);

      try
      {
        // The flag type is passed as an integer and must match the enum's numbering. The version
        // refresh runs only after success.
        ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_AddFlag(Handle, (int)flagType, diagramElementID);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      RefreshVersion();
    }

		/// <summary>
		/// Remove all flags of the specified type.
		/// </summary>
		/// Once a flag is removed, rendering of the diagram (via Draw) should not render flags.
		/// This function operates on diagram features in memory. So changes introduced may need to be persisted with NetworkDiagram::Store to be saved to a file geodatabase.
		/// </remarks>
		/// <param name="flagType">
		/// The type of flags to be removed.
		/// </param>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public void RemoveFlags(NetworkDiagramFlagType flagType)
    {
      ValidateCall();

      GeodatabaseUtil.ThrowIfEditingIsInProgress(DiagramManager.GetDatastoreInternal() as Geodatabase);

      try
      {
        // All flags of the given type are cleared in one native call.
        ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_ClearFlags(Handle, (int)flagType);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      RefreshVersion();
    }

		/// <summary>
		/// Remove flag of the specified type and from the specified diagram element.
		/// </summary>
		/// <param name="flagType">
		/// The type of flag to be removed.
		/// </param>
		/// <param name="diagramElementID">
		/// The ID of the diagram element for which to delete a flag.
		/// </param>
		/// <remarks>
		/// <para>This function operates on diagram features in memory. So changes introduced may need to be persisted with NetworkDiagram::Store to be saved to a file geodatabase.</para>
		/// </remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public void RemoveFlag(NetworkDiagramFlagType flagType, int diagramElementID)
    {
      ValidateCall();

      GeodatabaseUtil.ThrowIfEditingIsInProgress(DiagramManager.GetDatastoreInternal() as Geodatabase);

      try
      {
        ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_RemoveFlag(Handle, (int)flagType, diagramElementID);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      RefreshVersion();
    }

		/// <summary>
		/// Applies layouts from the defined diagram template system to the network diagram.
		/// </summary>
		/// <remarks>
		/// <para>This operation assumes all diagram features have already been defined, including containers. The updated layout will be retained after diagram is reloaded from a store.</para>
		/// <para>This does not update the appearance of a diagram. To update the appearance of a diagram, set the TagName of the underlying network objects (see NetworkRow::SetTagName)before doing a draw operation, and then call Draw.</para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible geodatabase error codes.</para>
    ///<list type="table">
    /// <listheader>
    /// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
    /// </listheader>
    /// <item>
    /// <term>AeDiagramCreateNotDefinition</term> <description> Applying templates can only be performed on definition diagrams. </description>
    /// </item>
    /// </list>
    /// </remarks>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public void ApplyTemplateLayouts()
    {
      ValidateCall();

      GeodatabaseUtil.ThrowIfEditingIsInProgress(DiagramManager.GetDatastoreInternal() as Geodatabase);

      try
      {
        ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_ApplyTemplateLayouts(Handle);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      RefreshVersion();
    }

		/// <summary>
		/// Get diagram information from a NetworkDiagram.
		/// </summary>
    /// <returns>The information about the diagram.</returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public NetworkDiagramInfo GetDiagramInfo()
    {
      ValidateCall();

      try
      {
        DiagramInfo diagramInfo = new DiagramInfo();
        // The native call fills the struct in place, and a snapshot wrapper is returned.
        ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetDiagramInfo(Handle, ref diagramInfo);
        return new NetworkDiagramInfo(diagramInfo);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

		/// <summary>
		/// Retrieves network objects underlying selected diagram features.
		/// </summary>
		/// <remarks>
    /// <para>Each element of the returned list corresponds to a network row.</para>
    /// <para>The attribute <paramref name="addAggregations"/> in the query defines whether aggregations should be searched as part of this process. Turning
    /// this attribute off will imply that diagram features that are selected and that aggregate other features will not be included in the result. Likewise
    /// the table of containers will not reflect the containers of the diagram features that are missing.</para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible geodatabase error codes.</para>
		///<list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeBadSelSet</term> <description> The diagram selection set is bad or outdated.</description>
		/// </item>
		/// </list>
		/// </remarks>
    /// <param name="query">Specifies which network features are requested.</param>
    /// <returns>The network features corresponding to the selected diagram features. Each element of the returned list corresponds to a network row</returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public IReadOnlyList<FindResultItem> FindNetworkRows(FindNetworkRowQuery query)
    {
      ValidateCall();

      // An empty list is rejected before any native call. The message names DiagramRowGlobalIDs
      // although the property is DiagramFeatureGlobalIDs.
      if (query.DiagramFeatureGlobalIDs == null || query.DiagramFeatureGlobalIDs.Count == 0)
        throw new ArgumentException("The 'DiagramRowGlobalIDs' argument cannot be null or an empty list.");

      try
      {
        var globalIDStringRep = new string[query.DiagramFeatureGlobalIDs.Count];
        // Guids are sent as braced upper-case strings, as the native layer expects.
        for (int i = 0; i < query.DiagramFeatureGlobalIDs.Count; i++)
          globalIDStringRep[i] = query.DiagramFeatureGlobalIDs[i].ToString("B").ToUpper(); // convert Guid to brace enclosed upper case representation of Guid which is what the core layer is expecting
        ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_FindNetworkObjects(Handle, globalIDStringRep, query.AddAggregations,
          out var GUIDs, out var OIDs, out var featureOIDs, out var geometryTypes);

        // A null GUID array from native code means no matches. The other output arrays are indexed
        // by the GUID count.
        if (GUIDs == null) // Return empty list
          return (new List<FindResultItem>(0)).AsReadOnly();

        var findResultItems = new List<FindResultItem>(GUIDs.Length);
        for (int i = 0; i < GUIDs.Length; ++i)
        {
          Guid rowGUID;
          // A native GUID string that does not parse becomes Guid.Empty rather than failing the
          // whole result.
          findResultItems.Add(new FindResultItem(OIDs[i], featureOIDs[i], Guid.TryParse(GUIDs[i], out rowGUID) ? rowGUID : Guid.Empty,
            (ArcGIS.Core.Geometry.MitaDorType)geometryTypes[i]));
        }
        return findResultItems.AsReadOnly();
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Retrieves initial network objects for the diagram.
    /// </summary>
    /// <remarks>
    /// <para><b>Exceptions:</b></para>
    /// <para>List of possible geodatabase error codes.</para>
    ///<list type="table">
    /// <listheader>
    /// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
    /// </listheader>
    /// </list>
    /// </remarks>
    /// <returns>The network features initial for the diagram. Each element of the returned list corresponds to a network row</returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public IReadOnlyList<FindResultItem> FindInitialNetworkRows()
    {
      ValidateCall();

      try
      {
        ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_FindInitialNetworkObjects(Handle,
          out var GUIDs, out var OIDs, out var featureOIDs, out var geometryTypes);

        // A null GUID array means no initial rows. OIDs, featureOIDs and geometryTypes are assumed
        // to be at least as long as GUIDs.
        if (GUIDs == null) // Return empty list
          return (new List<FindResultItem>(0)).AsReadOnly();

        var findResultItems = new List<FindResultItem>(GUIDs.Length);
        for (int i = 0; i < GUIDs.Length; ++i)
        {
          Guid rowGUID;
          // A GUID string that cannot be parsed maps to Guid.Empty.
          findResultItems.Add(new FindResultItem(OIDs[i], featureOIDs[i], Guid.TryParse(GUIDs[i], out rowGUID) ? rowGUID : Guid.Empty,
            (ArcGIS.Core.Geometry.MitaDorType)geometryTypes[i]));
        }
        return findResultItems.AsReadOnly();
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

		/// <summary>
		/// Retrieves diagram features in the diagram corresponding to the specified network objects.
		/// </summary>
		/// <remarks>
    /// <para>Each element of the returned list corresponds to a diagram feature.</para>
    /// <para>The query attributes <paramref name="addAggregations"/>, <paramref name="addConnectivityAssociations"/> and <paramref name="addStructuralAttachments"/>
    /// in the query defines whether the corresponding auxiliary information is to be included in the returned result. For example a result set
    /// might be inconsistent if aggregations are included but the <paramref name="addAggregations"/> parameter is false.</para>
		/// <para><b>Exceptions:</b></para>
		/// <para>List of possible geodatabase error codes.</para>
		/// <list type="table">
		/// <listheader>
		/// <term>ArcGIS.Core.Data.Exceptions.GeodatabaseErrorCode </term> <description> Description </description>
		/// </listheader>
		/// <item>
		/// <term>AeBadSelSet</term> <description> The diagram selection set is bad or outdated.</description>
		/// </item>
		/// </list>
		/// </remarks>
    /// <param name="query">Specifies which diagram features are requested and how they are specified.</param>
    /// <returns>A list of diagram features corresponding to the selected network objects.Each element of the returned list corresponds to a diagram feature.</returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public IReadOnlyList<FindResultItem> FindDiagramFeatures(FindDiagramFeatureQuery query)
    {
      ValidateCall();

      // An empty or null ID list is rejected before the native call.
      if (query.NetworkRowGlobalIDs == null || query.NetworkRowGlobalIDs.Count == 0)
        throw new ArgumentException("The 'NetworkRowGlobalIDs' argument cannot be null or an empty list.");

      try
      {
        var globalIDSStringRepresentation = new string[query.NetworkRowGlobalIDs.Count];
        for (int i = 0; i < query.NetworkRowGlobalIDs.Count; i++)
          globalIDSStringRepresentation[i] = query.NetworkRowGlobalIDs[i].ToString("B").ToUpper();  // convert Guid to brace enclosed upper case representation of Guid which is what the core layer is expecting

        ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_FindDiagramFeatures(Handle, globalIDSStringRepresentation,
          query.AddAggregations, query.AddConnectivityAssociations, query.AddStructuralAttachments,
          out var GUIDs, out var OIDs, out var featureOIDs, out var geometryTypes);

        // A null GUID array yields an empty result. Otherwise all four output arrays are read in
        // parallel by index.
        if (GUIDs == null) // Return empty list
          return (new List<FindResultItem>(0)).AsReadOnly();

        var findResultItems = new List<FindResultItem>(GUIDs.Length);
        for (int i = 0; i < GUIDs.Length; ++i)
        {
          Guid rowGUID;
          // Unparsable GUID strings are mapped to Guid.Empty.
          findResultItems.Add(new FindResultItem(OIDs[i], featureOIDs[i], Guid.TryParse(GUIDs[i], out rowGUID) ? rowGUID : Guid.Empty,
            (ArcGIS.Core.Geometry.MitaDorType)geometryTypes[i]));
        }
        return findResultItems.AsReadOnly();
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    #region DiagramElementInfo

    /// <summary>
    /// Returns diagram elements that meet the specified query.
    /// </summary>
    /// <param name="query">
    /// Specifies how to browse for elements. The elements may be specified implicitly by a spatial region or an extent, or may be specified explicitly, i.e. by specifying OIDs.
    /// Also, the output of the retrieval operation is controlled through this query. The caller can request for diagram features that are at specified locations to be included in the returned result as well as that diagram features connected to such features should be included.
    /// </param>
    /// <returns>
    /// Diagram features that meet the specified query.
    /// </returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public DiagramElementQueryResult QueryDiagramElements(DiagramElementQueryByElementTypes query)
    {
	    // Null is checked before ValidateCall, so a null query gets ArgumentNullException even on
	    // an unusable instance.
	    if (query == null)
		    throw new ArgumentNullException("query");

		    ValidateCall();

		    // The element-type query carries no extent. A null extent is passed through as null
		    // bytes, so the native query is not limited to a region, and contents are never added.
		    return QueryDiagramElementsInternal(
				    null,
				    false,
				    query.QueryDiagramJunctionElement,
				    query.QueryDiagramEdgeElement,
				    query.QueryDiagramContainerElement
				    );
    }

		/// <summary>
		/// Returns diagram elements that meet the specified query.
		/// </summary>
		/// <param name="query">
		/// Specifies how to browse for elements. The elements may be specified implicitly by a spatial region or an extent, or may be specified explicitly, i.e. by specifying OIDs.
		/// Also, the output of the retrieval operation is controlled through this query. The caller can request for diagram features that are at specified locations to be included in the returned result as well as that diagram features connected to such features should be included.
		/// </param>
		/// <returns>
		/// Diagram features that meet the specified query.
		/// </returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public DiagramElementQueryResult QueryDiagramElements(DiagramElementQueryByExtent query)
		{
			if (query == null)
				throw new ArgumentNullException("query");
			// The extent overload requires an extent. Without one it would silently become the
			// unbounded element-type query.
			if (query.ExtentOfInterest == null)
				throw new ArgumentNullException("ExtentOfInterest");

			ValidateCall();

			return QueryDiagramElementsInternal(
					query.ExtentOfInterest,
					query.AddContents,
					query.QueryDiagramJunctionElement,
					query.QueryDiagramEdgeElement,
					query.QueryDiagramContainerElement
					);
		}

		/// <summary>
		/// Returns diagram elements that meet the specified query.
		/// </summary>
		/// <param name="query">
		/// Specifies how to browse for elements. The elements may be specified implicitly by a spatial region or an extent, or may be specified explicitly, i.e. by specifying OIDs.
		/// Also, the output of the retrieval operation is controlled through this query. The caller can request for diagram features that are at specified locations to be included in the returned result as well as that diagram features connected to such features should be included.
		/// </param>
		/// <returns>
		/// Diagram features that meet the specified query.
		/// </returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFeatureException">Thrown if a geodatabase feature exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseDiagramException">Thrown if a geodatabase diagram exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseCatalogDatasetException">Thrown if a geodatabase catalog dataset exception occurs (the dataset is not found in the geodatabase).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseTableException">Thrown if a geodatabase table exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">Thrown if a geodatabase field exception occurs (field is not found).</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseWorkspaceDatabaseException">Thrown if a geodatabase workspace database exception occurs.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">Thrown if another geodatabase exception occurs.</exception>
    public DiagramElementQueryResult QueryDiagramElements(DiagramElementQueryByObjectIDs query)
		{
			if (query == null)
				throw new ArgumentNullException("query");

			ValidateCall();

			try
			{
				long[] subsetJunctionOIDs = null;
				long[] subsetContainerOIDs = null;
				long[] subsetEdgeOIDs = null;

				// An empty ID list for a kind is sent as null, the same as an absent list.
				if (query.JunctionObjectIDs != null && query.JunctionObjectIDs.Count > 0)
				{
					subsetJunctionOIDs = new long[query.JunctionObjectIDs.Count];
					for (int i = 0; i < query.JunctionObjectIDs.Count; i++)
            subsetJunctionOIDs[i] = query.JunctionObjectIDs[i];
				}

				if (query.ContainerObjectIDs != null && query.ContainerObjectIDs.Count > 0)
				{
					subsetContainerOIDs = new long[query.ContainerObjectIDs.Count];
					for (int i = 0; i < query.ContainerObjectIDs.Count; i++)
            subsetContainerOIDs[i] = query.ContainerObjectIDs[i];
				}

				if (query.EdgeObjectIDs != null && query.EdgeObjectIDs.Count > 0)
				{
					subsetEdgeOIDs = new long[query.EdgeObjectIDs.Count];
					for (int i = 0; i < query.EdgeObjectIDs.Count; i++)
            subsetEdgeOIDs[i] = query.EdgeObjectIDs[i];
				}

				ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_QueryDiagramElementsByObjectIDs(
						Handle,
						query.AddContents,
						query.AddConnected,
						subsetJunctionOIDs,
						subsetContainerOIDs,
						subsetEdgeOIDs,
						out var junctionsHandle,
						out var edgesHandle,
						out var containersHandle
						);


				return BuildResultInternal(
						junctionsHandle,
						edgesHandle,
						containersHandle
						);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
    }

    /// <summary>
    /// Clears the cached DiagramElementInfo for the NetworkDiagram.
    /// </summary>
    /// <remarks>
    /// For example, after calling this method and if user calls GetDiagramElementInfo on a subset of DiagramElement, that subset will contain 0 elements.
    /// </remarks>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseException">Thrown if geodatabase exception occurs.</exception>
    public void ClearDiagramElementInfo()
    {
      ValidateCall();

      GeodatabaseUtil.ThrowIfEditingIsInProgress(DiagramManager.GetDatastoreInternal() as Geodatabase);

      try
      {
        // Cached element info is cleared for the whole diagram, so later reads return no elements
        // until the info is set again.
        ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_ClearDiagramElementInfo(Handle);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      RefreshVersion();
    }

    /// <summary>
    /// Gets the diagram element info for diagram elements according to the filter.
    /// </summary>
    /// <param name="filter">The filter for selecting diagram elements.</param>
    /// <returns>Diagram element info for diagram elements.</returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseException">Thrown if geodatabase exception occurs.</exception>
    public IList<DiagramElementInfo> GetDiagramElementInfo(DiagramElementFilter filter)
    {
      ValidateCall();

      try
      {
        ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetDiagramElementInfo(Handle, filter.BrowseJunctions,
          filter.BrowseEdges, filter.BrowseContainers, out var diagramElementIDs, out var diagramElementInfos);

        // A null array on either side means no elements, and an empty read-only list is returned.
        if (diagramElementIDs == null || diagramElementInfos == null) // Return empty list
          return (new List<DiagramElementInfo>(0)).AsReadOnly();

        int numElements = diagramElementIDs.Length;
        // The count is capped at the shorter of the two arrays, so extra IDs or infos are dropped
        // rather than indexed past the end. With 5 IDs and 3 infos, 3 items are returned.
        if (diagramElementInfos.Length < numElements)
          numElements = diagramElementInfos.Length;

        var result = new List<DiagramElementInfo>(numElements);
        for (int i = 0; i < numElements; ++i)
          result.Add(new DiagramElementInfo(diagramElementIDs[i], diagramElementInfos[i]));

        // The result is a plain mutable list, unlike the empty case, which is returned read-only.
        return result;
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the diagram element info for specific diagram elements.
    /// </summary>
    /// <param name="selection">The specific diagram elements.</param>
    /// <returns>Diagram element info for the specified diagram elements.</returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseException">Thrown if geodatabase exception occurs.</exception>
    public IList<DiagramElementInfo> GetDiagramElementInfo(DiagramElementSelection selection)
    {
      ValidateCall();

      try
      {
        ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetDiagramElementInfoByOIDs(Handle, selection.SelectedJunctions,
          selection.SelectedEdges, selection.SelectedContainers, out var diagramElementIDs, out var diagramElementInfos);

        if (diagramElementIDs == null || diagramElementInfos == null) // Return empty list
          return (new List<DiagramElementInfo>(0)).AsReadOnly();

        int numElements = diagramElementIDs.Length;
        // The count is limited to the shorter parallel array. With 4 IDs and 6 infos, 4 items are
        // returned.
        if (diagramElementInfos.Length < numElements)
          numElements = diagramElementInfos.Length;

        var result = new List<DiagramElementInfo>(numElements);
        for (int i = 0; i < numElements; ++i)
          result.Add(new DiagramElementInfo(diagramElementIDs[i], diagramElementInfos[i]));

        return result;
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Sets the diagram element info for diagram elements according to the filter.
    /// </summary>
    /// <param name="filter">The filter for selecting diagram elements.</param>
    /// <param name="diagramElementsInfo">The collection of diagram (element ID, info) pairs.</param>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseException">Thrown if geodatabase exception occurs.</exception>
    public void SetDiagramElementInfo(DiagramElementFilter filter, IList<DiagramElementInfo> diagramElementsInfo)
    {
      ValidateCall();

      GeodatabaseUtil.ThrowIfEditingIsInProgress(DiagramManager.GetDatastoreInternal() as Geodatabase);

      try
      {
        // An empty list makes no native call, but the version refresh still runs.
        var numElements = diagramElementsInfo.Count();
        if (numElements > 0)
        {
          var diagramElementInfos = new string[numElements];
          var diagramElementIDs = new int[numElements];
          for (int i = 0; i < numElements; ++i)
          {
            // IDs and infos are copied into parallel arrays in the list's order, so index i of
            // each array belongs to the same element.
            diagramElementInfos[i] = diagramElementsInfo[i].Info;
            diagramElementIDs[i] = diagramElementsInfo[i].ElementID;
          }
          ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_SetDiagramElementInfo(Handle, filter.BrowseJunctions,
            filter.BrowseEdges, filter.BrowseContainers, diagramElementIDs, diagramElementInfos);
        }
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
      RefreshVersion();
    }

    /// <summary>
    /// Gets the attributes of features stored in the diagram for diagram elements according to the filter.
    /// </summary>
    /// <param name="filter">The filter for selecting diagram elements.</param>
    /// <param name="attributeNames">An enumeration of strings corresponding to the field names for which to query the attribute values. If the array or enumeration is empty, values for all attribute names will be queried.</param>
    /// <param name="addAggregatedElementValues">If this is true, attributes of the aggregated elements are included in the output results.</param>
    /// <param name="useCodedValueNames">If this is true, coded value names are used instead of coded values.</param>
    /// <returns>A DiagramElementsAttributes instance representing the results of the retrieval.</returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseException">Thrown if geodatabase exception occurs.</exception>
    public DiagramElementsAttributes GetFeatureAttributes(DiagramElementFilter filter, string[] attributeNames, bool addAggregatedElementValues, bool useCodedValueNames)
    {
      ValidateCall();

      try
      {
        ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetFeatureAttributes(
            Handle,
            filter.BrowseJunctions,
            filter.BrowseEdges,
            filter.BrowseContainers,
            attributeNames,
            addAggregatedElementValues,
            useCodedValueNames,
            out var diagramElementIDs,
            out var isParent,
            out var values);
        // Any missing output array is treated as no match. The returned empty result passes false
        // for useCodedValueNames whatever the caller asked.
        if (diagramElementIDs == null || isParent == null || values == null) // Return empty list
          return new DiagramElementsAttributes(attributeNames, new List<DiagramElementAttributeValues>(0), false);

        var numDiagramElements = diagramElementIDs.Count();
        // Returning early here protects the reads of diagramElementIDs[0] and isParent[0] below.
        if (numDiagramElements < 1) // return empty list
          return new DiagramElementsAttributes(attributeNames, new List<DiagramElementAttributeValues>(0), false);

        var attributeValuesList = new List<DiagramElementAttributeValues>();
        // n is the number of requested names. An empty array queries all attributes, so n is then
        // taken from the row width of the returned values.
        var numStringsPerAttributeSet = attributeNames.Count() > 0 ? attributeNames.Count() : values.Length / numDiagramElements;
        // The grouping below needs the native rows for one element to arrive next to each other.
        // Rows with the same ID that are split apart by another ID produce two separate result
        // entries for that ID.
        int thisDiagramElementID = diagramElementIDs[0];
        object[] elementAttributeValues = null;
        List<object[]> aggregatedElementAttributeValue = new List<object[]>();
        // values is a flat array holding numStringsPerAttributeSet entries per row. With 3
        // attribute names, row 0 is values[0..2], row 1 is values[3..5], and row k starts at k*3.
        var thisAttributeValues = values.AsSpan(0, numStringsPerAttributeSet).ToArray();
        // An isParent flag of 0 marks the element's own values. Any other flag marks values of an
        // element it aggregates. An element that has only aggregated rows keeps null as its own
        // values.
        if (isParent[0] == 0)  // first value is the feature's own value
          elementAttributeValues = thisAttributeValues;
        else
          aggregatedElementAttributeValue.Add(thisAttributeValues);

        // j advances by one row width per step, so it always equals i*numStringsPerAttributeSet.
        // With 2 names, i=1,2,3 read from offsets 2,4,6.
        for (int i = 1, j = numStringsPerAttributeSet; i < numDiagramElements; ++i, j += numStringsPerAttributeSet)
        {
          thisAttributeValues = values.AsSpan(j, numStringsPerAttributeSet).ToArray();
          // Consecutive rows with the same element ID are folded into one
          // DiagramElementAttributeValues. With IDs [7,7,9], elements 7 and 9 produce two entries.
          if (diagramElementIDs[i] == thisDiagramElementID) // this is value for same element
          {
            // If more than one own-value row occurs for an element, the last one wins.
            if (isParent[i] == 0) // first value is the feature's own value
              elementAttributeValues = thisAttributeValues;
            else
              aggregatedElementAttributeValue.Add(thisAttributeValues);
          }
          else
          {
            // A new ID closes the previous element. Its own and aggregated values are emitted
            // before the accumulators are reset for the new ID.
            attributeValuesList.Add(new DiagramElementAttributeValues(thisDiagramElementID, elementAttributeValues, aggregatedElementAttributeValue));
            thisDiagramElementID = diagramElementIDs[i];
            elementAttributeValues = null;
            // A fresh list is needed because the previous list object is now owned by the emitted
            // entry. Clearing it would empty that entry.
            aggregatedElementAttributeValue = new List<object[]>();
            if (isParent[i] == 0) // first value is the feature's own value
              elementAttributeValues = thisAttributeValues;
            else
              aggregatedElementAttributeValue.Add(thisAttributeValues);
          }
        } // for loop

        // The loop only emits an element when the ID changes, so the last element is emitted here.
        // Without this line the final element would be lost.
        attributeValuesList.Add(new DiagramElementAttributeValues(thisDiagramElementID, elementAttributeValues, aggregatedElementAttributeValue));
        return new DiagramElementsAttributes(attributeNames, attributeValuesList, useCodedValueNames);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the attributes of features stored in the diagram for specific diagram elements.
    /// </summary>
    /// <param name="selection">The specific diagram elements.</param>
    /// <param name="attributeNames">An enumeration of strings corresponding to the field names for which to query the attribute values. If the array or enumeration is empty, values for all attribute names will be queried.</param>
    /// <param name="addAggregatedElementValues">If this is true, attributes of the aggregated elements are included in the output results.</param>
    /// <param name="useCodedValueNames">If this is true, coded value names are used instead of coded values.</param>
    /// <returns>A DiagramElementsAttributes instance representing the results of the retrieval.</returns>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseException">Thrown if geodatabase exception occurs.</exception>
    public DiagramElementsAttributes GetFeatureAttributes(DiagramElementSelection selection, string[] attributeNames,
      bool addAggregatedElementValues, bool useCodedValueNames)
    {
      ValidateCall();

      try
      {
        ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_GetFeatureAttributesByOIDs(
            Handle,
            selection.SelectedJunctions,
            selection.SelectedEdges,
            selection.SelectedContainers,
            attributeNames,
            addAggregatedElementValues,
            useCodedValueNames,
            out var diagramElementIDs,
            out var isParent,
            out var values);
        // Any null output array yields an empty result flagged with useCodedValueNames false.
        if (diagramElementIDs == null || isParent == null || values == null) // Return empty list
          return new DiagramElementsAttributes(attributeNames, new List<DiagramElementAttributeValues>(0), false);

        var numDiagramElements = diagramElementIDs.Count();
        if (numDiagramElements < 1) // return empty list
          return new DiagramElementsAttributes(attributeNames, new List<DiagramElementAttributeValues>(0), false);

        var attributeValuesList = new List<DiagramElementAttributeValues>();
        var numStringsPerAttributeSet = attributeNames.Count() > 0 ? attributeNames.Count() : values.Length / numDiagramElements;
        // Same grouping as the filter overload. Rows sharing an element ID must be adjacent to
        // fold into one entry, and values is a flat array of numStringsPerAttributeSet entries per
        // row.
        int thisDiagramElementID = diagramElementIDs[0];
        object[] elementAttributeValues = null;
        List<object[]> aggregatedElementAttributeValue = new List<object[]>();
        // Row 0 occupies values[0..n-1], where n is the number of values per row.
        var thisAttributeValues = values.AsSpan(0, numStringsPerAttributeSet).ToArray();
        if (isParent[0] == 0)  // first value is the feature's own value
          elementAttributeValues = thisAttributeValues;
        else
          aggregatedElementAttributeValue.Add(thisAttributeValues);

        // j tracks the start offset of row i, which is i*n. With n=4, row 2 starts at index 8.
        for (int i = 1, j = numStringsPerAttributeSet; i < numDiagramElements; ++i, j += numStringsPerAttributeSet)
        {
          thisAttributeValues = values.AsSpan(j, numStringsPerAttributeSet).ToArray();
          if (diagramElementIDs[i] == thisDiagramElementID) // this is value for same element
          {
            if (isParent[i] == 0) // first value is the feature's own value
              elementAttributeValues = thisAttributeValues;
            else
              aggregatedElementAttributeValue.Add(thisAttributeValues);
          }
          else
          {
            // An ID change emits the finished element, then the accumulators start over for the
            // new ID.
            attributeValuesList.Add(new DiagramElementAttributeValues(thisDiagramElementID, elementAttributeValues, aggregatedElementAttributeValue));
            thisDiagramElementID = diagramElementIDs[i];
            elementAttributeValues = null;
            // A new list object is created rather than cleared, because the emitted entry still
            // holds the old one.
            aggregatedElementAttributeValue = new List<object[]>();
            if (isParent[i] == 0) // first value is the feature's own value
              elementAttributeValues = thisAttributeValues;
            else
              aggregatedElementAttributeValue.Add(thisAttributeValues);
          }
        } // for loop

        // The final element is emitted here, since the loop only emits on an ID change.
        attributeValuesList.Add(new DiagramElementAttributeValues(thisDiagramElementID, elementAttributeValues, aggregatedElementAttributeValue));
        return new DiagramElementsAttributes(attributeNames, attributeValuesList, useCodedValueNames);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    #endregion // DiagramElementInfo

    #region Implementation

    [EditorBrowsable(EditorBrowsableState.Never)]
		internal DiagramElementQueryResult QueryDiagramElementsInternal(Envelope extentOfInterest, bool addContents, bool queryJunctions, bool queryEdges, bool queryContainers)
		{
			try
			{
			  // The envelope is serialized to a byte buffer for the native call. A null envelope
			  // stays null.
			  var extentBytes = extentOfInterest == null ? null : Utilities.BufferFromGeometry(extentOfInterest);
        ArcGIS.Core.Internal.Interop.NetworkDiagram.NetworkDiagram_QueryDiagramElementsByExtent(Handle, extentBytes, addContents, queryJunctions,
					queryEdges, queryContainers, out var junctionsHandle, out var edgesHandle, out var containersHandle);

				return BuildResultInternal(
						junctionsHandle,
						edgesHandle,
						containersHandle
						);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Builds a query result from up to three native enumerator handles. A zero handle yields
		/// an empty list for that kind, and each enumerator is disposed after it is drained.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DiagramElementQueryResult BuildResultInternal(IntPtr junctionsHandle, IntPtr edgesHandle, IntPtr containersHandle)
		{
			var edges = new List<DiagramEdgeElement>();
			var junctions = new List<DiagramJunctionElement>();
			var containers = new List<DiagramContainerElement>();

			if (junctionsHandle != IntPtr.Zero)
			{
				using (var enumerator = new DiagramJunctionElementEnum(junctionsHandle))
				{
					// Next returns null when the enumeration is finished.
					DiagramJunctionElement junction = enumerator.Next();
					while (junction != null)
					{
						junctions.Add(junction);
						junction = enumerator.Next();
					}
				}
			}

			if (edgesHandle != IntPtr.Zero)
			{
				using (var enumerator = new DiagramEdgeElementEnum(edgesHandle))
				{
					DiagramEdgeElement edge = enumerator.Next();
					while (edge != null)
					{
						edges.Add(edge);
						edge = enumerator.Next();
					}
				}
			}

			if (containersHandle != IntPtr.Zero)
			{
				using (var enumerator = new DiagramContainerElementEnum(containersHandle))
				{
					DiagramContainerElement container = enumerator.Next();
					while (container != null)
					{
						containers.Add(container);
						container = enumerator.Next();
					}
				}
			}

			// Each list is wrapped read-only, and the lists go in junction, edge, container order
			// to match the result constructor.
			return new DiagramElementQueryResult(junctions.AsReadOnly(), edges.AsReadOnly(), containers.AsReadOnly());
		}

		#endregion
	}
}
