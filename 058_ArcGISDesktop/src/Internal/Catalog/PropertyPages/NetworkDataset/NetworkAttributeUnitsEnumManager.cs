using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>The network attribute units: their names, domains, order and one shared descriptor each.</summary>
    public static class NetworkAttributeUnitsEnumManager
    {
        private static readonly esriNetworkAttributeUnits[] _all = (esriNetworkAttributeUnits[])Enum.GetValues(typeof(esriNetworkAttributeUnits));

        // "esriNAUNauticalMiles" -> "Nautical Miles"
        public static IReadOnlyDictionary<esriNetworkAttributeUnits, string> PluralNames { get; } =
            _all.ToDictionary(u => u, u => Regex.Replace(u.ToString().Substring("esriNAU".Length), "(?<=[a-z])(?=[A-Z])", " "));

        public static IReadOnlyDictionary<esriNetworkAttributeUnits, string> AbbreviatedNames { get; } = new Dictionary<esriNetworkAttributeUnits, string>
        {
            [esriNetworkAttributeUnits.esriNAUUnknown] = "", [esriNetworkAttributeUnits.esriNAUInches] = "in",
            [esriNetworkAttributeUnits.esriNAUPoints] = "pt", [esriNetworkAttributeUnits.esriNAUFeet] = "ft",
            [esriNetworkAttributeUnits.esriNAUYards] = "yd", [esriNetworkAttributeUnits.esriNAUMiles] = "mi",
            [esriNetworkAttributeUnits.esriNAUNauticalMiles] = "nmi", [esriNetworkAttributeUnits.esriNAUMillimeters] = "mm",
            [esriNetworkAttributeUnits.esriNAUCentimeters] = "cm", [esriNetworkAttributeUnits.esriNAUMeters] = "m",
            [esriNetworkAttributeUnits.esriNAUKilometers] = "km", [esriNetworkAttributeUnits.esriNAUDecimalDegrees] = "dd",
            [esriNetworkAttributeUnits.esriNAUDecimeters] = "dm", [esriNetworkAttributeUnits.esriNAUSeconds] = "s",
            [esriNetworkAttributeUnits.esriNAUMinutes] = "min", [esriNetworkAttributeUnits.esriNAUHours] = "h",
            [esriNetworkAttributeUnits.esriNAUDays] = "d", [esriNetworkAttributeUnits.esriNAUMilesPerHour] = "mph",
            [esriNetworkAttributeUnits.esriNAUKilometersPerHour] = "km/h",
        };

        /// <summary>Seconds to days are time, the two speeds speed, unknown other, the rest distance.</summary>
        public static UnitsDomain GetUnitsDomain(esriNetworkAttributeUnits units) => units switch
        {
            esriNetworkAttributeUnits.esriNAUUnknown => UnitsDomain.Other,
            >= esriNetworkAttributeUnits.esriNAUMilesPerHour => UnitsDomain.Speed,
            >= esriNetworkAttributeUnits.esriNAUSeconds => UnitsDomain.Time,
            _ => UnitsDomain.Distance,
        };

        /// <summary>The second units enum has the same values as the first.</summary>
        public static UnitsDomain GetUnitsDomain(ArcGIS.Core.Internal.CIM.esriNetworkAttributeUnits2 units) => GetUnitsDomain((esriNetworkAttributeUnits)units);

        private static NetworkAttributeUnitsDescriptor[] _descriptors;

        /// <summary>One descriptor a unit, in the enum's order.</summary>
        public static IEnumerable<NetworkAttributeUnitsDescriptor> NetworkAttributeUnitsDescriptors =>
            _descriptors ??= _all.Select(u => new NetworkAttributeUnitsDescriptor(u)).ToArray();

        public static NetworkAttributeUnitsDescriptor Find(esriNetworkAttributeUnits units) =>
            NetworkAttributeUnitsDescriptors.FirstOrDefault(d => d.EnumValue == units);

        public static NetworkAttributeUnitsDescriptor Find(ArcGIS.Core.Internal.CIM.esriNetworkAttributeUnits2 units) => Find((esriNetworkAttributeUnits)units);

        /// <summary>
        /// True when the units belong to the system of measurement (metric or imperial) of the
        /// current region; units of time, and units of neither system, always do.
        /// </summary>
        public static bool IsUnitsMemberOfPreferredSubDomainOfUnitsDomain(ArcGIS.Core.Internal.CIM.esriNetworkAttributeUnits2 units)
        {
            bool? isMetric = (esriNetworkAttributeUnits)units switch
            {
                esriNetworkAttributeUnits.esriNAUMillimeters or esriNetworkAttributeUnits.esriNAUCentimeters or esriNetworkAttributeUnits.esriNAUDecimeters
                    or esriNetworkAttributeUnits.esriNAUMeters or esriNetworkAttributeUnits.esriNAUKilometers or esriNetworkAttributeUnits.esriNAUKilometersPerHour => true,
                esriNetworkAttributeUnits.esriNAUInches or esriNetworkAttributeUnits.esriNAUFeet or esriNetworkAttributeUnits.esriNAUYards
                    or esriNetworkAttributeUnits.esriNAUMiles or esriNetworkAttributeUnits.esriNAUMilesPerHour => false,
                _ => null,
            };
            return isMetric is null || isMetric == System.Globalization.RegionInfo.CurrentRegion.IsMetric;
        }

        /// <summary>The distance units share their numbers with the linear units (esriUnits) up to decimeters.</summary>
        public static NetworkAttributeUnitsDescriptor Find(esriUnits units) =>
            units <= esriUnits.esriDecimeters ? Find((esriNetworkAttributeUnits)units) : null;

        /// <summary>The descriptors of the ground distance units (not points nor decimal degrees), as a search tolerance takes them.</summary>
        public static IEnumerable<NetworkAttributeUnitsDescriptor> BasicDistanceNetworkAttributeUnitsDescriptors =>
            NetworkAttributeUnitsDescriptors.Where(d => d.DomainEnumValue == UnitsDomain.Distance &&
                                                        d.EnumValue != esriNetworkAttributeUnits.esriNAUPoints &&
                                                        d.EnumValue != esriNetworkAttributeUnits.esriNAUDecimalDegrees);

        /// <summary>The descriptors of the speed units.</summary>
        public static IEnumerable<NetworkAttributeUnitsDescriptor> SpeedNetworkAttributeUnitsDescriptors =>
            NetworkAttributeUnitsDescriptors.Where(d => d.DomainEnumValue == UnitsDomain.Speed);

        /// <summary>The descriptors of the time units.</summary>
        public static IEnumerable<NetworkAttributeUnitsDescriptor> TimeNetworkAttributeUnitsDescriptors =>
            NetworkAttributeUnitsDescriptors.Where(d => d.DomainEnumValue == UnitsDomain.Time);

        /// <summary>The descriptors of the given units, in the order given; unknown values are skipped.</summary>
        public static IEnumerable<NetworkAttributeUnitsDescriptor> CustomNetworkAttributeUnitsDescriptorsFactory(IEnumerable<esriNetworkAttributeUnits> units) =>
            units?.Select(Find).Where(d => d != null);

        /// <summary>By domain (time, distance, speed, other), then by the units' own order.</summary>
        public static int Compare(NetworkAttributeUnitsDescriptor a, NetworkAttributeUnitsDescriptor b)
        {
            if (a == null || b == null) return (a == null ? 0 : 1) - (b == null ? 0 : 1);
            int byDomain = a.DomainSortOrder.CompareTo(b.DomainSortOrder);
            return byDomain != 0 ? byDomain : a.EnumValueSortOrder.CompareTo(b.EnumValueSortOrder);
        }
    }

    public sealed partial class NetworkAttributeUnitsDescriptor
    {
        internal static esriNetworkAttributeUnits[] DefaultEnumSortOrders => (esriNetworkAttributeUnits[])Enum.GetValues(typeof(esriNetworkAttributeUnits));
    }

    public static class TravelAttributeImageResourceUtility
    {
        /// <summary>The image resource key of a units domain, e.g. "UnitsDomainTime24x16".</summary>
        public static string UnitsDomainEnumValueToImageResourceKey(UnitsDomain domain, string resourceSuffix) => $"UnitsDomain{domain}{resourceSuffix}";

        /// <summary>The image resource key of a travel mode category, e.g. "TravelModeCategoryWalk24x16".</summary>
        public static string TravelModeCategoryTypeToImageResourceKey(TravelModeCategoryType categoryType, string resourceSuffix) => $"TravelModeCategory{categoryType}{resourceSuffix}";

        /// <summary>The image resource key of a mode category with the units domain of its impedance, e.g. "ModeCategoryWalkTime32".</summary>
        public static string ModeCategoryAndUnitsDomainPairToImageResourceKey(ModeCategory modeCategory, UnitsDomain unitsDomain, int size) => $"ModeCategory{modeCategory}{unitsDomain}{size}";

        /// <summary>The image resource key of an allowed U-turn policy, e.g. "AllowedUTurnTypeesriNFSBAllowBacktrack".</summary>
        public static string AllowedUTurnTypeToImageResourceKey(ArcGIS.Core.CIM.esriNetworkForwardStarBacktrack uTurnType, string resourceSuffix) => $"AllowedUTurnType{uTurnType}{resourceSuffix}";
    }
}
