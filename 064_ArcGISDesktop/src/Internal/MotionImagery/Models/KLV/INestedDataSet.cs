/*
 * Lists the ways an element can be picked from an array of values, and the data types a value can
 * have.
 */
using System.Collections.Concurrent;

namespace ArcGIS.Desktop.Internal.MotionImagery.Models.KLV
{
  public enum ArraySelectorMethod
  {
    EQUALS = -1,
    NONE = 0,
    NTH = 1,
    LAST = 2,
    FIRST = 3,
    MINIMUM = 4,
    MAXIMUM = 5,
  }

  public enum DataType { Int, UInt, Double, String, Binary, Map, Pack, Array };
}
