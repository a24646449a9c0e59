using ArcGIS.Core.Data.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// The unit identifier manager class.
  /// </summary>
  public sealed class UnitIdentifierManager : CoreObjectsBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="UnitIdentifierManager"/> class.
    /// </summary>
    /// <param name="unitIdentifierManagerHandle">The unit identifier manager handle.</param>
    /// <param name="utilityNetwork">The utility network.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal UnitIdentifierManager(IntPtr unitIdentifierManagerHandle, UtilityNetwork utilityNetwork)
    {
      // A zero handle means there is nothing native to attach to, so construction fails before
      // Attach can store it.
      if (unitIdentifierManagerHandle == IntPtr.Zero)
      {
        throw new ArgumentNullException(nameof(unitIdentifierManagerHandle));
      }

      Attach(unitIdentifierManagerHandle);
      // Every operation below goes back through this network for its geodatabase, definition,
      // tables and edit checks.
      UtilityNetwork = utilityNetwork;
    }

    #endregion

    #region Overridden Properties

    /// <summary>
    /// CLSID
    /// </summary>
    /// <remarks>
    /// This class is not an esri object and should not have a GUID. This function still exists
    /// because it is required to be overriden from CoreObjectsBase. It is triggered during
    /// IDisposable function calls.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      // The empty GUID satisfies the base class override; this object has no class identifier of
      // its own.
      return Guid.Empty;
    }

    #endregion

    #region ArcGIS.Core properties

    /// <summary>
    /// Gets the utility network.
    /// </summary>
    /// <value>
    /// The utility network.
    /// </value>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal UtilityNetwork UtilityNetwork { get; }

    #endregion

    #region Container APIs

    /// <summary>
    /// Queries the unit id allocation(s) for the specified container instance(s).
    /// </summary>
    /// <param name="containers">The containers.</param>
    /// <returns>
    /// A list of UnitQueryResult objects.
    /// </returns>
    /// <exception cref="ArgumentNullException"><paramref name="containers" /> is <see langword="null" />.</exception>
    /// <exception cref="QueryFilterException">Occurs when query criteria references a field that is not valid.</exception>
    /// <exception cref="ArgumentException">There must be at least one UnitIdentifier to query.</exception>
    public IReadOnlyList<UnitQueryResult> Query(IEnumerable<UnitIdentifier> containers)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(containers, nameof(containers));
      // Count() walks the whole sequence before the loop walks it again, so a lazy source is
      // enumerated twice.
      if (containers.Count() == 0)
      {
        throw new ArgumentException("There must be at least one UnitIdentifier to query.");
      }

      var queryResultList = new List<UnitQueryResult>();
      try
      {
        foreach (UnitIdentifier container in containers)
        {
          // Each container is queried with its own native call, so the results come back in the
          // same order as the input.
          ArcGIS.Core.Internal.Interop.UnitIdentifierManager.UnitIdentifier_QueryUnitIdentifiable(
            Handle,
            container.NetworkSource.ID,
            container.GlobalID,
            out int[] firstUnitList,
            out int[] lastUnitList,
            out int[] rangeTypeList,
            out string[] unitContentIDList,
            out int[] firstUnitContentList,
            out int[] lastUnitContentList
          );

          // Capacity covers both kinds of range: gaps first, then the ranges held by contents.
          List<UnitRange> unitRangeList = new List<UnitRange>(firstUnitList.Length + rangeTypeList.Length);
          for (int unitRangeIndex = 0; unitRangeIndex < firstUnitList.Length; unitRangeIndex++)
          {
            // The native side uses -1 for "no unit"; it becomes null here, and other values are
            // narrowed to short.
            short? firstUnit = firstUnitList[unitRangeIndex] == -1 ? (short?)null : (short)firstUnitList[unitRangeIndex];
            short? lastUnit = lastUnitList[unitRangeIndex] == -1 ? (short?)null : (short)lastUnitList[unitRangeIndex];
            // Ranges built from the first pair of arrays are gaps, with no content and IsGap set
            // to true.
            unitRangeList.Add(new UnitRange(null, true, firstUnit, lastUnit));
          }
          // The content arrays are indexed in parallel with rangeTypeList, so they must all be the
          // same length.
          for (int unitRangeIndex = 0; unitRangeIndex < rangeTypeList.Length; unitRangeIndex++)
          {
            short? firstUnit = firstUnitContentList[unitRangeIndex] == -1 ? (short?)null : (short)firstUnitContentList[unitRangeIndex];
            short? lastUnit = lastUnitContentList[unitRangeIndex] == -1 ? (short?)null : (short)lastUnitContentList[unitRangeIndex];
            // Each content range is named by its network source ID and a global ID string; the
            // string has to parse as a GUID or Guid.Parse throws.
            unitRangeList.Add(new UnitRange(new UnitIdentifier(UtilityNetwork.Definition.GetNetworkSourceInternal(rangeTypeList[unitRangeIndex]), Guid.Parse(unitContentIDList[unitRangeIndex])), false, firstUnit, lastUnit));
          }

          queryResultList.Add(new UnitQueryResult(container, unitRangeList));
        }

        return queryResultList;
      }
      catch (COMException ex)
      {
        // Native COM failures are turned into the geodatabase exception types that the public docs
        // list.
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Reserves the unit ids for the specified plan or container. Once reserved, those units will not be assigned when conducting randomized assignment.
    /// </summary>
    /// <param name="container">The plan or container in which to reserve the unit ids.</param>
    /// <param name="firstUnit">The first unit to reserve.</param>
    /// <param name="lastUnit">The last unit to reserve.</param>
    /// <exception cref="UnauthorizedOperationException">This operation is performed with an insufficient user role level.</exception>
    /// <exception cref="SchemaLockedException">Schema associated with operation is locked.</exception>
    /// <exception cref="GeodatabaseFeatureServiceException">Occurs when error encountered trying to connect to a Feature Service.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="container" /> is null.</exception>
    /// <exception cref="ReturnCodeException">Occurs when an unhandled error is returned from the underlying geodatabase.</exception>
    public void ReserveUnitIDs(UnitIdentifier container, short firstUnit, short lastUnit)
    {
      // The circuit-editing check runs before the edit is opened, so a refused call leaves no edit
      // behind.
      TelecomUtil.ValidateCircuitEditingOperation(UtilityNetwork);

      // The work runs inside ApplyEditsInternal so that the reservation is applied as an edit on
      // the geodatabase.
      UtilityNetwork.Geodatabase.ApplyEditsInternal(() =>
      {
        ReserveUnitIDsInternal(container, firstUnit, lastUnit);
      });
    }

    /// <summary>
    /// Reserves the unit ids for the specified plan or container. Once reserved, those units will not be assigned when conducting randomized assignment.
    /// </summary>
    /// <param name="container">The plan or container in which to reserve the unit ids.</param>
    /// <param name="firstUnit">The first unit to reserve.</param>
    /// <param name="lastUnit">The last unit to reserve.</param>
    /// <exception cref="UnauthorizedOperationException">This operation is performed with an insufficient user role level.</exception>
    /// <exception cref="SchemaLockedException">Schema associated with operation is locked.</exception>
    /// <exception cref="GeodatabaseFeatureServiceException">Occurs when error encountered trying to connect to a Feature Service.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="container" /> is null.</exception>
    /// <exception cref="ReturnCodeException">Occurs when an unhandled error is returned from the underlying geodatabase.</exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ReserveUnitIDsInternal(UnitIdentifier container, short firstUnit, short lastUnit)
    {
      // This is called from within the edit wrapper; the public method has already done the
      // editing check.
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(container, nameof(container));
      try
      {
        ArcGIS.Core.Internal.Interop.UnitIdentifierManager.UnitIdentifier_ReserveUnitIDs(
          Handle,
          container.NetworkSource.ID,
          container.GlobalID,
          firstUnit,
          lastUnit
        );
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Resets the unit identifiers state, removing any reservations or validity ranges, of the specified plan or container instances.
    /// </summary>
    /// <param name="containers">The containers.</param>
    /// <exception cref="UnauthorizedOperationException">This operation is performed with an insufficient user role level.</exception>
    /// <exception cref="SchemaLockedException">Schema associated with operation is locked.</exception>
    /// <exception cref="GeodatabaseFeatureServiceException">Occurs when error encountered trying to connect to a Feature Service.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="containers" /> is <see langword="null" />.</exception>
    /// <exception cref="ArgumentException">There must be at least one UnitIdentifier to reset.</exception>
    public void Reset(IEnumerable<UnitIdentifier> containers)
    {
      TelecomUtil.ValidateCircuitEditingOperation(UtilityNetwork);

      UtilityNetwork.Geodatabase.ApplyEditsInternal(() =>
      {
        ResetInternal(containers);
      });
    }

    /// <summary>
    /// Resets the unit identifiers state, removing any reservations or validity ranges, of the specified plan or container instances.
    /// </summary>
    /// <param name="containers">The containers.</param>
    /// <exception cref="UnauthorizedOperationException">This operation is performed with an insufficient user role level.</exception>
    /// <exception cref="SchemaLockedException">Schema associated with operation is locked.</exception>
    /// <exception cref="GeodatabaseFeatureServiceException">Occurs when error encountered trying to connect to a Feature Service.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="containers" /> is <see langword="null" />.</exception>
    /// <exception cref="ArgumentException">There must be at least one UnitIdentifier to reset.</exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ResetInternal(IEnumerable<UnitIdentifier> containers)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(containers, nameof(containers));
      // The count sizes the parallel arrays sent to the native reset call.
      int numContainers = containers.Count();
      if (numContainers <= 0)
      {
        throw new ArgumentException("There must be at least one UnitIdentifier to reset.");
      }

      int[] networkSourceIDs = new int[numContainers];
      string[] globalIDs = new string[numContainers];
      {
        UnitIdentifier unitIdentifier;
        for (int unitIdentifierIndex = 0; unitIdentifierIndex < numContainers; unitIdentifierIndex++)
        {
          // ElementAt on a non-indexed sequence rescans from the start each time, so this loop is
          // quadratic for lazy input.
          unitIdentifier = containers.ElementAt(unitIdentifierIndex);
          networkSourceIDs[unitIdentifierIndex] = unitIdentifier.NetworkSource.ID;
          // Global IDs go to the native side in braced, upper-case form, for example "{ABC...}".
          globalIDs[unitIdentifierIndex] = unitIdentifier.GlobalID.ToString("B").ToUpper();
        }
      }

      try
      {
        ArcGIS.Core.Internal.Interop.UnitIdentifierManager.UnitIdentifier_ResetUnitIDs(
          Handle,
          networkSourceIDs,
          globalIDs
        );
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Resizes the specified plan instance. The lastUnit parameter specifies the last unit in the validity range for the plan that is being resized.
    /// </summary>
    /// <param name="content">The plan instance to resize.</param>
    /// <param name="lastUnit">The last unit number in the validity range.</param>
    /// <exception cref="UnauthorizedOperationException">This operation is performed with an insufficient user role level.</exception>
    /// <exception cref="SchemaLockedException">Schema associated with operation is locked.</exception>
    /// <exception cref="GeodatabaseFeatureServiceException">Occurs when error encountered trying to connect to a Feature Service.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="content" /> is <see langword="null" />.</exception>
    public void Resize(UnitIdentifier content, short lastUnit)
    {
      TelecomUtil.ValidateCircuitEditingOperation(UtilityNetwork);

      UtilityNetwork.Geodatabase.ApplyEditsInternal(() =>
      {
        ResizeInternal(content, lastUnit);
      });
    }

    /// <summary>
    /// Resizes the specified plan instance. The lastUnit parameter specifies the last unit in the validity range for the plan that is being resized.
    /// </summary>
    /// <param name="content">The plan instance to resize.</param>
    /// <param name="lastUnit">The last unit number in the validity range.</param>
    /// <exception cref="UnauthorizedOperationException">This operation is performed with an insufficient user role level.</exception>
    /// <exception cref="SchemaLockedException">Schema associated with operation is locked.</exception>
    /// <exception cref="GeodatabaseFeatureServiceException">Occurs when error encountered trying to connect to a Feature Service.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="content" /> is <see langword="null" />.</exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ResizeInternal(UnitIdentifier content, short lastUnit)
    {
      // ValidateCall runs before the null check, so the object's own state is checked first.
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(content, nameof(content));
      try
      {
        ArcGIS.Core.Internal.Interop.UnitIdentifierManager.UnitIdentifier_Resize(
          Handle,
          content.NetworkSource.ID,
          content.GlobalID,
          lastUnit
        );
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Divides the telecom element using the specified division units values.
    /// </summary>
    /// <param name="telecomElement">The element to divide.</param>
    /// <param name="numUnitsToDivide">An array describing into how many sub-lengths (zero-based) to divide the element.</param>
    /// <returns>A DivideResult structure.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="telecomElement" /> is <see langword="null" />.</exception>
    /// <exception cref="InvalidOperationException">No edit operation is in progress for this geodatabase.</exception>
    /// <exception cref="ArgumentException">The input element must be an edge object or junction object.</exception>
    /// <exception cref="ArgumentException">The length of the input <paramref name="numUnitsToDivide" /> array must be greater than 1.</exception>
    /// <exception cref="ArgumentException">The sum of the input <paramref name="numUnitsToDivide" /> array must be equal to the number of units in the element.</exception>
    /// <remarks>
    /// The <paramref name="numUnitsToDivide" /> array starts with the number of units for the first portion of the telecom element.
    /// For example, if you had a telecom element with first unit number 10 and last unit number 20, the element has 11 units.
    /// If you pass in the following <paramref name="numUnitsToDivide" /> array { 3, 8 }, this means the first subset of the telecom
    /// element (ten through twelve) would have 3 units, and the second subset of the telecom element (thirteen through twenty) would
    /// have 8 units.
    /// </remarks>
    public DivideResult Divide(TelecomElement telecomElement, IEnumerable<short> numUnitsToDivide)
    {
      ValidateCall();
      // Both this manager and its network must still be usable, because the divide reads network
      // tables afterwards.
      UtilityNetwork.ValidateCall();

      GeodatabaseUtil.ThrowIfArgumentIsNull(telecomElement, nameof(telecomElement));
      GeodatabaseUtil.ThrowIfArgumentIsNull(numUnitsToDivide, nameof(numUnitsToDivide));

      // Divide writes no edit wrapper of its own, so the caller must already be inside an edit
      // operation.
      if (!GeodatabaseUtil.IsEditOperationInProgress(UtilityNetwork.Geodatabase))
      {
        throw new InvalidOperationException("This operation must be called within an edit operation.");
      }

      if (telecomElement.NetworkSource.UsageType != SourceUsageType.EdgeObject && telecomElement.NetworkSource.UsageType != SourceUsageType.JunctionObject)
      {
        throw new ArgumentException("The input element must be an edge object or junction object.");
      }

      // A single entry would leave the element whole, so at least two portions are required.
      if (numUnitsToDivide.Count() <= 1)
      {
        throw new ArgumentException("The length of the input numUnits array must be greater than 1.");
      }

      // Ensure the sum of the input numUnits array adds up to the total number of units of the telecomElement.
      int[] numUnits = numUnitsToDivide.Select(d => (int)d).ToArray();
      // The entries are widened to int so the sum cannot wrap. For units 10 to 20 the total is 20
      // - 10 + 1 = 11, so { 3, 8 } is accepted.
      int sum = numUnits.Sum();
      if (sum != ((telecomElement.LastUnit - telecomElement.FirstUnit) + 1))
      {
        throw new ArgumentException("The sum of the input numUnits array must be equal to the number of units in the element.");
      }

      try
      {
        // The native call hands back new global IDs in two groups: segments from the input source,
        // and edge objects.
        ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_Divide(Handle, telecomElement.NetworkSource.ID, telecomElement.GlobalID, numUnits.ToArray(), out string[] segmentsCreatedForJunctions, out string[] segmentsCreatedForEdges);
        // When no junction segments are returned the result is empty in both lists, even if edge
        // IDs came back.
        if (segmentsCreatedForJunctions == null || segmentsCreatedForJunctions.Length == 0)
        {
          return new DivideResult(new List<TelecomElement>(0).AsReadOnly(), new List<TelecomElement>(0).AsReadOnly());
        }

        // Assemble the list of the junctions for the return structure.
        List<TelecomElement> junctions = new List<TelecomElement>(segmentsCreatedForJunctions.Length);
        List<TelecomUnitValues> telecomUnitValuesList = GetListOfTelecomUnitValues(telecomElement.NetworkSource, segmentsCreatedForJunctions);
        foreach (TelecomUnitValues telecomUnitValues in telecomUnitValuesList)
        {
          // New segments take the input element's source, asset group, type and terminal; only the
          // IDs and units come from the query.
          junctions.Add(new TelecomElement(telecomElement.NetworkSource, telecomElement.AssetGroup, telecomElement.AssetType, new Guid(telecomUnitValues.GlobalID), telecomUnitValues.ObjectID, telecomElement.Terminal, telecomUnitValues));
        }


        // Assemble the list of the edge objects for the output structure, make sure the network source supports edge objects.
        List<TelecomElement> edgeObjects;
        // Edge-object IDs are looked up in the edge-object source of the same telecom domain, not
        // in the input's source.
        if (segmentsCreatedForEdges != null && segmentsCreatedForEdges.Length > 0)
        {
          edgeObjects = new List<TelecomElement>();
          NetworkSource telecomEdgeObjectNetworkSource = GetTelecomEdgeObjectNetworkSource(telecomElement.NetworkSource.ID);
          // Go get all of those segments going in the list.
          using (Table telecomTable = UtilityNetwork.GetTable(telecomEdgeObjectNetworkSource))
          {
            // The helper splits the IDs into several IN-clause chunks, one query for each chunk.
            MultipleInClauseHelper mich = new MultipleInClauseHelper();
            foreach (string globalID in segmentsCreatedForEdges)
            {
              mich.Add("'" + globalID + "'");
            }

            foreach (string inClauseValues in mich.GetList())
            {
              QueryFilter queryFilter = new QueryFilter()
              {
                WhereClause = $"GLOBALID IN ({inClauseValues})"
              };
              using (RowCursor rowCursor = telecomTable.Search(queryFilter, true))
              {
                while (rowCursor.MoveNext())
                {
                  using (Row row = rowCursor.Current)
                  {
                    edgeObjects.Add(UtilityNetwork.CreateElement(row) as TelecomElement);
                  }
                }
              }
            }
          }
        }
        else
        {
          edgeObjects = new List<TelecomElement>();
        }

        // Create the output object and return it.
        return new DivideResult(junctions.AsReadOnly(), edgeObjects.AsReadOnly());
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the global IDs and from/to units for a list of global IDs for the specified table
    /// </summary>
    /// <param name="networkSource">The network source.</param>
    /// <param name="globalIDs">The global IDs.</param>
    /// <returns></returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private List<TelecomUnitValues> GetListOfTelecomUnitValues(NetworkSource networkSource, IEnumerable<string> globalIDs)
    {
      // Rows come back in cursor order, which may differ from the order of globalIDs.
      List<TelecomUnitValues> telecomUnitValuesList = new List<TelecomUnitValues>();

      using (Table telecomTable = UtilityNetwork.GetTable(networkSource))
      {
        MultipleInClauseHelper mich = new MultipleInClauseHelper();
        foreach (string globalID in globalIDs)
        {
          mich.Add("'" + globalID + "'");
        }

        // Each chunk is a comma-separated list of quoted global IDs, for use inside GLOBALID IN
        // (...).
        IReadOnlyList<string> listOfWhereClauses = mich.GetList();
        (string firstUnitFieldName, string lastUnitFieldName) = UtilityNetwork.Definition.GetTelecomFieldNames();

        foreach (string whereClause in listOfWhereClauses)
        {
          QueryFilter queryFilter = new QueryFilter()
          {
            SubFields = $"{telecomTable.Definition.GetObjectIDField()},GLOBALID,{firstUnitFieldName},{lastUnitFieldName}",
            WhereClause = $"GLOBALID IN ({whereClause})"
          };
          using (RowCursor rowCursor = telecomTable.Search(queryFilter, true))
          {
            while (rowCursor.MoveNext())
            {
              using (Row row = rowCursor.Current)
              {
                // The global ID is stored in braced form, which the Guid constructor in Divide can
                // parse back.
                telecomUnitValuesList.Add(TelecomUtil.GetTelecomUnitValues(UtilityNetwork.Definition, row, row.GetObjectID(), row.GetGlobalID().ToString("B")));
              }
            }
          }
        }

        return telecomUnitValuesList;
      }
    }

    /// <summary>
    /// Gets the telecom edge object network source.
    /// </summary>
    /// <param name="telecomJunctionObjectSourceID">The telecom junction object source unique identifier.</param>
    /// <returns></returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private NetworkSource GetTelecomEdgeObjectNetworkSource(int telecomJunctionObjectSourceID)
    {
      // Find the network source that matches the input.  From that, get its Domain Network.
      // From that, find the Edge Object in that domain network.
      foreach (TelecomDomainNetwork telecomDomainNetwork in UtilityNetwork.Definition.GetDomainNetworksInternal().OfType<TelecomDomainNetwork>())
      {
        // Only the first telecom domain network that holds the source is used; First throws if it
        // has no edge-object source.
        if (telecomDomainNetwork.NetworkSources.Any(ns => ns.ID == telecomJunctionObjectSourceID))
        {
          // The input is part of the telecom domain.
          // See if the domain network has a telecom edge object.
          return telecomDomainNetwork.NetworkSources.First(ns => ns.UsageType == SourceUsageType.EdgeObject);
        }
      }

      // Null means the source is in no telecom domain network.
      return null;
    }

    /// <summary>
    /// Combines the specified telecom elements.
    /// </summary>
    /// <param name="telecomElements">The telecom elements.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException"><paramref name="telecomElements" /> is null.</exception>
    /// <exception cref="InvalidOperationException">No edit operation is in progress for this geodatabase.</exception>
    /// <exception cref="ArgumentException">There must be at least two elements to combine.</exception>
    /// <exception cref="ArgumentException">Each element must be an edge object or junction object.</exception>
    /// <exception cref="ArgumentException">Each element must belong to the same network source.</exception>
    public CombineResult Combine(IEnumerable<TelecomElement> telecomElements)
    {
      ValidateCall();
      UtilityNetwork.ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(telecomElements, nameof(telecomElements));
      if (!GeodatabaseUtil.IsEditOperationInProgress(UtilityNetwork.Geodatabase))
      {
        throw new InvalidOperationException("This operation must be called within an edit operation.");
      }

      // The count is taken after the edit check, so a call made outside an edit fails before the
      // sequence is read.
      int numTelecomElements = telecomElements.Count();
      if (numTelecomElements < 2)
      {
        throw new ArgumentException("There must be at least two elements to combine.");
      }

      TelecomElement firstTelecomElement = telecomElements.First();
      // Only the first element's usage type is checked; the rest pass only by sharing its network
      // source ID.
      if (firstTelecomElement.NetworkSource.UsageType != SourceUsageType.EdgeObject && firstTelecomElement.NetworkSource.UsageType != SourceUsageType.JunctionObject)
      {
        throw new ArgumentException("Each element must be an edge object or junction object.");
      }

      // make sure all telecom elements are from the same network source/feature class.
      int networkSourceID = firstTelecomElement.NetworkSource.ID;
      string[] globalIDs = new string[numTelecomElements];
      // IDs go to the native call in braced, upper-invariant form, so the result does not depend
      // on culture.
      globalIDs[0] = firstTelecomElement.GlobalID.ToString("B").ToUpperInvariant();
      for (int telecomElementIndex = 1; telecomElementIndex < numTelecomElements; telecomElementIndex++)
      {
        TelecomElement telecomElement = telecomElements.ElementAt(telecomElementIndex);

        if (telecomElement.NetworkSource.ID != networkSourceID)
        {
          throw new ArgumentException("Each element must belong to the same network source.");
        }

        globalIDs[telecomElementIndex] = telecomElement.GlobalID.ToString("B").ToUpperInvariant();
      }

      try
      {
        // The native call reports one surviving element, absorbingGuid, and the IDs of the
        // elements it released.
        ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_Combine(Handle, networkSourceID, globalIDs, out Guid absorbingGuid, out string[] releasedIDs);

        // Go get the absorbing guid from the feature class so we can make the output structure.
        QueryFilter queryFilter = new QueryFilter()
        {
          WhereClause = $"GLOBALID = '{absorbingGuid.ToString("B").ToUpperInvariant()}'"
        };

        using (Table telecomTable = UtilityNetwork.GetTable(firstTelecomElement.NetworkSource))
        {
          using (RowCursor rowCursor = telecomTable.Search(queryFilter, true))
          {
            // The result of MoveNext is not checked; the query assumes the absorbing row exists in
            // the first element's table.
            rowCursor.MoveNext();
            using (Row row = rowCursor.Current)
            {
              return new CombineResult(
                UtilityNetwork.CreateElementFromRow(telecomTable, row, null, firstTelecomElement.NetworkSource) as TelecomElement,
                releasedIDs.Select(id => new Guid(id)).ToList().AsReadOnly()
              );
            }
          }
        }
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    #endregion
  }
}
