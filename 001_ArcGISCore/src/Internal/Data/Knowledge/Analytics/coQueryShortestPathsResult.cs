/*
 * Decodes shortest-path query results, which arrive through COM as flat parallel arrays, into
 * per-path objects, cost metrics or a deduplicated set of entities and relationships. AllPaths
 * stores paths as offset ranges. pathsEndIndex splits pathsBuffer into paths, and each pathsBuffer
 * entry names a relationship group. relationshipsGroupsUIDsEndIndex splits the relationship arrays
 * into groups whose endpoints index entitiesUIDs and entityTypes. MaterializePathByIndex and
 * ComputePathMetrics walk one path the same way: the first builds objects and the second only
 * totals costs. ToPathsEntitiesAndRelationships walks the selected paths into a
 * PathsEntitiesAndRelationshipsInternal, whose methods group the resulting UIDs by type name into
 * a dictionary or a KnowledgeGraphIDSet.
 */
namespace ArcGIS.Core.Internal.Data.Knowledge.Analytics {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using ArcGIS.Core.Data.Knowledge.Analytics;
    using KnowledgeGraphIDSet = ArcGIS.Core.Data.Knowledge.KnowledgeGraphIDSet;

    /// <summary>
    /// Each array is a column. The entity arrays share one index, the relationship arrays (UIDs,
    /// costs, from, to, types) share another, and the group arrays share a third. The two type-name
    /// arrays are reached through entityTypes and relationshipTypes.
    /// </summary>
    [ComVisible(true)]
    public struct AllPaths {
        /// <summary>
        /// Entity UIDs as variants. A position here is the entity index used by the group and
        /// relationship endpoint arrays. UIDs must be unique, because
        /// ToPathsEntitiesAndRelationships maps them with Dictionary.Add, which throws on a repeat.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public object[] entitiesUIDs;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public object[] relationshipsGroupsUIDsBuffer;
        /// <summary>
        /// Exclusive end offset of each group in the relationship arrays; group g starts where
        /// group g-1 ends. For example, [1, 1, 4] makes group 0 cover relationship 0, leaves group
        /// 1 empty, and gives group 2 relationships 1 to 3.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
        public ulong[] relationshipsGroupsUIDsEndIndex;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)]
        public double[] relationshipsCosts;
        /// <summary>
        /// Entity index of each group's start and end. Every usable relationship in the group must
        /// join these two entities, in either direction.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
        public ulong[] relationshipsGroupsFrom;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
        public ulong[] relationshipsGroupsTo;
        /// <summary>
        /// Entity indices per relationship. A negative value here, like a negative relationship
        /// type, causes that relationship to be skipped during a walk.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I8)]
        public long[] relationshipsFrom;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I8)]
        public long[] relationshipsTo;
        /// <summary>
        /// Relationship group indices, one per step of a path, concatenated across all paths.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
        public ulong[] pathsBuffer;
        /// <summary>
        /// Exclusive end offset of each path in pathsBuffer. For example, [2, 5] gives path 0 steps
        /// 0 and 1, and path 1 steps 2 to 4.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
        public ulong[] pathsEndIndex;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] entityTypeNames;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] relationshipTypeNames;
        /// <summary>
        /// Index of each entity's name in entityTypeNames. A negative value marks an entity that,
        /// per the exceptions in ToPathsEntitiesAndRelationships, no longer exists.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I8)]
        public long[] entityTypes;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I8)]
        public long[] relationshipTypes;

        /// <summary>
        /// The number of paths equals the number of end offsets.
        /// </summary>
        public readonly long CountPaths => pathsEndIndex.Length;

        /// <summary>
        /// Builds the ResultPath for one path. It returns null when a step touches a missing entity
        /// or has a group whose relationships are all skipped. It throws when the group and
        /// relationship data contradict each other.
        /// </summary>
        public readonly ResultPath? MaterializePathByIndex(long pathIndex) {
            if (pathIndex < 0 || pathIndex >= CountPaths) {
                throw new ArgumentOutOfRangeException(nameof(pathIndex));
            }

            // A path begins where the previous one ended; path 0 begins at 0.
            var pathBegin = pathIndex > 0L ? (ulong)pathsEndIndex[pathIndex - 1] : 0UL;
            var pathEnd = pathsEndIndex[pathIndex];
            double totalMinCost = 0, totalMaxCost = 0;
            long edgelessNodesCount = 0;
            List<PathRelationshipGroup> relationshipGroups = new();
            var nodesCount = pathEnd - pathBegin;
            for (var iNode = pathBegin; iNode < pathEnd; ++iNode) {
                var relationshipGroupIndex = pathsBuffer[iNode];
                // The group's slice of the relationship arrays uses the same offset scheme as the
                // paths.
                var relationshipGroupBegin = relationshipGroupIndex > 0 ? relationshipsGroupsUIDsEndIndex[relationshipGroupIndex - 1] : 0UL;
                var relationshipGroupEnd = relationshipsGroupsUIDsEndIndex[relationshipGroupIndex];
                var relationshipGroupFrom = relationshipsGroupsFrom[relationshipGroupIndex];
                var relationshipGroupTo = relationshipsGroupsTo[relationshipGroupIndex];
                var relationshipGroupOrigin = entitiesUIDs[relationshipGroupFrom];
                var relationshipGroupDestination = entitiesUIDs[relationshipGroupTo];
                var entityOriginTypeIndex = entityTypes[relationshipGroupFrom];
                var entityDestinationTypeIndex = entityTypes[relationshipGroupTo];
                // A missing endpoint entity invalidates the whole path, so null is returned rather
                // than a partial path.
                if (entityOriginTypeIndex < 0 || entityDestinationTypeIndex < 0) {
                    return null;
                }

                double totalRelGroupMinCost = 0, totalRelGroupMaxCost = 0;
                Entity relGroupOriginEntity = new(relationshipGroupOrigin, entityTypeNames[entityOriginTypeIndex]);
                Entity relGroupDestinationEntity = new(relationshipGroupDestination, entityTypeNames[entityDestinationTypeIndex]);
                List<PathRelationship> relationships = new();

                // An empty group is accepted only as the single step of a path whose origin and
                // destination UIDs are identical; both of its costs then stay 0.
                if (relationshipGroupBegin == relationshipGroupEnd) {
                    if (nodesCount != 1) {
                        throw new Exception("A path with an edgeless node must have length 0");
                    }

                    if (relationshipGroupOrigin != relationshipGroupDestination) {
                        throw new Exception("A relationship group with no relationships must have identical origin and destination");
                    }
                } else {
                    // This count rises for every group that has at least one relationship slot,
                    // before it is known whether any of them are valid.
                    ++edgelessNodesCount;
                    // The bounds are seeded with extremes so the first valid cost sets both. The
                    // null return after the loop keeps these seeds out of the path totals.
                    totalRelGroupMinCost = double.MaxValue;
                    totalRelGroupMaxCost = double.MinValue;

                    for (var iEdge = relationshipGroupBegin; iEdge < relationshipGroupEnd; ++iEdge) {
                        var edgeUID = relationshipsGroupsUIDsBuffer[iEdge];
                        var edgeFromIndex = relationshipsFrom[iEdge];
                        var edgeToIndex = relationshipsTo[iEdge];
                        var relTypeIndex = relationshipTypes[iEdge];
                        // Relationships with a negative endpoint or type index are skipped rather
                        // than rejected.
                        if (edgeFromIndex >= 0 && edgeToIndex >= 0 && relTypeIndex >= 0) {
                            var edgeCost = relationshipsCosts[iEdge];
                            // ori is true when the relationship runs from the group's From entity
                            // to its To entity, and dest covers the reverse direction. One of the
                            // two must hold.
                            var ori = edgeFromIndex == (long)relationshipGroupFrom && edgeToIndex == (long)relationshipGroupTo;
                            var dest = edgeFromIndex == (long)relationshipGroupTo && edgeToIndex == (long)relationshipGroupFrom;
                            if (!ori && !dest) {
                                throw new Exception("Inconsistent path object");
                            }

                            // The ori flag records whether this relationship follows the path's
                            // direction.
                            relationships.Add(
                                new PathRelationship(new Relationship(edgeUID, relationshipTypeNames[relTypeIndex], edgeCost), ori)
                            );
                            // A group's cost range spans its cheapest and costliest parallel
                            // relationship; costs 3 and 5 give a minimum of 3 and a maximum of 5.
                            totalRelGroupMinCost = Math.Min(totalRelGroupMinCost, edgeCost);
                            totalRelGroupMaxCost = Math.Max(totalRelGroupMaxCost, edgeCost);
                        }
                    }

                    if (relationships.Count == 0) {
                        return null;
                    }
                }

                relationshipGroups.Add(new PathRelationshipGroup(relGroupOriginEntity, relGroupDestinationEntity, relationships, totalRelGroupMinCost, totalRelGroupMaxCost));
                // Path totals are the sums of the group bounds. Groups (3, 5) and (2, 2) give
                // totalMinCost 5 and totalMaxCost 7.
                totalMinCost += totalRelGroupMinCost;
                totalMaxCost += totalRelGroupMaxCost;
            }

            return new ResultPath(relationshipGroups, edgelessNodesCount, totalMinCost, totalMaxCost);
        }

        /// <summary>
        /// Repeats the MaterializePathByIndex walk with the same null and exception rules, but only
        /// counts and totals costs, so no Entity or Relationship objects are allocated. Validation
        /// changes must be made in both methods.
        /// </summary>
        public readonly PathMetrics? ComputePathMetrics(long pathIndex) {
            if (pathIndex < 0 || pathIndex >= CountPaths) {
                throw new ArgumentOutOfRangeException(nameof(pathIndex));
            }

            var pathBegin = pathIndex > 0L ? (ulong)pathsEndIndex[pathIndex - 1] : 0UL;
            var pathEnd = pathsEndIndex[pathIndex];
            double totalMinCost = 0, totalMaxCost = 0;
            long edgelessNodesCount = 0;
            var nodesCount = pathEnd - pathBegin;
            for (var iNode = pathBegin; iNode < pathEnd; ++iNode) {
                var relationshipGroupIndex = pathsBuffer[iNode];
                var relationshipGroupBegin = relationshipGroupIndex > 0 ? relationshipsGroupsUIDsEndIndex[relationshipGroupIndex - 1] : 0UL;
                var relationshipGroupEnd = relationshipsGroupsUIDsEndIndex[relationshipGroupIndex];
                var relationshipGroupFrom = relationshipsGroupsFrom[relationshipGroupIndex];
                var relationshipGroupTo = relationshipsGroupsTo[relationshipGroupIndex];
                var relationshipGroupOrigin = entitiesUIDs[relationshipGroupFrom];
                var relationshipGroupDestination = entitiesUIDs[relationshipGroupTo];
                var entityOriginTypeIndex = entityTypes[relationshipGroupFrom];
                var entityDestinationTypeIndex = entityTypes[relationshipGroupTo];
                if (entityOriginTypeIndex < 0 || entityDestinationTypeIndex < 0) {
                    return null;
                }

                double totalRelGroupMinCost = 0, totalRelGroupMaxCost = 0;

                if (relationshipGroupBegin == relationshipGroupEnd) {
                    if (nodesCount != 1) {
                        throw new Exception("A path with an edgeless node must have length 0");
                    }

                    if (relationshipGroupOrigin != relationshipGroupDestination) {
                        throw new Exception("A relationship group with no relationships must have identical origin and destination");
                    }
                } else {
                    ++edgelessNodesCount;
                    totalRelGroupMinCost = double.MaxValue;
                    totalRelGroupMaxCost = double.MinValue;
                    // Takes the place of MaterializePathByIndex's relationships list as the test
                    // for whether any relationship survived the skip filter.
                    var validEdgesCount = 0L;

                    for (var iEdge = relationshipGroupBegin; iEdge < relationshipGroupEnd; ++iEdge) {
                        var edgeFromIndex = relationshipsFrom[iEdge];
                        var edgeToIndex = relationshipsTo[iEdge];
                        var relTypeIndex = relationshipTypes[iEdge];
                        if (edgeFromIndex >= 0 && edgeToIndex >= 0 && relTypeIndex >= 0) {
                            var edgeCost = relationshipsCosts[iEdge];
                            var ori = edgeFromIndex == (long)relationshipGroupFrom && edgeToIndex == (long)relationshipGroupTo;
                            var dest = edgeFromIndex == (long)relationshipGroupTo && edgeToIndex == (long)relationshipGroupFrom;
                            if (!ori && !dest) {
                                throw new Exception("Inconsistent path object");
                            }

                            totalRelGroupMinCost = Math.Min(totalRelGroupMinCost, edgeCost);
                            totalRelGroupMaxCost = Math.Max(totalRelGroupMaxCost, edgeCost);
                            ++validEdgesCount;
                        }
                    }

                    if (validEdgesCount == 0) {
                        return null;
                    }
                }

                totalMinCost += totalRelGroupMinCost;
                totalMaxCost += totalRelGroupMaxCost;
            }

            return new PathMetrics(edgelessNodesCount, totalMinCost, totalMaxCost);
        }

        /// <summary>
        /// Collects the distinct entities and relationships of the paths listed in
        /// filterPathIndices, or of every path when it is null, and remaps relationship endpoints
        /// into the compacted entity array. Paths that would make MaterializePathByIndex return
        /// null are left out, while inconsistent data throws.
        /// </summary>
        public readonly PathsEntitiesAndRelationshipsInternal ToPathsEntitiesAndRelationships(SortedSet<ulong> filterPathIndices) {
            // Maps each UID to its position in entitiesUIDs, so that types and endpoints can be
            // read back after compaction.
            Dictionary<object, ulong> entityUIDToOriIndex = new();
            {
                ulong iEntity = 0;
                foreach (var entityUID in entitiesUIDs) {
                    entityUIDToOriIndex.Add(entityUID, iEntity++);
                }
            }

            Dictionary<object, ulong> relationshipGroupUIDToRelationshipIndex = new();
            {
                ulong iRelationship = 0;
                foreach (var relationshipGroupUID in relationshipsGroupsUIDsBuffer) {
                    // TryAdd keeps the first position when a relationship UID appears more than
                    // once, instead of throwing as the entity map does.
                    _ = relationshipGroupUIDToRelationshipIndex.TryAdd(relationshipGroupUID, iRelationship++);
                }
            }

            HashSet<object> entitiesUIDsSet = new();
            HashSet<object> relationshipsUIDsSet = new();
            HashSet<object> pathsOriginEntitiesUIDsSet = new();
            HashSet<object> pathsDestinationEntitiesUIDsSet = new();
            PathsEntitiesAndRelationshipsInternal paths = new();
            ulong iPathIndex = 0;
            ulong currentPathBegin = 0;
            // Paths must be walked in order, because each path starts where the previous one
            // ended.
            foreach (var pathEnd in pathsEndIndex) {
                // Filtered-out paths still advance currentPathBegin and iPathIndex below, which
                // keeps later offsets and indices correct.
                if (filterPathIndices == null || filterPathIndices.Contains(iPathIndex)) {
                    // Per-path sets are merged into the global ones only if the whole path proves
                    // valid, so a rejected path adds nothing.
                    HashSet<object> pathEntitiesUIDsSet = new();
                    HashSet<object> pathRelationshipsUIDsSet = new();
                    var pathValid = true;
                    var pathNodesCount = pathEnd - currentPathBegin;
                    for (var iNode = currentPathBegin; iNode < pathEnd; ++iNode) {
                        var relationshipGroupIndex = pathsBuffer[iNode];
                        var relationshipGroupBegin = relationshipGroupIndex > 0 ? relationshipsGroupsUIDsEndIndex[relationshipGroupIndex - 1] : 0UL;
                        var relationshipGroupEnd = relationshipsGroupsUIDsEndIndex[relationshipGroupIndex];
                        var relationshipGroupFrom = relationshipsGroupsFrom[relationshipGroupIndex];
                        var relationshipGroupTo = relationshipsGroupsTo[relationshipGroupIndex];
                        var relationshipGroupOrigin = entitiesUIDs[relationshipGroupFrom];
                        var relationshipGroupDestination = entitiesUIDs[relationshipGroupTo];
                        var entityOriginTypeIndex = entityTypes[relationshipGroupFrom];
                        var entityDestinationTypeIndex = entityTypes[relationshipGroupTo];
                        if (entityOriginTypeIndex < 0 || entityDestinationTypeIndex < 0) {
                            // Rejects only this path instead of returning, so the other paths can
                            // still be collected.
                            pathValid = false;
                            break;
                        }

                        if (relationshipGroupBegin == relationshipGroupEnd) {
                            if (pathNodesCount != 1) {
                                throw new Exception("A path with an edgeless node must have length 0");
                            }

                            if (relationshipGroupOrigin != relationshipGroupDestination) {
                                throw new Exception("A relationship group with no relationships must have identical origin and destination");
                            }

                            // A single-step path with an empty group contributes just its one
                            // entity.
                            _ = pathEntitiesUIDsSet.Add(relationshipGroupOrigin);
                        } else {
                            _ = pathEntitiesUIDsSet.Add(relationshipGroupOrigin);
                            _ = pathEntitiesUIDsSet.Add(relationshipGroupDestination);
                            var relationshipGroupHasAtLeastOneEdge = false;
                            for (var iEdge = relationshipGroupBegin; iEdge < relationshipGroupEnd; ++iEdge) {
                                var edgeUID = relationshipsGroupsUIDsBuffer[iEdge];
                                var edgeFromIndex = relationshipsFrom[iEdge];
                                var edgeToIndex = relationshipsTo[iEdge];
                                var relTypeIndex = relationshipTypes[iEdge];
                                if (edgeFromIndex >= 0 && edgeToIndex >= 0 && relTypeIndex >= 0) {
                                    var ori = edgeFromIndex == (long)relationshipGroupFrom && edgeToIndex == (long)relationshipGroupTo;
                                    var dest = edgeFromIndex == (long)relationshipGroupTo && edgeToIndex == (long)relationshipGroupFrom;
                                    if (!ori && !dest) {
                                        throw new Exception("Inconsistent path object");
                                    }

                                    _ = pathRelationshipsUIDsSet.Add(edgeUID);
                                    relationshipGroupHasAtLeastOneEdge = true;
                                }
                            }

                            if (!relationshipGroupHasAtLeastOneEdge) {
                                pathValid = false;
                                break;
                            }
                        }
                    }

                    if (pathValid) {
                        // A path's origin is the From entity of its first group, and its
                        // destination is the To entity of its last group.
                        _ = pathsOriginEntitiesUIDsSet.Add(entitiesUIDs[relationshipsGroupsFrom[pathsBuffer[currentPathBegin]]]);
                        _ = pathsDestinationEntitiesUIDsSet.Add(entitiesUIDs[relationshipsGroupsTo[pathsBuffer[pathEnd - 1]]]);
                        entitiesUIDsSet.UnionWith(pathEntitiesUIDsSet);
                        relationshipsUIDsSet.UnionWith(pathRelationshipsUIDsSet);
                    }
                }

                currentPathBegin = pathEnd;
                ++iPathIndex;
            }

            // The compacted arrays follow HashSet enumeration order. The index maps below are
            // built from that order, so every later index refers to these arrays.
            paths.entitiesUIDs = entitiesUIDsSet.ToArray();
            paths.relationshipsUIDs = relationshipsUIDsSet.ToArray();
            Dictionary<object, ulong> entityUIDsFilteredToIndex = new();
            {
                ulong iFilteredEntity = 0;
                foreach (var filteredEntityUID in paths.entitiesUIDs) {
                    entityUIDsFilteredToIndex.Add(filteredEntityUID, iFilteredEntity++);
                }
            }

            {
                // Origins and destinations are stored as positions in the compacted entitiesUIDs,
                // with each entity listed once even if it starts or ends several paths.
                List<ulong> pathsOriginEntitiesUIDsIndexes = new();
                foreach (var pathOriginEntityUID in pathsOriginEntitiesUIDsSet) {
                    pathsOriginEntitiesUIDsIndexes.Add(entityUIDsFilteredToIndex[pathOriginEntityUID]);
                }

                paths.pathsOriginEntitiesUIDsIndexes = pathsOriginEntitiesUIDsIndexes.ToArray();
                List<ulong> pathsDestinationEntitiesUIDsIndexes = new();
                foreach (var pathDestinationEntityUID in pathsDestinationEntitiesUIDsSet) {
                    pathsDestinationEntitiesUIDsIndexes.Add(entityUIDsFilteredToIndex[pathDestinationEntityUID]);
                }

                paths.pathsDestinationEntitiesUIDsIndexes = pathsDestinationEntitiesUIDsIndexes.ToArray();

                List<ulong> resultRelationshipsFrom = new();
                List<ulong> resultRelationshipsTo = new();
                List<ulong> resultEntityTypes = new();
                List<ulong> resultRelationshipTypes = new();

                foreach (var entityUID in paths.entitiesUIDs) {
                    var entityIndex = entityUIDToOriIndex[entityUID];
                    var entityType = entityTypes[entityIndex];
                    // Every collected entity is a group endpoint whose type already passed the
                    // check during the walk, so this throw guards that invariant rather than
                    // filtering.
                    if (entityType < 0) {
                        throw new Exception("The entity does not exist anymore");
                    }

                    resultEntityTypes.Add((ulong)entityType);
                }

                foreach (var relationshipUID in paths.relationshipsUIDs) {
                    // Reads the relationship's columns at the first position recorded for its UID.
                    var relationshipIndex = relationshipGroupUIDToRelationshipIndex[relationshipUID];
                    var relationshipType = relationshipTypes[relationshipIndex];
                    if (relationshipType < 0) {
                        throw new Exception("The relationship does not exist anymore");
                    }

                    var relationshipFrom = relationshipsFrom[relationshipIndex];
                    var relationshipTo = relationshipsTo[relationshipIndex];
                    if (relationshipFrom < 0 || relationshipTo < 0) {
                        throw new Exception("The origin or destination does not exist anymore");
                    }

                    resultRelationshipTypes.Add((ulong)relationshipType);
                    // Endpoints are converted from original entity indices to compacted ones by
                    // way of the UID. For example, an endpoint at original index 7 whose UID sits
                    // third in paths.entitiesUIDs becomes 2.
                    resultRelationshipsFrom.Add(entityUIDsFilteredToIndex[entitiesUIDs[relationshipFrom]]);
                    resultRelationshipsTo.Add(entityUIDsFilteredToIndex[entitiesUIDs[relationshipTo]]);
                }

                paths.entityTypes = resultEntityTypes.ToArray();
                paths.relationshipTypes = resultRelationshipTypes.ToArray();
                paths.relationshipsTo = resultRelationshipsTo.ToArray();
                paths.relationshipsFrom = resultRelationshipsFrom.ToArray();
                // The type names are copied whole, so the unchanged type indices above still
                // resolve against them.
                paths.entityTypeNames = entityTypeNames.ToArray();
                paths.relationshipTypeNames = relationshipTypeNames.ToArray();
            }

            return paths;
        }
    }

    /// <summary>
    /// Compacted result. relationshipsFrom, relationshipsTo and the origin and destination index
    /// arrays point into entitiesUIDs, while entityTypes and relationshipTypes point into the
    /// type-name arrays.
    /// </summary>
    [ComVisible(true)]
    public struct PathsEntitiesAndRelationshipsInternal {
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
        public ulong[] pathsOriginEntitiesUIDsIndexes;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
        public ulong[] pathsDestinationEntitiesUIDsIndexes;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public object[] entitiesUIDs;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public object[] relationshipsUIDs;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
        public ulong[] relationshipsFrom;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
        public ulong[] relationshipsTo;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] entityTypeNames;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] relationshipTypeNames;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
        public ulong[] entityTypes;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
        public ulong[] relationshipTypes;

        /// <summary>
        /// Builds the ID set for the given content type. serviceURL is parsed with the Uri
        /// constructor, which throws on a malformed string.
        /// </summary>
        public KnowledgeGraphIDSet ToKnowledgeGraphIDSet(string serviceURL, KGResultContentFromFFP resultContent)
            => KnowledgeGraphIDSet.FromDictionary(new Uri(serviceURL), ToUIDsByNamedTypeDictionary(resultContent));

        /// <summary>
        /// Defaults to including both entities and relationships.
        /// </summary>
        public Dictionary<string, List<object>> ToUIDsByNamedTypeDictionary() => ToUIDsByNamedTypeDictionary(KGResultContentFromFFP.EntitiesAndRelationships);

        /// <summary>
        /// Groups UIDs into one list per type name. Entity and relationship types share the
        /// dictionary, so an entity type and a relationship type with the same name end up in one
        /// list.
        /// </summary>
        public Dictionary<string, List<object>> ToUIDsByNamedTypeDictionary(KGResultContentFromFFP contentType) {
            Dictionary<string, List<object>> dictionary = new();
            if (contentType == KGResultContentFromFFP.Entities || contentType == KGResultContentFromFFP.EntitiesAndRelationships) {
                var index = 0;
                foreach (var entityUID in entitiesUIDs) {
                    // entityTypes runs parallel to entitiesUIDs, which is why a single counter
                    // indexes both.
                    var typeName = entityTypeNames[entityTypes[index++]];
                    if (!dictionary.ContainsKey(typeName)) {
                        dictionary[typeName] = new List<object>();
                    }

                    dictionary[typeName].Add(entityUID);
                }
            }

            if (contentType == KGResultContentFromFFP.Relationships || contentType == KGResultContentFromFFP.EntitiesAndRelationships) {
                var index = 0;
                foreach (var relationshipUID in relationshipsUIDs) {
                    var typeName = relationshipTypeNames[relationshipTypes[index++]];
                    if (!dictionary.ContainsKey(typeName)) {
                        dictionary[typeName] = new List<object>();
                    }

                    dictionary[typeName].Add(relationshipUID);
                }
            }

            // The Only modes add just origin or just destination entities. As built by
            // ToPathsEntitiesAndRelationships, those index arrays hold each entity once.
            if (contentType == KGResultContentFromFFP.OnlyPathsOriginEntities) {
                foreach (var originIndex in pathsOriginEntitiesUIDsIndexes) {
                    var typeName = entityTypeNames[entityTypes[originIndex]];
                    if (!dictionary.ContainsKey(typeName)) {
                        dictionary[typeName] = new List<object>();
                    }

                    // The same index selects both the UID and its type.
                    dictionary[typeName].Add(entitiesUIDs[originIndex]);
                }
            }

            if (contentType == KGResultContentFromFFP.OnlyPathsDestinationEntities) {
                foreach (var destinationIndex in pathsDestinationEntitiesUIDsIndexes) {
                    var typeName = entityTypeNames[entityTypes[destinationIndex]];
                    if (!dictionary.ContainsKey(typeName)) {
                        dictionary[typeName] = new List<object>();
                    }

                    dictionary[typeName].Add(entitiesUIDs[destinationIndex]);
                }
            }

            return dictionary;
        }
    }
}
