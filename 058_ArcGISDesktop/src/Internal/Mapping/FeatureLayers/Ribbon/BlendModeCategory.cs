/*
 * Groups of layer blend modes: None is 0, then Lightening, Darkening, Divergent, Comparison and
 * ColorCombination are numbered 1 to 5 explicitly, so the numbers stay fixed even if the members
 * are reordered.
 */
using System.Windows.Threading;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.FeatureLayers.Ribbon
{
  internal enum BlendModeCategory
  {
    None = 0,
    Lightening = 1,
    Darkening = 2,
    Divergent = 3,
    Comparison = 4,
    ColorCombination = 5
  }
}
