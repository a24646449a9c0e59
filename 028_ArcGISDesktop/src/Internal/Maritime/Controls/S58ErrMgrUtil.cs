/*
 * Two static helpers: a null-tolerant, case-insensitive substring test and projection of a
 * geometry into a target spatial reference.
 */
using System;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  class S58ErrMgrUtil
  {
    public static bool ContainsIgnoreCase(string str, string searchStr)
    {
      // A null on either side gives false; an empty search string matches any non-null string.
      if (str == null || searchStr == null) return false;

      return str.IndexOf(searchStr, StringComparison.OrdinalIgnoreCase) >= 0;
    }

    /// <summary>
    /// Returns the input unchanged when the spatial references are already equal.
    /// </summary>
    public static Geometry ProjectGeometry(Geometry geom, SpatialReference spref)
    {
      if (!spref.IsEqual(geom.SpatialReference))
      {
        geom = GeometryEngine.Instance.Project(geom, spref);
      }
      return geom;
    }
  }
}
