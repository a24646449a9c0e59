/*
 * Wraps a stored extraction query (description, table name, filter, from clause,
 * semicolon-separated tags and query type) in an editable view model that tracks whether the edit
 * is complete and whether it differs from the stored values. The view model subscribes to its own
 * PropertyChanged event, and one handler recomputes Complete and Modified after each edit. That
 * handler also pushes table-name changes into FromClause, and from-clause or expander changes into
 * the query builder. An observable tag list is kept in step with the Tag string. CommitChanges
 * writes edits back to the wrapped query, RevertChanges reloads them, and a serializable plain
 * class with a factory supplies the wrapped query objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Aviation.Controls.QueryBuilder;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
    internal class ExtractionQueryViewModel : PropertyChangedBase, IQuery
    {
        public IExtractionQuery ExtractionQuery { get; private set; }

        /// <summary>
        /// Snapshot of the tags at construction or at the last commit, used by RevertChanges to
        /// rebuild Tags.
        /// </summary>
        private ObservableCollection<string> _originalTags = new ObservableCollection<string>();
        private ObservableCollection<string> _tags = new ObservableCollection<string>();
        private QueryType _type;
        private bool _tableNameEmpty;
        private bool _tagEmpty;

        public IQueryBuilder QueryBuilder { get; private set; }


        public ExtractionQueryViewModel(IExtractionQuery eq, IQueryBuilder qb)
        {
            // Subscribed first, yet the constructor assigns backing fields directly, so none of
            // those assignments runs the handler's recalculation.
            PropertyChanged += ExtractionQueryViewModel_PropertyChanged;
            QueryBuilder = qb;
            ExtractionQuery = eq;
            _description = eq.Description;
            // An empty stored name also sets TableNameEmpty and Complete, though Complete is then
            // overwritten at the end of the constructor.
            _tableName = string.IsNullOrEmpty(eq.TableName) ? InitializeEmptyTableNameData() : eq.TableName;
            _tag = string.IsNullOrEmpty(eq.Tag) ? InitializeEmptyTagData() : eq.Tag;
            // Splitting "A;B" gives ["A","B"], and a blank or whitespace-only tag gives an empty
            // list; Tags below is a separate collection built the same way.
            _originalTags = !string.IsNullOrWhiteSpace(eq.Tag) ? new ObservableCollection<string>(eq.Tag.Split(Convert.ToChar(";")).ToList()) : new ObservableCollection<string>();
            _whereClause = eq.Filter;
            _fromClause = eq.FromClause;
            _type = eq.QueryType;
            _tags = !string.IsNullOrWhiteSpace(eq.Tag) ? new ObservableCollection<string>(eq.Tag.Split(Convert.ToChar(";")).ToList()) : new ObservableCollection<string>();
            _tags.CollectionChanged += TagsOnCollectionChanged;
            // Computed last because CheckIfComplete reads the properties assigned above.
            _complete = CheckIfComplete();
        }


        #region Properties

        private bool IsComplete => CheckIfComplete();
        private bool IsModified => CheckIfModified();

        public QueryType QueryType
        {
            get => _type;
            set => SetProperty(ref _type, value, () => QueryType);
        }


        private string _description;

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value, () => Description);
        }

        private long _objectID;

        public long ObjectID
        {
            get => _objectID;
            set => SetProperty(ref _objectID, value, () => ObjectID);
        }


        private string _tableName;
        private string _tag;
        private string _whereClause;
        private string _fromClause;
        private bool _modified;
        private bool _deleted;

        public string Filter
        {
            get => _whereClause;
            set => SetProperty(ref _whereClause, value, () => Filter);
        }

        public string FromClause
        {
            get => _fromClause;
            set => SetProperty(ref _fromClause, value, () => FromClause);
        }


        /// <summary>
        /// Overwritten by the constructor, so this initializer is never the value seen after
        /// construction.
        /// </summary>
        private bool _complete = true;

        private bool qBExpanded;
        public bool QBExpanded
        {
            get => qBExpanded;
            set => SetProperty(ref qBExpanded, value, "QBExpanded");
        }

        public string TableName
        {
            get => _tableName;
            // Every table name set through the property is stored upper-case, so "runway" becomes
            // "RUNWAY"; the constructor bypasses this and keeps the stored casing.
            set => SetProperty(ref _tableName, value.ToUpperInvariant(), () => TableName);
        }

        public string Tag
        {
            get => _tag;
            set => SetProperty(ref _tag, value, () => Tag);
        }

        public bool Complete
        {
            get => _complete;
            set => SetProperty(ref _complete, value, () => Complete);
        }

        public bool Modified
        {
            get => _modified;
            set => SetProperty(ref _modified, value, () => Modified);
        }

        public bool Deleted
        {
            get => _deleted;
            set => SetProperty(ref _deleted, value, () => Deleted);
        }

        public bool TableNameEmpty
        {
            get => _tableNameEmpty;
            set => SetProperty(ref _tableNameEmpty, value, () => TableNameEmpty);
        }

        public bool TagEmpty
        {
            get => _tagEmpty;
            set => SetProperty(ref _tagEmpty, value, () => TagEmpty);
        }


        
        public ObservableCollection<string> Tags
        {
            get => _tags;
            set => SetProperty(ref _tags, value, () => Tags);
        }

        #endregion

        /// <summary>
        /// Central recalculation point: each edit to these five properties refreshes Complete and
        /// Modified, and QBExpanded only refreshes the query builder.
        /// </summary>
        private void ExtractionQueryViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Description":
                    Complete = IsComplete;
                    Modified = IsModified;
                    break;
                case "TableName":
                    TableNameEmpty = string.IsNullOrEmpty(TableName);
                    Complete = IsComplete;
                    Modified = IsModified;
                    // Replacing the table name overwrites FromClause, which raises FromClause in
                    // turn and so reaches the query-builder update below.
                    FromClause = _tableName;
                    break;
                case "Tag":
                    TagEmpty = string.IsNullOrEmpty(Tag);
                    Complete = IsComplete;
                    Modified = IsModified;
                    break;
                case "Filter":
                    Complete = IsComplete;
                    Modified = IsModified;
                    break;
                case "FromClause":
                    Complete = IsComplete;
                    Modified = IsModified;
                    // Passing true here and false for QBExpanded is the only difference between
                    // the two query-builder calls.
                    QueryBuilder.UpdateQuery(this, true);
                    break;
                case "QBExpanded":
                    QueryBuilder.UpdateQuery(this, false);
                    break;
            }
        }

        /// <summary>
        /// Only Add and Remove rebuild Tag; a Clear raises Reset and leaves Tag unchanged.
        /// </summary>
        private void TagsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                Tag = ConcatenateTagsToString(Tags); // update the tag field dynamically as tags are removed
            }

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // For example, adding "b" to ["A"] sets Tag to "A;B", since the join is
                // upper-cased.
                Tag = ConcatenateTagsToString(Tags);
            }
        }

        /// <summary>
        /// Takes in a table name string and uses Regular Expression to validate
        /// <para>Quite simply, it checks for a string with no spaces or special characters.</para>
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        private bool TableNameValid(string tableName)
        {
            // Matches a letter or underscore followed by letters, digits or underscores, so "A_1"
            // passes while "1A", "B C" and " B" fail.
            Regex reg = new Regex("^[a-zA-Z_][a-zA-Z0-9_]*$");
            if (string.IsNullOrWhiteSpace(tableName) || string.IsNullOrEmpty(tableName) || !reg.IsMatch(tableName))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// For an advanced query the from clause must split on commas into at least two parts, each
        /// a valid table name; for example, "A,B" passes, while "A" and "A, B" fail. After that,
        /// every query also needs a non-blank description, table name, filter and tag.
        /// </summary>
        private bool CheckIfComplete()
        {
            if (QueryType == QueryType.ADVANCED_QUERY)
            {
                var froms = FromClause.Split(Convert.ToChar(",")).ToList();
                if (froms.Count <= 1) return false; // advanced query needs a minimum of 2 clauses - join
                foreach (var f in froms)
                {
                    if (!TableNameValid(f)) return false; // don't take incomplete names in advanced query
                }
                       
            }

            return !string.IsNullOrWhiteSpace(Description) && !string.IsNullOrWhiteSpace(TableName)
                                                           && !string.IsNullOrWhiteSpace(Filter) &&
                                                           !string.IsNullOrWhiteSpace(Tag);
        }

        /// <summary>
        /// Uses ordinal string comparison against the wrapped query, so a change in case alone
        /// counts as modified; ObjectID and QueryType are not compared.
        /// </summary>
        private bool CheckIfModified()
        {
            return !string.Equals(ExtractionQuery.Description, Description) ||
                   !string.Equals(ExtractionQuery.TableName, TableName) ||
                   !string.Equals(ExtractionQuery.Tag, Tag) || !string.Equals(ExtractionQuery.Filter, Filter) ||
                   !string.Equals(ExtractionQuery.FromClause, FromClause);
        }

        private string InitializeEmptyTableNameData()
        {
            TableNameEmpty = true;
            Complete = false;
            return string.Empty;
        }
        private string InitializeEmptyTagData()
        {
            TagEmpty = true;
            Complete = false;
            return string.Empty;
        }

        /// <summary>
        /// Joins with ";" and upper-cases the result, so ["ils","vor"] becomes "ILS;VOR".
        /// </summary>
        private string ConcatenateTagsToString(ObservableCollection<string> tags)
        {
            return string.Join(";", tags).ToUpper();
        }

        internal void CommitChanges()
        {
            // Stays empty unless the query is advanced, and that value is what gets written to the
            // stored FromClause.
            string froms = "";
            if (QueryType == QueryType.ADVANCED_QUERY)
            {
                var temp = FromClause.Split(Convert.ToChar(",")).ToList();
                List<string> temp1 = new List<string>();
                foreach (var s in temp)
                {
                    if (TableNameValid(s))
                    {
                        temp1.Add(s);
                    }
                }

                // For example, "A,B C,D" saves "A,D".
                froms = string.Join(",", temp1); // stores the valid table names from the advanced query
            }

            ExtractionQuery.Tag = Tag;
            ExtractionQuery.FromClause = froms;
            ExtractionQuery.Filter = Filter;
            ExtractionQuery.TableName = TableName;
            // Refreshes the revert snapshot so a later RevertChanges restores the tags just
            // committed rather than the ones loaded at construction.
            _originalTags = !string.IsNullOrWhiteSpace(ExtractionQuery.Tag)
                ? new ObservableCollection<string>(ExtractionQuery.Tag.Split(Convert.ToChar(";")).ToList())
                : new ObservableCollection<string>();
            Modified = CheckIfModified(); // recheck if values have changed since commit changes called
        }

        internal async void RevertChanges()
        {
            // Set only when Filter or FromClause actually differs from the stored value, and it
            // decides whether the awaited query-builder refresh runs at the end.
            var modified = false;
            Description = ExtractionQuery.Description;
            if (!Filter.Equals(ExtractionQuery.Filter))
            {
                Filter = ExtractionQuery.Filter;
                modified = true;
            }

            if (!FromClause.Equals(ExtractionQuery.FromClause))
            {
                FromClause = ExtractionQuery.FromClause;
                modified = true;
            }

            // The loop below re-adds each original tag, and each Add rewrites Tag from the list,
            // so Tag ends as the upper-cased join of the snapshot whenever the snapshot is
            // non-empty.
            Tag = ExtractionQuery.Tag;
            // If this changes the table name, the property handler sets FromClause to the table
            // name, replacing the value restored just above.
            TableName = ExtractionQuery.TableName;
            // Clearing raises Reset, which TagsOnCollectionChanged ignores, so Tag is rebuilt only
            // by the Adds that follow.
            Tags.Clear();
            foreach (var tag in _originalTags)
            {
                Tags.Add(tag);
            }

            if (modified)
            {
                await QueryBuilder.UpdateQuery(this, true); // update the table headers if where clause changed
            }

            // Cleared unconditionally after reverting, even though each assignment above has
            // already recomputed it through the handler.
            Modified = false;
        }
    }


    // this class is used purely for serialization and deserialisation
    [Serializable]
    class ExtractionQuery : IExtractionQuery, IQuery
    {
        public string Description { get; set; }

        public string TableName { get; set; }

        public string Filter { get; set; }

        public string FromClause { get; set; }

        public string Tag { get; set; }

        public QueryType QueryType { get; set; }

        /// <summary>
        /// Maps tbN to TableName, wC to Filter and fC to FromClause, and assigns the other
        /// arguments to the properties of the same meaning.
        /// </summary>
        public ExtractionQuery(string tbN, string wC, string fC, string tag, string desc, QueryType type)
        {
            TableName = tbN;
            Filter = wC;
            FromClause = fC;
            Tag = tag;
            Description = desc;
            QueryType = type;
        }
    }

    class ExtractionQueryFactory
    {
        /// <summary>
        /// Builds the concrete query and hands it back only through the IExtractionQuery interface,
        /// which is the type the view model constructor takes.
        /// </summary>
        public static IExtractionQuery CreateExtractionQuery(string tbN, string wC, string fC, string tag, string desc, QueryType type)
        {
            return new ExtractionQuery(tbN, wC, fC, tag, desc, type);
        }
    }
}
