namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Filled in by GetNAGenericProperties and passed back In to the solver-specific getters.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComVisible(true)]
  [StructLayout(LayoutKind.Sequential)]
  internal struct NAGenericProperties
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string AnalysisTravelModeJSON;

    [MarshalAs(UnmanagedType.BStr)]
    public string AppliedTravelModeJSON;

    [MarshalAs(UnmanagedType.BStr)]
    public string ImpedanceName;

    public NDAttributeDataType ImpedanceDataType;

    public NDAttributeUnitsDomainType ImpedanceUnitsDomain;

    public NDAttributeUnitsType ImpedanceUnits;

    [MarshalAs(UnmanagedType.I1)]
    public bool ImpedanceIsTimeAware;

    public NATimeUsageType TimeUsageType;

    public NASynchronizeUsageType SynchronizeUsageType;

    public NATimeReferenceUsageFlag TimeReferenceUsageFlag;

    [MarshalAs(UnmanagedType.I1)]
    public bool HasCalendarDate;

    /// <summary>
    /// CalendarDate is only meaningful when HasCalendarDate is true.
    /// </summary>
    public DateTime CalendarDate;

    public NAFloatingDayType FloatingDayType;

    [MarshalAs(UnmanagedType.I1)]
    public bool HasTimeOfDay;

    /// <summary>
    /// TimeOfDay is only meaningful when HasTimeOfDay is true.
    /// </summary>
    public DateTime TimeOfDay;

    [MarshalAs(UnmanagedType.I1)]
    public bool SupportsAccumulateCostAttributes;

    /// <summary>
    /// Marshalled as a BSTR SafeArray; it may matter only when SupportsAccumulateCostAttributes is
    /// set.
    /// </summary>
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] AccumulateCostAttributeEncodedNames;

    public NATravelDirectionType TravelDirectionType;

    public NALinearShapeType OutputLinearShapeType;

    public NAToggleItemStateFlag OutputDirectionsToggleItemStateFlag;
  }
}
