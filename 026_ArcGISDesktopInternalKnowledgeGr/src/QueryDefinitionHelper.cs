using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Popups;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Search;

using esriDataSourcesGDB;

using quaraRel;

using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Diagram.Styles;
using yWorks.Layout;
using yWorks.Layout.Organic;
using yWorks.Layout.Orthogonal;
using yWorks.Layout.Router.Polyline;
using yWorks.Layout.Tree;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.GraphMLSupport;
using yWorks.Graph.Styles;

using Point = System.Windows.Point;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Automation.Peers;

using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Automation;
using static ArcGIS.Core.Internal.Interop;

using ArcGIS.Core.Internal.CIM;
using System.ComponentModel.DataAnnotations;
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static partial class Utilities
    {
        internal static partial class QueryDefinitionHelper
        {            
            /// <summary>
            /// Update a given query definition. 
            /// </summary>
            /// <param name="project">The current Pro project.</param>
            /// <param name="investigationUri">The ID of the investigation.</param>
            /// <param name="queryName">The name of the query definition.</param>
            /// <param name="newOpenCypherText">The new Cypher text.</param>
            /// <param name="newProvenanceBehavior">The new Provenance Settings</param>
            /// <exception cref="ArgumentNullException"></exception>
            public static bool UpdateQueryDefinition(Project project, string investigationUri, string queryName,
                string newOpenCypherText, ProvenanceBehavior newProvenanceBehavior)
            {
                // An empty name is rejected the same way as null, so callers see
                // ArgumentNullException for both.
                if (string.IsNullOrEmpty(queryName))
                    throw new ArgumentNullException(nameof(queryName));
                // The thread check runs before the lookup, so a call from the wrong thread fails
                // even when the query would not be found.
                ThrowOnWrongThread();
                //get the original
                var queryDefinition = GetQueryDefinition(project, investigationUri, queryName);
                // A name with no matching definition in the investigation is reported as false
                // rather than as an exception.
                if (queryDefinition == null)
                    return false;
                return UpdateQueryDefinition(project, investigationUri, queryDefinition, newOpenCypherText, newProvenanceBehavior);
            }

            /// <summary>
            /// Update the given query definition. The name of the given query definition will be used to find the existing one
            /// in the investigation, which is then replaced with the given one carrying the new values. 
            /// </summary>
            /// <param name="project">The current Pro project.</param>
            /// <param name="investigationUri">The ID of the investigation.</param>
            /// <param name="queryDefinition">The query definition containing the potential updates.</param>
            /// <param name="newOpenCypherText">The new Cypher text.</param>
            /// <param name="newProvenanceBehavior">The new Provenance Settings</param>
            public static bool UpdateQueryDefinition(Project project, string investigationUri,
                CIMKnowledgeGraphQueryDefinition queryDefinition, string newOpenCypherText, ProvenanceBehavior newProvenanceBehavior)
            {
                if (queryDefinition == null)
                    return false;
                ThrowOnWrongThread();
                // The passed definition is modified in place, so the caller's object carries the
                // new text and provenance even if the replace below fails.
                queryDefinition.OpenCypherQuery = newOpenCypherText;
                queryDefinition.ProvenanceBehavior = newProvenanceBehavior;
                return UpdateQueryDefinition(project, investigationUri, queryDefinition);
            }

            /// <summary>
            /// Update the given query definition. The name of the given query definition will be used to find the existing one
            /// in the investigation, which is then replaced with the given one. 
            /// </summary>
            /// <param name="project">The current Pro project.</param>
            /// <param name="investigationUri">The ID of the investigation.</param>
            /// <param name="queryDefinition">The query definition containing the potential updates.</param>
            public static bool UpdateQueryDefinition(Project project, string investigationUri, CIMKnowledgeGraphQueryDefinition queryDefinition)
            {
                // Null is reported as false, not thrown, unlike the name-based overload.
                if (queryDefinition == null)
                    return false;
                ThrowOnWrongThread();
                // delete it
                bool result = false;
                // The update is a remove followed by an add under the same name. If the add fails
                // after the remove succeeded, the investigation no longer holds the query and
                // nothing restores it. The && stops the add when the remove fails, so a name that
                // is not already present is never added here.
                if (KnowledgeGraphModule.KnowledgeGraphService.RemoveQueryDefinition(project.ID, investigationUri, queryDefinition.Name)
                    && KnowledgeGraphModule.KGService_AddQueryDefinition(project.ID, investigationUri, XmlUtil.ToXml(queryDefinition)))
                {
                    // The change event and the dirty flag are only raised when both the remove and
                    // the add succeed.
                    result = true;
                    // Subscribers receive the same instance that was stored, as a one-element
                    // array, with the operation marked Updated.
                    QueryDefinitionChangedEvent.Publish(new QueryDefinitionChangedEventArgs(investigationUri,
                    CRUDOperation.Updated, new CIMKnowledgeGraphQueryDefinition[] { queryDefinition }));
                    project.SetDirty(true);
                }
                return result;
            }
        }

    }
}
