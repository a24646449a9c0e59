/*
 * Holds per-element trace result data as fixed values: identifiers, asset codes, terminal and
 * from/to positions. The feature subclass also holds raw native handles for geometry, network
 * attributes and result fields. Both classes only store what their constructors receive and do no
 * conversion. The feature subclass reports through HasNetworkAttributes and HasResultFields
 * whether each group of three handles is usable, which needs every handle in the group to be
 * non-zero.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// Class for helping creating TracedElement and TracedFeatureElement
  /// </summary>
  internal class TracedElementHelper
  {
    internal TracedElementHelper(Guid globalID, long objectID, int assetGroupCode, int assetTypeCode, int terminalID,
                                 double positionFrom, double positionTo)
    {
      GlobalID = globalID;
      ObjectID = objectID;
      AssetGroupCode = assetGroupCode;
      AssetTypeCode = assetTypeCode;
      TerminalID = terminalID;
      PositionFrom = positionFrom;
      PositionTo = positionTo;
    }

    /// <summary>
    /// Get-only properties set once in the constructor, so an instance cannot change after
    /// creation.
    /// </summary>
    internal Guid GlobalID { get; }
    internal long ObjectID { get; }
    internal int AssetGroupCode { get; }
    internal int AssetTypeCode { get; }
    internal int TerminalID { get; }
    internal double PositionFrom { get; }
    internal double PositionTo { get; }
  }

  /// <summary>
  /// Class for helping creating TracedFeatureElement
  /// </summary>
  internal sealed class TracedFeatureElementHelper : TracedElementHelper
  {
    internal TracedFeatureElementHelper(Guid globalID, long objectID, int assetGroupCode, int assetTypeCode,
      int terminalID, double positionFrom, double positionTo, IntPtr geometryHandle, IntPtr networkAttributeNames,
      IntPtr networkAttributeValues, IntPtr networkAttributeDescriptions, IntPtr fieldNames, IntPtr fieldValues,
      IntPtr fieldValueDescriptions)
      : base(globalID, objectID, assetGroupCode, assetTypeCode, terminalID, positionFrom, positionTo)
    {
      // Handles are stored as given; nothing here checks, reads or frees them.
      GeometryHandle = geometryHandle;
      NetworkAttributeNames = networkAttributeNames;
      NetworkAttributeValues = networkAttributeValues;
      NetworkAttributeDescriptions = networkAttributeDescriptions;
      FieldNames = fieldNames;
      FieldValues = fieldValues;
      FieldValueDescriptions = fieldValueDescriptions;
    }

    internal IntPtr GeometryHandle { get; }
    internal IntPtr NetworkAttributeNames { get; }
    internal IntPtr NetworkAttributeValues { get; }
    internal IntPtr NetworkAttributeDescriptions { get; }
    internal IntPtr FieldNames { get; }
    internal IntPtr FieldValues { get; }
    internal IntPtr FieldValueDescriptions { get; }

    /// <summary>
    /// All three handles must be non-zero: names and values set but descriptions zero gives false.
    /// </summary>
    internal bool HasNetworkAttributes =>
      NetworkAttributeNames != IntPtr.Zero && NetworkAttributeValues != IntPtr.Zero &&
      NetworkAttributeDescriptions != IntPtr.Zero;

    /// <summary>
    /// Same rule for the result field handles: one zero handle makes the whole group unavailable.
    /// </summary>
    internal bool HasResultFields => FieldNames != IntPtr.Zero && FieldValues != IntPtr.Zero &&
                                     FieldValueDescriptions != IntPtr.Zero;
  }
}
