/*
 * Reads telecom unit values from utility network tables and builds Circuit objects from parallel
 * arrays and delimited strings. Unit values come either from a single-row lookup by global ID or
 * from batched IN queries, and both paths end in the row overload. That overload reads the two
 * field names the network definition supplies and defaults each unit to -1. ConstructCircuitList
 * walks the circuit arrays by index, attaching sections, start and stop locations or subcircuits
 * to each circuit. The two parsers split entries on ';' and fields on '|', reading fields at the
 * fixed index constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.UtilityNetwork;
using Newtonsoft.Json;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
    /// <summary>
    /// Utility Class for Telecom
    /// </summary>
    internal static class TelecomUtil
    {
        #region Constants
        // >>Contributor Indexes
        private const int SectionIDIndex = 0;
        /// <summary>
        /// Contributor section strings carry 11 fields: ID, type and role, then source ID, global
        /// ID, first unit and last unit for the start, then the same four for the stop.
        /// </summary>
        private const int SectionTypeIndex = 1;
        private const int SectionRoleIndex = 2;
        private const int SectionStartSourceIDIndex = 3;
        private const int SectionStartGlobalIDIndex = 4;
        private const int SectionStartFirstUnitIndex = 5;
        private const int SectionStartLastUnitIndex = 6;
        private const int SectionStopSourceIDIndex = 7;
        private const int SectionStopGlobalIDIndex = 8;
        private const int SectionStopFirstUnitIndex = 9;
        private const int SectionStopLastUnitIndex = 10;

        // >> Subcircuit Indexes
        private const int SectionSubcircuitNameIndex = 3;
        /// <summary>
        /// Subcircuit section strings carry 6 fields, sharing the first three with contributor
        /// sections, so these indexes reuse positions 3 to 5 for name, subcircuit ID and provider
        /// ID.
        /// </summary>
        private const int SectionSubcircuitIDIndex = 4;
        private const int SectionSubcircuitProviderIDIndex = 5;

        // >> Subcircuit Indexes (without section)                    
        private const int SubcircuitNameIndex = 0;
        /// <summary>
        /// Entries of the separate subcircuit list carry 3 fields: name, subcircuit ID and a second
        /// ID.
        /// </summary>
        private const int SubcircuitIDIndex = 1;
        private const int SubcircuitConsumerIDIndex = 2;
        #endregion Constants

        #region Internal Methods
        /// <summary>
        /// Looks up one feature of the source table by global ID and reads its units; when no row
        /// matches, the result is the parameterless default with both units at -1.
        /// </summary>
        internal static TelecomUnitValues GetTelecomUnitValues(ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork utilityNetwork, NetworkSource networkSource, Guid globalID)
        {
            using Table dataTable = utilityNetwork.GetTable(networkSource);

            // The "B" format wraps the GUID in braces, and ToUpper makes its hex digits upper
            // case, giving a literal such as '{0A1B...}'.
            QueryFilter queryFilter = new()
            {
                WhereClause = $"GLOBALID = '{globalID.ToString("B").ToUpper()}'"
            };

            using RowCursor rowCursor = dataTable.Search(queryFilter, true);

            // Only the first matching row is read; any later matches are ignored.
            if (rowCursor.MoveNext())
            {
                using Row current = rowCursor.Current;
                return GetTelecomUnitValues(utilityNetwork.Definition, current);
            }

            return new TelecomUnitValues();
        }

        internal static TelecomUnitValues GetTelecomUnitValues(UtilityNetworkDefinition utilityNetworkDefinition, Row row)
        {
            // No object ID or global ID is known here, so -1 and an empty string are stored.
            return GetTelecomUnitValues(utilityNetworkDefinition, row, -1, string.Empty);
        }

        /// <summary>
        /// A unit stays -1 when its field is not in the row (negative index) or holds null.
        /// Convert.ToInt16 throws OverflowException for values outside the short range, such as
        /// 40000.
        /// </summary>
        internal static TelecomUnitValues GetTelecomUnitValues(UtilityNetworkDefinition utilityNetworkDefinition, Row row, long objectID, string globalID)
        {
            var (fromUnitFieldName, toUnitFieldName) = utilityNetworkDefinition.GetTelecomFieldNames();

            int fromUnitFieldIndex = row.FindFieldInternal(fromUnitFieldName);
            int toUnitFieldIndex = row.FindFieldInternal(toUnitFieldName);

            short fromUnit = -1;
            short toUnit = -1;

            if (fromUnitFieldIndex >= 0)
            {
                var fromUnitObj = row[fromUnitFieldIndex];

                if (fromUnitObj != null)
                {
                    fromUnit = Convert.ToInt16(fromUnitObj);
                }
            }

            if (toUnitFieldIndex >= 0)
            {
                var toUnitObj = row[toUnitFieldIndex];

                if (toUnitObj != null)
                {
                    toUnit = Convert.ToInt16(toUnitObj);
                }
            }

            return new TelecomUnitValues(fromUnit, toUnit, objectID, globalID);
        }

        /// <summary>
        /// Fetches units for many features of one source with IN queries and returns one entry per
        /// row found. IDs with no matching row produce no entry, and entries follow cursor order
        /// rather than the order of globalIDs.
        /// </summary>
        internal static List<TelecomUnitValues> GetListOfTelecomUnitValues(ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork utilityNetwork, NetworkSource networkSource, IEnumerable<string> globalIDs)
        {
            List<TelecomUnitValues> telecomUnitValueList = new();

            using Table dataTable = utilityNetwork.GetTable(networkSource);

            // Each string that GetList returns is used as one IN list, so one query runs per
            // string.
            MultipleInClauseHelper multipleInClauseHelper = new();

            foreach (var globalID in globalIDs)
            {
                // Doubling single quotes keeps each ID a valid SQL string literal: a'b becomes
                // 'a''b'. A null ID becomes the empty literal ''.
                multipleInClauseHelper.Add($"'{globalID?.Replace("'", "''")}'");
            }

            var whereInList = multipleInClauseHelper.GetList();

            var (fromUnitFieldName, toUnitFieldName) = utilityNetwork.Definition.GetTelecomFieldNames();

            // SubFields limits the query to the object ID, GLOBALID and the two unit fields, which
            // covers every value read below.
            string subFieldClause = $"{dataTable.Definition.GetObjectIDField()},GLOBALID,{fromUnitFieldName},{toUnitFieldName}";

            foreach (var whereInString in whereInList)
            {
                QueryFilter queryFilter = new()
                {
                    SubFields = subFieldClause,
                    WhereClause = $"GLOBALID IN ({whereInString})"
                };

                using RowCursor rowCursor = dataTable.Search(queryFilter, true);

                while (rowCursor.MoveNext())
                {
                    using Row current = rowCursor.Current;
                    // Guid.ToString("B") gives braces and lower-case hex, unlike the upper-cased
                    // literal built for the single-row query.
                    telecomUnitValueList.Add(GetTelecomUnitValues(utilityNetwork.Definition, current, current.GetObjectID(), current.GetGlobalID().ToString("B")));
                }
            }

            return telecomUnitValueList;
        }

        /// <summary>
        /// Operations that modify circuits call this first; it throws InvalidOperationException
        /// when the geodatabase has no edit operation in progress.
        /// </summary>
        internal static void ThrowIfEditingIsNotInProgress(ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork utilityNetwork)
        {
            bool editOperationInProgress = GeodatabaseUtil.IsEditOperationInProgress(utilityNetwork.Geodatabase);
            if (!editOperationInProgress)
                throw new InvalidOperationException("An edit session must be started before performing this operation.");
        }

        /// <summary>
        /// Builds circuits from parallel arrays where index i describes circuit i. Only five arrays
        /// are length-checked, so callers must give every other array at least as many entries as
        /// circuitGlobalIDs. A circuit whose global ID fails to parse is skipped, so the result can
        /// be shorter than the input.
        /// </summary>
        internal static List<Circuit> ConstructCircuitList(
            ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork utilityNetwork,
            TelecomDomainNetwork telecomDomainNetwork,
            string[] circuitGlobalIDs,
            string[] circuitNames,
            int[] circuitTypes,
            bool[] circuitIsDeletedArray,
            int[] circuitStatuses,
            double[] lastExportedTimes,
            double[] lastVerifiedTimes,
            bool[] circuitIsSectionedArray,
            short[] startSourceIDs,
            string[] startGlobalIDs,
            short[] startFirstUnits,
            short[] startLastUnits,
            short[] stopSourceIDs,
            string[] stopGlobalIDs,
            short[] stopFirstUnits,
            short[] stopLastUnits,
            string[] circuitSectionProperties,
            string[] sectionOrderJSONStrings,
            string[] circuitSubcircuitProperties)
        {
            // A null global ID array counts as zero circuits and returns an empty list.
            int numCircuits = (circuitGlobalIDs != null) ? circuitGlobalIDs.Length : 0;

            if (numCircuits == 0)
                return new List<Circuit>(0);

            // should never happen
            if (numCircuits != circuitNames.Length ||
                numCircuits != circuitTypes.Length ||
                numCircuits != circuitIsDeletedArray.Length ||
                numCircuits != circuitStatuses.Length ||
                numCircuits != circuitIsSectionedArray.Length)
                return new List<Circuit>(0);

            List<Circuit> circuitList = new();

            for (int i = 0; i < numCircuits; i++)
            {
                // An unparseable global ID drops that circuit without an error.
                if (Guid.TryParse(circuitGlobalIDs[i], out Guid circuitGlobalID))
                {
                    bool isDeleted = circuitIsDeletedArray[i];

                    CircuitState state;

                    int statusInt = circuitStatuses[i];

                    // Status 2 maps to InvalidWithErrors whatever the deleted flag, 1 to Valid and
                    // 0 to Complete, each with a MarkedForDeletion variant when deleted. Any other
                    // value throws.
                    if (statusInt == 2)
                    {
                        state = CircuitState.InvalidWithErrors;
                    }
                    else if (statusInt == 1)
                    {
                        state = isDeleted ? CircuitState.ValidMarkedForDeletion : CircuitState.Valid;
                    }
                    else if (statusInt == 0)
                    {
                        state = isDeleted ? CircuitState.CompleteMarkedForDeletion : CircuitState.Complete;
                    }
                    else
                    {
                        throw new GeodatabaseUtilityNetworkException("There was an error processing the state of the circuit.");
                    }

                    // Times arrive as OLE Automation date numbers; 0 means never and becomes
                    // DateTime.MinValue.
                    var lastExported = lastExportedTimes[i] != 0 ? DateTime.FromOADate(lastExportedTimes[i]) : DateTime.MinValue;
                    var lastVerified = lastVerifiedTimes[i] != 0 ? DateTime.FromOADate(lastVerifiedTimes[i]) : DateTime.MinValue;
                    bool isSectioned = circuitIsSectionedArray[i];

                    Circuit circuit = new(telecomDomainNetwork, state, lastExported, lastVerified)
                    {
                        GlobalID = circuitGlobalID,
                        Name = circuitNames[i],
                        Type = (CircuitType)circuitTypes[i],
                        IsSectioned = isSectioned
                    };

                    // A sectioned circuit gets sections and no start or stop location. An
                    // unsectioned one gets both locations only when both global IDs parse, and
                    // otherwise keeps neither.
                    if (isSectioned)
                    {
                        if (!string.IsNullOrEmpty(circuitSectionProperties[i]))
                        {
                            circuit.CircuitSections = ConstructCircuitSectionsDictionary(utilityNetwork, telecomDomainNetwork, circuitSectionProperties[i], circuitGlobalID, sectionOrderJSONStrings[i]).AsReadOnly();
                        }
                    }
                    else if (Guid.TryParse(startGlobalIDs[i], out Guid startGlobalID) && Guid.TryParse(stopGlobalIDs[i], out Guid stopGlobalID))
                    {
                        // The short source IDs are widened to int for the definition lookup.
                        var startSource = utilityNetwork.Definition.GetNetworkSourceInternal((int)startSourceIDs[i]);
                        var stopSource = utilityNetwork.Definition.GetNetworkSourceInternal((int)stopSourceIDs[i]);

                        circuit.StartLocation = new CircuitLocation(startSource, startGlobalID, startFirstUnits[i], startLastUnits[i]);
                        circuit.StopLocation = new CircuitLocation(stopSource, stopGlobalID, stopFirstUnits[i], stopLastUnits[i]);
                    }

                    // Subcircuits are attached whether or not the circuit is sectioned.
                    if (!string.IsNullOrEmpty(circuitSubcircuitProperties[i]))
                    {
                        circuit.Subcircuits = ConstructSubcircuitsList(telecomDomainNetwork, circuitSubcircuitProperties[i], circuitGlobalID).AsReadOnly();
                    }

                    circuitList.Add(circuit);
                }
            }

            return circuitList;
        }

        /// <summary>
        /// Parses ';'-separated section strings into CircuitSection objects, then maps each section
        /// to the sections connected to it. The connections come from a JSON object keyed by
        /// section ID, such as {"1":[2],"2":[]}, which maps section 1 to a list holding section 2
        /// and section 2 to an empty list.
        /// </summary>
        private static Dictionary<CircuitSection, List<CircuitSection>> ConstructCircuitSectionsDictionary(ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork utilityNetwork, TelecomDomainNetwork telecomDomainNetwork, string semicolonDelimitedSectionProperties, Guid circuitID, string serializedSectionOrder)
        {
            var sectionStrings = semicolonDelimitedSectionProperties.Split(';');

            var circuitSectionList = new List<CircuitSection>(sectionStrings.Length);

            for (int j = 0; j < sectionStrings.Length; j++)
            {
                var sectionString = sectionStrings[j];
                var sectionStringProperties = sectionString.Split('|');

                // If any of the first three fields fails to parse, the section is dropped without
                // an error; an empty entry from a trailing ';' is dropped this way.
                if (int.TryParse(sectionStringProperties[SectionIDIndex], out int sectionID) &&
                    int.TryParse(sectionStringProperties[SectionTypeIndex], out int typeInt) &&
                    int.TryParse(sectionStringProperties[SectionRoleIndex], out int roleInt))
                {
                    CircuitSection circuitSection = new(sectionID, (CircuitSectionRole)roleInt)
                    {
                        Type = (CircuitSectionType)typeInt
                    };

                    // ContributorSection
                    if (sectionStringProperties.Length == 11)
                    {
                        if (short.TryParse(sectionStringProperties[SectionStartSourceIDIndex], out short startSourceID) &&
                            Guid.TryParse(sectionStringProperties[SectionStartGlobalIDIndex], out Guid startGlobalID) &&
                            short.TryParse(sectionStringProperties[SectionStartFirstUnitIndex], out short startFirstUnit) &&
                            short.TryParse(sectionStringProperties[SectionStartLastUnitIndex], out short startLastUnit) &&
                            short.TryParse(sectionStringProperties[SectionStopSourceIDIndex], out short stopSourceID) &&
                            Guid.TryParse(sectionStringProperties[SectionStopGlobalIDIndex], out Guid stopGlobalID) &&
                            short.TryParse(sectionStringProperties[SectionStopFirstUnitIndex], out short stopFirstUnit) &&
                            short.TryParse(sectionStringProperties[SectionStopLastUnitIndex], out short stopLastUnit))
                        {
                            var startSource = utilityNetwork.Definition.GetNetworkSourceInternal((int)startSourceID);
                            var stopSource = utilityNetwork.Definition.GetNetworkSourceInternal((int)stopSourceID);

                            circuitSection.StartLocation = new CircuitLocation(startSource, startGlobalID, startFirstUnit, startLastUnit);
                            circuitSection.StopLocation = new CircuitLocation(stopSource, stopGlobalID, stopFirstUnit, stopLastUnit);
                        }
                        else
                        {
                            // A contributor section with any unparseable field is dropped rather
                            // than added without locations.
                            continue;
                        }
                    }
                    // SubcircuitSection
                    else if (sectionStringProperties.Length == 6)
                    {
                        // Both IDs must parse or the section is dropped; the subcircuit is
                        // reserved when its provider is this circuit itself.
                        if (Guid.TryParse(sectionStringProperties[SectionSubcircuitIDIndex], out Guid subcircuitID) &&
                            Guid.TryParse(sectionStringProperties[SectionSubcircuitProviderIDIndex], out Guid providerID))
                        {
                            circuitSection.Subcircuit = new Subcircuit(telecomDomainNetwork, circuitID)
                            {
                                Name = sectionStringProperties[SectionSubcircuitNameIndex],
                                GlobalID = subcircuitID,
                                ProviderID = providerID,
                                IsReserved = circuitID == providerID
                            };
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // A field count other than 11 or 6 throws, unlike parse failures, which
                        // only drop the section.
                        throw new GeodatabaseUtilityNetworkException("There was an error processing the circuit sections.");
                    }
                    circuitSectionList.Add(circuitSection);
                }
            }

            Dictionary<CircuitSection, List<CircuitSection>> circuitSectionDictionary = new();

            if (!string.IsNullOrEmpty(serializedSectionOrder))
            {
                // Newtonsoft.Json converts the JSON object's string keys to int.
                Dictionary<int, List<int>> sectionOrderDictionary = JsonConvert.DeserializeObject<Dictionary<int, List<int>>>(serializedSectionOrder);

                // The key count must equal the number of sections that parsed. If one of three
                // sections was dropped, an order listing three keys throws here.
                if (sectionOrderDictionary == null || sectionOrderDictionary.Keys.Count != circuitSectionList.Count)
                {
                    throw new Exception("Invalid section order");
                }

                foreach (var kvp in sectionOrderDictionary)
                {
                    // First throws InvalidOperationException when no parsed section has the ID
                    // named by a key or by a connected ID.
                    CircuitSection sectionKey = circuitSectionList.First(section => section.SectionID == kvp.Key);
                    List<CircuitSection> connectedSectionsList = new(kvp.Value.Count);

                    foreach (var connectedCircuitSectionID in kvp.Value)
                    {
                        CircuitSection matchingConnectedCircuitSection = circuitSectionList.First(section => section.SectionID == connectedCircuitSectionID);

                        connectedSectionsList.Add(matchingConnectedCircuitSection);
                    }

                    circuitSectionDictionary.Add(sectionKey, connectedSectionsList);
                }
            }
            else
            {
                // With no order given, every section maps to an empty connection list.
                foreach (CircuitSection circuitSection in circuitSectionList)
                {
                    circuitSectionDictionary.Add(circuitSection, new List<CircuitSection>());
                }
            }

            return circuitSectionDictionary;
        }

        /// <summary>
        /// Parses ';'-separated subcircuit entries of exactly 3 fields; entries with another field
        /// count or an unparseable ID are dropped without an error.
        /// </summary>
        private static List<Subcircuit> ConstructSubcircuitsList(TelecomDomainNetwork telecomDomainNetwork, string semicolonDelimitedSubcircuitProperties, Guid circuitID)
        {
            var subcircuitStrings = semicolonDelimitedSubcircuitProperties.Split(';');

            var subcircuitList = new List<Subcircuit>(subcircuitStrings.Length);

            for (int j = 0; j < subcircuitStrings.Length; j++)
            {
                var subcircuitString = subcircuitStrings[j];
                var subcircuitStringProperties = subcircuitString.Split("|");

                if (subcircuitStringProperties.Length == 3 &&
                    Guid.TryParse(subcircuitStringProperties[SubcircuitIDIndex], out Guid subcircuitID) &&
                    Guid.TryParse(subcircuitStringProperties[SubcircuitConsumerIDIndex], out Guid providerID))
                {
                    // The third field goes to the constructor, ProviderID is set to the owning
                    // circuit's ID, and IsReserved is true when the third field equals the owning
                    // circuit's ID.
                    Subcircuit subcircuit = new(telecomDomainNetwork, providerID)
                    {
                        Name = subcircuitStringProperties[SubcircuitNameIndex],
                        GlobalID = subcircuitID,
                        ProviderID = circuitID,
                        IsReserved = circuitID == providerID
                    };
                    subcircuitList.Add(subcircuit);
                }
            }

            return subcircuitList;
        }
        #endregion
    }
}
