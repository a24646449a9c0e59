/*
 * Declares a COM interface for linear referencing. It validates route feature classes, event
 * tables and input features, and returns each validation result as a string. It also creates a
 * route event source from a route feature class and an event table, reads that source's properties
 * and errors, and locates features along routes.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal;

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("789A2E05-7E40-4EDC-91DF-8CF052FFC719")]
internal interface ILinearReferencingIOP
{
    string LinearReferencing_ValidateRouteFeatureClass(
    IntPtr routeFeatureClassHandle, string routeIDFieldName);

    string LinearReferencing_ValidateEventTable(IntPtr eventTableHandle,
        string eventRouteIDFieldName, string fromMeasureFieldName,
        string toMeasureFieldName, string offsetFieldName, bool isPointEvent);

    string LinearReferencing_ValidateInputFeatures(bool isSelection,
        IntPtr inputFeatureClassOrSelectionHandle, bool isPointEvent);

    /// <summary>
    /// Takes the route and event field names, the output flags and both source handles, and returns
    /// an IntPtr. The two methods below take a routeEventSourceHandle.
    /// </summary>
    IntPtr LinearReferencing_CreateRouteEventSource(
        string routeIDFieldName, string eventRouteIDFieldName,
        string fromMeasureFieldName, string toMeasureFieldName,
        string offsetFieldName, bool isPointEvent, bool addAngleField,
        bool isNormalAngle, bool isComplementAngle, bool asPointFeature,
        bool addErrorField, bool mDirectionOffsetting, IntPtr routeFeatureClassHandle,
        IntPtr eventTableHandle);

    /// <summary>
    /// Returns every setting through out parameters, including the route feature class and event
    /// table as native handles. It reports asMultipointFeature where creation took asPointFeature.
    /// </summary>
    void LinearReferencing_GetRouteEventSourceProperties(
        IntPtr routeEventSourceHandle, out IntPtr routeFeatureClassHandle,
        out String routeFeatureClassRIDFieldName,
        out IntPtr eventTableHandle, out String eventTableRIDFieldName,
        out String fromMeasureFieldName, out String toMeasureFieldName,
        out bool asMultipointFeature, out bool addAngleField, out bool isNormalAngle,
        out bool isComplementAngle, out String offsetFieldName,
        out bool isPositiveOffsetOnRight);

    /// <summary>
    /// Takes the event table by name rather than by handle. The input handle is either a feature
    /// class or a selection, as isSelection states.
    /// </summary>
    void LinearReferencing_LocateFeatures(string eventTableName,
        string routeIDFieldName,
        string eventRouteIDFieldName, double radiusOrTolerance, bool isPointEvent,
        string fromMeasureFieldName, string toMeasureFieldName,
        bool keepAllFields, bool mDirectionOffsetting, bool isSelection,
        IntPtr inputFeatureClassOrSelectionHandle, IntPtr routeFeatureClassHandle);

    /// <summary>
    /// Errors come back as two arrays: object IDs as Int64 and locating error types as ints.
    /// </summary>
    void LinearReferencing_GetRouteEventSourceErrors(IntPtr routeEventSourceHandle,
        out Int64[] oids, out int[] locatingErrorTypes);
}
