/*
 * Matches, for each aggregation key, the rows of an indexed list (relationships or provenance
 * entries, chosen by the constructor flag) against that key's candidate list, using a
 * caller-supplied grid of integer scores, and folds the matches into one value per row. Aggregate
 * drives the work: it sizes per-row and per-key buffers, fetches each key's grid, passes it to
 * ProcessComparisonGrid, then MergeWithResults folds that key's row values into the running
 * result. ProcessComparisonGrid pairs a row with a column whose value is the minimum of both, and
 * records taken pairs in rowIgnoreList and colIgnoreList, which GetRows and GetCols read to hide
 * them. IndexRelationships or IndexProvenances and the matching temp map must be filled before
 * Aggregate runs; the remaining methods build placeholder rows marked as differing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class AggregationHelper
    {
        /// <summary>
        /// Substituted by GetRows and GetCols for cells whose column or row is already taken, so
        /// those cells lose every minimum comparison as long as real grid values stay below it.
        /// </summary>
        private int _blocked = 1000;

        /// <summary>
        /// Written into a merged result slot when neither the running result nor a key's result
        /// matched that row; MergeWithResults never overwrites a slot once it holds this value.
        /// </summary>
        private int _ignoreRelationshipTag;

        /// <summary>
        /// Called with an aggregation key and expected to return a flat row-major grid of rows
        /// times that key's column count, read as array[row * columns + col].
        /// </summary>
        private Func<object, List<int>> _getComparisonGridFunction;

        /// <summary>
        /// Supplies the row count for Aggregate when not in provenance mode.
        /// </summary>
        public List<AggregatedResultInstance> IndexRelationships = new List<AggregatedResultInstance>();

        internal BulkObservableCollection<AggregatedResultInstance> _instanceRelationships;

        private bool _isProvenance;

        /// <summary>
        /// One inner list per row of the index; each processed key appends the entry chosen for
        /// that row, so a row's list grows by at most one per key.
        /// </summary>
        internal List<List<(DetailsViewNamedObject relationship, DetailsViewNamedObject fromDocument, DetailsViewNamedObject toDocument)>> _aggregatedRelationshipInstance; //{aggregation iteration rows}{row: result0 | result1 | result...}

        /// <summary>
        /// Per-key buffer of rows * cols slots, recreated for every key and read at row * cols +
        /// col when a pair is accepted.
        /// </summary>
        internal List<(DetailsViewNamedObject relationship, DetailsViewNamedObject fromDocument, DetailsViewNamedObject toDocument)> _tempAggregatedInstances;//aggregation iteration

        /// <summary>
        /// Provenance counterpart of _aggregatedRelationshipInstance, one list per row.
        /// </summary>
        internal List<List<InstanceProvenance>> _aggregatedProvenanceInstance;

        internal List<InstanceProvenance> _tempAggregatedProvenanceInstances;

        /// <summary>
        /// When set, its cancellation token is polled in every loop; when null, no cancellation
        /// check applies.
        /// </summary>
        internal BackgroundProgressorSource bps;

        internal object _instanceRelationshipsLock = new object();
        internal object TempTripletMapLock = new object();

        /// <summary>
        /// Provenance counterpart of TempTripletMap: the keys drive the aggregation passes and each
        /// list's count sets that key's column count.
        /// </summary>
        public Dictionary<object, List<InstanceProvenance>> TempProvenanceMap { get; set; } = new Dictionary<object, List<InstanceProvenance>>();

        /// <summary>
        /// Each key is one aggregation pass in Aggregate; its list length becomes the column count
        /// of that key's comparison grid.
        /// </summary>
        public Dictionary<object, List<AggregatedResultInstance>> TempTripletMap { get; set; } = new Dictionary<object, List<AggregatedResultInstance>>();

        /// <summary>
        /// holds the aggregated information about, which row contains which and which cols were already treated.
        /// </summary>
        private List<int> rowIgnoreList = new List<int>();
        /// <summary>
        /// holds the aggregated information about, which col contains which and which rows were already treated.
        /// </summary>
        private List<int> colIgnoreList = new List<int>();

        /// <summary>
        /// The tag should be a value that cannot come from a grid, because MergeWithResults treats
        /// it as a final "no match" marker.
        /// </summary>
        public AggregationHelper(int ignoreRelationshipTag, Func<object, List<int>> getComparisonGrid, bool isProvenance = false)
        {
            _ignoreRelationshipTag = ignoreRelationshipTag;
            _getComparisonGridFunction = getComparisonGrid;
            _isProvenance = isProvenance;
        }

        /// <summary>
        /// Supplies the row count for Aggregate in provenance mode.
        /// </summary>
        public List<InstanceProvenance> IndexProvenances { get; internal set; }

        /// <summary>
        /// Returns true if any key's candidate count differs from the row count, or if cancellation
        /// interrupts the run, leaving result partly merged; otherwise false. result is replaced by
        /// a fresh list of zeros sized to the row count.
        /// </summary>
        internal bool Aggregate(ref List<int> result)
        {
            // A null index list for the active mode throws here, so the relevant list must be
            // assigned first.
            var rows = _isProvenance ? IndexProvenances.Count : IndexRelationships.Count;
            result = new List<int>(new int[rows]);
            bool hasNonPossibleAggregations = false;

            if (!_isProvenance)
            {
                _aggregatedRelationshipInstance = new List<List<(DetailsViewNamedObject relationship, DetailsViewNamedObject fromDocument, DetailsViewNamedObject toDocument)>>();
                for (int i = 0; i < rows; i++)
                {
                    _aggregatedRelationshipInstance.Add(new List<(DetailsViewNamedObject relationship, DetailsViewNamedObject fromDocument, DetailsViewNamedObject toDocument)>());
                }
            }
            else
            {
                _aggregatedProvenanceInstance = new List<List<InstanceProvenance>>();
                for (int i = 0; i < rows; i++)
                {
                    _aggregatedProvenanceInstance.Add(new List<InstanceProvenance>());
                }
            }
            // Keys are taken by position through ElementAt, so the order of passes follows the
            // dictionary's enumeration order.
            var tripletCountForKey = _isProvenance ? TempProvenanceMap.Keys.Count : TempTripletMap.Keys.Count;
            for (int i = 0; i < tripletCountForKey; i++)//id count
            {
                var aggregationId = _isProvenance ? TempProvenanceMap.Keys.ElementAt(i) : TempTripletMap.Keys.ElementAt(i);
                var currentCols = _isProvenance ? TempProvenanceMap[TempProvenanceMap.Keys.ElementAt(i)].Count : TempTripletMap[TempTripletMap.Keys.ElementAt(i)].Count;
                if (!_isProvenance)
                {
                    _tempAggregatedInstances = new List<(DetailsViewNamedObject relationship, DetailsViewNamedObject fromDocument, DetailsViewNamedObject toDocument)>();
                    // The buffer is sized so every row/column pair of this key's grid has a slot.
                    for (int j = 0; j < rows * currentCols; j++)
                    {
                        _tempAggregatedInstances.Add((null, null, null));
                    }
                }
                else
                {
                    _tempAggregatedProvenanceInstances = new List<InstanceProvenance>();
                    for (int j = 0; j < rows * currentCols; j++)
                    {
                        _tempAggregatedProvenanceInstances.Add(null);
                    }
                }

                // A key whose candidate count differs from the row count cannot pair every row
                // one-to-one, so the flag is raised; it never resets once set.
                if (!hasNonPossibleAggregations && rows != currentCols)
                {
                    hasNonPossibleAggregations = true;
                }

                var array = _getComparisonGridFunction.Invoke(aggregationId);

                // The taken-row and taken-column lists are reset per key because each key's grid
                // is matched independently.
                rowIgnoreList = new List<int>();
                colIgnoreList = new List<int>();

                if (bps?.CancellationTokenSource.IsCancellationRequested == true)
                {
                    return true;
                }

                // tempResult holds one value per row: the matched grid value, or 0 if the row
                // found no partner.
                var tempResult = ProcessComparisonGrid(rows, currentCols, array);

                if (bps?.CancellationTokenSource.IsCancellationRequested == true)
                {
                    return true;
                }

                // Merging after each key means result ends up with the largest matched value seen
                // for a row across keys, unless the ignore tag was set first.
                MergeWithResults(result, tempResult, rows);
            }

            return hasNonPossibleAggregations;
        }

        /// <summary>
        /// Example with tag 99: result 0 and temp 0 gives 99; result 0 and temp 3 gives 3; result 3
        /// and temp 0 stays 3; result 99 stays 99 whatever temp is.
        /// </summary>
        private void MergeWithResults(List<int> result, List<int> tempResult, int rows)
        {
            for (int i = 0; i < rows; i++)
            {
                if (tempResult[i] == 0 && result[i] == 0)
                {
                    result[i] = _ignoreRelationshipTag;
                }
                else if (result[i] != tempResult[i] && result[i] != _ignoreRelationshipTag
                  && result[i] < tempResult[i])
                {
                    result[i] = tempResult[i];
                }
            }
        }

        /// <summary>
        /// Greedy pairing: a row is matched to the first free column holding the row's minimum,
        /// provided that value is also the column's minimum and the row is found among the column's
        /// rows holding it. For a 2x2 grid [1,5,4,2], row 0 takes column 0 with 1; with row 0 and
        /// column 0 blocked, row 1 sees [1000,2], takes column 1 and gets 2, giving [1,2].
        /// </summary>
        private List<int> ProcessComparisonGrid(int propRows, int propCols, List<int> array)
        {
            // A 0 here means the row is still unmatched; the outer loop repeats while any 0
            // remains.
            List<int> results = new List<int>(new int[propRows]);
            bool recalculate = false;
            // Every loop below carries a budget of twice the grid size, so an unmatched row cannot
            // keep the passes going forever; running out ends the loop with the rows matched so
            // far.
            int tries = array.Count * 2;
            do
            {
                if (bps?.CancellationTokenSource.IsCancellationRequested == true)
                {
                    return results;
                }
                if (tries-- == 0)
                {
                    break;
                }
                for (int i = 0; i < propRows; i++)
                {
                    // After the first pass, rows that already matched are skipped by jumping to
                    // the next row whose result is still 0; if none remain, the pass stops.
                    if (recalculate)
                    {
                        i = results.IndexOf(0, i);
                        if (i == -1)
                        {
                            break;
                        }
                    }

                    int colIndex = 0;
                    bool found = false;

                    // Taken columns appear as _blocked, so minRow is the smallest value among
                    // columns still free.
                    var rowsContents = GetRows(array, i, propRows, propCols);
                    var minRow = rowsContents.Min();
                    var innerTries = array.Count * 2;
                    int currentRowIndex = -1;
                    // Repeats the column/row search for this row until a pair is accepted, no
                    // candidate row remains, or a break gives up on the row for this pass.
                    do
                    {
                        if (bps?.CancellationTokenSource.IsCancellationRequested == true)
                        {
                            return results;
                        }
                        if (innerTries-- == 0)
                        {
                            break;
                        }
                        // Finds the first occurrence of minRow at or after colIndex that is not a
                        // taken column.
                        int currentIndex = -1;
                        var currentTries = array.Count * 2;
                        do
                        {
                            if (bps?.CancellationTokenSource.IsCancellationRequested == true)
                            {
                                return results;
                            }
                            if (currentTries-- == 0)
                            {
                                break;
                            }

                            currentIndex = rowsContents.IndexOf(minRow, colIndex);
                            if (currentIndex != -1 && colIgnoreList.Contains(currentIndex))
                            {
                                colIndex = currentIndex + 1;
                            }
                            else
                            {
                                break;
                            }

                        } while (true);

                        // No usable column holds the row minimum, so the row stays unmatched in
                        // this pass.
                        if (currentIndex == -1)
                        {
                            break;
                        }

                        var colContents = GetCols(array, currentIndex, propRows, propCols);
                        var minCol = colContents.Min();

                        // If the column's smallest value is lower than the row's, another row has
                        // a stronger claim on that column, so this row waits for a later pass.
                        if (minRow != minCol)
                        {
                            break;
                        }
                        int rowIndex = -1;

                        currentRowIndex = -1;
                        var currentTries2 = array.Count * 2;

                        do
                        {
                            if (bps?.CancellationTokenSource.IsCancellationRequested == true)
                            {
                                return results;
                            }
                            if (currentTries2-- == 0)
                            {
                                break;
                            }

                            // Scans the column for rows holding the minimum, starting after
                            // rowIndex.
                            currentRowIndex = colContents.IndexOf(minCol, rowIndex + 1);
                            if (currentRowIndex == -1)
                            {
                                break;
                            }

                            // In GetCols taken rows read as _blocked, so this branch is only
                            // reached when the minimum itself equals _blocked.
                            if (rowIgnoreList.Contains(currentRowIndex))
                            {
                                colIndex = currentRowIndex;
                            }
                            else
                            {
                                // The pair is accepted only when the row being processed is the
                                // one found in the column.
                                if (i == currentRowIndex)
                                {
                                    // The grid value becomes the row's result, and the row and
                                    // column are marked taken so later rows and passes skip them.
                                    results[i] = minCol;

                                    rowIgnoreList.Add(i);
                                    colIgnoreList.Add(currentIndex);

                                    if (!_isProvenance)
                                    {
                                        // The buffer slot for this row/column pair is appended to
                                        // the row's aggregated list.
                                        _aggregatedRelationshipInstance[i].Add(_tempAggregatedInstances[(i) * propCols + currentIndex]);
                                    }
                                    else
                                    {
                                        InstanceProvenance prov = _tempAggregatedProvenanceInstances[(i) * propCols + currentIndex];
                                        _aggregatedProvenanceInstance[i].Add(prov);
                                    }
                                    found = true;
                                    break;
                                }

                                // The found row is a different row, so the search start moves
                                // forward by one and the scan continues.
                                colIndex = currentRowIndex;
                                rowIndex++;
                            }

                        } while (true);
                    } while (!(currentRowIndex == -1 || found));
                }
                // Later passes revisit only rows still at 0, against the reduced set of free rows
                // and columns.
                recalculate = true;
            } while (results.Contains(0));
            return results;
        }

        /// <summary>
        /// Returns row rowIndex of the flat grid, with each taken column replaced by _blocked; an
        /// index outside the row range yields an empty list.
        /// </summary>
        private List<int> GetRows(List<int> array, int rowIndex, int rows, int columns)
        {
            List<int> results = new List<int>();
            for (int i = 0; i < rows; i++)
            {
                if (i == rowIndex)
                {
                    for (int j = 0; j < columns; j++)
                    {
                        if (colIgnoreList.Contains(j))
                        {
                            results.Add(_blocked);
                            continue;
                        }
                        results.Add(array[(i * columns) + j]);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Returns column colIndex of the flat grid, one entry per row, with each taken row
        /// replaced by _blocked.
        /// </summary>
        private List<int> GetCols(List<int> array, int colIndex, int rows, int columns)
        {
            List<int> results = new List<int>();
            for (int i = 0; i < rows; i++)
            {
                if (rowIgnoreList.Contains(i))
                {
                    results.Add(_blocked);
                    continue;
                }
                for (int j = 0; j < columns; j++)
                {
                    if (j == colIndex)
                    {
                        results.Add(array[(i * columns) + j]);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Builds a read-only placeholder provenance row with one string-typed entry per property
        /// name; only the entry at propertyIndex shows the "different provenances" text, the others
        /// have a null value.
        /// </summary>
        internal InstanceProvenance AddDifferentProvenanceRow(ProvenanceDetailsPage provenanceDetailsPage, BulkObservableCollection<InstancePropertyForProvenance> currentInstanceProperties,
          List<ProvenanceProperty> provenanceProperties, int propertyIndex)
        {
            // A null property list gives zero entries, so the row is returned with an empty Values
            // list.
            var numProps = provenanceProperties?.Count ?? 0;
            InstanceProvenance differentRowProvenance = new InstanceProvenance(provenanceDetailsPage, currentInstanceProperties)
            {
                IsDifferentProvenanceRow = true,
                Values = new List<ProvenanceProperty>(numProps)
            };

            for (int i = 0; i < numProps; i++)
            {
                // If propertyIndex is outside the list, no entry gets the marker text.
                if (i == propertyIndex)
                {
                    differentRowProvenance.Values.Add(new ProvenanceProperty
                    {
                        Parent = differentRowProvenance,
                        BulkUpdateHelper = differentRowProvenance,
                        IsReadOnly = true,
                        Name = provenanceProperties.ElementAt(i).Name,
                        Value = Resources.DifferentProvenances,
                        Type = quaraRel.esriFieldType.esriFieldTypeString
                    });
                }
                else
                {
                    differentRowProvenance.Values.Add(new ProvenanceProperty
                    {
                        Parent = differentRowProvenance,
                        BulkUpdateHelper = differentRowProvenance,
                        IsReadOnly = true,
                        Name = provenanceProperties.ElementAt(i).Name,
                        Value = null,
                        Type = quaraRel.esriFieldType.esriFieldTypeString
                    });
                }
            }

            return differentRowProvenance;

        }

        /// <summary>
        /// Builds a non-navigable placeholder row whose target entity shows the "different
        /// documents" text, with the relationship instance flagged as an empty entry of differing
        /// types.
        /// </summary>
        internal AggregatedResultInstance AddDifferentDocumentRow()
        {
            return new AggregatedResultInstance
            {
                RelationshipTypeName = Resources.DifferentRelationships,
                CanNavigate = false,
                ToEntity = new DetailsViewNamedObject(null)
                {
                    DisplayExpressionValue = Resources.DifferentDocuments,
                },
                RelationshipInstance = new DetailsViewNamedObject(null)
                {
                    DisplayExpressionValue = "",
                    IsDifferentTypes = true,
                    IsEmptyEntity = true
                },
                FromEntity = new DetailsViewNamedObject(null)
                {
                    DisplayExpressionValue = "",
                },
                HasDifferentDirection = true
            };
        }

        /// <summary>
        /// Builds a non-navigable placeholder row whose source entity shows the "different
        /// relationships" text, with both the target entity and the relationship instance flagged
        /// as empty entries of differing types.
        /// </summary>
        internal AggregatedResultInstance AddDifferentRelationshipRow()
        {
            return new AggregatedResultInstance
            {
                RelationshipTypeName = Resources.DifferentRelationships,
                CanNavigate = false,
                ToEntity = new DetailsViewNamedObject(null)
                {
                    DisplayExpressionValue = "",
                    IsDifferentTypes = true,
                    IsEmptyEntity = true
                },
                RelationshipInstance = new DetailsViewNamedObject(null)
                {
                    DisplayExpressionValue = "",
                    IsDifferentTypes = true,
                    IsEmptyEntity = true
                },
                FromEntity = new DetailsViewNamedObject(null)
                {
                    DisplayExpressionValue = Resources.DifferentRelationships,
                },
                HasDifferentDirection = true
            };
        }
    }
}
