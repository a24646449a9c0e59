using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// This interface was intended to be something for keeping track of conversions from queryresultvalues to display list but
    /// was really just an idea that didnt stick as the conversion can happen internally.
    /// </summary>
    interface IQueryResultValue_DisplayList
    {
        /// <summary>
        /// Stays a read-only list; the conversion is done by the implementer itself.
        /// </summary>
        List<QueryResultValue> DisplayList { get;}
    }
}
