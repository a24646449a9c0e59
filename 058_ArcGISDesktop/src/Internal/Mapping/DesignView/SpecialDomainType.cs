/*
 * Domain creation choices: a coded value or range domain, each either blank or built from existing
 * values; None is 0.
 */
using ArcGIS.Desktop.Internal.Mapping.Locate;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  internal enum SpecialDomainType
  {
    None,
    NewCodedValue,
    NewCodedValueFromExistingValues,
    NewRange,
    NewRangeFromExistingValues
  }
}
