/*
 * Enums for color scheme handling: bivariate tabs, color status and color ramp scheme types.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Desktop.Internal.Mapping.Popups.Pages;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology;

public enum BivariateTabEnum
{
    /// <summary>
    /// FirstFieldHistogram is 0, so the default tab value is the first field histogram.
    /// </summary>
    FirstFieldHistogram,
    SecondFieldHistogram,
    Legend
}

public enum ColorStatus
{
    /// <summary>
    /// The members are lower case: single, locked and mixed; single is 0 and the default.
    /// </summary>
    single,
    locked,
    mixed
}

/// <summary>
/// an enumeration describing the current color ramp scheme
/// </summary>
public enum ColorRampSchemeType
{
    PolarContinuousColorRamp,
    LinearContinuousColorRamp,
    FixedColorDefaultRamp,
    RandomHSVColorRamp,
    MultipartColorRamp,
    /// <summary>
    /// The three bivariate members differ only in grid size: two, three or four per side.
    /// </summary>
    BivariateTwoByTwoRamp,
    BivariateThreeByThreeRamp,
    BivariateFourByFourRamp
}
