/*
 * Declares COM-imported IUnknown interfaces for network analysis settings: a travel mode with its
 * parameter values, a single parameter value, a restriction usage domain item, an attribute
 * parameter, and an attribute with its parameters. Most settings are exposed as Get/Set method
 * pairs rather than C# properties. Travel modes hold parameter value interfaces, and attributes
 * hold parameter interfaces, as arrays, so callers follow these links to reach nested settings.
 * Because these interfaces are ComImport, calls bind by declaration order, so methods must not be
 * reordered, inserted or removed.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The Guid must match the native interface's IID, or QueryInterface for this interface fails.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComImport]
  [Guid("7F32C9EA-0B46-4CF1-954E-8493913793E5")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMapTransportationNetworkTravelModeInterop
  {
    string GetID();
    void SetID(string id);
    string GetName();
    void SetName(string name);
    MapTransportationNetworkTravelModeUsageType GetUsageType();
    void SetUsageType(MapTransportationNetworkTravelModeUsageType usageType);
    string GetDescription();
    void SetDescription(string description);
    string GetTypeKeyword();
    void SetTypeKeyword(string typeKeyword);
    string GetImpedanceAttributeName();
    void SetImpedanceAttributeName(string impedanceAttributeName);
    string GetTimeAttributeName();
    void SetTimeAttributeName(string timeAttributeName);
    string GetDistanceAttributeName();
    void SetDistanceAttributeName(string distanceAttributeName);
    string[] GetRestrictionAttributeNames();
    /// <summary>
    /// Takes the names as an array, like the matching getter.
    /// </summary>
    void SetRestrictionAttributeNames(string[] restrictionAttributeNames);
    /// <summary>
    /// Each element is a separate COM object that names an attribute, a parameter and a value.
    /// </summary>
    IMapTransportationNetworkTravelModeParameterValueInterop[] GetParameterValues();
    void SetParameterValues(IMapTransportationNetworkTravelModeParameterValueInterop[] values);
    esriNetworkForwardStarBacktrack GetAllowedUTurnType();
    void SetAllowedUTurnType(esriNetworkForwardStarBacktrack allowedUTurnType);
    bool GetUseHierarchy();
    void SetUseHierarchy(bool useHierarchy);
    /// <summary>
    /// One call returns all three simplification tolerance values, while the three setters below
    /// change them one at a time.
    /// </summary>
    void GetSimplificationTolerance(out bool use, out double magnitude, out esriUnits units);
    void SetUseSimplificationTolerance(bool use);
    void SetSimplificationToleranceMagnitude(double magnitude);
    void SetSimplificationToleranceUnits(esriUnits units);
  }

  /// <summary>
  /// Elements of this type are returned by GetParameterValues and passed to SetParameterValues on
  /// the travel mode interface above.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComImport]
  [Guid("405F4751-20EF-4204-84EE-19B438DA34D8")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMapTransportationNetworkTravelModeParameterValueInterop
  {
    string GetAttributeName();
    void SetAttributeName(string name);
    string GetParameterName();
    void SetParameterName(string name);
    /// <summary>
    /// The value is marshaled as a VARIANT by default, so its runtime type depends on what the
    /// native side stores.
    /// </summary>
    object GetValue();
    void SetValue(object value);
  }

  /// <summary>
  /// Only getters are declared, so domain items are read-only through this interface.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComImport]
  [Guid("58168D2B-7D95-479E-89AA-C7F12782D7DD")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMapTransportationNetworkRestrictionUsageParameterDomainItemInterop
  {
    double GetValue();
    string GetGPKeyword();
    string GetServerKeyword();
    MapTransportationNetworkRestrictionUsageParameterDomainOrientation GetOrientation();
    MapTransportationNetworkRestrictionUsageParameterDomainLevel GetLevel();
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComImport]
  [Guid("953A79A2-A1BB-4C3D-9277-C4A1D3C483ED")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMapTransportationNetworkAttributeParameterInterop
  {
    string GetName();
    void SetName(string name);
    NetworkAttributeParameterInteropUsageType GetUsageType();
    void SetUsageType(NetworkAttributeParameterInteropUsageType usage);
    int GetVarType();
    void SetVarType(int varType);
    object GetDefaultValue();
    void SetDefaultValue(object value);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComImport]
  [Guid("D5866255-4C2D-411B-BD7E-E1EFEC98D06F")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMapTransportationNetworkAttributeInterop
  {
    string GetName();
    void SetName(string name);
    MapTransportationNetworkAttributeUsageType GetUsageType();
    void SetUsageType(MapTransportationNetworkAttributeUsageType usage);
    MapTransportationNetworkAttributeUnits GetUnits();
    void SetUnits(MapTransportationNetworkAttributeUnits units);
    /// <summary>
    /// No matching setter is declared, so parameters can be read here but not replaced through this
    /// interface.
    /// </summary>
    IMapTransportationNetworkAttributeParameterInterop[] GetParameters();
    bool GetIsNonAdjustableTemporal();
    void SetIsNonAdjustableTemporal(bool isNonAdjustableTemporal);
  }

}
