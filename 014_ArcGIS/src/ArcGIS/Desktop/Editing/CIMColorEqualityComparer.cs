/*
 * Compares CIMColor values through CIMColor.AreEqual, while hashing uses each color's own
 * GetHashCode.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Editing
{
  internal sealed class CIMColorEqualityComparer : EqualityComparer<CIMColor>
  {
    public override bool Equals(CIMColor x, CIMColor y)
    {
      return CIMColor.AreEqual(x, y);
    }

    public override int GetHashCode(CIMColor obj)
    {
      return obj.GetHashCode();
    }
  }
}
