/*
 * Exposes a static way to apply an attribute filter predicate to an inspector; a null inspector is
 * ignored.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;

namespace ArcGIS.Desktop.Internal.Editing
{
  public static class InspectorConfig
  {
    public static void SetFilter(ArcGIS.Desktop.Editing.Attributes.Inspector inspector, Func<ArcGIS.Desktop.Editing.Attributes.Attribute, bool> predicate)
    {
      inspector?.SetFilter(predicate);
    }
  }
}
