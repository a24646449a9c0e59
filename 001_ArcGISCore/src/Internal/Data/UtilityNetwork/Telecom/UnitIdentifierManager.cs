using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom;

/// <summary>
/// Unit identifier manager.
/// </summary>
public sealed class UnitIdentifierManager : CoreObjectsBase
{
    /// <summary>
    /// A reference to the <see cref="UtilityNetwork"/> this <see cref="UnitIdentifierManager"/> belongs to.
    /// </summary>
    /// <remarks> Can be <c>null</c> when <see cref="UnitIdentifierManager"/> is created from XML. </remarks> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork? _utilityNetwork;

    /// <summary>
    /// Creates a new instance of a <see cref="UnitIdentifierManager"/> object using an existing UnitIdentifierManager object handle.
    /// </summary>
    /// <param name="unitIdentifierManagerHandle">The unit identifier manager handle.</param>
    /// <param name="utilityNetwork">The utility network.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal UnitIdentifierManager(IntPtr unitIdentifierManagerHandle, ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork? utilityNetwork)
    {
        // A zero handle would leave every later interop call pointing at nothing, so it is
        // rejected before Attach.
        if (unitIdentifierManagerHandle == IntPtr.Zero)
        {
            throw new ArgumentNullException(nameof(unitIdentifierManagerHandle));
        }

        Attach(unitIdentifierManagerHandle);
        // This may be null, yet Query with sheath ranges and every editing method dereference it,
        // so those paths need a manager built with a network.
        _utilityNetwork = utilityNetwork;
    }

    /// <summary>
    /// Handle for class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID() => Guid.Empty;

