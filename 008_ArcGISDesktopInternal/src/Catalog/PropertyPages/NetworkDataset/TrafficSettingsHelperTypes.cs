/*
 * Holds the network attribute assignments that directions and traffic settings depend on. It keeps
 * them in step when attributes are renamed or removed and serializes them to a delimited key/value
 * string. The base class supplies the shared separator and length key, plus static helpers that
 * filter evaluated attributes by units domain and usage type and pick a default by a fixed
 * precedence. Each subclass fills its names from the dataset model at construction and enables
 * itself only when a length attribute is set. It then reports, renames and encodes its own slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public abstract class AuxiliaryAttributeAssignmentsBase
    {
        /// <summary>
        /// Separator that Encode writes after every key and after every value, so each pair ends
        /// with it and pairs simply follow one another.
        /// </summary>
        protected static char DataLinkEscapeParsingToken = '\u0010';

        // keys for key/value pair off-loading

        protected static string KeyLength = "FixedKey_Length"; // shared between directions and traffic

        protected AuxiliaryAttributeAssignmentsBase(AuxiliaryItemTypeEnumFlag auxiliaryItemTypeEnumFlag)
        {
            AuxiliaryItemTypeEnumFlag = auxiliaryItemTypeEnumFlag;
        }

        public AuxiliaryItemTypeEnumFlag AuxiliaryItemTypeEnumFlag { get; }
        /// <summary>
        /// When false, DependentAttributeNames returns an empty array even if names are set; both
        /// constructors set it true only for a non-blank length name.
        /// </summary>
        public bool UseAuxiliaryItemTypeEnumFlag { get; set; }

        /// <summary>
        /// Names of the attributes the enabled assignments rely on; both subclasses compare them
        /// ignoring case and drop duplicates.
        /// </summary>
        public abstract string[] DependentAttributeNames { get; }

        internal void RemovedAttribute(string name)
        {
            // Removal is a rename to the empty string, so every slot that held the name becomes
            // blank and DependentAttributeNames then treats it as unset.
            RenamedAttribute(name, string.Empty);
        }

        internal abstract void RenamedAttribute(string fromName, string toName);
        internal abstract string Encode();

        /// <summary>
        /// Keeps attributes whose units fall in the given domain and whose usage type matches; when
        /// the flag is true, the units must also belong to the preferred sub-domain. A null input
        /// yields an empty array. For example, with Distance and cost usage, a cost attribute in a
        /// time unit is dropped, and so is a descriptor in a distance unit.
        /// </summary>
        internal static EvaluatedNetworkAttribute[] QueryCandidateAttributes(EvaluatedNetworkAttribute[] evaluatedNetworkAttributes, UnitsDomain unitsDomain, bool onlyUnitsBelongingToPreferredSubDomainOfUnitsDomain, esriNetworkAttributeUsageType usageType)
        {
            return (evaluatedNetworkAttributes ?? new EvaluatedNetworkAttribute[0]).Where((EvaluatedNetworkAttribute a) =>
                        {
                            UnitsDomain domain = NetworkAttributeUnitsEnumManager.GetUnitsDomain(a.Units);
                            if (domain == unitsDomain) // units in the units domain
                            {
                                if (!onlyUnitsBelongingToPreferredSubDomainOfUnitsDomain || NetworkAttributeUnitsEnumManager.IsUnitsMemberOfPreferredSubDomainOfUnitsDomain(a.Units)) // units in preferred sub-domain
                                {
                                    return a.UsageType == usageType;
                                }
                            }
                            return false; // ignore units or usage type in different domains
                        }).ToArray();
        }

        internal static string[] QueryCandidateAttributeNames(EvaluatedNetworkAttribute[] evaluatedNetworkAttributes, UnitsDomain unitsDomain, bool onlyUnitsBelongingToPreferredSubDomainOfUnitsDomain, esriNetworkAttributeUsageType usageType)
        {
            // Applies the same filter as QueryCandidateAttributes and returns the names in input
            // order.
            return QueryCandidateAttributes(evaluatedNetworkAttributes, unitsDomain, onlyUnitsBelongingToPreferredSubDomainOfUnitsDomain, usageType)
                .Select((EvaluatedNetworkAttribute a) => a.Name).ToArray();
        }

        /// <summary>
        /// Picks one attribute by precedence: a case-insensitive name match with hintName, then the
        /// first attribute marked UseByDefault, then the lowest non-negative ID, then the name that
        /// sorts first ignoring case. A null or empty array returns null.
        /// </summary>
        internal static EvaluatedNetworkAttribute QueryDefaultAttribute(EvaluatedNetworkAttribute[] candidateAttributes, string hintName = null)
        {
            if ((candidateAttributes == null) || !candidateAttributes.Any())
                return null;

            EvaluatedNetworkAttribute defaultAttribute = null;

            // spec: order attributes by hint, then by assigned via usage (iteratively), then by specific system ID, then by name

            // attempt to match attribute specified by hint value
            if (!string.IsNullOrWhiteSpace(hintName))
            {
                defaultAttribute = candidateAttributes.FirstOrDefault((EvaluatedNetworkAttribute a) => a.Name.Equals(hintName, StringComparison.OrdinalIgnoreCase)) ?? null;
            }
            // attempt to match attribute specified by use
            defaultAttribute = defaultAttribute ?? candidateAttributes.FirstOrDefault((EvaluatedNetworkAttribute a) => a.UseByDefault) ?? null;
            // attempt to match the lowest system ID, but not attributes with negative system ID
            defaultAttribute = defaultAttribute ?? candidateAttributes.Where((EvaluatedNetworkAttribute a) => { return a.ID >= 0; }).DefaultIfEmpty()
                                        .Aggregate((EvaluatedNetworkAttribute minItem, EvaluatedNetworkAttribute nextItem) => minItem.ID < nextItem.ID ? minItem : nextItem);
            // finally pick the first attribute in name-sorted list
            defaultAttribute = defaultAttribute ?? candidateAttributes.Aggregate((EvaluatedNetworkAttribute minItem, EvaluatedNetworkAttribute nextItem) => string.Compare(minItem.Name, nextItem.Name, StringComparison.OrdinalIgnoreCase) < 0 ? minItem : nextItem);
            return defaultAttribute ?? null;
        }

        internal static string QueryDefaultAttributeName(EvaluatedNetworkAttribute[] candidateAttributes, string hintName = null)
        {
            return QueryDefaultAttribute(candidateAttributes, hintName)?.Name;
        }
    }

    public sealed class DirectionsAttributeAssignments : AuxiliaryAttributeAssignmentsBase
    {
        /// <summary>
        /// Keys for the time and road class pairs in Encode; the length key is shared with traffic
        /// through the base class.
        /// </summary>
        private static string KeyTime = "FixedKey_Time";
        private static string KeyRoadClass = "FixedKey_RoadClass";

        public DirectionsAttributeAssignments(NetworkDirections generalDirectionsModel)
            : base(AuxiliaryItemTypeEnumFlag.Directions)
        {
            // A null directions model leaves all three names and the generic mapping list empty,
            // so the assignments start disabled.
            LengthAttributeName = generalDirectionsModel?.LengthAttributeName ?? string.Empty;
            TimeAttributeName = generalDirectionsModel?.TimeAttributeName ?? string.Empty;
            RoadClassAttributeName = generalDirectionsModel?.RoadClassAttributeName ?? string.Empty;
            DirectionsAttributeMapping[] mappings = generalDirectionsModel?.AttributeMappings;
            // The mappings are rebuilt as new objects, so RenamedAttribute changes these copies
            // and not the mapping objects of the model passed in.
            GenericAttributeNameAssignments = mappings?.Select((m) => new DirectionsAttributeMapping() { KeyName = m.KeyName, AttributeName = m.AttributeName })?.ToArray() ??
                new DirectionsAttributeMapping[0];

            UseAuxiliaryItemTypeEnumFlag = !string.IsNullOrWhiteSpace(LengthAttributeName); // length is the only required rule, so this is all we need
        }

        public string LengthAttributeName { get; set; }
        public string TimeAttributeName { get; set; }
        public string RoadClassAttributeName { get; set; }
        /// <summary>
        /// Found by an exact, case-sensitive KeyName match; empty when no such mapping exists or
        /// its attribute name is null.
        /// </summary>
        public string ManeuverClassAttributeName => GenericAttributeNameAssignments.FirstOrDefault((a) => a.KeyName == "MANEUVERCLASS")?.AttributeName ?? string.Empty;
        public DirectionsAttributeMapping[] GenericAttributeNameAssignments { get; set; }

        public override string[] DependentAttributeNames
        {
            get
            {
                // The set ignores case, so a length of Meters and a time of meters produce a
                // single entry; blank names are skipped.
                var attrs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                if (UseAuxiliaryItemTypeEnumFlag)
                {
                    if (!string.IsNullOrWhiteSpace(LengthAttributeName))
                        attrs.Add(LengthAttributeName);
                    if (!string.IsNullOrWhiteSpace(TimeAttributeName))
                        attrs.Add(TimeAttributeName);
                    if (!string.IsNullOrWhiteSpace(RoadClassAttributeName))
                        attrs.Add(RoadClassAttributeName);
                    foreach (DirectionsAttributeMapping mapping in GenericAttributeNameAssignments)
                    {
                        string attrName = mapping?.AttributeName;
                        if (!string.IsNullOrWhiteSpace(attrName))
                            attrs.Add(attrName);
                    }
                }
                return attrs.ToArray();
            }
        }

        /// <summary>
        /// Every slot whose current name equals fromName ignoring case takes toName, so one rename
        /// can change length, time, road class and several mappings at once. A blank fromName does
        /// nothing, and blank slots never match.
        /// </summary>
        internal override void RenamedAttribute(string fromName, string toName)
        {
            // precondition guards
            if (string.IsNullOrWhiteSpace(fromName)) { return; }

            if (!string.IsNullOrWhiteSpace(LengthAttributeName))
            {
                if (string.Equals(LengthAttributeName, fromName, StringComparison.OrdinalIgnoreCase))
                {
                    LengthAttributeName = toName;
                }
            }
            if (!string.IsNullOrWhiteSpace(TimeAttributeName))
            {
                if (string.Equals(TimeAttributeName, fromName, StringComparison.OrdinalIgnoreCase))
                {
                    TimeAttributeName = toName;
                }
            }
            if (!string.IsNullOrWhiteSpace(RoadClassAttributeName))
            {
                if (string.Equals(RoadClassAttributeName, fromName, StringComparison.OrdinalIgnoreCase))
                {
                    RoadClassAttributeName = toName;
                }
            }

            foreach (DirectionsAttributeMapping outer in GenericAttributeNameAssignments)
            {
                if (!string.IsNullOrWhiteSpace(outer.AttributeName))
                {
                    if (string.Equals(outer.AttributeName, fromName, StringComparison.OrdinalIgnoreCase))
                    {
                        outer.AttributeName = toName;
                    }
                }
            }
        }

        internal override string Encode()
        {
            StringBuilder sb = new StringBuilder();

            // Each pair is written as key, separator, value, separator, in the order length, time,
            // road class, then the generic mappings.
            if (!string.IsNullOrWhiteSpace(LengthAttributeName))
            {
                sb.Append($"{KeyLength}{DataLinkEscapeParsingToken}{LengthAttributeName}{DataLinkEscapeParsingToken}");
            }
            if (!string.IsNullOrWhiteSpace(LengthAttributeName))
            {
                sb.Append($"{KeyTime}{DataLinkEscapeParsingToken}{TimeAttributeName}{DataLinkEscapeParsingToken}");
            }
            if (!string.IsNullOrWhiteSpace(LengthAttributeName))
            {
                sb.Append($"{KeyRoadClass}{DataLinkEscapeParsingToken}{RoadClassAttributeName}{DataLinkEscapeParsingToken}");
            }
            // Generic mappings use their own KeyName as the key and are written only when their
            // attribute name is not blank.
            foreach (DirectionsAttributeMapping am in GenericAttributeNameAssignments)
            {
                if (!string.IsNullOrWhiteSpace(am.AttributeName))
                {
                    sb.Append($"{am.KeyName}{DataLinkEscapeParsingToken}{am.AttributeName}{DataLinkEscapeParsingToken}");
                }
            }
            // An empty string results when nothing was written.
            return sb.ToString();
        }
    }

    public sealed class TrafficAttributeAssignments : AuxiliaryAttributeAssignmentsBase
    {
        /// <summary>
        /// Only a dataset with TrafficData gets a default length; otherwise, including a null
        /// dataset, the name stays empty and the assignments start disabled.
        /// </summary>
        public TrafficAttributeAssignments(DENetworkDataset deNDS)
            : base(AuxiliaryItemTypeEnumFlag.Traffic)
        {
            bool hadTraffic = deNDS?.TrafficData != null;
            string defaultLengthAttributeName = string.Empty;
            if (hadTraffic)
            {
                // the directions length attribute, if any, is the preferred hint
                string networkDirectionsLengthAttributeName = string.Empty;
                var generalDirectionsModel = deNDS.NetworkDirections;
                if (generalDirectionsModel != null)
                {
                    networkDirectionsLengthAttributeName = (generalDirectionsModel.LengthAttributeName) ?? string.Empty;
                }

                // pick a distance cost attribute, first restricted to units of the preferred sub-domain
                EvaluatedNetworkAttribute[] candidateAttributes = QueryCandidateAttributes(deNDS.EvaluatedNetworkAttributes, UnitsDomain.Distance, true, esriNetworkAttributeUsageType.esriNAUTCost);
                // The directions length name is the hint, so it wins when it is among the
                // candidates; otherwise the UseByDefault, ID and name rules decide.
                defaultLengthAttributeName = QueryDefaultAttributeName(candidateAttributes, networkDirectionsLengthAttributeName);
                if (string.IsNullOrWhiteSpace(defaultLengthAttributeName))
                {
                    // if no attribute was found, retry without the units restriction
                    candidateAttributes = QueryCandidateAttributes(deNDS.EvaluatedNetworkAttributes, UnitsDomain.Distance, false, esriNetworkAttributeUsageType.esriNAUTCost);
                    defaultLengthAttributeName = QueryDefaultAttributeName(candidateAttributes, networkDirectionsLengthAttributeName);
                }
            }
            // QueryDefaultAttributeName returns null when there is no candidate, so the ?? keeps
            // LengthAttributeName non-null.
            LengthAttributeName = defaultLengthAttributeName ?? string.Empty;

            UseAuxiliaryItemTypeEnumFlag = !string.IsNullOrWhiteSpace(LengthAttributeName); // length is the only rule, so this is all we need
        }

        public string LengthAttributeName { get; set; }

        public override string[] DependentAttributeNames
        {
            get
            {
                // Holds at most one name, the length attribute, and only while enabled and
                // non-blank.
                var attrs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                if (UseAuxiliaryItemTypeEnumFlag)
                {
                    if (!string.IsNullOrWhiteSpace(LengthAttributeName))
                        attrs.Add(LengthAttributeName);
                }
                return attrs.ToArray();
            }
        }

        internal override void RenamedAttribute(string fromName, string toName)
        {
            // precondition guards
            if (string.IsNullOrWhiteSpace(fromName)) { return; }

            // Only the length slot is tracked; a blank current name never matches, and
            // RemovedAttribute blanks it.
            if (!string.IsNullOrWhiteSpace(LengthAttributeName))
            {
                if (string.Equals(LengthAttributeName, fromName, StringComparison.OrdinalIgnoreCase))
                {
                    LengthAttributeName = toName;
                }
            }
        }

        internal override string Encode()
        {
            StringBuilder sb = new StringBuilder();
            // Produces a single length pair, or an empty string when no length is set.
            if (!string.IsNullOrWhiteSpace(LengthAttributeName))
            {
                sb.Append($"{KeyLength}{DataLinkEscapeParsingToken}{LengthAttributeName}{DataLinkEscapeParsingToken}");
            }
            return sb.ToString();
        }
    }
}
