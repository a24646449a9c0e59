/*
 * Turns a filtered find-paths configuration into a multi-line English description.
 * GenerateDescription checks the two placeholder names, then appends sections to one StringBuilder
 * in a fixed order: path mode and extremities, path filters grouped by kind, traversal directions,
 * length bounds, maximum path count and, when enabled, time-event rules. Local functions share
 * that builder and the placeholder arguments by closure, so each writes straight into the text
 * being built. Property predicates are passed with a placeholder name to
 * Utilities.ReplacePropertyFilterPlaceholderVariable before being quoted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using CIMFilteredFindPathsPathFilter = ArcGIS.Core.Internal.CIM.CIMFilteredFindPathsPathFilter;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Holds no state; its single static method builds the whole text on each call.
    /// </summary>
    internal class FFPConfigDescription
    {
        /// <summary>
        /// Returns newline-separated sentences. config and its OriginEntities, DestinationEntities,
        /// PathFilters and TraversalDirections are used without null checks, so each must be
        /// non-null. A time unit not handled by describe throws NotImplementedException and no text
        /// is returned.
        /// </summary>
        public static string GenerateDescription(CIMFilteredFindPathsConfiguration config, string placeholderReplacementEntity, string placeholderReplacementRelationship)
        {
            // Both placeholder names are checked before any text is built, so a null or empty one
            // throws a plain Exception even when no property predicate would use it.
            if (string.IsNullOrEmpty(placeholderReplacementEntity))
            {
                throw new Exception("Placeholder replacement entity cannot be null or empty");
            }

            if (string.IsNullOrEmpty(placeholderReplacementRelationship))
            {
                throw new Exception("Placeholder replacement relationship cannot be null or empty");
            }

            // One builder receives every section; 400 is only the starting capacity, and the
            // builder grows past it for long configurations.
            var s = new System.Text.StringBuilder()
            {
                Capacity = 400
            };

            s.Append("Find all ");

            // Only Shortest adds a word, giving "Find all shortest paths"; All and any other mode
            // leave "Find all paths".
            switch (config.PathMode)
            {
                case KGPathMode.Shortest:
                    s.Append("shortest ");
                    break;
                case KGPathMode.All:
                    break;
            }

            // Both flags start true, so AllEntitiesForEachExtremity and any unlisted usage
            // describe every entity at both ends; each other usage clears the flag of the end it
            // limits to one entity.
            bool each_entity_in_origin = true;
            bool each_entity_in_destination = true;

            switch (config.EntityUsage)
            {
                case FilteredFindPathsEntityUsage.ExactlyOneEntity:
                    each_entity_in_origin = false;
                    break;
                case FilteredFindPathsEntityUsage.ExactlyOneEntityPair:
                    each_entity_in_destination = false;
                    break;
                case FilteredFindPathsEntityUsage.OneEntityPerExtremity:
                    each_entity_in_origin = false;
                    each_entity_in_destination = false;
                    break;
                case FilteredFindPathsEntityUsage.AllEntitiesForEachExtremity:
                    break;
            }

            // An end counts as specified when it has more than one entry or any entry lacks an ID,
            // so an entry that describes "entities of type" gets a quantifier; a single entry with
            // an ID gives false and no quantifier.
            var has_origin_entity_specified = config.OriginEntities.Length > 1 || config.OriginEntities.Any(e => e.ID is null);
            var has_destination_entity_specified = config.DestinationEntities.Length > 1 || config.DestinationEntities.Any(e => e.ID is null);

            // Worked case: two origin entries, ExactlyOneEntity and Shortest mode give has_origin
            // true and each_entity_in_origin false, so "one entity among "; mode All with the same
            // input gives "every entity in ", since All overrides the usage.
            var origin_one_among = has_origin_entity_specified ? ((each_entity_in_origin || config.PathMode == KGPathMode.All) ? "every entity in " : "one entity among ") : "";
            var destination_one_among = has_destination_entity_specified ? ((each_entity_in_destination || config.PathMode == KGPathMode.All) ? "every entity in " : "one entity among ") : "";

            s.Append("paths");

            // origin entities
            if (config.OriginEntities.Length != 0)
            {
                // Doubled braces in the interpolated string emit a literal "{", opening a block
                // that describe_extremities fills with one indented line per entry and the next
                // append closes.
                s.Append($"\n  starting at {origin_one_among}{{\n");
                describe_extremities(config.OriginEntities);
                s.Append("\n  }");
            }

            // destination entities
            if (config.DestinationEntities.Length != 0)
            {
                s.Append($"\n  ending at {destination_one_among}{{\n");
                describe_extremities(config.DestinationEntities);
                s.Append("\n  }");
            }

            // The first sentence ends here whether or not any extremity block was written, e.g.
            // "Find all paths.\n" when both extremity arrays are empty.
            s.Append(".\n");

            // path filters
            var path_must_contain = config.PathFilters.Where(c => c.FilterType == KGPathFilterType.PathMustContain).Safe().ToList();
            // Filters are split by FilterType into four lists; a filter with any other type falls
            // in none of them and is not described.
            var path_may_only_contain = config.PathFilters.Where(c => c.FilterType == KGPathFilterType.PathWillOnlyContain).Safe().ToList();
            var path_must_contain_any_of = config.PathFilters.Where(c => c.FilterType == KGPathFilterType.PathMustContainAnyOf).Safe().ToList();
            var path_cannot_contain = config.PathFilters.Where(c => c.FilterType == KGPathFilterType.PathCannotContain).Safe().ToList();

            // Sections are written in the order must contain, must contain any of, may only
            // contain, cannot contain, which differs from the order the lists are declared; an
            // empty list produces no text.
            if (!path_must_contain.IsEmpty())
            {
                s.Append("Each path must contain {\n");
                describe_filters(path_must_contain);
                s.Append("\n}.\n");
            }

            if (!path_must_contain_any_of.IsEmpty())
            {
                s.Append("Each path must contain at least one entity or relationship among {\n");
                describe_filters(path_must_contain_any_of);
                s.Append("\n}.\n");
            }

            if (!path_may_only_contain.IsEmpty())
            {
                s.Append("Paths may only contain {\n");
                describe_filters(path_may_only_contain);
                s.Append("\n}.\n");
            }

            if (!path_cannot_contain.IsEmpty())
            {
                s.Append("No path may contain {\n");
                describe_filters(path_cannot_contain);
                s.Append("\n}.\n");
            }

            // traversal directions
            var explicit_traversals = config.TraversalDirections.Where(d => d.TraversalDirectionType != config.DefaultTraversalDirectionType).Safe().ToList();

            // Tracks whether any explicit direction group has been written yet, which decides both
            // each group's lead-in and the wording of the closing default clause.
            bool first = true;

            // Fixed listing order, so the output does not depend on the order of
            // TraversalDirections; an explicit entry with a direction outside these three is never
            // listed.
            var KGTraversalDirectionTypeOrder = new[] {
                KGTraversalDirectionType.Both,
                KGTraversalDirectionType.Forward,
                KGTraversalDirectionType.Backward
            };

            for (int i = 0; i < KGTraversalDirectionTypeOrder.Length; ++i)
            {
                var direction = KGTraversalDirectionTypeOrder[i];
                // Entries are filtered again for each direction and keep their original order
                // within the group; a relationship type listed twice appears twice.
                var relationships = explicit_traversals.Where(d => d.TraversalDirectionType == direction).Safe().ToList();

                if (!relationships.Any())
                {
                    continue;
                }

                // The first group starts the sentence with a capital; later groups are joined with
                // a comma and a newline.
                if (first)
                {
                    first = false;
                    s.Append("Relationships of type { ");
                }
                else
                {
                    s.Append(",\nrelationships of type { ");
                }

                // Names inside one group are joined with " or ", e.g. { 'A' or 'B' }.
                bool first_pass = true;

                foreach (var rel in relationships)
                {
                    if (first_pass)
                    {
                        first_pass = false;
                    }
                    else
                    {
                        s.Append(" or ");
                    }

                    s.Append($"'{rel.RelationshipTypeName}'");
                }

                s.Append(" } can be traversed ");
                // Worked case: default Both, A Forward and B Backward yield "Relationships of type
                // { 'A' } can be traversed only in the forward direction,\nrelationships of type {
                // 'B' } can be traversed only in the backward direction,\nother relationships can
                // be traversed in any direction (forward or backward)."
                DescribeTraversalDirection(direction, s);
            }

            // With no explicit groups the default is phrased as covering all relationships;
            // otherwise it is phrased as covering the rest.
            if (first)
            {
                s.Append("Relationships can be traversed ");
            }
            else
            {
                s.Append(",\nother relationships can be traversed ");
            }

            // An unlisted default direction appends nothing, so the sentence ends right after
            // "traversed ".
            DescribeTraversalDirection(config.DefaultTraversalDirectionType, s);

            s.Append(".\n");

            // path lengths
            if (config.MaxPathLength > 0)
            {
                // Reached only for a positive MaxPathLength, which is stated as an upper bound;
                // zero or a negative value means no upper bound, and only the minimum is stated.
                s.Append($"Paths must have a length between {config.MinPathLength} and {config.MaxPathLength}.\n");
            }
            else
            {
                s.Append($"Paths must have a length greater or equal to {config.MinPathLength}.\n");
            }

            // max nbr paths
            s.Append($"At most {config.MaxCountPaths} paths will be returned.\n");

            // time
            if (config.TimeFilter is not null && config.TimeFilter.Enabled)
            {
                // The whole time section, including flow, window, gap and error-handling rules, is
                // written only when the filter is enabled and has at least one event definition;
                // the ?. chain with == true treats a null list like an empty one.
                if (config.TimeFilter.EventsDefinitions?.EventDefinitions?.Any() == true)
                {
                    bool some_durative_events = false;

                    foreach (var ttt in config.TimeFilter.EventsDefinitions.EventDefinitions)
                    {
                        // A definition is durative only when both start and end properties are
                        // set; otherwise it is punctual and names one property, preferring
                        // StartProperty when it is set.
                        var are_durative = !string.IsNullOrEmpty(ttt.StartProperty) && !string.IsNullOrEmpty(ttt.EndProperty);

                        if (are_durative)
                        {
                            some_durative_events = true;
                        }

                        s.Append($"Entities or relationships of type '{ttt.NamedType}' are ");

                        if (are_durative)
                        {
                            s.Append($"durative time events occuring in a time range defined by the start time property '{ttt.StartProperty}' and the end time property '{ttt.EndProperty}'.\n");
                        }
                        else
                        {
                            var time_property = string.IsNullOrEmpty(ttt.StartProperty) ? ttt.EndProperty : ttt.StartProperty;

                            s.Append($"punctual time events occuring at a time defined by the property '{time_property}'.\n");
                        }
                    }

                    // The duration rule is stated only when at least one definition is durative
                    // and a constraint object exists; UseMaxDuration chooses between a range and a
                    // lower bound alone.
                    if (some_durative_events && config.TimeFilter.DurativeEventsDurationConstraint is not null)
                    {
                        if (config.TimeFilter.DurativeEventsDurationConstraint.UseMaxDuration)
                        {
                            s.Append($"Durative time events must have a duration between {config.TimeFilter.DurativeEventsDurationConstraint.MinDuration} and {config.TimeFilter.DurativeEventsDurationConstraint.MaxDuration} {describe(config.TimeFilter.DurativeEventsDurationConstraint.TimeUnit)}.\n");
                        }
                        else
                        {
                            s.Append($"Durative time events must have a duration greater or equal to {config.TimeFilter.DurativeEventsDurationConstraint.MinDuration} {describe(config.TimeFilter.DurativeEventsDurationConstraint.TimeUnit)}.\n");
                        }
                    }

                    // An unlisted time flow value adds no sentence.
                    switch (config.TimeFilter.KGPathTimeFlow)
                    {
                        case KGPathTimeFlow.Forward:
                            s.Append("Time must flow forward along paths.\n");
                            break;
                        case KGPathTimeFlow.Backward:
                            s.Append("Time must flow backward along paths.\n");
                            break;
                        case KGPathTimeFlow.Alternating:
                            s.Append("Time flow may alternate along paths.\n");
                            break;
                    }

                    // MinTime and MaxTime are optional independently, so the window yields zero,
                    // one or two sentences, each showing the Timestamp as interpolation formats
                    // it.
                    if (config.TimeFilter.TimeWindow is not null)
                    {
                        if (config.TimeFilter.TimeWindow.MinTime is not null)
                        {
                            s.Append($"Events must occur after time {config.TimeFilter.TimeWindow.MinTime.Timestamp}.\n");
                        }

                        if (config.TimeFilter.TimeWindow.MaxTime is not null)
                        {
                            s.Append($"Events must occur before time {config.TimeFilter.TimeWindow.MaxTime.Timestamp}.\n");
                        }
                    }

                    if (config.TimeFilter.ConsecutiveEventsRestrictions is not null)
                    {
                        // Each restriction flag chooses between stating a maximum with its unit
                        // and saying that overlap, or a gap, is allowed without limit.
                        if (config.TimeFilter.ConsecutiveEventsRestrictions.RestrictMaxOverlap)
                        {
                            s.Append($"The largest overlap between consecutive time events on a path is {config.TimeFilter.ConsecutiveEventsRestrictions.MaxOverlap} {describe(config.TimeFilter.ConsecutiveEventsRestrictions.MaxOverlapUnit)}.\n");
                        }
                        else
                        {
                            s.Append("Consecutive time events on a path may overlap.\n");
                        }

                        if (config.TimeFilter.ConsecutiveEventsRestrictions.RestrictMaxGap)
                        {
                            s.Append($"The largest gap between consecutive time events on a path is {config.TimeFilter.ConsecutiveEventsRestrictions.MaxGap} {describe(config.TimeFilter.ConsecutiveEventsRestrictions.MaxGapUnit)}.\n");
                        }
                        else
                        {
                            s.Append("Consecutive time events on a path may have a gap between them.\n");
                        }
                    }

                    // Each of the three error-handling sentences is opened before its switch, so
                    // an unlisted enum value leaves an opener with no ending.
                    if (config.TimeFilter.EventErrorHandling is not null)
                    {
                        s.Append("When a time event has no time value, ");

                        switch (config.TimeFilter.EventErrorHandling.KGEventMissingAllTimesBehaviour)
                        {
                            case KGEventMissingAllTimesBehaviour.Error:
                                s.Append("an error is returned.\n");
                                break;
                            case KGEventMissingAllTimesBehaviour.PathsDoNotContainEvents:
                                s.Append("the time event is excluded from paths.\n");
                                break;
                            case KGEventMissingAllTimesBehaviour.PathsContainEvents:
                                s.Append("the time event is allowed to be in paths.\n");
                                break;
                        }

                        s.Append("When a durative time event has its start or end time missing, ");

                        switch (config.TimeFilter.EventErrorHandling.KGDurativeEventMissingOneTimeBehaviour)
                        {
                            case KGDurativeEventMissingOneTimeBehaviour.Error:
                                s.Append("an error is returned.\n");
                                break;
                            case KGDurativeEventMissingOneTimeBehaviour.PathsDoNotContainEvents:
                                s.Append("the durative time event is excluded from paths.\n");
                                break;
                            case KGDurativeEventMissingOneTimeBehaviour.PathsContainEvents:
                                s.Append("the durative time event is allowed to be in paths.\n");
                                break;
                            case KGDurativeEventMissingOneTimeBehaviour.ConvertedToPunctualEvents:
                                s.Append("the durative time event is converted to a punctual event.\n");
                                break;
                        }

                        s.Append("When a durative time event has its start and end times swapped, ");

                        switch (config.TimeFilter.EventErrorHandling.KGDurativeEventSwappedTimesBehaviour)
                        {
                            case KGDurativeEventSwappedTimesBehaviour.Error:
                                s.Append("an error is returned.\n");
                                break;
                            case KGDurativeEventSwappedTimesBehaviour.PathsDoNotContainEvents:
                                s.Append("the durative time event is excluded from paths.\n");
                                break;
                            case KGDurativeEventSwappedTimesBehaviour.PathsContainEvents:
                                s.Append("the durative time event is allowed to be in paths.\n");
                                break;
                            case KGDurativeEventSwappedTimesBehaviour.ConvertedToPunctualEventsKeepMin:
                                s.Append("the durative time event is converted to a punctual event at its minimum time.\n");
                                break;
                            case KGDurativeEventSwappedTimesBehaviour.ConvertedToPunctualEventsKeepMax:
                                s.Append("the durative time event is converted to a punctual event at its maximum time.\n");
                                break;
                            case KGDurativeEventSwappedTimesBehaviour.KeepAsDurativeEvents:
                                s.Append("the durative time event times are swapped.\n");
                                break;
                        }
                    }
                }
            }

            // The local functions below are declared after the return but can be called anywhere
            // in the method, and they capture s and the placeholder arguments.
            return s.ToString();

            // fn to convert time unit to string
            object describe(esriTimeUnits timeUnit)
            {
                switch (timeUnit)
                {
                    case esriTimeUnits.esriTimeUnitsMilliseconds:
                        return "millisecond(s)";
                    case esriTimeUnits.esriTimeUnitsSeconds:
                        return "second(s)";
                    case esriTimeUnits.esriTimeUnitsMinutes:
                        return "minute(s)";
                    case esriTimeUnits.esriTimeUnitsHours:
                        return "hour(s)";
                    case esriTimeUnits.esriTimeUnitsDays:
                        return "day(s)";
                    case esriTimeUnits.esriTimeUnitsWeeks:
                        return "week(s)";
                    // Any unit not listed here throws, which ends GenerateDescription without
                    // returning text.
                    default:
                        throw new NotImplementedException();
                }
            }

            // fn to describe extremities for origins and destinations
            void describe_extremities(CIMFilteredFindPathsEntity[] extremity)
            {
                // The flag puts ",\n" between entries but not before the first; each entry line is
                // indented four spaces inside the extremity block.
                bool first_good_extremity = true;

                foreach (var e in extremity)
                {
                    if (first_good_extremity)
                    {
                        first_good_extremity = false;
                    }
                    else
                    {
                        s.Append(",\n");
                    }

                    s.Append("    ");

                    // An entry whose ID is null or converts to an empty string is described as a
                    // set of entities of its type; any other entry is described as one entity with
                    // that ID.
                    var eid = e.ID?.ToString();

                    if (string.IsNullOrEmpty(eid))
                    {
                        bool has_property_filter = !string.IsNullOrEmpty(e.PropertyFilterPredicate);

                        s.Append("entities ");

                        if (has_property_filter)
                        {
                            // With a predicate, the entity placeholder name is shown as the
                            // variable, e.g. entities 'n' of type 'Person' matching the openCypher
                            // clause "...", and the predicate passes through the utility with that
                            // same name before quoting.
                            s.Append($"'{placeholderReplacementEntity}' ");
                        }

                        s.Append("of type '");
                        s.Append(e.EntityTypeName);
                        s.Append("'");

                        if (has_property_filter)
                        {
                            s.Append(" matching the openCypher clause \"");
                            s.Append(Utilities.ReplacePropertyFilterPlaceholderVariable(placeholderReplacementEntity, e.PropertyFilterPredicate));
                            s.Append("\"");
                        }
                    }
                    else
                    {
                        // An entity given by ID is described without its property predicate, even
                        // when one is set.
                        s.Append("the entity ");
                        s.Append("of type '");
                        s.Append(e.EntityTypeName);
                        s.Append("' ");

                        s.Append("with ID '");
                        s.Append(eid);
                        s.Append('\'');
                    }
                }
            }

            // fn to describe filters
            void describe_filters(List<CIMFilteredFindPathsPathFilter> filters)
            {
                // Same separator rule as describe_extremities, but filter lines are indented two
                // spaces.
                bool first_good_filter = true;

                foreach (var f in filters)
                {
                    if (first_good_filter)
                    {
                        first_good_filter = false;
                    }
                    else
                    {
                        s.Append(",\n");
                    }

                    s.Append("  ");

                    var id = f.ID?.ToString();

                    if (string.IsNullOrEmpty(id))
                    {
                        bool has_property_filter = !string.IsNullOrEmpty(f.PropertyFilterPredicate);
                        // The placeholder follows ItemType, so relationship filters use the
                        // relationship placeholder; for an unlisted item type it stays empty and
                        // no noun is written.
                        string placeholderReplacement = "";

                        switch (f.ItemType)
                        {
                            case KGPathFilterItemType.Entity:
                                s.Append("entities ");
                                placeholderReplacement = placeholderReplacementEntity;
                                break;
                            case KGPathFilterItemType.Relationship:
                                s.Append("relationships ");
                                placeholderReplacement = placeholderReplacementRelationship;
                                break;
                        }

                        if (has_property_filter)
                        {
                            s.Append($"'{placeholderReplacement}' ");
                        }

                        s.Append("of type '");
                        s.Append(f.ItemTypeName);
                        s.Append('\'');

                        if (has_property_filter)
                        {
                            s.Append(" matching the openCypher clause \"");
                            s.Append(Utilities.ReplacePropertyFilterPlaceholderVariable(placeholderReplacement, f.PropertyFilterPredicate));
                            s.Append('"');
                        }
                    }
                    else
                    {
                        // A filter given by ID is described without its property predicate, even
                        // when one is set.
                        switch (f.ItemType)
                        {
                            case KGPathFilterItemType.Entity:
                                s.Append("the entity ");
                                break;
                            case KGPathFilterItemType.Relationship:
                                s.Append("the relationships ");
                                break;
                        }

                        s.Append("of type '");
                        s.Append(f.ItemTypeName);
                        s.Append("' ");

                        s.Append("with ID '");
                        s.Append(id);
                        s.Append('\'');
                    }
                }
            }

            // fn for format traversal description
            void DescribeTraversalDirection(KGTraversalDirectionType traversal, System.Text.StringBuilder s)
            {
                // Writes to its own builder parameter, which shadows the outer s; every caller
                // passes that same builder. An unlisted direction writes nothing.
                switch (traversal)
                {
                    case KGTraversalDirectionType.Both:
                        s.Append("in any direction (forward or backward)");
                        break;
                    case KGTraversalDirectionType.Forward:
                        s.Append("only in the forward direction");
                        break;
                    case KGTraversalDirectionType.Backward:
                        s.Append("only in the backward direction");
                        break;
                }
            }
        }
    }
}
