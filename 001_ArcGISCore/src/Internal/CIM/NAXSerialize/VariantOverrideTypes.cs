/*
 * Flag set of variant overrides; None is zero, so members combine bitwise.
 */
using System;

namespace ArcGIS.Core.Internal.CIM.NAXSerialize
{
  [Flags]
  public enum VariantOverrideTypes
  {
  None=0,
  DateTimeAsEpochOffsetMilliseconds = 1
  }
}
