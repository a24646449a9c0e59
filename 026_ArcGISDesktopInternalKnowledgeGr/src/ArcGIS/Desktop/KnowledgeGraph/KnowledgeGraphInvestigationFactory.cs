/*
 * Creates investigations in the current project through one shared factory instance. The
 * connection overload turns its connection into a service URI and calls the URI overload. That
 * overload asks the module to create the investigation, then finds the new project item by the
 * returned CIM path and returns its investigation.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using ArcGIS.Desktop.KnowledgeGraph;
using System;
using System.Linq;

namespace ArcGIS.Desktop.KnowledgeGraph
{
    /// <summary>
    /// Factory class for creating KnowledgeGraphInvestigation objects.
    /// </summary>
    public class KnowledgeGraphInvestigationFactory : IKnowledgeGraphInvestigationFactory
    {

        private static readonly IKnowledgeGraphInvestigationFactory _instance;

        private KnowledgeGraphInvestigationFactory()
        {
        }

        /// <summary>
        /// Builds the single instance once per type load; the private constructor keeps callers
        /// from making others.
        /// </summary>
        static KnowledgeGraphInvestigationFactory()
        {
            _instance = new KnowledgeGraphInvestigationFactory();
        }

        /// <summary>
        /// Gets the singleton instance of the factory.
        /// </summary>
        public static IKnowledgeGraphInvestigationFactory Instance => _instance;

        /// <inheritdoc/>
        public KnowledgeGraphInvestigation CreateInvestigation(string knowledgeGraphServiceUri, string name)
        {
            if (string.IsNullOrEmpty(knowledgeGraphServiceUri))
            {
                throw new ArgumentNullException(nameof(knowledgeGraphServiceUri));
            }
            
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Arguments are checked before the thread, so an empty URI or name throws
            // ArgumentNullException even on the wrong thread.
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            string cimPath = KnowledgeGraphModule.CreateInvestigationInternal(knowledgeGraphServiceUri, name, name, false);
            //At this point the project item should have been created. Search for it
            
            var pi = Project.Current?.GetItems<KnowledgeGraphInvestigationProjectItem>()
                .FirstOrDefault(pi => pi.InvestigationCimPath == cimPath);
            // Yields null when there is no current project or no item has a matching CIM path.
            var investigation = pi?.GetInvestigation();
            return investigation ?? null;
        }

        /// <inheritdoc/>
        public KnowledgeGraphInvestigation CreateInvestigation(CIMWorkspaceConnection dataConnection, string name)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            // If the derived URI is empty, the call below throws ArgumentNullException naming
            // knowledgeGraphServiceUri, not dataConnection.
            string serviceUrl = DataConnectionHelper.GetServiceURIFromDataConnection(dataConnection);
            return CreateInvestigation(serviceUrl, name);
        }
    }
}