    /// <summary>
    /// Queries the unit identifiers.
    /// </summary>
    /// <param name="containers">The containers to query.</param>
    /// <returns>The unit range read only list.</returns>
    /// <exception cref="ArgumentNullException">containers</exception>
    /// <exception cref="ArgumentException">There must be at least one UnitIdentifier to query.</exception>
    [SuppressMessage("Style", "IDE0037:Use inferred member name", Justification = "readability")]
    public IReadOnlyList<UnitQueryResult> Query(IEnumerable<UnitIdentifier> containers)
    {
        ValidateCall();
        GeodatabaseUtil.ThrowIfArgumentIsNull(containers, nameof(containers));

        // Count enumerates the sequence once here and again in the loop, so a lazy or one-shot
        // sequence is walked twice.
        if (containers.Count() == 0)
        {
            throw new ArgumentException(@"There must be at least one UnitIdentifier to query.");
        }

        // Nothing is returned unless every container succeeds; a failure partway through discards
        // the results already gathered.
        var resultRanges = new List<UnitQueryResult>();
        try
        {
            foreach (UnitIdentifier container in containers)
            {
                Interop.UnitIdentifierManager.UnitIdentifier_QueryUnitIdentifiable(Handle,
                                                                            container.NetworkSource!.ID,
                                                                            container.GlobalID,
                                                                            out int[] unitRangeFirstUnits,
                                                                            out int[] unitRangeLastUnits,
                                                                            out int[] fiberSheathToFirstMyObjIdUnits,
                                                                            out string[] fiberSheathToFirstMyObjIdGlobalIds,
                                                                            out int[] fiberSheathToFirstMyObjIdFirstUnits,
                                                                            out int[] fiberSheathToFirstMyObjIdLastUnits);

                // The first pair of arrays and the second group are expected to be index-aligned
                // within each group; a shorter companion array would throw when indexed.
                var unitFlowDetailsList = new List<UnitRange>(unitRangeFirstUnits.Length + fiberSheathToFirstMyObjIdUnits.Length);
                for (int i = 0; i < unitRangeFirstUnits.Length; i++)
                {
                    // Ranges from the first arrays carry no container and are flagged true, which
                    // distinguishes them from sheath-linked ranges added below.
                    unitFlowDetailsList.Add(new UnitRange(null,
                                                          true,
                                                          (short)unitRangeFirstUnits[i],
                                                          (short)unitRangeLastUnits[i]));
                }

                for (int i = 0; i < fiberSheathToFirstMyObjIdUnits.Length; i++)
                {
                    // The global ID strings must be in a format Guid.Parse accepts, or a
                    // FormatException escapes, since only COMException is translated.
                    unitFlowDetailsList.Add(new UnitRange(new UnitIdentifier(_utilityNetwork!.Definition.GetNetworkSourceInternal(fiberSheathToFirstMyObjIdUnits[i]),
                                                                              Guid.Parse(fiberSheathToFirstMyObjIdGlobalIds[i])),
                                                                              false,
                                                                              (short)fiberSheathToFirstMyObjIdFirstUnits[i],
                                                                              (short)fiberSheathToFirstMyObjIdLastUnits[i]));
                }

                resultRanges.Add(new UnitQueryResult(container, unitFlowDetailsList));
            }

            return resultRanges;
        }
        catch (COMException ex)
        {
            // Only COM failures are translated into geodatabase exceptions; other exceptions
            // propagate unchanged.
            throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
    }

    /// <summary>
    /// Inserts a gap in the fiber unit range.
    /// </summary>
    /// <param name="container">The container of fiber unit identifier to reset.</param>
    /// <param name="firstUnit">The first unit to reset to zero.</param>
    /// <param name="lastUnit">The last unit to reset to zero.</param>
    /// <exception cref="ArgumentNullException">container</exception> 
    public void InsertGap(UnitIdentifier container,
                          short firstUnit,
                          short lastUnit)
    {
        ValidateCall();

        GeodatabaseUtil.ThrowIfArgumentIsNull(container, nameof(container));

        // Editing is checked after argument validation, so a null container reports an argument
        // error even outside an edit.
        TelecomUtil.ThrowIfEditingIsNotInProgress(_utilityNetwork!);

        try
        {
            // The range bounds are passed unchanged, with no check that firstUnit is not greater
            // than lastUnit.
            Interop.UnitIdentifierManager.UnitIdentifier_InsertGap(Handle,
                                                                   container.NetworkSource!.ID,
                                                                   container.GlobalID,
                                                                   firstUnit,
                                                                   lastUnit);
        }
        catch (COMException exception)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exception);
        }
    }

    /// <summary>
    /// Reset the <paramref name="containers"/>' unit identifiers by setting them to zero.
    /// </summary>
    /// <param name="containers">The containers of the unit identifiers to reset.</param>
    /// <exception cref="ArgumentNullException">containers</exception>
    /// <exception cref="ArgumentException">containers</exception>
    public void Reset(IEnumerable<UnitIdentifier> containers)
    {
        ValidateCall();

        GeodatabaseUtil.ThrowIfArgumentIsNull(containers, nameof(containers));

        TelecomUtil.ThrowIfEditingIsNotInProgress(_utilityNetwork!);

        // Counting first fixes the array sizes; ElementAt below then walks a non-list sequence
        // from the start on each pass, so cost grows quadratically with the count.
        int unitIdSetSize = containers.Count();
        if (unitIdSetSize <= 0)
        {
            throw new ArgumentException(@"There must be at least one UnitIdentifier to reset.");
        }

        var networkSourceIDs = new int[unitIdSetSize];
        var globalIDs = new String[unitIdSetSize];
        for (int i = 0; i < unitIdSetSize; i++)
        {
            UnitIdentifier container = containers.ElementAt(i);

            networkSourceIDs[i] = container.NetworkSource!.ID;
            // The native call takes the GUID as a braced, upper-case string, for example {0A1B...}
            // rather than the default lowercase form with no braces.
            globalIDs[i] = container.GlobalID.ToString("B").ToUpper();
        }

        try
        {
            // All containers are sent in a single call as two parallel arrays that share an index.
            Interop.UnitIdentifierManager.UnitIdentifier_ResetUnitIDs(Handle, networkSourceIDs, globalIDs);
        }
        catch (COMException exception)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exception);
        }
    }

    /// <summary>
    /// Resize the unit identifiers of <paramref name="content"/> by appending or removing fiber strands.
    /// </summary>
    /// <param name="content">The unit content to resize.</param>
    /// <param name="numUnits"> The number of fiber strands of <paramref name="content"/> to set.</param>
    /// <exception cref="ArgumentNullException">content</exception>
    public void Resize(UnitIdentifier content, short numUnits)
    {
        ValidateCall();

        GeodatabaseUtil.ThrowIfArgumentIsNull(content, nameof(content));

        TelecomUtil.ThrowIfEditingIsNotInProgress(_utilityNetwork!);

        try
        {
            // numUnits is passed through as given; zero or negative counts are left to the native
            // side to accept or reject.
            Interop.UnitIdentifierManager.UnitIdentifier_Resize(Handle, content.NetworkSource!.ID, content.GlobalID, numUnits);
        }
        catch (COMException exception)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exception);
        }
    }
}
