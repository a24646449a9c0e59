/*
 * Groups the records of every report query into a tree whose levels follow the query's GroupBy
 * fields, so each node keeps that query's records under its name and its child groups in order of
 * first appearance. Build creates an empty root and lets a private Builder fill it: for each query
 * it keeps the sortings whose columns exist, adds joins for unjoined tables, then routes every
 * record down a path of group values. All nodes share one sortings dictionary. GetAllRows later
 * flattens a subtree depth-first and, when the query has sortings, orders the result with a
 * multi-field comparer.
 */
using dalraRa.ReportingCoreBase;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalraRa.ReportingCore
{
    internal class DataTree
    {
        public DataTree()
        {
            // Keyed by query name with ordinal comparison; each list holds the records of that
            // query that ended at this node.
            Details = new SortedList<string, List<DataRecord>>(StringComparer.Ordinal);
            Groups = [];
        }

        public IDictionary<string, List<DataRecord>> Details { get; private set; }

        public List<DataTree> Groups { get; private set; }

        /// <summary>
        /// Depth of this node: 0 for the root, i + 1 for a group created for the i-th GroupBy
        /// field.
        /// </summary>
        public int Level { get; private set; }

        /// <summary>
        /// Assigned only by the builder; the root gets a new dictionary and every group shares that
        /// same instance.
        /// </summary>
        public IDictionary<string, Sorting[]> Sortings { get; private set; }

        public IEnumerable<DataRecord> GetAllRows(string dataSource)
        {
            // Sorts only when the query has at least one sorting left after the builder's column
            // filter; otherwise rows come in tree order. OrderBy is lazy and stable, so the sort
            // runs on enumeration and equal records keep tree order.
            if (Sortings.TryGetValue(dataSource, out var sortings) && sortings.Length > 0)
            {
                var comparer = new DataRecordComparer(sortings);
                var records = GetAllRowsRecursively(dataSource).OrderBy<DataRecord, DataRecord>(record => record, comparer);
                return records;
            }
            else
            {
                return GetAllRowsRecursively(dataSource);
            }
        }

        private IEnumerable<DataRecord> GetAllRowsRecursively(string dataSource)
        {
            // Depth-first: rows of child groups are yielded before this node's own details, so
            // without sorting a parent's direct records follow those of its groups.
            foreach (var group in Groups)
            {
                foreach (var record in group.GetAllRowsRecursively(dataSource))
                    yield return record;
            }

            if (Details.TryGetValue(dataSource, out var dataRecords))
            {
                foreach (var record in dataRecords)
                    yield return record;
            }
        }

        private class DataRecordComparer : IComparer<DataRecord>
        {
            private Sorting[] sortings;
            IComparer<object> valueComparer = Comparer<object>.Default;

            public DataRecordComparer(Sorting[] sortings)
            {
                this.sortings = sortings;
            }

            /// <summary>
            /// The first sorting whose values differ decides; Comparer&lt;object&gt;.Default orders
            /// through IComparable and puts null first. Any order other than Asc flips the sign:
            /// with A Asc, B Desc and two records equal on A with B 1 and 2, the result is -1,
            /// negated to 1, so B 2 sorts first.
            /// </summary>
            public int Compare(DataRecord? x, DataRecord? y)
            {
                foreach (var sorting in sortings)
                {
                    var result = valueComparer.Compare(x.GetValue(sorting.Field), y.GetValue(sorting.Field));
                    if (result != 0)
                    {
                        if (sorting.Order != SortOrder.Asc)
                            return -result;
                        else
                            return result;
                    }
                }

                return 0;
            }
        }

        private class Builder
        {
            private Node? root;
            private ReportDataSource? data;
            /// <summary>
            /// Sentinel key for a missing column or null value: Dictionary keys cannot be null, and
            /// this single instance equals only itself, so all such rows share one group per level.
            /// </summary>
            private object notId = new object();

            public void BuildTree(DataTree dataTree, ReportTemplate reportTemplate, ReportDataSource data)
            {
                this.data = data;
                root = new(dataTree);
                dataTree.Sortings = new SortedList<string, Sorting[]>(StringComparer.Ordinal);
                foreach (var query in reportTemplate.Queries)
                {
                    // Sortings on columns absent from their table are dropped, so only fields
                    // present in the data are compared later.
                    var sortings = query.Sortings.Where(s => data.GetDataTable(s.Field.Table).Columns.Contains(s.Field.Name)).ToArray();
                    // SortedList.Add throws if two queries share a name.
                    dataTree.Sortings.Add(query.Name, sortings);

                    // Add all data tables that are not joined in the report file
                    foreach (var tableName in data.Tables.Keys)
                    {
                        // Adds an empty join for each data table that is neither the query's main
                        // table nor already joined; the template's query is changed in place, so a
                        // second build adds nothing new.
                        if (tableName != query.Table && query.Joins.FindIndex(d => d.Table == tableName) < 0)
                        {
                            query.Joins.Add(new DataJoin()
                            {
                                Table = tableName,
                            });
                        }
                    }

                    foreach (var record in data.QueryData(query))
                    {
                        // An empty GroupBy returns the root node, so the records are stored
                        // directly on the tree being built.
                        var node = GetNode(record, query.GroupBy);

                        // Add details
                        if (!node.DataTree.Details.TryGetValue(query.Name, out var details))
                        {
                            details = new List<DataRecord>();
                            node.DataTree.Details.Add(query.Name, details);
                        }
                        details.Add(record);
                    }
                }
            }

            private object GetValue(DataRecord row, FieldReference field)
            {
                if (!row.HasColumn(field))
                    return notId;
                return row.GetValue(field) ?? notId;
            }

            class Node
            {
                public Node(DataTree dataTree)
                {
                    DataTree = dataTree;
                    Children = new Dictionary<object, Node>();
                }

                public DataTree DataTree { get; private set; }

                public Dictionary<object, Node> Children { get; private set; }
            }

            /// <summary>
            /// Walks from the root one level per GroupBy field, creating nodes on first sight. For
            /// GroupBy Country, City and a record with FR and Paris, the path is root, FR, Paris,
            /// and the record lands at Level 2.
            /// </summary>
            private Node GetNode(DataRecord row, List<FieldReference> idFields)
            {
                var node = root!;
                for (int i = 0; i < idFields.Count; i++)
                {
                    var idField = idFields[i];
                    var id = GetValue(row, idField);

                    // Keys use default object equality, so boxed values match through Equals; a
                    // new group is appended to the parent's Groups and shares its Sortings.
                    if (!node.Children.TryGetValue(id, out var childNode))
                    {
                        var childData = new DataTree() { Level = i + 1 };
                        childData.Sortings = node.DataTree.Sortings;
                        node.DataTree.Groups.Add(childData);
                        childNode = new Node(childData);
                        node.Children.Add(id, childNode);
                    }
                    node = childNode;
                }

                return node;
            }
        }

        /// <summary>
        /// Creates an empty root and fills it through a fresh Builder, whose fields last for this
        /// one build only.
        /// </summary>
        public static DataTree Build(ReportTemplate reportTemplate, ReportDataSource data)
        {
            var tree = new DataTree();
            var builder = new Builder();
            builder.BuildTree(tree, reportTemplate, data);
            return tree;
        }
    }
}
