/*
 * Types for locator property pages: an ID and name pair for groups, the page identifiers, and
 * result ordering modes.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
    /// <summary>
    /// A struct, so copies are independent, and default(GroupInfo) has ID 0 and a null Name.
    /// </summary>
    internal struct GroupInfo
    {
        internal int ID;
        internal string Name;
    }

    internal enum LocatorPropPageEnum
    {
        AboutTheLocator,
        RefereceDataTables,
        PlaceNameAliasTable,
        InputAddressFields,
        Outputs,
        GeocodingOptions,
        Performance
    }

    internal enum OrderingMode
    {
        LocatorOrder,
        RoleAndScore,
        CustomOrder
    }
} // namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
