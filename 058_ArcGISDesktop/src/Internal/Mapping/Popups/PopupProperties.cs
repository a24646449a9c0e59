/*
 * Arcade property keys for popup property sources; the single enum member KGGraphDataConnection is
 * 0 and the default.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Internal.Mapping.Popups.Pages;

namespace ArcGIS.Desktop.Internal.Mapping.Popups;

public enum PopupPropertySourceArcadeObject
{
    KGGraphDataConnection
}
/// <summary>
/// The class is internal, so these public constants reach no further than the class does. As
/// consts, their values are compiled into each caller.
/// </summary>
internal static class PopupConstants
{
    public const string ArcadePropertyName = "PopupProperty_ArcadeProperties";
    public const string KGDataConnectionPropertyName = "ArcadeProperty_KGGraphDataConnection";
}
