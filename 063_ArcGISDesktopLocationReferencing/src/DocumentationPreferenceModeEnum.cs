/*
 * Two documentation preference modes; APR is declared first, so it is 0 and the default.
 */
using System;

namespace ArcGIS.Desktop.LocationReferencing
{
  public enum DocumentationPreferenceModeEnum
  {
    APR, //Attribute/Percentage/Referent
    RH   //Referent/Harmonize
  }
}
