/*
 * Holds a path-search result as flat parallel arrays passed over COM as SAFEARRAYs, and turns some
 * or all of its paths into an EntitiesAndRelationships set. Paths and relationship groups are
 * stored as slices of shared buffers: an end-index array marks where each item's slice stops, and
 * the previous end (or 0) marks where it starts. ToEntitiesAndRelationships walks each selected
 * path's groups and drops paths that touch entries with negative type or endpoint values. It
 * unions the remaining paths' entities and relationships, then renumbers relationship endpoints as
 * positions in the output entity array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph {
    /// <summary>
    /// COM-visible with no constructor or validation, so every array must be non-null and
    /// consistent with the others before conversion; a null array makes the foreach loops throw.
    /// </summary>
    [ComVisible(true)]
    public struct AllPaths {
        /// <summary>
        /// entitiesUIDs and entityTypes share the entity index; relationshipsGroupsUIDsEndIndex,
        /// relationshipsGroupsFrom and relationshipsGroupsTo share the group index;
        /// relationshipsGroupsUIDsBuffer, relationshipsFrom, relationshipsTo and relationshipTypes
        /// share the buffer index; pathsBuffer holds group indices, and pathsEndIndex ends each
        /// path's slice of it.
        /// </summary>
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_VARIANT)]
        public object[] entitiesUIDs; [MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_VARIANT)]
        public object[] relationshipsGroupsUIDsBuffer; [MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UI8)]
        public ulong[] relationshipsGroupsUIDsEndIndex; [MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UI8)]
        public ulong[] relationshipsGroupsFrom; [MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UI8)]
        public ulong[] relationshipsGroupsTo; [MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I8)]
        public long[] relationshipsFrom; [MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I8)]
        public long[] relationshipsTo; [MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UI8)]
        public ulong[] pathsBuffer; [MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UI8)]
        public ulong[] pathsEndIndex; [MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        public string[] entityTypeNames; [MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        public string[] relationshipTypeNames; [MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I8)]
        public long[] entityTypes; [MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I8)]
        public long[] relationshipTypes;

        /// <summary>
        /// Takes the paths whose zero-based position is in filterPathIndices, or every path when it
        /// is null. Structurally inconsistent input throws, while paths touching entries with
        /// negative values are dropped without error.
        /// </summary>
        internal EntitiesAndRelationships ToEntitiesAndRelationships(System.Collections.Generic.SortedSet<ulong>? filterPathIndices) {
            // Maps each entity UID to its position in entitiesUIDs; Add throws ArgumentException
            // on a repeated UID, so entity UIDs must be unique.
            Dictionary<object, ulong> entityUIDToIndex = new Dictionary<object, ulong>();
            {
                var i = (ulong)0L;
                foreach (var entityUID in entitiesUIDs) {
                    entityUIDToIndex.Add(entityUID, i);
                    i++;
                }
            }

            Dictionary<object, ulong> relationshipUIDToIndex = new Dictionary<object, ulong>();
            {
                var i = (ulong)0L;
                foreach (var relationshipUID in relationshipsGroupsUIDsBuffer) {
                    // The same relationship UID may sit in several groups' slices, so TryAdd keeps
                    // its first position, and that position later supplies its type and endpoints.
                    relationshipUIDToIndex.TryAdd(relationshipUID, i);
                    i++;
                }
            }

            var entitiesUIDSet = new System.Collections.Generic.HashSet<object>();
            var relationshipsUIDSet = new System.Collections.Generic.HashSet<object>();
            // Receives, for each kept path, the From entity of its first group.
            var justOriginEntitiesUIDSet = new System.Collections.Generic.HashSet<object>();
            var entitiesAndRelationships = new EntitiesAndRelationships();
            {
                ulong pathIndex = 0;
                // Start of the current path's slice in pathsBuffer; e.g. pathsEndIndex [1, 3]
                // gives path 0 = pathsBuffer[0..1) and path 1 = pathsBuffer[1..3).
                ulong pathEndIndex_previous = 0;
                foreach (var pathEndIndex_current in pathsEndIndex) {
                    // pathIndex counts every path, skipped or not, so filter values are positions
                    // in pathsEndIndex.
                    if (filterPathIndices == null || filterPathIndices.Contains(pathIndex)) {
                        // Per-path sets are merged into the totals only after the whole path
                        // passes, so a path rejected midway adds nothing.
                        var entitiesInCurrentPathSet = new System.Collections.Generic.HashSet<object>();
                        var relationshipsInCurrentPathSet = new System.Collections.Generic.HashSet<object>();
                        var pathIsValid = true;

                        // Number of groups in the path; an edgeless group is allowed only when it
                        // is the single step.
                        var pathLength = pathEndIndex_current - pathEndIndex_previous;

                        for (var i = pathEndIndex_previous; i < pathEndIndex_current; i++) {
                            var relationshipGroupIndex = pathsBuffer[i];

                            // A group's slice is [previous end, own end); e.g. end indices [2, 2,
                            // 5] give group 0 = [0,2), group 1 = [2,2), which is empty, and group
                            // 2 = [2,5).
                            var relationshipBegin = relationshipGroupIndex > 0 ? (ulong)relationshipsGroupsUIDsEndIndex[relationshipGroupIndex - 1] : 0;
                            var relationshipEnd = relationshipsGroupsUIDsEndIndex[relationshipGroupIndex];
                            // Group endpoints are entity indices into entitiesUIDs and
                            // entityTypes.
                            var relationshipFrom = relationshipsGroupsFrom[relationshipGroupIndex];
                            var relationshipTo = relationshipsGroupsTo[relationshipGroupIndex];

                            var originEntity = entitiesUIDs[relationshipFrom];
                            var destinationEntity = entitiesUIDs[relationshipTo];

                            var originEntityType = entityTypes[relationshipFrom];
                            var destinationEntityType = entityTypes[relationshipTo];

                            // A negative entity type marks an endpoint treated as removed, so the
                            // whole path is dropped instead of being kept in part.
                            if (originEntityType < 0 || destinationEntityType < 0) {
                                pathIsValid = false;
                                break;
                            }

                            if (relationshipBegin == relationshipEnd) {
                                //no relationships present, only if origin===destination
                                if (pathLength != 1) {
                                    // An empty group inside a longer path is malformed input and
                                    // throws, unlike a path that is merely skipped.
                                    throw new Exception("A path with an edgeless node must have length 0");
                                }

                                if (originEntity != destinationEntity) {
                                    throw new Exception("A relationshop group with no relationships must have identical origin and destination");
                                }

                                // Origin and destination coincide, so one entity is added.
                                entitiesInCurrentPathSet.Add(originEntity);

                            } else {

                                entitiesInCurrentPathSet.Add(originEntity);
                                entitiesInCurrentPathSet.Add(destinationEntity);

                                bool atLeateOneValidRel = false;
                                // Relationships with a negative endpoint or type are skipped;
                                // every other one must join the group's two entities in either
                                // direction, or an exception is thrown.
                                for (var j = relationshipBegin; j < relationshipEnd; j++) {
                                    var relationship = relationshipsGroupsUIDsBuffer[j];
                                    var relationshipFromUID = relationshipsFrom[j];
                                    var relationshipToUID = relationshipsTo[j];
                                    var relationshipType = relationshipTypes[j];
                                    if (relationshipFromUID >= 0 && relationshipToUID >= 0 && relationshipType >= 0) {
                                        // relationshipsFrom and relationshipsTo hold entity
                                        // indices, so they are compared with the group's endpoint
                                        // indices, not with UIDs.
                                        var validRelAB = relationshipFromUID == (long)relationshipFrom && relationshipToUID == (long)relationshipTo;
                                        var validRelBA = relationshipFromUID == (long)relationshipTo && relationshipToUID == (long)relationshipFrom;
                                        var isValid = validRelAB || validRelBA;
                                        if (!isValid) {
                                            throw new Exception("Inconsistent path object");
                                        }
                                        relationshipsInCurrentPathSet.Add(relationship);
                                        atLeateOneValidRel = true;
                                    }
                                }
                                // A group whose relationships were all skipped has no usable edge,
                                // so the path is dropped.
                                if (!atLeateOneValidRel) {
                                    pathIsValid = false;
                                    break;
                                }
                            }

                        }

                        if (pathIsValid) {
                            // Reads the From entity of the group at the path's start offset.
                            justOriginEntitiesUIDSet.Add(entitiesUIDs[relationshipsGroupsFrom[pathsBuffer[pathEndIndex_previous]]]);
                            entitiesUIDSet.UnionWith(entitiesInCurrentPathSet);
                            relationshipsUIDSet.UnionWith(relationshipsInCurrentPathSet);
                        }
                    }

                    // Advanced even for skipped paths so the next slice and index stay aligned.
                    pathEndIndex_previous = pathEndIndex_current;
                    pathIndex++;
                }

                // The arrays follow HashSet enumeration order, which is not defined, and the index
                // map below is built from these arrays so positions agree.
                entitiesAndRelationships.justOriginEntitiesUIDs = justOriginEntitiesUIDSet.ToArray();
                entitiesAndRelationships.entitiesUIDs = entitiesUIDSet.ToArray();
                entitiesAndRelationships.relationshipsUIDs = relationshipsUIDSet.ToArray();

                // Relationship endpoints are rewritten to positions in the output entitiesUIDs
                // rather than the full input.
                var entityFilteredUIDToIndex = new Dictionary<object, ulong>();//maps UID to new index
                {
                    ulong filteredIndex = 0;
                    foreach (var entityUID in entitiesAndRelationships.entitiesUIDs) {
                        entityFilteredUIDToIndex.Add(entityUID, filteredIndex);
                        filteredIndex++;
                    }

                    var relIndicesG = new System.Collections.Generic.List<ulong>();
                    var relIndicesH = new System.Collections.Generic.List<ulong>();
                    var entityTypesF = new System.Collections.Generic.List<ulong>();
                    var relationshipTypesF = new System.Collections.Generic.List<ulong>();
                    foreach (var entity in entitiesAndRelationships.entitiesUIDs) {
                        // Every collected UID came from entitiesUIDs, so this lookup finds its
                        // original position and type.
                        var entityIndex = entityUIDToIndex[entity];
                        var ttype = entityTypes[entityIndex];
                        if (ttype < 0) {
                            throw new Exception($"The entity does not exist anymore");
                        }
                        entityTypesF.Add((ulong)ttype);
                    }

                    foreach (var relationship in entitiesAndRelationships.relationshipsUIDs) {
                        // Type and endpoints come from the relationship's first position in the
                        // buffer, per the TryAdd above.
                        var relationshipIndex = relationshipUIDToIndex[relationship];
                        var ttype = relationshipTypes[relationshipIndex];
                        if (ttype < 0) {
                            throw new Exception($"The relationship does not exist anymore");
                        }
                        var relationshipFrom = relationshipsFrom[relationshipIndex];
                        var relationshipTo = relationshipsTo[relationshipIndex];
                        // Endpoints are checked again because the first position need not be the
                        // occurrence validated in the path.
                        if (relationshipFrom < 0 || relationshipTo < 0) {
                            throw new Exception($"The origin or destination does not exist anymore");
                        }
                        relationshipTypesF.Add((ulong)ttype);
                        // Maps original entity indices to output positions; a KeyNotFoundException
                        // means an endpoint was not collected from any kept path.
                        relIndicesG.Add(entityFilteredUIDToIndex[entitiesUIDs[relationshipFrom]]);
                        relIndicesH.Add(entityFilteredUIDToIndex[entitiesUIDs[relationshipTo]]);
                    }

                    entitiesAndRelationships.entityTypes = entityTypesF.ToArray();
                    entitiesAndRelationships.relationshipTypes = relationshipTypesF.ToArray();
                    entitiesAndRelationships.relationshipsTo = relIndicesH.ToArray();
                    entitiesAndRelationships.relationshipsFrom = relIndicesG.ToArray();

                    // Type name tables are copied whole, not narrowed to the types in use.
                    entitiesAndRelationships.entityTypeNames = entityTypeNames.ToArray();
                    entitiesAndRelationships.relationshipTypeNames = relationshipTypeNames.ToArray();

                    return entitiesAndRelationships;
                }
            }
        }
    }
}
