/*
 * Builds sample filtered find paths configurations for a knowledge graph with Person and Company
 * entity types, a works_at relationship and Called events, in two forms. UnitFunctions returns a
 * list of 55 lambdas, and each one sets one option or one small group of options on the
 * configuration it is handed and returns that same object. GenerateUnitaryConfigs runs every
 * lambda on its own new configuration whose four collection properties start as empty arrays, so
 * each result differs from that baseline only in what its lambda set. GenerateFullConfigs fills a
 * single configuration with many of these options at once and returns it in a one-item list.
 * Property filters are first built as PropertyFilterInfoModel objects over a two-entry name/age
 * property list, then stored on entities and path filters as the values returned by
 * KnowledgeGraphModule's serializers.
 */
using ArcGIS.Core.CIM;
using CIMFilteredFindPathsPathFilter = ArcGIS.Core.Internal.CIM.CIMFilteredFindPathsPathFilter;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The class holds no fields, and both public methods build every configuration anew on each
  /// call, so repeated calls never share or alter earlier results.
  /// </summary>
  [ExcludeFromCodeCoverage]
  internal class GenerateFFPConfigs
  {
    /// <summary>
    /// Produces one mutator per tested option, each taking a configuration, changing only the
    /// properties for its case and returning the same instance. The lambdas do not reset anything,
    /// so they rely on the caller to pass a fresh baseline each time.
    /// </summary>
    private static List<Func<CIMFilteredFindPathsConfiguration, CIMFilteredFindPathsConfiguration>> UnitFunctions()
    {
      // Two property descriptors, name as a string and age as an integer, created once per call
      // and captured by every lambda that builds a PropertyFilterInfoModel; each model's DataType
      // below matches the type of the entry its PropertyName refers to.
      var availableProperties = new List<Tuple<string, esriFieldType>>
      {
        new Tuple<string, esriFieldType>("name", esriFieldType.esriFieldTypeString),
        new Tuple<string, esriFieldType>("age", esriFieldType.esriFieldTypeInteger)
      };

      // List order is the output order of GenerateUnitaryConfigs: origin cases first, then
      // destination cases, path modes and lengths, entity usages, path filters, traversal
      // directions and finally the time filter cases.
      return new List<Func<CIMFilteredFindPathsConfiguration, CIMFilteredFindPathsConfiguration>>
      {
        c =>
        {
          // Origin given by type only: a single entity with EntityTypeName Person and no ID or
          // property predicate.
          c.OriginEntities = new CIMFilteredFindPathsEntity[] { new() { EntityTypeName = "Person" } };
          // Returning the received instance is what every lambda here does, and
          // GenerateUnitaryConfigs stores whatever comes back.
          return c;
        },
        c =>
        {
          // Age filter for origins: the LessOrEqual compare against Value 30 accepts an age of 30
          // and rejects 31.
          var p = new PropertyFilterInfoModel(availableProperties)
          {
            PropertyName = "age",
            Condition = PropertyFilterConditionType.And,
            DataType = esriFieldType.esriFieldTypeInteger,
            Filter = PropertyFilterCompareType.LessOrEqual,
            Value = 30,
            IsConditionEditable = true
          };
          c.OriginEntities = new CIMFilteredFindPathsEntity[]
          {
            new()
            {
              // The model is serialized at once with SerializePropertyFilter(p, true); the entity
              // keeps only the returned predicate, not the model object.
              EntityTypeName = "Person",
              PropertyFilterPredicate = KnowledgeGraphModule.SerializePropertyFilter(p, true)
            }
          };
          return c;
        },
        c =>
        {
          // Origin given by a single ID together with its type name, with no property predicate.
          c.OriginEntities = new CIMFilteredFindPathsEntity[]
          {
            new()
            {
              EntityTypeName = "Person",
              ID = "{FB7A466E-0709-41A4-A53F-DE67ADE777A0}"
            }
          };
          return c;
        },
        c =>
        {
          // Two origins of the same type with different IDs, the only unitary case with more than
          // one origin.
          c.OriginEntities = new CIMFilteredFindPathsEntity[]
          {
            new()
            {
              EntityTypeName = "Person",
              ID = "{2896393F-154E-4FA5-A23D-618168F27D16}"
            },
            new()
            {
              EntityTypeName = "Person",
              ID = "{EC2A2D91-B09C-4CF6-93A3-51D6527CF51E}"
            }
          };
          return c;
        },
        c =>
        {
          // Destination counterpart of the first case: Company by type only, while OriginEntities
          // stays the empty array from the baseline.
          c.DestinationEntities = new CIMFilteredFindPathsEntity[] { new() { EntityTypeName = "Company" } };
          return c;
        },
        c =>
        {
          // Equal compare on the string property name, with DataType string to match the name
          // entry in availableProperties.
          var p = new PropertyFilterInfoModel(availableProperties)
          {
            PropertyName = "name",
            Condition = PropertyFilterConditionType.And,
            DataType = esriFieldType.esriFieldTypeString,
            Filter = PropertyFilterCompareType.Equal,
            Value = "Boeing",
            IsConditionEditable = true
          };
          c.DestinationEntities = new CIMFilteredFindPathsEntity[]
          {
            new()
            {
              // Serialized the same way as the origin age filter, with the same true argument.
              EntityTypeName = "Company",
              PropertyFilterPredicate = KnowledgeGraphModule.SerializePropertyFilter(p, true)
            }
          };
          return c;
        },
        c =>
        {
          // Destination given by a single Company ID without a predicate.
          c.DestinationEntities = new CIMFilteredFindPathsEntity[]
          {
            new()
            {
              EntityTypeName = "Company",
              ID = "{5008792F-3C67-4FCA-B1E9-756D6E389FDD}"
            }
          };
          return c;
        },
        c =>
        {
          // Two Company destinations: the first ID is the one from the previous case, with a
          // second ID added.
          c.DestinationEntities = new CIMFilteredFindPathsEntity[]
          {
            new()
            {
              EntityTypeName = "Company",
              ID = "{5008792F-3C67-4FCA-B1E9-756D6E389FDD}"
            },
            new()
            {
              EntityTypeName = "Company",
              ID = "{2BFDC0B5-CD1A-4CD6-8379-1D469C14F171}"
            }
          };
          return c;
        },
        c =>
        {
          // Path mode alone; MinPathLength and MaxPathLength keep whatever defaults the
          // configuration type gives them.
          c.PathMode = KGPathMode.Shortest;
          return c;
        },
        c =>
        {
          // The other path mode, again with no length bounds set.
          c.PathMode = KGPathMode.All;
          return c;
        },
        c =>
        {
          // The next four cases pair each length bound with both path modes: Shortest and All with
          // a minimum of 3, then Shortest and All with a maximum of 9.
          c.PathMode = KGPathMode.Shortest;
          c.MinPathLength = 3;
          return c;
        },
        c =>
        {
          c.PathMode = KGPathMode.All;
          c.MinPathLength = 3;
          return c;
        },
        c =>
        {
          // Only the upper bound is set here; MinPathLength stays at its default.
          c.PathMode = KGPathMode.Shortest;
          c.MaxPathLength = 9;
          return c;
        },
        c =>
        {
          c.PathMode = KGPathMode.All;
          c.MaxPathLength = 9;
          return c;
        },
        c =>
        {
          // The four entity usage cases all set the same Person origin, Company destination and
          // All mode, so they differ only in EntityUsage and each usage has both an origin list
          // and a destination list to work with.
          c.OriginEntities = new CIMFilteredFindPathsEntity[] { new() { EntityTypeName = "Person" } };
          c.DestinationEntities = new CIMFilteredFindPathsEntity[] { new() { EntityTypeName = "Company" } };
          c.PathMode = KGPathMode.All;
          // Each origin paired with each destination.
          c.EntityUsage = FilteredFindPathsEntityUsage.EachOriginEachDestination;
          return c;
        },
        c =>
        {
          c.OriginEntities = new CIMFilteredFindPathsEntity[] { new() { EntityTypeName = "Person" } };
          c.DestinationEntities = new CIMFilteredFindPathsEntity[] { new() { EntityTypeName = "Company" } };
          c.PathMode = KGPathMode.All;
          // Any origin with each destination.
          c.EntityUsage = FilteredFindPathsEntityUsage.AnyOriginEachDestination;
          return c;
        },
        c =>
        {
          c.OriginEntities = new CIMFilteredFindPathsEntity[] { new() { EntityTypeName = "Person" } };
          c.DestinationEntities = new CIMFilteredFindPathsEntity[] { new() { EntityTypeName = "Company" } };
          c.PathMode = KGPathMode.All;
          // Any origin with any destination.
          c.EntityUsage = FilteredFindPathsEntityUsage.AnyOriginAnyDestination;
          return c;
        },
        c =>
        {
          c.OriginEntities = new CIMFilteredFindPathsEntity[] { new() { EntityTypeName = "Person" } };
          c.DestinationEntities = new CIMFilteredFindPathsEntity[] { new() { EntityTypeName = "Company" } };
          c.PathMode = KGPathMode.All;
          // Each origin with any destination, completing the four combinations.
          c.EntityUsage = FilteredFindPathsEntityUsage.EachOriginAnyDestination;
          return c;
        },
        c =>
        {
          // Path filter given by type only, as an optional waypoint with no ID or predicate.
          c.PathFilters = new CIMFilteredFindPathsPathFilter[]
          {
            new()
            {
              FilterType = KGPathFilterType.OptionalWaypoint,
              ItemTypeName = "Person"
            }
          };
          return c;
        },
        c =>
        {
          // Equal compare on age with Value 25: an age of 25 matches, 24 and 26 do not.
          var p = new PropertyFilterInfoModel(availableProperties)
          {
            PropertyName = "age",
            Condition = PropertyFilterConditionType.And,
            DataType = esriFieldType.esriFieldTypeInteger,
            Filter = PropertyFilterCompareType.Equal,
            Value = 25,
            IsConditionEditable = true
          };
          c.PathFilters = new CIMFilteredFindPathsPathFilter[]
          {
            new()
            {
              // Same optional waypoint type as the previous case, now narrowed by the serialized
              // age predicate.
              FilterType = KGPathFilterType.OptionalWaypoint,
              ItemTypeName = "Person",
              PropertyFilterPredicate = KnowledgeGraphModule.SerializePropertyFilter(p, true)
            }
          };
          return c;
        },
        c =>
        {
          c.PathFilters = new CIMFilteredFindPathsPathFilter[]
          {
            new()
            {
              // IncludeOnly filter naming one Person by ID.
              FilterType = KGPathFilterType.IncludeOnly,
              ItemTypeName = "Person",
              ID = "{2BFDC0B5-CD1A-4CD6-8379-1D469C14F171}"
            }
          };
          return c;
        },
        c =>
        {
          c.PathFilters = new CIMFilteredFindPathsPathFilter[]
          {
            new()
            {
              // Two Exclude filters in one PathFilters array, each naming a different Person ID.
              FilterType = KGPathFilterType.Exclude,
              ItemTypeName = "Person",
              ID = "{2BFDC0B5-CD1A-4CD6-8379-1D469C14F171}"
            },
            new()
            {
              FilterType = KGPathFilterType.Exclude,
              ItemTypeName = "Person",
              ID = "{EC2A2D91-B09C-4CF6-93A3-51D6527CF51E}"
            }
          };
          return c;
        },
        c =>
        {
          // Exclude given by type only, with no ID or predicate.
          c.PathFilters = new CIMFilteredFindPathsPathFilter[]
          {
            new()
            {
              FilterType = KGPathFilterType.Exclude,
              ItemTypeName = "Person"
            }
          };
          return c;
        },
        c =>
        {
          // Lower end of an age range built from two models that both carry Condition And.
          var p1 = new PropertyFilterInfoModel(availableProperties)
          {
            PropertyName = "age",
            Condition = PropertyFilterConditionType.And,
            DataType = esriFieldType.esriFieldTypeInteger,
            Filter = PropertyFilterCompareType.GreaterOrEqual,
            Value = 20,
            IsConditionEditable = true
          };
          // Upper end of the same range; like p1 it is not serialized on its own.
          var p2 = new PropertyFilterInfoModel(availableProperties)
          {
            PropertyName = "age",
            Condition = PropertyFilterConditionType.And,
            DataType = esriFieldType.esriFieldTypeInteger,
            Filter = PropertyFilterCompareType.LessOrEqual,
            Value = 40,
            IsConditionEditable = true
          };
          c.PathFilters = new CIMFilteredFindPathsPathFilter[]
          {
            new()
            {
              // Both models go to SerializePropertyFilters as one list, giving a single predicate
              // on a single Exclude filter. With GreaterOrEqual 20 and LessOrEqual 40, an age of
              // 30 meets both compares, while 45 fails the second and 15 fails the first.
              FilterType = KGPathFilterType.Exclude,
              ItemTypeName = "Person",
              PropertyFilterPredicate = KnowledgeGraphModule.SerializePropertyFilters(new List<PropertyFilterInfoModel>
              {
                p1,
                p2
              })
            }
          };
          return c;
        },
        c =>
        {
          // Optional waypoint given by a single Person ID instead of a predicate.
          c.PathFilters = new CIMFilteredFindPathsPathFilter[]
          {
            new()
            {
              FilterType = KGPathFilterType.OptionalWaypoint,
              ItemTypeName = "Person",
              ID = "{2BFDC0B5-CD1A-4CD6-8379-1D469C14F171}"
            }
          };
          return c;
        },
        c =>
        {
          // p2 is the only model in this lambda; it repeats the name Equal compare used in the
          // destination filter case.
          var p2 = new PropertyFilterInfoModel(availableProperties)
          {
            PropertyName = "name",
            Condition = PropertyFilterConditionType.And,
            DataType = esriFieldType.esriFieldTypeString,
            Filter = PropertyFilterCompareType.Equal,
            Value = "Boeing",
            IsConditionEditable = true
          };
          c.PathFilters = new CIMFilteredFindPathsPathFilter[]
          {
            new()
            {
              // Two MandatoryWaypoint filters of different types in one array: any Person, and a
              // Company narrowed by the predicate from p2.
              FilterType = KGPathFilterType.MandatoryWaypoint,
              ItemTypeName = "Person"
            },
            new()
            {
              FilterType = KGPathFilterType.MandatoryWaypoint,
              ItemTypeName = "Company",
              PropertyFilterPredicate = KnowledgeGraphModule.SerializePropertyFilter(p2, true)
            }
          };
          return c;
        },
        c =>
        {
          // Default direction alone, with TraversalDirections left as the baseline empty array, so
          // no per-relationship entry is present.
          c.DefaultTraversalDirectionType = KGTraversalDirectionType.Backward;
          return c;
        },
        c =>
        {
          // Forward default, again with no per-relationship entries.
          c.DefaultTraversalDirectionType = KGTraversalDirectionType.Forward;
          return c;
        },
        c =>
        {
          // Any default, the last of the three default-only cases.
          c.DefaultTraversalDirectionType = KGTraversalDirectionType.Any;
          return c;
        },
        c =>
        {
          // The next three cases each give works_at an explicit direction and set a default that
          // differs from it: Backward against Forward, Any against Forward, then Forward against
          // Backward.
          c.TraversalDirections = new CIMKGTraversalDirection[]
          {
            new()
            {
              RelationshipTypeName = "works_at",
              TraversalDirectionType = KGTraversalDirectionType.Backward
            }
          };
          c.DefaultTraversalDirectionType = KGTraversalDirectionType.Forward;
          return c;
        },
        c =>
        {
          // Per-relationship Any paired with a Forward default.
          c.TraversalDirections = new CIMKGTraversalDirection[]
          {
            new()
            {
              RelationshipTypeName = "works_at",
              TraversalDirectionType = KGTraversalDirectionType.Any
            }
          };
          c.DefaultTraversalDirectionType = KGTraversalDirectionType.Forward;
          return c;
        },
        c =>
        {
          // Per-relationship Forward paired with a Backward default.
          c.TraversalDirections = new CIMKGTraversalDirection[]
          {
            new()
            {
              RelationshipTypeName = "works_at",
              TraversalDirectionType = KGTraversalDirectionType.Forward
            }
          };
          c.DefaultTraversalDirectionType = KGTraversalDirectionType.Backward;
          return c;
        },
        c =>
        {
          // Base time filter: enabled, with one event definition for the Called type reading start
          // and end from call_start_time and call_end_time. Every later time case repeats this
          // exact definition and adds one further setting.
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            }
          };
          return c;
        },
        c =>
        {
          // Gap restriction: MaxGap 5 in seconds, switched on by RestrictMaxGap; the overlap
          // fields of the same restrictions object stay unset.
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            ConsecutiveEventsRestrictions = new CIMKGConsecutiveEventsRestrictions
            {
              MaxGap = 5,
              MaxGapUnit = esriTimeUnits.esriTimeUnitsSeconds,
              RestrictMaxGap = true
            }
          };
          return c;
        },
        c =>
        {
          // Overlap restriction: MaxOverlap 10 in minutes, that is 600 seconds, switched on by
          // RestrictMaxOverlap; the gap fields stay unset.
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            ConsecutiveEventsRestrictions = new CIMKGConsecutiveEventsRestrictions
            {
              MaxOverlap = 10,
              MaxOverlapUnit = esriTimeUnits.esriTimeUnitsMinutes,
              RestrictMaxOverlap = true
            }
          };
          return c;
        },
        c =>
        {
          // Minimum duration 0.01 in hours, which works out to 0.01 × 3600 = 36 seconds;
          // UseMaxDuration and MaxDuration are not set.
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            DurativeEventsDurationConstraint = new CIMKGDurativeEventsDurationConstraint
            {
              MinDuration = 0.01,
              TimeUnit = esriTimeUnits.esriTimeUnitsHours
            }
          };
          return c;
        },
        c =>
        {
          // Maximum duration 5 hours, switched on by UseMaxDuration; MinDuration is not set.
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            DurativeEventsDurationConstraint = new CIMKGDurativeEventsDurationConstraint
            {
              UseMaxDuration = true,
              MaxDuration = 5,
              TimeUnit = esriTimeUnits.esriTimeUnitsHours
            }
          };
          return c;
        },
        c =>
        {
          // The four cases from here vary only KGDurativeEventMissingOneTimeBehaviour over
          // CreatedAtDatasetLoad, Ignore, Exclude and TreatAsSingleTime, leaving the other two
          // error-handling fields unset.
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            EventErrorHandling = new CIMKGEventErrorHandling
            {
              KGDurativeEventMissingOneTimeBehaviour = KGDurativeEventMissingOneTimeBehaviour.CreatedAtDatasetLoad
            }
          };
          return c;
        },
        c =>
        {
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            EventErrorHandling = new CIMKGEventErrorHandling
            {
              KGDurativeEventMissingOneTimeBehaviour = KGDurativeEventMissingOneTimeBehaviour.Ignore
            }
          };
          return c;
        },
        c =>
        {
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            EventErrorHandling = new CIMKGEventErrorHandling
            {
              KGDurativeEventMissingOneTimeBehaviour = KGDurativeEventMissingOneTimeBehaviour.Exclude
            }
          };
          return c;
        },
        c =>
        {
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            EventErrorHandling = new CIMKGEventErrorHandling
            {
              KGDurativeEventMissingOneTimeBehaviour = KGDurativeEventMissingOneTimeBehaviour.TreatAsSingleTime
            }
          };
          return c;
        },
        c =>
        {
          // Three cases vary only KGEventMissingAllTimesBehaviour, over Include, Ignore and
          // Exclude.
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            EventErrorHandling = new CIMKGEventErrorHandling
            {
              KGEventMissingAllTimesBehaviour = KGEventMissingAllTimesBehaviour.Include
            }
          };
          return c;
        },
        c =>
        {
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            EventErrorHandling = new CIMKGEventErrorHandling
            {
              KGEventMissingAllTimesBehaviour = KGEventMissingAllTimesBehaviour.Ignore
            }
          };
          return c;
        },
        c =>
        {
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            EventErrorHandling = new CIMKGEventErrorHandling
            {
              KGEventMissingAllTimesBehaviour = KGEventMissingAllTimesBehaviour.Exclude
            }
          };
          return c;
        },
        c =>
        {
          // Six cases vary only KGDurativeEventSwappedTimesBehaviour, one enum member each:
          // Exclude, Ignore, SwapTimetoCreatedAtDatasetLoad, TreatAsSingleTime,
          // TreatAsSingleTimeCreatedAtDatasetLoad and TreatAsSinglTimeStartTime.
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            EventErrorHandling = new CIMKGEventErrorHandling
            {
              KGDurativeEventSwappedTimesBehaviour = KGDurativeEventSwappedTimesBehaviour.Exclude
            }
          };
          return c;
        },
        c =>
        {
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            EventErrorHandling = new CIMKGEventErrorHandling
            {
              KGDurativeEventSwappedTimesBehaviour = KGDurativeEventSwappedTimesBehaviour.Ignore
            }
          };
          return c;
        },
        c =>
        {
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            EventErrorHandling = new CIMKGEventErrorHandling
            {
              KGDurativeEventSwappedTimesBehaviour = KGDurativeEventSwappedTimesBehaviour.SwapTimetoCreatedAtDatasetLoad
            }
          };
          return c;
        },
        c =>
        {
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            EventErrorHandling = new CIMKGEventErrorHandling
            {
              KGDurativeEventSwappedTimesBehaviour = KGDurativeEventSwappedTimesBehaviour.TreatAsSingleTime
            }
          };
          return c;
        },
        c =>
        {
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            EventErrorHandling = new CIMKGEventErrorHandling
            {
              KGDurativeEventSwappedTimesBehaviour = KGDurativeEventSwappedTimesBehaviour.TreatAsSingleTimeCreatedAtDatasetLoad
            }
          };
          return c;
        },
        c =>
        {
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            EventErrorHandling = new CIMKGEventErrorHandling
            {
              KGDurativeEventSwappedTimesBehaviour = KGDurativeEventSwappedTimesBehaviour.TreatAsSinglTimeStartTime
            }
          };
          return c;
        },
        c =>
        {
          // Three cases set KGPathTimeFlow directly on the time filter, over Forward, Unrestricted
          // and Backward, with no restrictions, window or error handling.
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            KGPathTimeFlow = KGPathTimeFlow.Forward
          };
          return c;
        },
        c =>
        {
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            KGPathTimeFlow = KGPathTimeFlow.Unrestricted
          };
          return c;
        },
        c =>
        {
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            KGPathTimeFlow = KGPathTimeFlow.Backward
          };
          return c;
        },
        c =>
        {
          // TimeWindow with only MinTime. The Timestamp is built with DateTimeKind.Utc, so its
          // Kind does not depend on the local time zone, and the offset is carried separately in
          // HoursOffset and MinutesOffset.
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            TimeWindow = new CIMKGTimeWindow
            {
              MinTime = new TimestampOffset
              {
                Timestamp = new DateTime(2021, 1, 2, 3, 4, 5, DateTimeKind.Utc),
                HoursOffset = 6,
                MinutesOffset = 0
              }
            }
          };
          return c;
        },
        c =>
        {
          // Counterpart of the previous case with only MaxTime set and the same offset values.
          c.TimeFilter = new CIMKGTimeFilter
          {
            Enabled = true,
            EventsDefinitions = new CIMKGEventsDefinitions
            {
              EventDefinitions = new[]
              {
                new CIMKGEventDefinition
                {
                  StartProperty = "call_start_time",
                  EndProperty = "call_end_time",
                  NamedType = "Called"
                }
              }
            },
            TimeWindow = new CIMKGTimeWindow()
            {
              MaxTime = new TimestampOffset
              {
                Timestamp = new DateTime(2022, 2, 3, 3, 4, 5, DateTimeKind.Utc),
                HoursOffset = 6,
                MinutesOffset = 0
              }
            }
          };
          return c;
        }
      };
    }

    /// <summary>
    /// Warning: only used for manual testing
    /// </summary>
    public static List<CIMFilteredFindPathsConfiguration> GenerateUnitaryConfigs()
    {
      // Receives one configuration per lambda, in list order, so it ends with 55 entries.
      var res = new List<CIMFilteredFindPathsConfiguration>();
      // UnitFunctions is called once here, so every lambda in this run shares that call's
      // availableProperties list.
      foreach (var func in UnitFunctions())
      {
        // A new configuration per lambda keeps the cases independent; because each lambda changes
        // its argument in place, reusing one object would carry earlier settings into later
        // results.
        var c = new CIMFilteredFindPathsConfiguration
        {
          OriginEntities = Array.Empty<CIMFilteredFindPathsEntity>(),
          DestinationEntities = Array.Empty<CIMFilteredFindPathsEntity>(),
          PathFilters = Array.Empty<CIMFilteredFindPathsPathFilter>(),
          TraversalDirections = Array.Empty<CIMKGTraversalDirection>()
        };

        // The stored object is whatever the lambda returns, which for every lambda here is c
        // itself.
        c = func.Invoke(c);
        res.Add(c);
      }

      return res;
    }

    /// <summary>
    /// Warning: only used for manual testing
    /// </summary>
    public static List<CIMFilteredFindPathsConfiguration> GenerateFullConfigs()
    {
      // Holds only the single configuration built below.
      var res = new List<CIMFilteredFindPathsConfiguration>();
      
      // Same starting shape as in GenerateUnitaryConfigs; each of the four collections is assigned
      // again further down.
      var c = new CIMFilteredFindPathsConfiguration
      {
        OriginEntities = Array.Empty<CIMFilteredFindPathsEntity>(),
        DestinationEntities = Array.Empty<CIMFilteredFindPathsEntity>(),
        PathFilters = Array.Empty<CIMFilteredFindPathsPathFilter>(),
        TraversalDirections = Array.Empty<CIMKGTraversalDirection>()
      };
      
      // A local list with the same two entries as the one in UnitFunctions, passed to every
      // PropertyFilterInfoModel built in this method.
      var availableProperties = new List<Tuple<string, esriFieldType>>
      {
        new Tuple<string, esriFieldType>("name", esriFieldType.esriFieldTypeString),
        new Tuple<string, esriFieldType>("age", esriFieldType.esriFieldTypeInteger)
      };
      
      // Three origins: Person filtered by age LessOrEqual 30, plus the two Person IDs from the
      // two-origin unitary case.
      c.OriginEntities = new[]
      {
        new CIMFilteredFindPathsEntity
        {
          EntityTypeName = "Person",
          PropertyFilterPredicate = KnowledgeGraphModule.SerializePropertyFilter(new PropertyFilterInfoModel(availableProperties)
          {
            PropertyName = "age",
            Condition = PropertyFilterConditionType.And,
            DataType = esriFieldType.esriFieldTypeInteger,
            Filter = PropertyFilterCompareType.LessOrEqual,
            Value = 30,
            IsConditionEditable = true
          }, true)
        },
        new CIMFilteredFindPathsEntity
        {
          EntityTypeName = "Person",
          ID = "{2896393F-154E-4FA5-A23D-618168F27D16}"
        },
        new CIMFilteredFindPathsEntity
        {
          EntityTypeName = "Person",
          ID = "{EC2A2D91-B09C-4CF6-93A3-51D6527CF51E}"
        }
      };

      // Two destinations: Company filtered by the name Equal compare, and Company given by the
      // single ID used in the unitary destination case.
      c.DestinationEntities = new CIMFilteredFindPathsEntity[] { 
        new() { 
          EntityTypeName = "Company",
        PropertyFilterPredicate = KnowledgeGraphModule.SerializePropertyFilter(new PropertyFilterInfoModel(availableProperties)
          {
            PropertyName = "name",
            Condition = PropertyFilterConditionType.And,
            DataType = esriFieldType.esriFieldTypeString,
            Filter = PropertyFilterCompareType.Equal,
            Value = "Boeing",
            IsConditionEditable = true
          }, true)
        },
        new()
        {
          EntityTypeName = "Company",
          ID = "{5008792F-3C67-4FCA-B1E9-756D6E389FDD}"
        }
      };

      // All mode with both length bounds at once, the minimum of 3 and maximum of 9 that the
      // unitary cases set one at a time.
      c.PathMode = KGPathMode.All;
      c.MinPathLength = 3;
      c.MaxPathLength = 9;
      // AnyOriginAnyDestination applied to three origins and two destinations.
      c.EntityUsage = FilteredFindPathsEntityUsage.AnyOriginAnyDestination;
      // Seven path filters covering all four filter types: two OptionalWaypoint, two
      // MandatoryWaypoint, two Exclude and one IncludeOnly.
      c.PathFilters = new CIMFilteredFindPathsPathFilter[]
      {
        new()
        {
          FilterType = KGPathFilterType.OptionalWaypoint,
          ItemTypeName = "Person",
          ID = "{2BFDC0B5-CD1A-4CD6-8379-1D469C14F171}"
        },
        new()
        {
          FilterType = KGPathFilterType.OptionalWaypoint,
          ItemTypeName = "Person",
          PropertyFilterPredicate = KnowledgeGraphModule.SerializePropertyFilter(new PropertyFilterInfoModel(availableProperties)
          {
            PropertyName = "age",
            Condition = PropertyFilterConditionType.And,
            DataType = esriFieldType.esriFieldTypeInteger,
            Filter = PropertyFilterCompareType.Equal,
            Value = 25,
            IsConditionEditable = true
          }, true)
        },
        new()
        {
          FilterType = KGPathFilterType.MandatoryWaypoint,
          ItemTypeName = "Person"
        },
        new()
        {
          FilterType = KGPathFilterType.MandatoryWaypoint,
          ItemTypeName = "Company",
          PropertyFilterPredicate = KnowledgeGraphModule.SerializePropertyFilter(new PropertyFilterInfoModel(availableProperties)
          {
            PropertyName = "name",
            Condition = PropertyFilterConditionType.And,
            DataType = esriFieldType.esriFieldTypeString,
            Filter = PropertyFilterCompareType.Equal,
            Value = "Boeing",
            IsConditionEditable = true
          }, true)
        },
        new()
        {
          FilterType = KGPathFilterType.Exclude,
          ItemTypeName = "Person",
          PropertyFilterPredicate = KnowledgeGraphModule.SerializePropertyFilters(new List<PropertyFilterInfoModel>
          {
            new PropertyFilterInfoModel(availableProperties)
            {
              // Same 20 to 40 age range as the unitary Exclude case, serialized through the list
              // overload into one predicate.
              PropertyName = "age",
              Condition = PropertyFilterConditionType.And,
              DataType = esriFieldType.esriFieldTypeInteger,
              Filter = PropertyFilterCompareType.GreaterOrEqual,
              Value = 20,
              IsConditionEditable = true
            },
            new PropertyFilterInfoModel(availableProperties)
            {
              PropertyName = "age",
              Condition = PropertyFilterConditionType.And,
              DataType = esriFieldType.esriFieldTypeInteger,
              Filter = PropertyFilterCompareType.LessOrEqual,
              Value = 40,
              IsConditionEditable = true
            }
          })
        },
        new()
        {
          FilterType = KGPathFilterType.Exclude,
          ItemTypeName = "Person",
          ID = "{EC2A2D91-B09C-4CF6-93A3-51D6527CF51E}"
        },
        new()
        {
          FilterType = KGPathFilterType.IncludeOnly,
          ItemTypeName = "Person",
          ID = "{3CFDC0B5-CD1A-4CD6-8379-1D469C14F171}"
        }
      };
      // The default here is Any, while works_at gets its own Backward entry.
      c.DefaultTraversalDirectionType = KGTraversalDirectionType.Any;
      c.TraversalDirections = new CIMKGTraversalDirection[]
      {
        new()
        {
          RelationshipTypeName = "works_at",
          TraversalDirectionType = KGTraversalDirectionType.Backward
        }
      };

      // Time filter combining settings that the unitary cases use one at a time: minimum and
      // maximum duration in one constraint object, overlap and gap restrictions together, Backward
      // time flow, both window ends and one value for each of the three error-handling fields.
      c.TimeFilter = new CIMKGTimeFilter
      {
        Enabled = true,
        EventsDefinitions = new CIMKGEventsDefinitions
        {
          EventDefinitions = new[]
          {
            new CIMKGEventDefinition
            {
              StartProperty = "call_start_time",
              EndProperty = "call_end_time",
              NamedType = "Called"
            }
          }
        },
        DurativeEventsDurationConstraint = new CIMKGDurativeEventsDurationConstraint
        {
          MinDuration = 0.01,
          UseMaxDuration = true,
          MaxDuration = 5,
          TimeUnit = esriTimeUnits.esriTimeUnitsHours
        },
        ConsecutiveEventsRestrictions = new CIMKGConsecutiveEventsRestrictions
        {
          MaxOverlap = 10,
          MaxOverlapUnit = esriTimeUnits.esriTimeUnitsMinutes,
          RestrictMaxOverlap = true,
          MaxGap = 5,
          MaxGapUnit = esriTimeUnits.esriTimeUnitsSeconds,
          RestrictMaxGap = true
        },
        KGPathTimeFlow = KGPathTimeFlow.Backward,
        TimeWindow = new CIMKGTimeWindow
        {
          MinTime = new TimestampOffset
          {
            Timestamp = new DateTime(2021, 1, 2, 3, 4, 5, DateTimeKind.Utc),
            HoursOffset = 6,
            MinutesOffset = 0
          },
          MaxTime = new TimestampOffset
          {
            Timestamp = new DateTime(2022, 2, 3, 3, 4, 5, DateTimeKind.Utc),
            HoursOffset = 6,
            MinutesOffset = 0
          }
        },
        EventErrorHandling = new CIMKGEventErrorHandling
        {
          KGDurativeEventMissingOneTimeBehaviour = KGDurativeEventMissingOneTimeBehaviour.CreatedAtDatasetLoad,
          KGEventMissingAllTimesBehaviour = KGEventMissingAllTimesBehaviour.Include,
          KGDurativeEventSwappedTimesBehaviour = KGDurativeEventSwappedTimesBehaviour.Ignore
        }
      };
      // The returned list always holds exactly this one configuration.
      res.Add(c);
      return res;
    }
  }
}
