/*
 * Describes the allowed range of a numeric property for one solve type, with sentinel values for
 * undefined and null. The INumber<T> constraint lets one struct serve any numeric type.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Mapping.NA;
using System.Numerics;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal struct NANumericPropertyValueDomain<T> where T : struct, INumber<T>
  {
    public NAPropertyType PropertyType;
    public NASolveType SolveType;
    public bool IsDynamicPropertyChangedName;
    public string PropertyChangedName;
    public bool IsNullable;
    public bool HasClosedMinValue;
    public bool HasClosedMaxValue;
    public T UndefinedSentinelValue;
    public T NullSentinelValue;
    public T MinValue;
    public T MaxValue;
  }
}
