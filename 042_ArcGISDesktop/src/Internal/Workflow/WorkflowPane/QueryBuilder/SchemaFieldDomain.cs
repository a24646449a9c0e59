/*
 * Holds a domain's coded values as name/integer pairs. It hands them out through an enumerator
 * over the list, which QueryFilterHelper.GetFieldDomain copies in order.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.QueryBuilder
{
    /// <summary>
    /// The coded values of a field domain from the schema
    /// </summary>
    internal class SchemaFieldDomain
    {
        protected List<KeyValuePair<string, int>> m_domainList;
        protected string m_strDomainName = "";

        public SchemaFieldDomain()
        {

        }

        public void SchemaDomainField()
        {
            // The list exists only after this method runs; the constructor leaves it null.
            m_domainList = new List<KeyValuePair<string, int>>();
        }

        public List<KeyValuePair<string, int>>.Enumerator DomainEnumerator
        {
            get
            {
                return m_domainList.GetEnumerator();
            }
        }

        public string DomainName
        {
            get
            {
                return m_strDomainName;
            }
        }
    }
}
