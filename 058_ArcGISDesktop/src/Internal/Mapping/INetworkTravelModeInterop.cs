/*
 * Declares a COM interface for a travel mode that exposes its identity, attribute names, parameter
 * values, U-turn setting, hierarchy flag and simplification tolerance through getter and setter
 * pairs. As an IUnknown interface, its declared order fixes the vtable slots, so inserting or
 * reordering members shifts every later slot.
 */
using ArcGIS.Core.CIM;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
  [ComImport]
  [Guid("7F32C9EA-0B46-4CF1-954E-8493913793E5")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface INetworkTravelModeInterop
  {
    string GetID();
    void SetID(string id);
    string GetName();
    void SetName(string name);
    TravelModeUsageType GetUsageType();
    void SetUsageType(TravelModeUsageType usageType);
    string GetDescription();
    void SetDescription(string description);
    string GetTypeKeyword();
    void SetTypeKeyword(string typeKeyword);
    string GetImpedanceAttributeName();
    void SetImpedanceAttributeName(string impedanceAttributeName);
    string GetTimeAttributeName();
    void SetTimeAttributeName(string timeAtributeName);
    string GetDistanceAttributeName();
    void SetDistanceAttributeName(string distanceAttributeName);
    string[] GetRestrictionAttributeNames();
    /// <summary>
    /// Takes the names as an array, like the matching getter.
    /// </summary>
    void SetRestrictionAttributeNames(string[] restrictionAttributeNames);
    /// <summary>
    /// Parameter values move as whole arrays, and the setter takes a full array rather than adding
    /// entries one at a time.
    /// </summary>
    INetworkTravelModeParameterValueInterop[] GetParameterValues();
    void SetParameterValues(INetworkTravelModeParameterValueInterop[] values);
    esriNetworkForwardStarBacktrack GetAllowedUTurnType();
    void SetAllowedUTurnType(esriNetworkForwardStarBacktrack allowedUTurnType);
    bool GetUseHierarchy();
    void SetUseHierarchy(bool useHierarchy);
    /// <summary>
    /// The tolerance is read in one call with three out values but written through three separate
    /// setters, so changing it takes a call to each setter that is needed.
    /// </summary>
    void GetSimplificationTolerance(out bool use, out double magnitude, out esriUnits units);
    void SetUseSimplificationTolerance(bool use);
    void SetSimplificationToleranceMagnitude(double magnitude);
    void SetSimplificationToleranceUnits(esriUnits units);
  }
}
