/*
 * Models knowledge graph query result values as a tree: arrays hold child values, display values
 * wrap one string, and entities are built from graph entity values. A value's display list is
 * built lazily by appending its text through AddDisplayValue into one shared StringBuilder, which
 * recurses into array children, and then wrapping that text as a single display value. Visit walks
 * a value and then its children depth-first. Tracked entities are cached by id in the manager's
 * unique or related dictionaries, so repeated lookups reuse one object, and each containing row is
 * recorded on it.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public abstract class QueryResultValue : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
    {
        public QueryResultValue() { }

        /// <summary>
        /// The base version ignores formatString and falls back to the parameterless ToString.
        /// </summary>
        public virtual string ToString(string formatString) { return ToString(); }

        /// <summary>
        /// The base version only appends its text; dispList is passed along so that overrides
        /// receive the list being built.
        /// </summary>
        internal virtual void AddDisplayValue(System.Collections.Generic.List<QueryResultValue> dispList, System.Text.StringBuilder sb)
        {
            sb.Append(ToString());
        }

        internal virtual void Visit(System.Action<QueryResultValue> action)
        {
            // A null action makes this node a no-op; an array still forwards the null to each
            // child, which also skips it.
            if (action != null)
                action(this);
        }

        protected System.Collections.Generic.List<QueryResultValue> _displayList;

        public virtual System.Collections.Generic.List<QueryResultValue> DisplayList
        {
            get
            {
                // Built only while the field is null, so the first access does the work and later
                // reads return the cached list.
                if (_displayList == null)
                {
                    _displayList = new System.Collections.Generic.List<QueryResultValue>();
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    AddDisplayValue(_displayList, sb);
                    // Empty text adds no entry, so a display value holding an empty string yields
                    // an empty list; an array always contributes at least "[]".
                    if (sb.Length > 0)
                    {
                        _displayList.Add(new QueryResultValue_DisplayValue(sb.ToString()));
                    }
                }
                return _displayList;
            }
        }
    }

    public class QueryResultValue_Array : QueryResultValue, IQueryResultValue_DisplayList
    {
        public System.Collections.Generic.List<QueryResultValue> Values { get; } = new System.Collections.Generic.List<QueryResultValue>();

        public QueryResultValue_Array() { }

        public void Add(QueryResultValue value) { this.Values.Add(value); }

        internal override void AddDisplayValue(System.Collections.Generic.List<QueryResultValue> dispList, System.Text.StringBuilder sb)
        {
            sb.Append("[");
            // The flag places ", " only between elements: children "a" and "b" produce "[a, b]",
            // and that whole string becomes one display entry.
            bool first = true;
            foreach (var qrv in Values)
            {
                if (first) { first = false; }
                else { sb.Append(", "); }
                qrv.AddDisplayValue(dispList, sb);
            }
            sb.Append("]");
        }

        internal override void Visit(System.Action<QueryResultValue> action)
        {
            // Pre-order: the array itself reaches the action before any of its children.
            base.Visit(action);
            foreach (var qrv in Values)
            {
                qrv.Visit(action);
            }
        }

        public override string ToString() { return this.ToString(null); }

        /// <summary>
        /// Passes formatString on to every child, unlike AddDisplayValue, which appends each
        /// child's text without a format.
        /// </summary>
        public override string ToString(string formatString)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("[");
            bool first = true;
            foreach (var qrv in this.Values)
            {
                if (first) { first = false; }
                else { sb.Append(", "); }
                sb.Append(qrv.ToString(formatString));
            }
            sb.Append("]");
            return sb.ToString();
        }
    }

    public class QueryResultValue_DisplayValue : QueryResultValue
    {
        private string _value;
        public QueryResultValue_DisplayValue(string displayValue) : base() { this.Value = displayValue; }
        public string Value
        {
            get => _value;
            // Assigning through SetProperty notifies listeners under the property name "Value".
            set { base.SetProperty(ref _value, value, "Value"); }
        }
        public override string ToString() { return Value; }
    }

    public class QueryResultValue_Entity : QueryResultValue_NamedObject
    {
        public static QueryResultValue_Entity GetOrCreateInstance(
            esriDataSourcesGDB.IGraphEntityValue graphEntity, QueryResultRow qrr, QueryResultsManager qrm)
        {
            // A null entity or manager returns null and caches nothing.
            if (graphEntity == null || qrm == null)
                return null;

            QueryResultValue_NamedObject result = null;
            var id = Utilities.TEMP_GET_ID(graphEntity);
            // Lookup order: the unique cache first; on a miss, a call with a row creates the
            // entity and stores it as unique, while a call without a row checks the related cache
            // and creates an entry there only if it is absent.
            if (!qrm.UniqueNamedObjects.TryGetValue(id, out result))
            {
                // start with unique namedObjects
                if (qrr != null)
                {
                    result = new QueryResultValue_Entity(graphEntity, qrm.DisplayColumns, qrm.DataConnection, qrm.ContextMenuID, qrm.ShowDomainCodeDescription);
                    Utilities.SetDisplayExpression(graphEntity, qrm, result);
                    qrm.UniqueNamedObjects.Add(id, result);
                }
                // then related namedObjects
                else if (!qrm.RelatedNamedObjects.TryGetValue(id, out result))
                {
                    result = new QueryResultValue_Entity(graphEntity, qrm.DisplayColumns, qrm.DataConnection, qrm.ContextMenuID, qrm.ShowDomainCodeDescription);
                    Utilities.SetDisplayExpression(graphEntity, qrm, result);
                    qrm.RelatedNamedObjects.Add(id, result);
                }
            }

            // associate new (or existing) instances with qrr
            if (qrr != null)
            {
                // The row is recorded whether the entity was just created or found in either
                // cache.
                result.ContainingQRRs.Add(qrr);
            }

            // If the cached object is a named object of another type, the cast yields null.
            return result as QueryResultValue_Entity;
        }

        /// <summary>
        /// Nothing is stored in any cache here; the subtype is chosen by an ordinal, case-sensitive
        /// match of the entity label against the connection's document and provenance type names.
        /// </summary>
        public static QueryResultValue_Entity CreateInstance_NoTracking(
            esriDataSourcesGDB.IGraphEntityValue graphEntity, System.Collections.Generic.List<QueryResultDataColumn> displayColumns, 
            ArcGIS.Core.CIM.CIMWorkspaceConnection cwc)
        {
            string docTypeName = DataModelHelper.GetDocumentTypeName(cwc);
            if (string.Equals(graphEntity.Label, docTypeName))
            {
                return QueryResultValue_EntityDocument.CreateInstance_NoTracking(graphEntity, displayColumns, cwc);
            }
            string provTypeName = DataModelHelper.GetProvenanceTypeName(cwc);
            if (string.Equals(graphEntity.Label, provTypeName))
            {
                return QueryResultValue_EntityProvenance.CreateInstance_NoTracking(graphEntity, displayColumns, cwc);
            }
            // A plain entity gets no context menu id and keeps the default of no domain code
            // descriptions.
            return new QueryResultValue_Entity(graphEntity, displayColumns, cwc, null);
        }

        internal QueryResultValue_Entity(
            esriDataSourcesGDB.IGraphEntityValue graphEntity, 
            System.Collections.Generic.List<QueryResultDataColumn> displayColumns, 
            ArcGIS.Core.CIM.CIMWorkspaceConnection dataConnection, 
            string contextMenuID, 
            bool showDomainCodeDescription = false) :
            base(graphEntity, displayColumns, dataConnection, contextMenuID, showDomainCodeDescription) { }
    }
}
