using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Core.Internal.Data.UtilityNetwork;
using static ArcGIS.Core.Internal.Interop;
namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Provides general utilities for UtilityNetwork. This type cannot be inherited or constructed.
  /// </summary>
  internal static class TelecomUtil
  {
    /// <summary>
    /// Helper function for getting the telecom unit values managed object from a global ID and source.
    /// </summary>
    /// <param name="utilityNetwork">The utility network used to get the telecom unit values.</param>
    /// <param name="networkSource">The network source used to get the telecom unit values.</param>
    /// <param name="globalID">The global id used to get the telecom unit values.</param>
    /// <returns>The telecom unit values object.</returns>
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    internal static TelecomUnitValues GetTelecomUnitValues(UtilityNetwork utilityNetwork, NetworkSource networkSource, Guid globalID)
    {
      // The table, cursor and row are disposed in reverse order of creation, and the row value is
      // read before the cursor closes.
      using (var table = utilityNetwork.GetTable(networkSource))
      {
        // The ID is written in braced, uppercase form, for example {1A2B...}, to match the stored
        // global ID text.
        var queryFilter = new QueryFilter
        {
          WhereClause = $"GLOBALID = '{globalID.ToString("B").ToUpper()}'",
        };

        // A recycling cursor reuses one row object, which is safe here because only the first
        // match is read.
        using (var cursor = table.Search(queryFilter, true))
        {
          if (cursor.MoveNext())
          {
            using var row = cursor.Current;
            return GetTelecomUnitValues(utilityNetwork.Definition, row);
          }
        }
      }
      // When no row matches, empty unit values come back instead of an error, with null units,
      // object ID -1 and an empty global ID.
      return new TelecomUnitValues();
    }

    /// <summary>
    /// Helper function for getting telecom unit values managed objects from a utility network definition and row.
    /// </summary>
    /// <param name="utilityNetworkDefinition">The utility network definition used to get the telecom unit values.</param>
    /// <param name="row">The row object used to get the telecom unit values.</param>
    /// <returns>The telecom unit values object.</returns>
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    internal static TelecomUnitValues GetTelecomUnitValues(UtilityNetworkDefinition utilityNetworkDefinition, Row row)
    {
      // -1 and an empty string mark that no object or global ID is known for this row.
      return GetTelecomUnitValues(utilityNetworkDefinition, row, -1, string.Empty);
    }

    /// <summary>
    /// Helper function for getting telecom unit values managed objects from a utility network definition and row.
    /// </summary>
    /// <param name="utilityNetworkDefinition">The utility network definition used to get the telecom unit values.</param>
    /// <param name="row">The row object used to get the telecom unit values.</param>
    /// <param name="objectID">The row object id used to get the telecom unit values.</param>
    /// <param name="globalID">The row global id used to get the telecom unit values.</param>
    /// <returns>The telecom unit values object.</returns>
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    internal static TelecomUnitValues GetTelecomUnitValues(UtilityNetworkDefinition utilityNetworkDefinition, Row row, long objectID, string globalID)
    {
      var (firstUnitFieldName, lastUnitFieldName) =
        utilityNetworkDefinition.GetTelecomFieldNames();

      // An index below zero means the row has no such field, and that unit then stays null.
      var firstUnitFieldIndex = row.FindFieldInternal(firstUnitFieldName);
      var lastUnitFieldIndex = row.FindFieldInternal(lastUnitFieldName);
      short? firstUnit = null, lastUnit = null;
      object tempValue;

      if (firstUnitFieldIndex >= 0)
      {
        tempValue = row[firstUnitFieldIndex];
        // Convert.ToInt16 throws OverflowException for values outside -32768..32767, and DBNull is
        // not treated as null here.
        firstUnit = tempValue != null ? Convert.ToInt16(tempValue) : null;
      }

      if (lastUnitFieldIndex >= 0)
      {
        tempValue = row[lastUnitFieldIndex];
        lastUnit = tempValue != null ? Convert.ToInt16(tempValue) : null;
      }
      return new TelecomUnitValues(firstUnit, lastUnit, objectID, globalID);
    }

    // construct a managed instance, if valid
    internal static CircuitLocation GetCircuitLocation(IntPtr handle, UtilityNetwork utilityNetwork, bool isCircuit, bool isStartLocation)
    {
      CircuitLocation result;
      try
      {
        short networkSourceIndex, firstUnit, lastUnit;
        Guid globalID;
        if (isCircuit)
          ArcGIS.Core.Internal.Interop.Circuit.Circuit_GetCircuitLocation(handle, isStartLocation, out networkSourceIndex, out globalID, out firstUnit, out lastUnit);
        else
          ArcGIS.Core.Internal.Interop.CircuitSection.CircuitSection_GetCircuitLocation(handle, isStartLocation, out networkSourceIndex, out globalID, out firstUnit, out lastUnit);

        // An empty global ID from native code means that no location is set, so null is returned
        // instead of a location.
        if (globalID == Guid.Empty)
          result = null;
        else
        {
          var networkSource = utilityNetwork.Definition.GetNetworkSourceInternal(networkSourceIndex);
          var asset = globalID;
          // Native code uses -1 for an unset unit, so -1 becomes null and 5 stays 5.
          short? unitFrom = (firstUnit == -1) ? null : firstUnit;
          short? unitTo = (lastUnit == -1) ? null : lastUnit;
          result = new CircuitLocation(networkSource, asset, unitFrom, unitTo);
        }
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
      return result;
    }

    // set instance to empty,if NULL, or to valid instance
    internal static void SetCircuitLocation(IntPtr handle, CircuitLocation circuitLocation, bool isCircuit, bool isStartLocation)
    {
      try
      {
        short networkSourceIndex, firstUnit, lastUnit;
        Guid globalID;
        if (circuitLocation == null)
        {
          // A null location is written as the native empty form, with every index set to -1 and an
          // empty global ID, the reverse of GetCircuitLocation.
          lastUnit = firstUnit = networkSourceIndex = -1;
          globalID = Guid.Empty;
        }
        else
        {
          // The network source ID is narrowed to short; an ID above 32767 would wrap around
          // without an error.
          networkSourceIndex = (short)circuitLocation.NetworkSource.ID;
          globalID = circuitLocation.GlobalID;
          // A null unit is stored as -1, the same marker that GetCircuitLocation reads back as
          // null.
          firstUnit = circuitLocation.FirstUnit ?? -1;
          lastUnit = circuitLocation.LastUnit ?? -1;
        }
        if (isCircuit)
          ArcGIS.Core.Internal.Interop.Circuit.Circuit_SetCircuitLocation(handle, isStartLocation, networkSourceIndex, globalID, firstUnit, lastUnit);
        else
          ArcGIS.Core.Internal.Interop.CircuitSection.CircuitSection_SetCircuitLocation(handle, isStartLocation, networkSourceIndex, globalID, firstUnit, lastUnit);
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Gets and converts the user attribute at a specified index for this instance.
    /// </summary>
    /// <param name="handle">Handle to the underlying object.</param>
    /// <param name="index">The index of the field value to find.</param>
    /// <returns>The managed converted user attribute value for this instance, at the specified field index.</returns>
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    internal static object GetCircuitUserAttribute(IntPtr handle, int index)
    {
      try
      {
        var tempValue = ArcGIS.Core.Internal.Interop.Circuit.Circuit_GetUserAttributeByIndex(handle, index, out int fieldTypeInteger);
        return GetConvertedManagedAttributeValue(tempValue, fieldTypeInteger);
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Gets and converts the user attribute with a specified field name for this instance.
    /// </summary>
    /// <param name="handle">Handle to the underlying object.</param>
    /// <param name="field">The name of the field where the value resides.</param>
    /// <returns>The managed converted user attribute value for this instance, at the specified field name.</returns>
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    internal static object GetCircuitUserAttribute(IntPtr handle, string field)
    {
      try
      {
        var tempValue = ArcGIS.Core.Internal.Interop.Circuit.Circuit_GetUserAttributeByFieldName(handle, field, out int fieldTypeInteger);
        return GetConvertedManagedAttributeValue(tempValue, fieldTypeInteger);
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    private static object GetConvertedManagedAttributeValue(object value, int fieldTypeInteger)
    {
      // Both null and DBNull count as an unset attribute and come back as null.
      if (value == null || value == DBNull.Value)
        return null;

      var fieldType = (FieldType)fieldTypeInteger;
      // The same DateTime becomes a DateTime, DateOnly or TimeOnly depending on the declared field
      // type.
      if (value is DateTime dateTime)
      {
        if (fieldType == FieldType.Date)
          return value;
        if (fieldType == FieldType.DateOnly)
          return DateOnly.FromDateTime(dateTime);
        if (fieldType == FieldType.TimeOnly)
          return TimeOnly.FromDateTime(dateTime);
      }

      // Text that fails to parse comes back as DateTimeOffset.MinValue and does not throw.
      if (fieldType == FieldType.TimestampOffset)
        return DateTimeOffset.TryParse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var timestamp) ? timestamp : DateTimeOffset.MinValue;

      // Blob bytes are wrapped in a new MemoryStream, and a blob value that is not a byte array
      // becomes null.
      if (fieldType == FieldType.Blob)
        return value is byte[] bytes ? new MemoryStream(bytes) : null;

      return value;
    }

    internal static void SetCircuitUserAttribute(IntPtr handle, int index, object value)
    {
      try
      {
        ArcGIS.Core.Internal.Interop.Circuit.Circuit_SetUserAttributeByIndex(handle, index, GetConvertedNativeAttributeValue(value));
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    internal static void SetCircuitUserAttribute(IntPtr handle, string field, object value)
    {
      try
      {
        ArcGIS.Core.Internal.Interop.Circuit.Circuit_SetUserAttributeByFieldName(handle, field, GetConvertedNativeAttributeValue(value));
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// This is the reverse of GetConvertedManagedAttributeValue: null becomes DBNull, and managed
    /// date, time and stream types become native forms.
    /// </summary>
    private static object GetConvertedNativeAttributeValue(object value)
    {
      if (value == null)
        return DBNull.Value;

      // The invariant round-trip text keeps the fractional seconds and stays parseable on read
      // regardless of the thread culture.
      if (value is DateTimeOffset dateTimeOffset)
        return dateTimeOffset.ToString("o", CultureInfo.InvariantCulture);

      if (value is DateOnly || value is TimeOnly)
        return GeodatabaseUtil.GetDateTime(value);

      if (value is MemoryStream stream)
        return stream.ToArray();

      return value;
    }

    internal static IReadOnlyList<Circuit> GetCircuitsFromHandles(IntPtr[] circuitHandles, UtilityNetwork utilityNetwork)
    {
      // A null handle array gives an empty list, never null.
      if (circuitHandles == null)
        return new List<Circuit>(0).AsReadOnly();
      var result = new List<Circuit>(circuitHandles.Length);
      foreach (var handle in circuitHandles)
        result.Add(new Circuit(handle, utilityNetwork));

      return result.AsReadOnly();
    }

    /// <summary>
    /// Verify that the circuit editing operation prerequisites are met.
    /// </summary>
    /// <param name="utilityNetwork">The utility network to check.</param>
    internal static void ValidateCircuitEditingOperation(UtilityNetwork utilityNetwork)
    {
      // Both the network and its geodatabase must still be valid before the edit operation check
      // runs.
      utilityNetwork.ValidateCall();
      utilityNetwork.Geodatabase.ValidateCall();
      GeodatabaseUtil.ThrowIfEditOperationIsInProgress(utilityNetwork.Geodatabase);
    }
  }
}
